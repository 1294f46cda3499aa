using System;
using System.IO;
using System.Text.RegularExpressions;
using SkiaSharp;
using Xamarin.Forms;

namespace tools
{
    /// <summary>
    /// Colours read from stored values, and the images of the signatures: their bytes, and the
    /// stamp (signer, date) written under them.
    /// </summary>
    public static class BitmapTools
    {
        private static readonly Regex HexColor = new Regex("^#?([0-9a-fA-F]{3,4}|[0-9a-fA-F]{6}|[0-9a-fA-F]{8})$");

        /// <summary>
        /// The colour a stored value names (#RGB, #ARGB, #RRGGBB or #AARRGGBB); when it names none,
        /// the default colour, and Color.Default when that names none either.
        /// </summary>
        public static Color GetColor(this string color, string defaultColor = "")
        {
            if (!string.IsNullOrWhiteSpace(color) && HexColor.IsMatch(color.Trim()))
                return Color.FromHex(color.Trim());
            if (!string.IsNullOrWhiteSpace(defaultColor) && HexColor.IsMatch(defaultColor.Trim()))
                return Color.FromHex(defaultColor.Trim());
            return Color.Default;
        }

        /// <summary>
        /// Every byte of the stream, read from where it stands.
        /// </summary>
        public static byte[] GetImageStreamAsBytes(Stream stream)
        {
            if (stream == null) return null;
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// The image (PNG) with the annotation written in black on a white band, one line per line
        /// of text, under the image or, when enHaut, above it. An image that can't be read is
        /// given back as it is.
        /// </summary>
        public static byte[] AnnotateImage(byte[] image, string annotation, bool enHaut)
        {
            if (image == null || string.IsNullOrEmpty(annotation)) return image;
            using (SKBitmap source = SKBitmap.Decode(image))
            {
                if (source == null) return image;
                string[] lignes = annotation.Replace("\r\n", "\n").Split('\n');
                using (SKFont font = new SKFont(SKTypeface.Default, Math.Max(14f, source.Height / 12f)))
                using (SKPaint paint = new SKPaint { Color = SKColors.Black, IsAntialias = true })
                {
                    float interligne = font.Spacing;
                    int bande = (int)Math.Ceiling(interligne * (lignes.Length + 0.5f));
                    using (SKBitmap result = new SKBitmap(source.Width, source.Height + bande))
                    {
                        using (SKCanvas canvas = new SKCanvas(result))
                        {
                            canvas.Clear(SKColors.White);
                            canvas.DrawBitmap(source, 0, enHaut ? bande : 0);
                            float y = (enHaut ? 0 : source.Height) + interligne;
                            foreach (string ligne in lignes)
                            {
                                canvas.DrawText(ligne, 10, y, font, paint);
                                y += interligne;
                            }
                        }
                        using (SKImage img = SKImage.FromBitmap(result))
                        using (SKData data = img.Encode(SKEncodedImageFormat.Png, 100))
                        {
                            return data.ToArray();
                        }
                    }
                }
            }
        }
    }
}
