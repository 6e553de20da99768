using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Wms.Print.DocumentObject;
using Wms.Print.Service.Grid;

namespace Wms.Print
{
    /// <summary>
    /// A note printed page by page. Each page holds, from the top: the title (BarCode), the order's facts
    /// (Header), the column titles (MultiHeader1), that page's rows of Body1 in a ruled grid, the part under
    /// the table (Bottom) and the page number (Footer). A part left null is left out. Pages are drawn in
    /// points; an image counts 96 pixels an inch.
    /// </summary>
    public class OutBoundPrint
    {
        private const float Gap = 3f;

        /// <summary>Body rows a page; 0 fits as many as the page holds.</summary>
        private readonly int printRow;

        /// <summary>Whether every page rules printRow rows, so that Bottom and Footer sit at the same place on each sheet.</summary>
        private bool fixedGrid;

        /// <summary>The pages the caller counted (PrintTorrofen), or 0 to count them from the rows.</summary>
        private int givenPages;

        private int page;
        private int pages;

        public OutBoundPrint(bool landscape, Margins margins) : this(landscape, margins, null, 0)
        {
        }

        public OutBoundPrint(bool landscape, Margins margins, PaperSize paperSize, int printRow)
        {
            this.printRow = printRow;
            PrintDocument = new PrintDocument();
            PrintDocument.DefaultPageSettings.Landscape = landscape;
            PrintDocument.DefaultPageSettings.Margins = margins;
            if (paperSize != null)
            {
                PrintDocument.DefaultPageSettings.PaperSize = paperSize;
            }
            PrintDocument.BeginPrint += (s, e) => page = 0;
            PrintDocument.PrintPage += PrintPage;
        }

        public TitlePart BarCode { get; set; }
        public FieldsPart Header { get; set; }
        public ColumnsPart MultiHeader1 { get; set; }
        public BodyPart Body1 { get; set; }
        public FieldsPart Bottom { get; set; }
        public FooterPart Footer { get; set; }
        public PrintDocument PrintDocument { get; }

        /// <summary>Prints the rows over as many pages as they take; the grid of a page ends with its last row.</summary>
        public void Print()
        {
            Run(false, 0);
        }

        /// <summary>The delivery-note form: every page rules the full printRow rows, empty ones included.</summary>
        public void PrintElviRo()
        {
            Run(true, 0);
        }

        /// <summary>
        /// The form of PrintElviRo on exactly pageCount pages: the caller counted them with its subtotal rows
        /// and printed the page labels into those rows; a Footer, if any, counts pageCount pages too.
        /// </summary>
        public void PrintTorrofen(int pageCount)
        {
            Run(true, pageCount);
        }

        private void Run(bool fixedGrid, int pageCount)
        {
            this.fixedGrid = fixedGrid;
            givenPages = pageCount;
            PrintDocument.Print();
        }

        private static int FieldRows(FieldsPart part)
        {
            return part == null ? 0 : (part.Fields.Count + Math.Max(part.Columns, 1) - 1) / Math.Max(part.Columns, 1);
        }

