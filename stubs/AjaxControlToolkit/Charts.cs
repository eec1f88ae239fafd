// Stand-in for AjaxControlToolkit's BarChart and PieChart: drawn on the server as inline SVG from their data,
// with the category names and values written out as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    public enum BarChartType { Column, StackedColumn, Column100, Bar, StackedBar, Bar100 }

    public class BarChartSeries
    {
        public string Name { get; set; }
        public decimal[] Data { get; set; }
        public string BarColor { get; set; }
    }

    public class PieChartValue
    {
        public string Category { get; set; }
        public decimal Data { get; set; }
        public string PieChartValueColor { get; set; }
        public string PieChartValueStrokeColor { get; set; }
    }

    public abstract class ChartBase : WebControl
    {
        protected ChartBase() : base(HtmlTextWriterTag.Div) { }
        public string ChartTitle { get; set; }
        public string ChartTitleColor { get; set; }
        public string ChartWidth { get; set; }
        public string ChartHeight { get; set; }
        public string Theme { get; set; }

        protected int W => int.TryParse(ChartWidth, out var v) ? v : 400;
        protected int H => int.TryParse(ChartHeight, out var v) ? v : 300;
        protected static string N(double d) => d.ToString("0.##", CultureInfo.InvariantCulture);
        protected static string V(decimal d) => d.ToString(CultureInfo.InvariantCulture);
        protected static string E(string s) => HttpUtility.HtmlEncode(s ?? "");
        protected static string Legend(string color, string text) => $"<span style=\"color:{E(color)}\">&#9632;</span> {text} ";

        protected override void RenderContents(HtmlTextWriter writer)
        {
            var svg = new StringBuilder();
            svg.Append($"<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"{W}\" height=\"{H}\" viewBox=\"0 0 {W} {H}\">");
            svg.Append($"<text x=\"{N(W / 2.0)}\" y=\"18\" text-anchor=\"middle\" font-weight=\"bold\" fill=\"{E(ChartTitleColor ?? "#000")}\">{E(ChartTitle)}</text>");
            var legend = new StringBuilder();
            Draw(svg, legend);
            writer.Write(svg.Append("</svg><div>").Append(legend).Append("</div>").ToString());
        }

        protected abstract void Draw(StringBuilder svg, StringBuilder legend);
    }

    public class BarChart : ChartBase
    {
        /// <summary>
        /// ChartType is never read in this stub, so every chart is drawn as side-by-side vertical
        /// columns. The toolkit's BarChart also draws stacked, horizontal and 100% variants.
        /// </summary>
        public BarChartType ChartType { get; set; }
        public string CategoriesAxis { get; set; }
        public string CategoryAxisLineColor { get; set; }
        public string ValueAxisLineColor { get; set; }
        public string BaseLineColor { get; set; }
        /// <summary>
        /// ValueAxisLines is ignored here and no value grid lines are drawn, while the toolkit's
        /// BarChart draws that many lines across the value axis.
        /// </summary>
        public int ValueAxisLines { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<BarChartSeries> Series { get; } = new List<BarChartSeries>();

        protected override void Draw(StringBuilder svg, StringBuilder legend)
        {
            var cats = (CategoriesAxis ?? "").Split(',');
            int n = Math.Max(cats.Length, Series.Select(s => s.Data?.Length ?? 0).DefaultIfEmpty(0).Max());
            double max = (double)Series.SelectMany(s => s.Data ?? new decimal[0]).DefaultIfEmpty(0).Max();
            if (max <= 0) max = 1;
            double x0 = 40, y0 = 30, pw = W - 50, ph = H - 70, gw = pw / Math.Max(n, 1), bw = gw * 0.8 / Math.Max(Series.Count, 1);
            svg.Append($"<line x1=\"{x0}\" y1=\"{y0}\" x2=\"{x0}\" y2=\"{N(y0 + ph)}\" stroke=\"{E(ValueAxisLineColor ?? "#000")}\"/>");
            svg.Append($"<line x1=\"{x0}\" y1=\"{N(y0 + ph)}\" x2=\"{N(x0 + pw)}\" y2=\"{N(y0 + ph)}\" stroke=\"{E(BaseLineColor ?? CategoryAxisLineColor ?? "#000")}\"/>");
            for (int i = 0; i < n; i++)
            {
                string cat = i < cats.Length ? cats[i].Trim() : "";
                svg.Append($"<text x=\"{N(x0 + gw * (i + 0.5))}\" y=\"{N(y0 + ph + 15)}\" text-anchor=\"middle\" font-size=\"11\">{E(cat)}</text>");
                for (int s = 0; s < Series.Count; s++)
                {
                    var data = Series[s].Data;
                    if (data == null || i >= data.Length) continue;
                    double h = Math.Max(0, (double)data[i]) / max * ph, x = x0 + gw * i + gw * 0.1 + bw * s, y = y0 + ph - h;
                    svg.Append($"<rect x=\"{N(x)}\" y=\"{N(y)}\" width=\"{N(bw)}\" height=\"{N(h)}\" fill=\"{E(Series[s].BarColor)}\"><title>{E(Series[s].Name)} {E(cat)}: {V(data[i])}</title></rect>");
                    svg.Append($"<text x=\"{N(x + bw / 2)}\" y=\"{N(y - 2)}\" text-anchor=\"middle\" font-size=\"10\">{V(data[i])}</text>");
                }
            }
            foreach (var s in Series) legend.Append(Legend(s.BarColor, E(s.Name)));
        }
    }

    public class PieChart : ChartBase
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<PieChartValue> PieChartValues { get; } = new List<PieChartValue>();

        protected override object SaveViewState() =>
            new Pair(base.SaveViewState(), PieChartValues.Select(v => new object[] { v.Category, v.Data, v.PieChartValueColor, v.PieChartValueStrokeColor }).ToArray());

        protected override void LoadViewState(object savedState)
        {
            var p = (Pair)savedState;
            base.LoadViewState(p.First);
            if (PieChartValues.Count == 0)
                foreach (object[] v in (object[])p.Second)
                    PieChartValues.Add(new PieChartValue { Category = (string)v[0], Data = (decimal)v[1], PieChartValueColor = (string)v[2], PieChartValueStrokeColor = (string)v[3] });
        }

        protected override void Draw(StringBuilder svg, StringBuilder legend)
        {
            double total = PieChartValues.Sum(v => Math.Max(0, (double)v.Data)), r = Math.Max(10, Math.Min(W, H - 30) / 2.0 - 10);
            double cx = W / 2.0, cy = 30 + (H - 30) / 2.0, a = -Math.PI / 2;
            foreach (var v in PieChartValues)
            {
                string label = $"{E(v.Category)}: {V(v.Data)}", paint = $"fill=\"{E(v.PieChartValueColor)}\" stroke=\"{E(v.PieChartValueStrokeColor)}\"";
                double f = total > 0 ? Math.Max(0, (double)v.Data) / total : 0;
                if (f >= 0.9999)
                    svg.Append($"<circle cx=\"{N(cx)}\" cy=\"{N(cy)}\" r=\"{N(r)}\" {paint}><title>{label}</title></circle>");
                else if (f > 0)
                {
                    double b = a + f * 2 * Math.PI;
                    svg.Append($"<path d=\"M{N(cx)},{N(cy)} L{N(cx + r * Math.Cos(a))},{N(cy + r * Math.Sin(a))} A{N(r)},{N(r)} 0 {(f > 0.5 ? 1 : 0)} 1 {N(cx + r * Math.Cos(b))},{N(cy + r * Math.Sin(b))} Z\" {paint}><title>{label}</title></path>");
                    a = b;
                }
                legend.Append(Legend(v.PieChartValueColor, label));
            }
        }
    }
}
