using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace Wms.Print.Service.Grid
{
    /// <summary>
    /// Draws the ruled tables of the notes and certificates, and the text of their cells (wrapped,
    /// and shrunk until it fits its cell).
    /// </summary>
    public static class DrawGrid
    {
        /// <summary>The customer and store of the sheets being printed; the sorting-sheet job clears them before each batch.</summary>
        public static string customerCode;
        public static string storedCode;

        private static FontFamily family;

        /// <summary>A font that renders Chinese: the first installed of the families named, else the sans-serif default.</summary>
        public static Font Font(float size, FontStyle style = FontStyle.Regular)
        {
            if (family == null)
            {
                foreach (var name in new[] { "WenQuanYi Micro Hei", "Microsoft YaHei", "SimSun" })
                {
                    try
                    {
                        family = new FontFamily(name);
                        break;
                    }
                    catch (ArgumentException)
                    {
                    }
                }
                family = family ?? FontFamily.GenericSansSerif;
            }
            return new Font(family, size, style, GraphicsUnit.Point);
        }

        /// <summary>
        /// Sets the page's graphics to points and returns its margin bounds in points. Mono's printer graphics
        /// draw text 100/72 too large in the default unit (hundredths of an inch), but true to size in points.
        /// </summary>
        public static RectangleF PageInPoints(PrintPageEventArgs e)
        {
            e.Graphics.PageUnit = GraphicsUnit.Point;
            Rectangle b = e.MarginBounds;
            return new RectangleF(b.X * 0.72f, b.Y * 0.72f, b.Width * 0.72f, b.Height * 0.72f);
        }

        /// <summary>Relative widths scaled so that they add up to total.</summary>
        public static float[] Scale(int[] weights, float total)
        {
            float sum = weights.Sum(w => (float)Math.Max(w, 0));
            return weights.Select(w => sum <= 0 ? total / weights.Length : Math.Max(w, 0) * total / sum).ToArray();
        }

        /// <summary>
        /// Draws rowCount ruled rows of rowHeight from (x, y) in columns of the given widths; cell(row, column)
        /// gives a cell's text (null for none), aligns each column's alignment (null: centred). Returns the y under the grid.
        /// </summary>
        public static float Draw(Graphics g, float x, float y, float[] widths, StringAlignment[] aligns, float rowHeight,
            int rowCount, Func<int, int, string> cell, Font font)
        {
            for (int r = 0; r < rowCount; r++, y += rowHeight)
            {
                float left = x;
                for (int c = 0; c < widths.Length; left += widths[c], c++)
                {
                    var rect = new RectangleF(left, y, widths[c], rowHeight);
                    g.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
                    rect.Inflate(-2f, -1f);
                    DrawText(g, cell(r, c), font, rect, aligns == null || c >= aligns.Length ? StringAlignment.Center : aligns[c]);
                }
            }
            return y;
        }

        /// <summary>
        /// Draws text in rect, wrapped, with the font made smaller until the whole text fits. The lines are
        /// laid out here and drawn at points: Mono's printer graphics draw no text given a layout rectangle.
        /// </summary>
        public static void DrawText(Graphics g, string text, Font font, RectangleF rect, StringAlignment align)
        {
            if (string.IsNullOrEmpty(text) || rect.Width <= 0 || rect.Height <= 0)
            {
                return;
            }
            Font fitted = font;
            List<string> lines = Wrap(g, text, fitted, rect.Width);
            while (fitted.Size > 4.5f && (lines.Count * fitted.GetHeight(g) > rect.Height + 0.5f
                || lines.Any(l => g.MeasureString(l, fitted).Width > rect.Width + 0.5f)))
            {
                Font smaller = new Font(font.FontFamily, fitted.Size - 0.5f, font.Style, font.Unit);
                if (fitted != font)
                {
                    fitted.Dispose();
                }
                fitted = smaller;
                lines = Wrap(g, text, fitted, rect.Width);
            }
            float lineHeight = fitted.GetHeight(g);
            float y = rect.Y + (rect.Height - lines.Count * lineHeight) / 2;
            foreach (string line in lines)
            {
                float free = rect.Width - g.MeasureString(line, fitted).Width;
                float x = align == StringAlignment.Near ? rect.X : align == StringAlignment.Center ? rect.X + free / 2 : rect.X + free;
                g.DrawString(line, fitted, Brushes.Black, x, y);
                y += lineHeight;
            }
            if (fitted != font)
            {
                fitted.Dispose();
            }
        }

        /// <summary>The lines of text within width: broken at its line breaks, then at the last space that fits, else between characters.</summary>
        private static List<string> Wrap(Graphics g, string text, Font font, float width)
        {
            var lines = new List<string>();
            foreach (string paragraph in text.Replace("\r", "").Split('\n'))
            {
                string rest = paragraph;
                while (rest.Length > 0)
                {
                    int take = rest.Length;
                    while (take > 1 && g.MeasureString(rest.Substring(0, take), font).Width > width)
                    {
                        take--;
                    }
                    int space = rest.LastIndexOf(' ', Math.Min(take, rest.Length - 1));
                    if (take < rest.Length && space > 0)
                    {
                        take = space + 1;
                    }
                    lines.Add(rest.Substring(0, take).TrimEnd());
                    rest = rest.Substring(take);
                }
                if (paragraph.Length == 0)
                {
                    lines.Add("");
                }
            }
            return lines;
        }
    }
}