        private void PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            RectangleF b = DrawGrid.PageInPoints(e);
            int rowCount = Body1?.RowCount ?? 0;
            ColumnsPart columns = Body1?.Columns ?? MultiHeader1;
            using (Font titleFont = DrawGrid.Font(BarCode?.FontSize ?? 16f, FontStyle.Bold))
            using (Font headerFont = DrawGrid.Font(Header?.FontSize ?? 9f))
            using (Font columnFont = DrawGrid.Font(MultiHeader1?.FontSize ?? 9f, FontStyle.Bold))
            using (Font bodyFont = DrawGrid.Font(Body1?.FontSize ?? 9f))
            using (Font bottomFont = DrawGrid.Font(Bottom?.FontSize ?? 9f))
            using (Font footerFont = DrawGrid.Font(9f))
            {
                // The heights of the parts; the body rows share what is left.
                float titleLine = titleFont.GetHeight(g);
                Image image = BarCode?.Image;
                float imageHeight = image == null ? 0 : Math.Min(image.Height * 0.75f, 3 * titleLine);
                float imageWidth = image == null ? 0 : image.Width * imageHeight / image.Height;
                float titleHeight = BarCode == null ? 0 : Math.Max(titleLine, imageHeight) + Gap;
                float headerLine = headerFont.GetHeight(g) + 2;
                float headerHeight = FieldRows(Header) * headerLine + (Header == null ? 0 : Gap);
                float columnHeight = MultiHeader1 == null ? 0 : columnFont.GetHeight(g) + 6;
                float bottomLine = bottomFont.GetHeight(g) + 2;
                float bottomHeight = Bottom == null ? 0 : FieldRows(Bottom) * bottomLine + Gap;
                float footerHeight = Footer == null ? 0 : footerFont.GetHeight(g) + Gap;
                float room = b.Height - titleHeight - headerHeight - columnHeight - bottomHeight - footerHeight;
                float bodyLine = bodyFont.GetHeight(g) + 6;
                int perPage = printRow > 0 ? printRow : Math.Max(1, (int)(room / bodyLine));
                float rowHeight = printRow > 0 ? Math.Max(1f, Math.Min(room / printRow, 2 * bodyFont.GetHeight(g) + 6)) : bodyLine;
                if (page == 0)
                {
                    pages = givenPages > 0 ? givenPages : Math.Max(1, (rowCount + perPage - 1) / perPage);
                }

                float y = b.Top;
                if (BarCode != null)
                {
                    if (image != null)
                    {
                        g.DrawImage(image, b.Left, y, imageWidth, imageHeight);
                    }
                    var titleRect = new RectangleF(b.Left + imageWidth + Gap, y, b.Width - 2 * (imageWidth + Gap), titleHeight - Gap);
                    DrawGrid.DrawText(g, BarCode.Text, titleFont, titleRect, StringAlignment.Center);
                    y += titleHeight;
                }
                y = DrawFields(g, Header, headerFont, b, y, headerLine);
                float[] widths = DrawGrid.Scale(columns?.Columns.Select(c => c.Width).ToArray()
                    ?? Enumerable.Repeat(1, Body1?.Rows.GetLength(1) ?? 1).ToArray(), b.Width);
                if (MultiHeader1 != null)
                {
                    Column[] titles = MultiHeader1.Columns;
                    y = DrawGrid.Draw(g, b.Left, y, DrawGrid.Scale(titles.Select(c => c.Width).ToArray(), b.Width), null,
                        columnHeight, 1, (r, c) => titles[c].Title, columnFont);
                }
                int first = page * perPage;
                int onPage = fixedGrid ? perPage : Math.Max(0, Math.Min(perPage, rowCount - first));
                StringAlignment[] aligns = columns?.Columns.Select(c => c.Align).ToArray();
                y = DrawGrid.Draw(g, b.Left, y, widths, aligns, rowHeight, onPage,
                    (r, c) => first + r < rowCount && c < Body1.Rows.GetLength(1) ? Body1.Rows[first + r, c] : null, bodyFont);
                DrawFields(g, Bottom, bottomFont, b, y + Gap, bottomLine);
                if (Footer != null)
                {
                    var footerRect = new RectangleF(b.Left, b.Bottom - footerHeight + Gap, b.Width, footerHeight - Gap);
                    DrawGrid.DrawText(g, string.Format(Footer.Format, page + 1, pages), footerFont, footerRect, StringAlignment.Center);
                }
            }
            page++;
            e.HasMorePages = page < pages;
        }

        /// <summary>Label/value pairs in rows of part.Columns cells from y; returns the y under them.</summary>
        private static float DrawFields(Graphics g, FieldsPart part, Font font, RectangleF b, float y, float line)
        {
            if (part == null)
            {
                return y;
            }
            int columns = Math.Max(part.Columns, 1);
            float width = b.Width / columns;
            for (int i = 0; i < part.Fields.Count; i++)
            {
                var field = part.Fields[i];
                string text = string.IsNullOrEmpty(field.Key) ? field.Value : field.Key + "：" + field.Value;
                var rect = new RectangleF(b.Left + i % columns * width, y + i / columns * line, width - Gap, line);
                DrawGrid.DrawText(g, text, font, rect, StringAlignment.Near);
            }
            return y + FieldRows(part) * line + Gap;
        }
    }
}
