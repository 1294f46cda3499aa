// Stands in for Syncfusion.DocIORenderer.DocIORenderer (package Syncfusion.Xamarin.DocIORenderer):
// ConvertToPDF as DocIOTools calls it. The PDF holds the document's text in reading order: the
// headers' and footers' paragraphs, then the body's; a paragraph is one line (its text runs and
// field results, then the text of its shapes' text boxes), a table row is one line of its cells'
// text separated by " | ". Fonts, layout and pictures are not rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using Syncfusion.DocIO.DLS;
using Syncfusion.Pdf;

namespace Syncfusion.DocIORenderer
{
    public class DocIORenderer : IDisposable
    {
        public PdfDocument ConvertToPDF(WordDocument document)
        {
            var pdf = new PdfDocument();
            foreach (var section in document.Sections)
            {
                foreach (var headerFooter in section.ChildEntities.OfType<WHeaderFooter>())
                    foreach (var line in Lines(headerFooter.ChildEntities))
                        pdf.AddLine(line);
                foreach (var line in Lines(section.Body.ChildEntities))
                    pdf.AddLine(line);
            }
            return pdf;
        }

        static IEnumerable<string> Lines(EntityCollection blocks)
        {
            foreach (var block in blocks)
            {
                if (block is WParagraph paragraph)
                {
                    var items = paragraph.ChildEntities.ToList();
                    yield return string.Concat(items.Select(e => e is WTextRange range ? range.Text : e is WField field ? field.Text : string.Empty));
                    foreach (var shape in items.OfType<Shape>())
                        foreach (var line in Lines(shape.TextBody.ChildEntities))
                            yield return line;
                }
                else if (block is WTable table)
                {
                    foreach (WTableRow row in table.Rows)
                        yield return string.Join(" | ", row.Cells.Select(cell => string.Join(" ", Lines(cell.ChildEntities).Where(l => l.Length > 0))));
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
