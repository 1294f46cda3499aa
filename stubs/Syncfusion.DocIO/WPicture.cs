// Stands in for Syncfusion.DocIO.DLS.WPicture (package Syncfusion.Xamarin.DocIO): an image of the
// document. LoadImage takes the image's bytes; once appended to a paragraph the image is a part of
// the package and the run draws it inline. Width and Height are in points (the image's pixels at
// 96 dpi, times the scales, which are percentages).
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    public class WPicture : Entity
    {
        byte[] image;
        float widthScale = 100, heightScale = 100;

        public WPicture(WordDocument document) : this(document, null)
        {
        }

        internal WPicture(WordDocument document, XElement run) : base(document, run)
        {
        }

        public override EntityType EntityType => EntityType.Picture;

        public void LoadImage(Stream stream)
        {
            var data = new MemoryStream();
            stream.CopyTo(data);
            LoadImage(data.ToArray());
        }

        /// <summary>
        /// Loading from a byte array is internal here, so callers outside can load only through the
        /// Stream overload, while the library's LoadImage(byte[]) is public.
        /// </summary>
        internal void LoadImage(byte[] bytes) => image = bytes;

        public byte[] ImageBytes
        {
            get
            {
                if (image == null && Element != null)
                {
                    var embed = (string)Element.Descendants(W.A + "blip").FirstOrDefault()?.Attribute(W.R + "embed");
                    var part = Document.Package.PathOf(Element.Document);
                    var path = embed == null ? null : Document.Package.Target(part, embed);
                    image = path == null ? null : Document.Package.Bytes(path);
                }
                return image;
            }
        }

        (int width, int height) Pixels => ImageSize.Of(ImageBytes);

        /// <summary>
        /// Width and Height are read-only here, worked out from the image's pixels at 0.75 pt each
        /// and the percentage scales, whereas the library's WPicture also lets them be set
        /// directly.
        /// </summary>
        public float Width => Pixels.width * 0.75f * widthScale / 100;
        public float Height => Pixels.height * 0.75f * heightScale / 100;

        public float WidthScale { get => widthScale; set { widthScale = value; Resize(); } }
        public float HeightScale { get => heightScale; set { heightScale = value; Resize(); } }

        void Resize()
        {
            if (Element == null)
                return;
            long cx = (long)Math.Round(Width * W.EmuPerPoint), cy = (long)Math.Round(Height * W.EmuPerPoint);
            foreach (var extent in Element.Descendants().Where(e => e.Name == W.Wp + "extent" || e.Name == W.A + "ext"))
            {
                extent.SetAttributeValue("cx", cx);
                extent.SetAttributeValue("cy", cy);
            }
        }

        /// <summary>The run that shows the image in <paramref name="paragraph"/>; the image becomes a part of its part.</summary>
        internal XElement Insert(WParagraph paragraph)
        {
            var extension = ImageSize.Extension(image);
            var rId = Document.Package.AddImage(Document.Package.PathOf(paragraph.Element.Document), image, extension);
            int id = Document.NewDrawingId();
            long cx = (long)Math.Round(Width * W.EmuPerPoint), cy = (long)Math.Round(Height * W.EmuPerPoint);
            var run = new XElement(W.N("r"),
                new XElement(W.N("drawing"),
                    new XElement(W.Wp + "inline", new XAttribute("distT", 0), new XAttribute("distB", 0), new XAttribute("distL", 0), new XAttribute("distR", 0),
                        new XElement(W.Wp + "extent", new XAttribute("cx", cx), new XAttribute("cy", cy)),
                        new XElement(W.Wp + "docPr", new XAttribute("id", id), new XAttribute("name", "Picture " + id)),
                        new XElement(W.A + "graphic", new XAttribute(XNamespace.Xmlns + "a", W.A.NamespaceName),
                            new XElement(W.A + "graphicData", new XAttribute("uri", W.Pic.NamespaceName),
                                new XElement(W.Pic + "pic", new XAttribute(XNamespace.Xmlns + "pic", W.Pic.NamespaceName),
                                    new XElement(W.Pic + "nvPicPr",
                                        new XElement(W.Pic + "cNvPr", new XAttribute("id", 0), new XAttribute("name", $"image{id}.{extension}")),
                                        new XElement(W.Pic + "cNvPicPr")),
                                    new XElement(W.Pic + "blipFill",
                                        new XElement(W.A + "blip", new XAttribute(W.R + "embed", rId)),
                                        new XElement(W.A + "stretch", new XElement(W.A + "fillRect"))),
                                    new XElement(W.Pic + "spPr",
                                        new XElement(W.A + "xfrm",
                                            new XElement(W.A + "off", new XAttribute("x", 0), new XAttribute("y", 0)),
                                            new XElement(W.A + "ext", new XAttribute("cx", cx), new XAttribute("cy", cy))),
                                        new XElement(W.A + "prstGeom", new XAttribute("prst", "rect"), new XElement(W.A + "avLst")))))))));
            Attach(run);
            return run;
        }
    }

    static class ImageSize
    {
        /// <summary>Width and height in pixels of a PNG, JPEG, GIF or BMP image (0 × 0 if unknown).</summary>
        public static (int, int) Of(byte[] b)
        {
            if (b == null || b.Length < 26) return (0, 0);
            if (b[0] == 0x89 && b[1] == 'P')
                return ((b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19], (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23]);
            if (b[0] == 'G' && b[1] == 'I')
                return (b[6] | (b[7] << 8), b[8] | (b[9] << 8));
            if (b[0] == 'B' && b[1] == 'M')
                return (BitConverter.ToInt32(b, 18), Math.Abs(BitConverter.ToInt32(b, 22)));
            if (b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length && b[i] == 0xFF)
                {
                    byte marker = b[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                        return ((b[i + 7] << 8) | b[i + 8], (b[i + 5] << 8) | b[i + 6]);
                    i += 2 + ((b[i + 2] << 8) | b[i + 3]);
                }
            }
            return (0, 0);
        }

        public static string Extension(byte[] b)
        {
            if (b != null && b.Length > 2)
            {
                if (b[0] == 0xFF && b[1] == 0xD8) return "jpeg";
                if (b[0] == 'G' && b[1] == 'I') return "gif";
                if (b[0] == 'B' && b[1] == 'M') return "bmp";
            }
            return "png";
        }
    }
}
