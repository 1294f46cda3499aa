// Stands in for Syncfusion.DocIO.DLS.WField and FieldType (package Syncfusion.Xamarin.DocIO): a
// field of the document, simple (w:fldSimple) or complex (begin/instruction/separate/result/end
// runs). FieldType comes from the instruction's first word and is then kept as the app sets it;
// FieldCode is the instruction, FieldValue the merge field's name, and Text its shown result.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    public enum FieldType { FieldUnknown, FieldMergeField, FieldPage, FieldTOC, FieldHyperlink }

    public class WField : Entity
    {
        FieldType? fieldType;

        internal WField(WordDocument document, XElement element) : base(document, element)
        {
        }

        public override EntityType EntityType => EntityType.Field;

        bool Simple => Element.Name == W.N("fldSimple");

        /// <summary>The runs after the begin run up to the matching end run (complex fields).</summary>
        List<XElement> Runs()
        {
            var runs = new List<XElement>();
            int depth = 1;
            foreach (var e in Element.ElementsAfterSelf())
            {
                var fldChar = e.Element(W.N("fldChar"))?.Attribute(W.N("fldCharType"))?.Value;
                if (fldChar == "begin") depth++;
                else if (fldChar == "end" && --depth == 0) { runs.Add(e); break; }
                runs.Add(e);
            }
            return runs;
        }

        public string FieldCode
        {
            get => Simple
                ? (string)Element.Attribute(W.N("instr"))
                : string.Concat(Runs().TakeWhile(r => r.Element(W.N("fldChar")) == null).SelectMany(r => r.Elements(W.N("instrText"))).Select(t => t.Value));
            set
            {
                if (Simple)
                {
                    Element.SetAttributeValue(W.N("instr"), value);
                    return;
                }
                var instr = Runs().TakeWhile(r => r.Element(W.N("fldChar")) == null).Where(r => r.Element(W.N("instrText")) != null).ToList();
                foreach (var run in instr.Skip(1)) run.Remove();
                if (instr.Count > 0) instr[0].Element(W.N("instrText")).Value = value;
                else Element.AddAfterSelf(new XElement(W.N("r"), new XElement(W.N("instrText"), new XAttribute(XNamespace.Xml + "space", "preserve"), value)));
            }
        }

        string[] Words => (FieldCode ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

        public FieldType FieldType
        {
            // Any other first word, DATE or IF for example, reads as FieldUnknown here, because
            // this enum holds only four kinds of field, whereas the library's FieldType names many
            // more.
            get => fieldType ?? (Words.FirstOrDefault()?.ToUpperInvariant() switch
            {
                "MERGEFIELD" => FieldType.FieldMergeField,
                "PAGE" => FieldType.FieldPage,
                "TOC" => FieldType.FieldTOC,
                "HYPERLINK" => FieldType.FieldHyperlink,
                _ => FieldType.FieldUnknown,
            });
            set => fieldType = value;
        }

        /// <summary>For a merge field, the name of the field merged.</summary>
        public string FieldValue => Words.Length > 1 ? Words[1].Trim('"') : null;

        public string Text
        {
            get => string.Concat(ResultRuns().SelectMany(r => r.Descendants(W.N("t"))).Select(t => t.Value));
            set
            {
                var results = ResultRuns();
                var format = results.Select(r => r.Element(W.N("rPr"))).FirstOrDefault(f => f != null);
                var run = new XElement(W.N("r"), format == null ? null : new XElement(format), new XElement(W.N("t"), new XAttribute(XNamespace.Xml + "space", "preserve"), value ?? string.Empty));
                foreach (var r in results) r.Remove();
                if (Simple)
                {
                    Element.Add(run);
                    return;
                }
                var runs = Runs();
                var separate = runs.FirstOrDefault(r => (string)r.Element(W.N("fldChar"))?.Attribute(W.N("fldCharType")) == "separate");
                if (separate == null)
                {
                    separate = new XElement(W.N("r"), new XElement(W.N("fldChar"), new XAttribute(W.N("fldCharType"), "separate")));
                    runs.Last().AddBeforeSelf(separate);
                }
                separate.AddAfterSelf(run);
            }
        }

        List<XElement> ResultRuns()
        {
            if (Simple)
                return Element.Elements(W.N("r")).ToList();
            var runs = Runs();
            return runs.SkipWhile(r => (string)r.Element(W.N("fldChar"))?.Attribute(W.N("fldCharType")) != "separate").Skip(1)
                .Where(r => r.Element(W.N("fldChar")) == null).ToList();
        }
    }
}
