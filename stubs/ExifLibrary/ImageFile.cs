// Stands in for ExifLibrary.ImageFile (package ExifLibNet): FromFile, Properties and Save as
// ImageEditorView and ImageEditorViewModel call them. Reading is handed on to MetadataExtractor:
// every tag of the image's IFD0, Exif, GPS and Interop directories becomes one ExifProperty. Save
// writes the image again with an Exif segment made of the current Properties (JPEG only; the
// thumbnail IFD is not carried over).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace ExifLibrary
{
    public class ImageFile
    {
        readonly byte[] image;

        ImageFile(byte[] image, ExifPropertyCollection properties)
        {
            this.image = image;
            Properties = properties;
        }

        public ExifPropertyCollection Properties { get; }

        public static ImageFile FromFile(string filename)
        {
            var bytes = File.ReadAllBytes(filename);
            var properties = new ExifPropertyCollection();
            foreach (var directory in ImageMetadataReader.ReadMetadata(new MemoryStream(bytes)))
            {
                IFD? ifd = directory switch
                {
                    ExifIfd0Directory _ => IFD.Zeroth,
                    ExifSubIfdDirectory _ => IFD.EXIF,
                    GpsDirectory _ => IFD.GPS,
                    ExifInteropDirectory _ => IFD.Interop,
                    _ => null,
                };
                if (ifd == null)
                    continue;
                foreach (var tag in directory.Tags)
                {
                    var value = directory.GetObject(tag.Type);
                    if (value != null)
                        properties.Set(new ExifProperty(new ExifTag(ifd.Value, (ushort)tag.Type), value));
                }
            }
            return new ImageFile(bytes, properties);
        }

        public void Save(string filename)
        {
            if (image.Length < 4 || image[0] != 0xFF || image[1] != 0xD8)
                throw new NotSupportedException("Only JPEG images can be saved with their Exif properties.");

            var output = new MemoryStream();
            output.Write(image, 0, 2); // SOI
            var tiff = TiffWriter.Write(Properties);
            if (tiff.Length > 0)
            {
                var header = new byte[] { (byte)'E', (byte)'x', (byte)'i', (byte)'f', 0, 0 };
                int length = 2 + header.Length + tiff.Length;
                output.WriteByte(0xFF);
                output.WriteByte(0xE1);
                output.WriteByte((byte)(length >> 8));
                output.WriteByte((byte)length);
                output.Write(header);
                output.Write(tiff);
            }

            // the image's own segments, less its old Exif segment, then the scan data as it is
            int position = 2;
            while (position + 4 <= image.Length && image[position] == 0xFF)
            {
                byte marker = image[position + 1];
                if (marker == 0xDA || marker == 0xD9)
                    break;
                int segmentLength = (image[position + 2] << 8) | image[position + 3];
                bool oldExif = marker == 0xE1 && segmentLength >= 8 && image[position + 4] == 'E' && image[position + 5] == 'x' && image[position + 6] == 'i' && image[position + 7] == 'f';
                if (!oldExif)
                    output.Write(image, position, 2 + segmentLength);
                position += 2 + segmentLength;
            }
            output.Write(image, position, image.Length - position);

            File.WriteAllBytes(filename, output.ToArray());
        }
    }
}
