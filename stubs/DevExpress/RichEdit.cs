// Stands in for the commercial DevExpress rich-edit document server: it keeps a document made
// from HTML as its text (one line per block, table cells side by side) and saves that text as a
// plain PDF, on A4 pages turned to landscape when the first section asks for it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit
{
    public class PrintingOptions
    {
        public bool EnablePageBackgroundOnPrint { get; set; }
    }

    public class RichEditDocumentServerOptions
    {
        public PrintingOptions Printing { get; } = new PrintingOptions();
    }

    public class RichEditDocumentServer
    {
        private string htmlText = "";

        public RichEditDocumentServerOptions Options { get; } = new RichEditDocumentServerOptions();
        public Document Document { get; private set; } = new Document(new List<string>());

        public string HtmlText
        {
            get => htmlText;
            set
            {
                htmlText = value ?? "";
                Document = new Document(HtmlToLines(htmlText));
            }
        }

        public void ExportToPdf(string fileName)
        {
            File.WriteAllBytes(fileName, PdfDocument.Create(Document));
        }

        private static List<string> HtmlToLines(string html)
        {
            string text = Regex.Replace(html, @"<(head|style|script)\b.*?</\1\s*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>|</(p|div|tr|li|table|h[1-6])\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</t[dh]\s*>", "    ", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", ""));
            return text.Split('\n').Select(line => line.Trim()).Where(line => line.Length > 0).ToList();
        }
    }

    /// <summary>
    /// A PDF 1.4 file with the document's lines in Helvetica, wrapped to the page width.
    /// </summary>
    internal static class PdfDocument
    {
        private const int Margin = 40, FontSize = 9, Leading = 12;

        public static byte[] Create(Document document)
        {
            bool landscape = document.Sections.Count > 0 && document.Sections[0].Page.Landscape;
            int width = landscape ? 842 : 595, height = landscape ? 595 : 842;
            // Helvetica averages about half the font size per character.
            int lineLength = (width - 2 * Margin) * 2 / FontSize;
            int linesPerPage = (height - 2 * Margin) / Leading;

            List<string> lines = new List<string>();
            foreach (string line in document.Lines)
                for (int start = 0; start < line.Length; start += lineLength)
                    lines.Add(line.Substring(start, System.Math.Min(lineLength, line.Length - start)));

            int pageCount = System.Math.Max(1, (lines.Count + linesPerPage - 1) / linesPerPage);
            List<string> objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, pageCount).Select(p => (4 + 2 * p) + " 0 R")) + "] /Count " + pageCount + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (int page = 0; page < pageCount; page++)
            {
                StringBuilder content = new StringBuilder();
                content.Append("BT /F1 " + FontSize + " Tf " + Leading + " TL " + Margin + " " + (height - Margin) + " Td\n");
                foreach (string line in lines.Skip(page * linesPerPage).Take(linesPerPage))
                    content.Append("(" + Escape(line) + ") Tj T*\n");
                content.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * page) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }

            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets) pdf.Append(offset.ToString("D10") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.GetEncoding(28591).GetBytes(pdf.ToString());
        }

        /// <summary>
        /// Characters outside Latin-1 become '?', so that each character is one byte.
        /// </summary>
        private static string Escape(string line)
        {
            StringBuilder escaped = new StringBuilder();
            foreach (char c in line)
            {
                if (c == '\\' || c == '(' || c == ')') escaped.Append('\\');
                escaped.Append(c > 255 ? '?' : c);
            }
            return escaped.ToString();
        }
    }
}

namespace DevExpress.XtraRichEdit.API.Native
{
    public class SectionPage
    {
        public bool Landscape { get; set; }
    }

    public class Section
    {
        public SectionPage Page { get; } = new SectionPage();
    }

    public class Document
    {
        internal Document(List<string> lines) { Lines = lines; }

        internal List<string> Lines { get; }
        public List<Section> Sections { get; } = new List<Section> { new Section() };
    }
}
