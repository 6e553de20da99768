using System;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using Wms.Print.Service.Grid;

[assembly: InternalsVisibleTo("WmsApp.Tests")]

namespace Wms.Print
{
    /// <summary>How a certificate prints its table, and whose it is.</summary>
    public class PrintInfo
    {
        /// <summary>Fit the column widths to their texts instead of taking widths.</summary>
        public bool autoWidth { get; set; }

        /// <summary>The width of each column, in hundredths of an inch (narrowed in proportion where they exceed the page).</summary>
        public int[] widths { get; set; }

        public string companyName { get; set; }
        public string address { get; set; }
    }

    /// <summary>Prints test certificates: a table of the goods tested, under the company, title, number and date.</summary>
    public class HCPrintcs
    {
        private const float Gap = 4f;

        /// <summary>Prints the certificate of table to printerName, onto as many pages as its rows take.</summary>
        public void printDataTable(DataTable table, PrintInfo info, string title, string seqNo, string date, string printerName)
        {
            Document(table, info, title, seqNo, date, printerName).Print();
        }

        /// <summary>The nine-column record: its caller passes the delivery date with its time, the certificate shows the day.</summary>
        public void printDataTable2(DataTable table, PrintInfo info, string title, string seqNo, string date, string printerName)
        {
            Document(table, info, title, seqNo, DateTime.TryParse(date, out DateTime day) ? day.ToString("yyyy-MM-dd") : date, printerName).Print();
        }

        /// <summary>The certificate's document: on each page the company, title, number and date, the rows that fit under the captions, the address.</summary>
        internal static PrintDocument Document(DataTable table, PrintInfo info, string title, string seqNo, string date, string printerName)
        {
            int first = 0;
            var document = new PrintDocument { DocumentName = title };
            document.PrinterSettings.PrinterName = printerName;
            document.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            document.BeginPrint += (s, e) => first = 0;
            document.PrintPage += (s, e) =>
            {
                Graphics g = e.Graphics;
                RectangleF b = DrawGrid.PageInPoints(e);
                using (Font companyFont = DrawGrid.Font(16f, FontStyle.Bold))
                using (Font titleFont = DrawGrid.Font(14f, FontStyle.Bold))
                using (Font font = DrawGrid.Font(10f))
                using (Font captionFont = DrawGrid.Font(10f, FontStyle.Bold))
                {
                    float y = b.Top;
                    foreach (var line in new[] { Tuple.Create(info.companyName, companyFont), Tuple.Create(title, titleFont) })
                    {
                        if (!string.IsNullOrEmpty(line.Item1))
                        {
                            float height = line.Item2.GetHeight(g) + Gap;
                            DrawGrid.DrawText(g, line.Item1, line.Item2, new RectangleF(b.Left, y, b.Width, height), StringAlignment.Center);
                            y += height;
                        }
                    }
                    float lineHeight = font.GetHeight(g) + Gap;
                    DrawGrid.DrawText(g, "编号：" + seqNo, font, new RectangleF(b.Left, y, b.Width / 2, lineHeight), StringAlignment.Near);
                    DrawGrid.DrawText(g, "日期：" + date, font, new RectangleF(b.Left + b.Width / 2, y, b.Width / 2, lineHeight), StringAlignment.Far);
                    y += lineHeight;

                    float[] widths = Widths(g, table, info, font, b.Width);
                    float left = b.Left + (b.Width - widths.Sum()) / 2;
                    float rowHeight = font.GetHeight(g) + 8;
                    y = DrawGrid.Draw(g, left, y, widths, null, rowHeight, 1, (r, c) => table.Columns[c].Caption, captionFont);
                    float addressHeight = string.IsNullOrEmpty(info.address) ? 0 : lineHeight + Gap;
                    int count = Math.Min(table.Rows.Count - first, Math.Max(1, (int)((b.Bottom - y - addressHeight) / rowHeight)));
                    int from = first;
                    y = DrawGrid.Draw(g, left, y, widths, null, rowHeight, count, (r, c) => Convert.ToString(table.Rows[from + r][c]), font);
                    if (addressHeight > 0)
                    {
                        DrawGrid.DrawText(g, "地址：" + info.address, font, new RectangleF(b.Left, y + Gap, b.Width, lineHeight), StringAlignment.Near);
                    }
                    first += count;
                }
                e.HasMorePages = first < table.Rows.Count;
            };
            return document;
        }

        /// <summary>info.widths, or widths fitted to the texts when autoWidth (or the widths do not match the columns); narrowed to the page.</summary>
        private static float[] Widths(Graphics g, DataTable table, PrintInfo info, Font font, float pageWidth)
        {
            int columns = table.Columns.Count;
            float[] widths = !info.autoWidth && info.widths != null && info.widths.Length == columns
                ? info.widths.Select(w => w * 0.72f).ToArray()
                : Enumerable.Range(0, columns).Select(c => table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[c]))
                    .Concat(new[] { table.Columns[c].Caption }).Max(t => g.MeasureString(t, font).Width) + 8).ToArray();
            float sum = widths.Sum();
            return sum <= pageWidth ? widths : widths.Select(w => w * pageWidth / sum).ToArray();
        }
    }
}
