// Stands in for Syncfusion.DocIO.DLS's WTable, WTableRow, WTableCell, their collections and formats
// (package Syncfusion.Xamarin.DocIO), as DocIOTools fills the report tables: a table's Title is its
// alternative-text title (w:tblCaption); rows are cloned, added and removed in the XML; the row
// height, row borders and shading, cell left padding and horizontal merges are written as
// WordprocessingML says them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Syncfusion.Drawing;

namespace Syncfusion.DocIO.DLS
{
    public enum TableRowHeightType { AtLeast, Exactly }

    public class WTable : Entity
    {
        internal WTable(WordDocument document, XElement tbl) : base(document, tbl)
        {
        }

        public override EntityType EntityType => EntityType.Table;

        public string Title => (string)Element.Element(W.N("tblPr"))?.Element(W.N("tblCaption"))?.Attribute(W.N("val"));

        public WRowCollection Rows => new WRowCollection(this);

        public EntityCollection ChildEntities => new EntityCollection(() => Rows);

        /// <summary>Merges the cells <paramref name="startCell"/> to <paramref name="endCell"/> of a row into the first: it spans their grid columns and takes their paragraphs.</summary>
        public void ApplyHorizontalMerge(int rowIndex, int startCell, int endCell)
        {
            // Unlike Syncfusion, which keeps every cell and marks the merged ones as a horizontal
            // merge's start and continuation, this stub removes the merged cells from the row and
            // widens the first with gridSpan. After a merge the row's Cells count and the indices
            // of later cells are therefore smaller.
            var cells = Rows[rowIndex].Element.Elements(W.N("tc")).ToList();
            if (startCell >= endCell || endCell >= cells.Count)
                return;
            var first = cells[startCell];
            int span = 0;
            foreach (var cell in cells.Skip(startCell).Take(endCell - startCell + 1))
                span += (int?)cell.Element(W.N("tcPr"))?.Element(W.N("gridSpan"))?.Attribute(W.N("val")) ?? 1;
            foreach (var cell in cells.Skip(startCell + 1).Take(endCell - startCell))
            {
                var blocks = cell.Elements().Where(e => e.Name != W.N("tcPr")).Where(e => e.Name != W.N("p") || e.Value.Length > 0 || e.Descendants(W.N("fldSimple")).Any() || e.Descendants(W.N("fldChar")).Any()).ToList();
                first.Add(blocks);
                cell.Remove();
            }
            var tcPr = W.Ensure(first, "tcPr", W.CellSequence);
            W.Ensure(tcPr, "gridSpan", W.TcPrSequence).SetAttributeValue(W.N("val"), span);
        }
    }

    public class WRowCollection : IEnumerable<WTableRow>
    {
        readonly WTable table;

        internal WRowCollection(WTable table)
        {
            this.table = table;
        }

        IEnumerable<WTableRow> Items => table.Element.Elements(W.N("tr")).Select(tr => Entity.Of(tr, () => new WTableRow(table.Document, tr)));

        public int Count => Items.Count();

        public WTableRow this[int index] => Items.ElementAt(index);

        public Entity LastItem => Items.LastOrDefault();

        public int IndexOf(IEntity row) => Items.ToList().FindIndex(r => ReferenceEquals(r, row));

        public void Add(WTableRow row) => table.Element.Add(row.Element);

        public void Remove(WTableRow row) => row.Element.Remove();

        public void RemoveAt(int index) => this[index].Element.Remove();

        public void Clear() => table.Element.Elements(W.N("tr")).Remove();

        public IEnumerator<WTableRow> GetEnumerator() => Items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WTableRow : Entity
    {
        internal WTableRow(WordDocument document, XElement tr) : base(document, tr)
        {
        }

        public override EntityType EntityType => EntityType.TableRow;

        /// <summary>A copy of the row, not yet in any table.</summary>
        public WTableRow Clone()
        {
            var copy = new XElement(Element);
            return new WTableRow(Document, copy);
        }

        public WCellCollection Cells => new WCellCollection(this);

        public EntityCollection ChildEntities => new EntityCollection(() => Cells);

        XElement TrHeight => W.Ensure(W.Ensure(Element, "trPr", W.RowSequence), "trHeight");

        public float Height
        {
            get => ((int?)Element.Element(W.N("trPr"))?.Element(W.N("trHeight"))?.Attribute(W.N("val")) ?? 0) / 20f;
            set => TrHeight.SetAttributeValue(W.N("val"), W.Twips(value));
        }

        public TableRowHeightType HeightType
        {
            get => (string)Element.Element(W.N("trPr"))?.Element(W.N("trHeight"))?.Attribute(W.N("hRule")) == "exact" ? TableRowHeightType.Exactly : TableRowHeightType.AtLeast;
            set => TrHeight.SetAttributeValue(W.N("hRule"), value == TableRowHeightType.Exactly ? "exact" : "atLeast");
        }

        public RowFormat RowFormat => new RowFormat(Element);
    }

