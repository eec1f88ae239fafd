// Stand-in for Microsoft.ReportViewer.WebForms: ReportViewer.LocalReport renders an RDLC's datasets to a plain PDF
// (title, then "Field: value" lines per row), read from the ReportDataSource objects by field name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI.WebControls;
using System.Xml.Linq;

namespace Microsoft.Reporting.WebForms
{
    public class ReportViewer : WebControl
    {
        /// <summary>
        /// This ReportViewer renders as an empty div, while the real control shows an interactive
        /// viewer with a toolbar.
        /// </summary>
        public LocalReport LocalReport { get; } = new LocalReport();
    }

    public sealed class Warning { }

    public sealed class ReportDataSource
    {
        public ReportDataSource() { }
        public ReportDataSource(string name, object dataSourceValue) { Name = name; Value = dataSourceValue; }
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource> { }

    public sealed class LocalReport
    {
        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();
        public string ReportPath { get; set; }
        /// <summary>
        /// EnableExternalImages is stored but unused, since this stub draws no images.
        /// </summary>
        public bool EnableExternalImages { get; set; }

        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding,
            out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            // Only PDF is produced here and deviceInfo is ignored, while the real LocalReport also
            // renders formats such as Excel, Word and Image. The warnings array returned below is
            // always empty.
            if (!string.Equals(format, "PDF", StringComparison.OrdinalIgnoreCase))
                throw new NotSupportedException("Only PDF rendering is supported: " + format);
            string path = ReportPath;
            if (!Path.IsPathRooted(path))
                path = Path.Combine(HttpRuntime.AppDomainAppPath ?? AppDomain.CurrentDomain.BaseDirectory, path.TrimStart('~', '/'));
            var doc = XDocument.Load(path);
            IEnumerable<XElement> All(XContainer c, string name) => c.Descendants().Where(e => e.Name.LocalName == name);
            string title = All(doc, "Value").Select(v => v.Value.Trim()).FirstOrDefault(v => v.Length > 0 && !v.StartsWith("="))
                ?? Path.GetFileNameWithoutExtension(path);
            var lines = new List<(bool bold, string text)> { (true, title), (false, "") };
            foreach (var ds in All(doc, "DataSet"))
            {
                string dsName = (string)ds.Attribute("Name");
                var source = DataSources.FirstOrDefault(s => s.Name == dsName)
                    ?? throw new InvalidOperationException("A data source instance has not been supplied for the data source '" + dsName + "'.");
                var fields = All(ds, "Field").Select(f => (label: (string)f.Attribute("Name"),
                    member: All(f, "DataField").Select(d => d.Value).FirstOrDefault() ?? (string)f.Attribute("Name"))).ToList();
                IEnumerable rows = source.Value is DataTable t ? t.DefaultView : source.Value as IEnumerable ?? new[] { source.Value };
                foreach (var row in rows)
                {
                    foreach (var (label, member) in fields)
                    {
                        var prop = TypeDescriptor.GetProperties(row).Find(member, true);
                        string text = label + ": " + Convert.ToString(prop?.GetValue(row), CultureInfo.CurrentCulture);
                        foreach (var part in text.Replace("\r\n", "\n").Split('\n'))
                            foreach (var w in Wrap(part, 90)) lines.Add((false, w));
                    }
                    lines.Add((false, ""));
                }
            }
            mimeType = "application/pdf"; encoding = null; fileNameExtension = "pdf";
            streams = new string[0]; warnings = new Warning[0];
            return Pdf(lines);
        }

        static IEnumerable<string> Wrap(string s, int width)
        {
            while (s.Length > width)
            {
                int cut = s.LastIndexOf(' ', width);
                if (cut <= 0) cut = width;
                yield return s.Substring(0, cut);
                s = s.Substring(cut).TrimStart();
            }
            yield return s;
        }

        static byte[] Pdf(List<(bool bold, string text)> lines)
        {
            const int perPage = 56;
            var enc = Encoding.GetEncoding(1252);
            var ms = new MemoryStream();
            var offsets = new List<long>();
            void Write(string s) { var b = enc.GetBytes(s); ms.Write(b, 0, b.Length); }
            void Obj(string body) { offsets.Add(ms.Position); Write(offsets.Count + " 0 obj\n" + body + "\nendobj\n"); }
            string Esc(string s) => new string(s.Select(c => c < 32 ? '?' : c).ToArray())
                .Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
            int pages = Math.Max(1, (lines.Count + perPage - 1) / perPage);
            Write("%PDF-1.4\n%\xE2\xE3\xCF\xD3\n");
            Obj("<< /Type /Catalog /Pages 2 0 R >>");
            Obj("<< /Type /Pages /Count " + pages + " /Kids [" +
                string.Join(" ", Enumerable.Range(0, pages).Select(i => (5 + 2 * i) + " 0 R")) + "] >>");
            Obj("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>");
            Obj("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>");
            for (int p = 0; p < pages; p++)
            {
                var sb = new StringBuilder("BT\n14 TL\n50 792 Td\n");
                foreach (var (bold, text) in lines.Skip(p * perPage).Take(perPage))
                    sb.Append(bold ? "/F2 13 Tf\n" : "/F1 10 Tf\n").Append('(').Append(Esc(text)).Append(") Tj T*\n");
                sb.Append("ET");
                string content = sb.ToString();
                Obj("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R /F2 4 0 R >> >> /Contents "
                    + (6 + 2 * p) + " 0 R >>");
                Obj("<< /Length " + enc.GetByteCount(content) + " >>\nstream\n" + content + "\nendstream");
            }
            long xref = ms.Position;
            Write("xref\n0 " + (offsets.Count + 1) + "\n0000000000 65535 f \n");
            foreach (var o in offsets) Write(o.ToString("D10") + " 00000 n \n");
            Write("trailer\n<< /Size " + (offsets.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return ms.ToArray();
        }
    }
}
