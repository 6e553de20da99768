using System.Collections.Generic;
using System.Drawing;
using Wms.Print.Service.Grid;
using ZXing;
using ZXing.Common;
using ZXing.OneD;

namespace Wms.Print.BarCode
{
    /// <summary>Code 128 images (code set B, which also carries what set A would).</summary>
    public static class Code128Rendering
    {
        /// <summary>
        /// An image of text in Code 128: bars height pixels high, each module width pixels wide, with
        /// the quiet zones; showText prints the text under the bars.
        /// </summary>
        public static Image GetCodeAorBImg(string text, int height, int width, bool showText)
        {
            var hints = new Dictionary<EncodeHintType, object> { { EncodeHintType.CODE128_FORCE_CODESET_B, true } };
            BitMatrix matrix = new Code128Writer().encode(text, BarcodeFormat.CODE_128, 0, 1, hints);
            int textHeight = showText ? 16 : 0;
            var image = new Bitmap(matrix.Width * width, height + textHeight);
            using (Graphics g = Graphics.FromImage(image))
            {
                g.Clear(Color.White);
                for (int x = 0; x < matrix.Width; x++)
                {
                    if (matrix[x, 0])
                    {
                        g.FillRectangle(Brushes.Black, x * width, 0, width, height);
                    }
                }
                if (showText)
                {
                    using (Font font = DrawGrid.Font(9f))
                    {
                        DrawGrid.DrawText(g, text, font, new RectangleF(0, height, image.Width, textHeight), StringAlignment.Center);
                    }
                }
            }
            return image;
        }
    }
}
