// Part of the Syncfusion.DocIO stand-in: WordprocessingML names and the helpers that add a child
// element where the schema's sequence puts it.
using System;
using System.Linq;
using System.Xml.Linq;

namespace Syncfusion.DocIO.DLS
{
    static class W
    {
        public static readonly XNamespace Ns = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
        public static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
        public static readonly XNamespace Wp = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
        public static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        public static readonly XNamespace Pic = "http://schemas.openxmlformats.org/drawingml/2006/picture";
        public static readonly XNamespace Wps = "http://schemas.microsoft.com/office/word/2010/wordprocessingShape";
        public static readonly XNamespace Mc = "http://schemas.openxmlformats.org/markup-compatibility/2006";

        public static XName N(string local) => Ns + local;

        public const double EmuPerPoint = 12700;

        /// <summary>
        /// The child <paramref name="local"/> of <paramref name="parent"/>, added before the first
        /// child that <paramref name="sequence"/> puts after it if it is missing (children the
        /// sequence doesn't name count as coming after all it names).
        /// </summary>
        public static XElement Ensure(XElement parent, string local, params string[] sequence) => Ensure(parent, N(local), sequence.Select(N).ToArray());

        public static XElement Ensure(XElement parent, XName name, XName[] sequence)
        {
            var existing = parent.Element(name);
            if (existing != null)
                return existing;
            var element = new XElement(name);
            int rank = Array.IndexOf(sequence, name);
            var next = rank < 0 ? null : parent.Elements().FirstOrDefault(e => { int r = Array.IndexOf(sequence, e.Name); return r < 0 || r > rank; });
            if (next != null) next.AddBeforeSelf(element);
            else parent.Add(element);
            return element;
        }

        public static readonly string[] RowSequence = { "tblPrEx", "trPr", "tc" };
        public static readonly string[] TblPrExSequence = { "tblW", "jc", "tblCellSpacing", "tblInd", "tblBorders", "shd", "tblLayout", "tblCellMar", "tblLook" };
        public static readonly string[] BordersSequence = { "top", "left", "bottom", "right", "insideH", "insideV" };
        public static readonly string[] CellSequence = { "tcPr", "p", "tbl" };
        public static readonly string[] TcPrSequence = { "cnfStyle", "tcW", "gridSpan", "hMerge", "vMerge", "tcBorders", "shd", "noWrap", "tcMar", "textDirection", "tcFitText", "vAlign", "hideMark" };
        public static readonly string[] PPrSequence = { "pStyle", "keepNext", "keepLines", "pageBreakBefore", "framePr", "widowControl", "numPr", "suppressLineNumbers", "pBdr", "shd", "tabs", "suppressAutoHyphens", "kinsoku", "wordWrap", "overflowPunct", "topLinePunct", "autoSpaceDE", "autoSpaceDN", "bidi", "adjustRightInd", "snapToGrid", "spacing", "ind", "contextualSpacing", "mirrorIndents", "suppressOverlap", "jc", "textDirection", "textAlignment", "textboxTightWrap", "outlineLvl", "divId", "cnfStyle", "rPr", "sectPr", "pPrChange" };
        public static readonly string[] RPrSequence = { "rStyle", "rFonts", "b", "bCs", "i", "iCs" };
        public static readonly string[] RunSequence = { "rPr" };
        public static readonly string[] ParagraphSequence = { "pPr" };

        /// <summary>Twentieths of a point, as WordprocessingML measures.</summary>
        public static string Twips(float points) => ((int)Math.Round(points * 20)).ToString();
    }
}
