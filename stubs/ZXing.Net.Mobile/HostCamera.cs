// Stands in for the camera preview that ZXing.Net.Mobile decodes frames from. This machine has no
// camera: the host hands over the code's text (its `scan CODE` command), this class prints it as
// the barcode a camera would film, in the first allowed format able to hold it, and decodes that
// picture with ZXing.Net's reader, so the Result (text, format, raw bytes, points) is ZXing's own.
using System;
using System.Collections.Generic;
using System.Linq;
using ZXing.Common;

namespace ZXing.Mobile
{
    public static class HostCamera
    {
        /// <summary>
        /// The result ZXing reads from a picture of <paramref name="text"/>; null when no allowed
        /// format can carry the text (nothing readable is in view).
        /// </summary>
        public static Result Read(string text, MobileBarcodeScanningOptions options)
        {
            IEnumerable<BarcodeFormat> formats = options?.PossibleFormats?.Count > 0
                ? options.PossibleFormats
                : Enum.GetValues(typeof(BarcodeFormat)).Cast<BarcodeFormat>();

            foreach (var format in formats)
            {
                BitMatrix picture;
                try
                {
                    bool twoD = format == BarcodeFormat.QR_CODE || format == BarcodeFormat.DATA_MATRIX || format == BarcodeFormat.AZTEC || format == BarcodeFormat.PDF_417;
                    picture = new MultiFormatWriter().encode(text, format, twoD ? 300 : 0, twoD ? 300 : 80);
                }
                catch (Exception)
                {
                    // this format can't hold the text (wrong characters, length or check digit)
                    continue;
                }

                var result = Decode(picture, format, options);
                if (result != null && result.Text == text)
                    return result;
            }
            return null;
        }

        static Result Decode(BitMatrix picture, BarcodeFormat format, MobileBarcodeScanningOptions options)
        {
            // the picture as filmed: the code on a white surround
            const int border = 20;
            int width = picture.Width + 2 * border, height = picture.Height + 2 * border;
            var pixels = new byte[width * height];
            Array.Fill(pixels, (byte)255);
            for (int y = 0; y < picture.Height; y++)
                for (int x = 0; x < picture.Width; x++)
                    if (picture[x, y])
                        pixels[(y + border) * width + x + border] = 0;

            var reader = new MultiFormatReader();
            var hints = new Dictionary<DecodeHintType, object>
            {
                [DecodeHintType.POSSIBLE_FORMATS] = new List<BarcodeFormat> { format },
            };
            if (options?.TryHarder ?? false)
                hints[DecodeHintType.TRY_HARDER] = true;
            reader.Hints = hints;

            var source = new RGBLuminanceSource(pixels, width, height, RGBLuminanceSource.BitmapFormat.Gray8);
            try
            {
                return reader.decode(new BinaryBitmap(new HybridBinarizer(source)));
            }
            catch (ReaderException)
            {
                return null;
            }
        }
    }
}
