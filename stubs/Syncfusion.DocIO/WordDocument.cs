// Stands in for Syncfusion.DocIO.DLS.WordDocument (package Syncfusion.Xamarin.DocIO): opened from a
// WordprocessingML package (.docx/.dotx), its Sections walked and edited by DocIOTools, saved back
// as a package. The edits are made on the document's own XML, so everything the app doesn't touch
// is written back as it came.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    public class WordDocument
    {
        readonly WSection section;

        public WordDocument(Stream stream, FormatType type)
        {
            Package = new Package(stream);
            var body = Package.Xml(Package.MainPath).Root.Element(W.N("body"));
            section = Entity.Of(body, () => new WSection(this, body));
        }

        internal Package Package { get; }

        public IEnumerable<WSection> Sections => new[] { section };

        /// <summary>
        /// The headers and footers the body's section properties point to.
        /// </summary>
        internal IEnumerable<WHeaderFooter> HeadersFooters(XElement body)
        {
            var sectPr = body.Elements(W.N("sectPr")).LastOrDefault();
            if (sectPr == null)
                yield break;
            foreach (var reference in sectPr.Elements().Where(e => e.Name == W.N("headerReference") || e.Name == W.N("footerReference")))
            {
                var path = Package.Target(Package.MainPath, (string)reference.Attribute(W.R + "id"));
                var root = path == null ? null : Package.Xml(path)?.Root;
                if (root != null)
                    yield return Entity.Of(root, () => new WHeaderFooter(this, root));
            }
        }

        /// <summary>
        /// Field results are the text the app gives each field; no field here is computed by the
        /// document itself, so there is nothing more to update.
        /// </summary>
        public void UpdateDocumentFields()
        {
        }

        public void Save(Stream stream, FormatType type) => Package.Save(stream, type == FormatType.Word2013);

        public void Close()
        {
        }

        /// <summary>An id no drawing of the document uses yet.</summary>
        internal int NewDrawingId() => 1 + Package.LoadedParts.SelectMany(p => p.Descendants(W.Wp + "docPr")).Select(d => (int?)d.Attribute("id") ?? 0).DefaultIfEmpty(0).Max();
    }
}
