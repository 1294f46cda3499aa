// Stands in for Syncfusion.DocIO.DLS.Shape (package Syncfusion.Xamarin.DocIO): a DrawingML shape
// of the document (a run whose drawing holds a wps shape), with the alternative text and title of
// its drawing, its size in points, its text box body and its outline colour.
using System.Linq;
using System.Xml.Linq;
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public class Shape : Entity
    {
        internal Shape(WordDocument document, XElement run) : base(document, run)
        {
        }

        public override EntityType EntityType => EntityType.AutoShape;

        XElement Wsp => Element.Descendants(W.Wps + "wsp").First();

        /// <summary>The wp:anchor or wp:inline that places the shape.</summary>
        XElement Placement => Wsp.Ancestors().First(a => a.Name == W.Wp + "anchor" || a.Name == W.Wp + "inline");

        public string AlternativeText => (string)Placement.Element(W.Wp + "docPr")?.Attribute("descr");

        public string Title => (string)Placement.Element(W.Wp + "docPr")?.Attribute("title");

        public float Width => (float)(((long?)Placement.Element(W.Wp + "extent")?.Attribute("cx") ?? 0) / W.EmuPerPoint);

        public float Height => (float)(((long?)Placement.Element(W.Wp + "extent")?.Attribute("cy") ?? 0) / W.EmuPerPoint);

        public WTextBody TextBody
        {
            get
            {
                var txbx = W.Ensure(Wsp, W.Wps + "txbx", new[] { W.Wps + "cNvPr", W.Wps + "cNvSpPr", W.Wps + "cNvCnPr", W.Wps + "spPr", W.Wps + "style", W.Wps + "extLst", W.Wps + "txbx", W.Wps + "linkedTxbx", W.Wps + "bodyPr" });
                var content = txbx.Element(W.N("txbxContent"));
                if (content == null)
                    txbx.Add(content = new XElement(W.N("txbxContent"), new XElement(W.N("p"))));
                return Of(content, () => new WTextBody(Document, content));
            }
        }

        public LineFormat LineFormat => new LineFormat(Wsp);
    }

    public class LineFormat
    {
        readonly XElement wsp;

        internal LineFormat(XElement wsp)
        {
            this.wsp = wsp;
        }

        /// <summary>The outline's colour; a transparent one takes the outline away.</summary>
        public Color Color
        {
            set
            {
                var spPr = W.Ensure(wsp, W.Wps + "spPr", new[] { W.Wps + "cNvPr", W.Wps + "cNvSpPr", W.Wps + "cNvCnPr", W.Wps + "spPr", W.Wps + "style", W.Wps + "txbx", W.Wps + "bodyPr" });
                var ln = W.Ensure(spPr, W.A + "ln", new[] { W.A + "xfrm", W.A + "custGeom", W.A + "prstGeom", W.A + "noFill", W.A + "solidFill", W.A + "gradFill", W.A + "blipFill", W.A + "pattFill", W.A + "grpFill", W.A + "ln", W.A + "effectLst", W.A + "effectDag", W.A + "scene3d", W.A + "sp3d", W.A + "extLst" });
                ln.Elements().Where(e => e.Name.LocalName.EndsWith("Fill")).Remove();
                ln.AddFirst(value.A == 0
                    ? new XElement(W.A + "noFill")
                    : new XElement(W.A + "solidFill", new XElement(W.A + "srgbClr", new XAttribute("val", value.Hex))));
            }
        }
    }
}