    /// <summary>The row's own table properties (w:tblPrEx): its shading and its borders.</summary>
    public class RowFormat
    {
        readonly XElement tr;

        internal RowFormat(XElement tr)
        {
            this.tr = tr;
        }

        XElement TblPrEx => W.Ensure(tr, "tblPrEx", W.RowSequence);

        /// <summary>
        /// Only a setter here, where Syncfusion's RowFormat.BackColor can also be read.
        /// </summary>
        public Color BackColor
        {
            set
            {
                var shd = W.Ensure(TblPrEx, "shd", W.TblPrExSequence);
                shd.SetAttributeValue(W.N("val"), "clear");
                shd.SetAttributeValue(W.N("color"), "auto");
                shd.SetAttributeValue(W.N("fill"), value.A == 0 ? "auto" : value.Hex);
            }
        }

        public Borders Borders => new Borders(() => W.Ensure(TblPrEx, "tblBorders", W.TblPrExSequence));
    }

    public class Borders
    {
        readonly System.Func<XElement> borders;

        internal Borders(System.Func<XElement> borders)
        {
            this.borders = borders;
        }

        public Border Left => new Border(() => W.Ensure(borders(), "left", W.BordersSequence));
        public Border Right => new Border(() => W.Ensure(borders(), "right", W.BordersSequence));
        public Border Vertical => new Border(() => W.Ensure(borders(), "insideV", W.BordersSequence));
    }

    public class Border
    {
        readonly System.Func<XElement> border;

        internal Border(System.Func<XElement> border)
        {
            this.border = border;
        }

        /// <summary>A single line of that colour; a transparent colour takes the line away.</summary>
        public Color Color
        {
            // Only a setter here, where Syncfusion's Border.Color can also be read.
            set
            {
                var b = border();
                b.SetAttributeValue(W.N("val"), value.A == 0 ? "nil" : "single");
                b.SetAttributeValue(W.N("sz"), 4);
                b.SetAttributeValue(W.N("space"), 0);
                b.SetAttributeValue(W.N("color"), value.Hex);
            }
        }
    }

    public class WCellCollection : IEnumerable<WTableCell>
    {
        readonly WTableRow row;

        internal WCellCollection(WTableRow row)
        {
            this.row = row;
        }

        IEnumerable<WTableCell> Items => row.Element.Elements(W.N("tc")).Select(tc => Entity.Of(tc, () => new WTableCell(row.Document, tc)));

        public int Count => Items.Count();

        public WTableCell this[int index] => Items.ElementAt(index);

        public IEnumerator<WTableCell> GetEnumerator() => Items.ToList().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class WTableCell : Entity
    {
        internal WTableCell(WordDocument document, XElement tc) : base(document, tc)
        {
        }

        public override EntityType EntityType => EntityType.TableCell;

        public EntityCollection ChildEntities => new EntityCollection(() => Blocks(Document, Element));

        public CellFormat CellFormat => new CellFormat(Element);
    }

    public class CellFormat
    {
        readonly XElement tc;

        internal CellFormat(XElement tc)
        {
            this.tc = tc;
        }

        public Paddings Paddings => new Paddings(() => W.Ensure(W.Ensure(tc, "tcPr", W.CellSequence), "tcMar", W.TcPrSequence));
    }

    public class Paddings
    {
        readonly System.Func<XElement> margins;

        internal Paddings(System.Func<XElement> margins)
        {
            this.margins = margins;
        }

        /// <summary>The cell's left margin in points.</summary>
        public float Left
        {
            // Only a setter here, where Syncfusion's Paddings.Left can also be read.
            set
            {
                var left = W.Ensure(margins(), "left", "top", "start", "left", "bottom", "end", "right");
                left.SetAttributeValue(W.N("w"), W.Twips(value));
                left.SetAttributeValue(W.N("type"), "dxa");
            }
        }
    }
}
