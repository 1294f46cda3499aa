// Stands in for Syncfusion.DocIO.DLS's WParagraph, IWTextRange/WTextRange, WCharacterFormat and the
// paragraph format (package Syncfusion.Xamarin.DocIO). A paragraph's ChildEntities are its text
// runs, fields, shapes and pictures, in order (runs inside hyperlinks and content controls
// included; the runs that make up a field are its own).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    public enum HorizontalAlignment { Left, Right }

    public class WParagraph : Entity
    {
        internal WParagraph(WordDocument document, XElement p) : base(document, p)
        {
        }

        public override EntityType EntityType => EntityType.Paragraph;

        public EntityCollection ChildEntities => new EntityCollection(Items);

        public WParagraphFormat ParagraphFormat => new WParagraphFormat(Element);

        IEnumerable<Entity> Items()
        {
            int depth = 0;
            foreach (var e in Inline(Element))
            {
                var fldChar = e.Element(W.N("fldChar"))?.Attribute(W.N("fldCharType"))?.Value;
                if (depth > 0)
                {
                    if (fldChar == "begin") depth++;
                    else if (fldChar == "end") depth--;
                    continue;
                }
                if (e.Name == W.N("fldSimple"))
                    yield return Of(e, () => new WField(Document, e));
                else if (fldChar == "begin")
                {
                    depth = 1;
                    yield return Of(e, () => new WField(Document, e));
                }
                else if (e.Descendants(W.Wps + "wsp").Any())
                    yield return Of(e, () => new Shape(Document, e));
                else if (e.Descendants(W.Pic + "pic").Any())
                    yield return Of(e, () => new WPicture(Document, e));
                else if (e.Element(W.N("t")) != null)
                    yield return Of(e, () => new WTextRange(Document, e));
            }
        }

        /// <summary>The paragraph's runs and simple fields, through hyperlinks, content controls and insertions.</summary>
        internal static IEnumerable<XElement> Inline(XElement container)
        {
            foreach (var e in container.Elements())
            {
                if (e.Name == W.N("r") || e.Name == W.N("fldSimple"))
                    yield return e;
                else if (e.Name == W.N("hyperlink") || e.Name == W.N("smartTag") || e.Name == W.N("ins") || e.Name == W.N("customXml"))
                    foreach (var inner in Inline(e)) yield return inner;
                else if (e.Name == W.N("sdt") && e.Element(W.N("sdtContent")) is XElement content)
                    foreach (var inner in Inline(content)) yield return inner;
            }
        }

        /// <summary>Adds a run holding the picture at the end of the paragraph.</summary>
        public WPicture AppendPicture(byte[] image)
        {
            var picture = new WPicture(Document, null);
            picture.LoadImage(image);
            var run = picture.Insert(this);
            Element.Add(run);
            return picture;
        }
    }

    public class WParagraphFormat
    {
        readonly XElement p;

        internal WParagraphFormat(XElement p)
        {
            this.p = p;
        }

        public HorizontalAlignment HorizontalAlignment
        {
            // Any w:jc value other than right, centred and justified included, reads as Left here,
            // whereas the library's HorizontalAlignment also has Center, Justify and other values.
            get => (string)p.Element(W.N("pPr"))?.Element(W.N("jc"))?.Attribute(W.N("val")) == "right" ? HorizontalAlignment.Right : HorizontalAlignment.Left;
            set
            {
                var pPr = W.Ensure(p, "pPr", W.ParagraphSequence);
                W.Ensure(pPr, "jc", W.PPrSequence).SetAttributeValue(W.N("val"), value == HorizontalAlignment.Right ? "right" : "left");
            }
        }
    }

    public interface IWTextRange : IEntity
    {
        void ApplyCharacterFormat(WCharacterFormat format);
    }

    public class WTextRange : Entity, IWTextRange
    {
        internal WTextRange(WordDocument document, XElement run) : base(document, run)
        {
        }

        public override EntityType EntityType => EntityType.TextRange;

        public string Text => string.Concat(Element.Elements(W.N("t")).Select(t => t.Value));

        public void ApplyCharacterFormat(WCharacterFormat format) => format.ApplyTo(Element);
    }

    public class WCharacterFormat
    {
        public WCharacterFormat(WordDocument document)
        {
        }

        public bool Bold { get; set; }

        internal void ApplyTo(XElement run)
        {
            var rPr = W.Ensure(run, "rPr", W.RunSequence);
            if (Bold) W.Ensure(rPr, "b", W.RPrSequence);
            else rPr.Element(W.N("b"))?.Remove();
        }
    }
}
