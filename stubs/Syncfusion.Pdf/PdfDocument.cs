// Stands in for Syncfusion.Pdf.PdfDocument (package Syncfusion.Xamarin.Pdf): Save and Close as
// DocIOTools calls them on the document DocIORenderer made. The document is lines of text, laid
// out top to bottom on A4 pages in Helvetica 10 pt, long lines wrapped, and written as PDF 1.4.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

[assembly: InternalsVisibleTo("Syncfusion.DocIORenderer.Portable")]

namespace Syncfusion.Pdf
{
    public class PdfDocument
    {
        const int PageWidth = 595, PageHeight = 842, Margin = 50, FontSize = 10, Leading = 13, Columns = 95;

        readonly List<string> lines = new List<string>();

        internal void AddLine(string text)
        {
            text = (text ?? string.Empty).Replace('\t', ' ');
            do
            {
                int cut = text.Length <= Columns ? text.Length : (text.LastIndexOf(' ', Columns) is int space && space > 0 ? space : Columns);
                lines.Add(text.Substring(0, cut));
                text = text.Substring(cut).TrimStart();
            }
            while (text.Length > 0);
        }

        public void Save(Stream stream)
        {
            int perPage = (PageHeight - 2 * Margin) / Leading;
            var pages = lines.Count == 0 ? new List<List<string>> { new List<string>() }
                : lines.Select((line, i) => (line, i)).GroupBy(x => x.i / perPage).Select(g => g.Select(x => x.line).ToList()).ToList();

            var objects = new List<byte[]>();
            objects.Add(Latin1("<< /Type /Catalog /Pages 2 0 R >>"));
            objects.Add(Latin1($"<< /Type /Pages /Kids [{string.Join(" ", pages.Select((p, i) => $"{4 + 2 * i} 0 R"))}] /Count {pages.Count} >>"));
            objects.Add(Latin1("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"));
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add(Latin1($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {PageWidth} {PageHeight}] /Resources << /Font << /F1 3 0 R >> >> /Contents {5 + 2 * i} 0 R >>"));
                var content = new StringBuilder($"BT /F1 {FontSize} Tf {Leading} TL {Margin} {PageHeight - Margin} Td\n");
                foreach (var line in pages[i])
                    content.Append('(').Append(Escape(line)).Append(") Tj T*\n");
                content.Append("ET");
                var data = Latin1(content.ToString());
                objects.Add(Latin1($"<< /Length {data.Length} >>\nstream\n").Concat(data).Concat(Latin1("\nendstream")).ToArray());
            }

            var output = new MemoryStream();
            output.Write(Latin1("%PDF-1.4\n"));
            var offsets = new List<long>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(output.Position);
                output.Write(Latin1($"{i + 1} 0 obj\n"));
                output.Write(objects[i]);
                output.Write(Latin1("\nendobj\n"));
            }
            long xref = output.Position;
            var table = new StringBuilder($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                table.Append(offset.ToString("D10")).Append(" 00000 n \n");
            table.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            output.Write(Latin1(table.ToString()));
            output.Position = 0;
            output.CopyTo(stream);
        }

        /// <summary>
        /// Close has an empty body here, whereas the library's Close releases the document's
        /// resources.
        /// </summary>
        public void Close()
        {
        }

        /// <summary>
        /// Characters above U+00FF become '?' here, because only the standard Helvetica font is
        /// used, while the library can embed fonts and draw such text.
        /// </summary>
        static string Escape(string text) => new string(text.Select(c => c > 255 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");

        static byte[] Latin1(string text) => Encoding.Latin1.GetBytes(text);
    }
}
