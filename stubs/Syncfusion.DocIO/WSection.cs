// Stands in for Syncfusion.DocIO.DLS's WSection, WTextBody and header/footer bodies (package
// Syncfusion.Xamarin.DocIO). The document is read as one section: its body and the headers and
// footers its section properties name; Tables are the body's tables.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    /// <summary>
    /// This stub takes the whole document body as one section; DocIO makes one section per section
    /// break, each with its own body, headers and footers.
    /// </summary>
    public class WSection : Entity
    {
        internal WSection(WordDocument document, XElement body) : base(document, body)
        {
            Body = new WTextBody(document, body);
        }

        public override EntityType EntityType => EntityType.Section;

        public WTextBody Body { get; }

        public EntityCollection ChildEntities => new EntityCollection(Children);

        IEnumerable<Entity> Children()
        {
            yield return Body;
            foreach (var headerFooter in Document.HeadersFooters(Element))
                yield return headerFooter;
        }

        public IEnumerable<WTable> Tables => Body.ChildEntities.OfType<WTable>().ToList();
    }

    public class WTextBody : Entity
    {
        internal WTextBody(WordDocument document, XElement container) : base(document, container)
        {
        }

        public override EntityType EntityType => EntityType.TextBody;

        /// <summary>
        /// Paragraphs and tables inside block content controls are listed here directly, where
        /// DocIO lists a BlockContentControl entity that holds them.
        /// </summary>
        public EntityCollection ChildEntities => new EntityCollection(() => Blocks(Document, Element));

        public WParagraph AddParagraph()
        {
            var p = new XElement(W.N("p"));
            var last = Element.Elements(W.N("sectPr")).FirstOrDefault();
            if (last != null) last.AddBeforeSelf(p);
            else Element.Add(p);
            return Of(p, () => new WParagraph(Document, p));
        }
    }

    public class WHeaderFooter : WTextBody
    {
        internal WHeaderFooter(WordDocument document, XElement root) : base(document, root)
        {
        }

        public override EntityType EntityType => EntityType.HeaderFooter;
    }
}
