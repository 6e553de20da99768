using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Wms.Print.DocumentObject;
using WmsSDK.Model;

namespace Wms.Print
{
    /// <summary>
    /// Builds the parts of every note the screens print. Each template is one set of columns: the
    /// column titles (Build...Header), the rows taken from the lines (To...ArrFromList) and the body
    /// with the same columns (Build...Body).
    /// </summary>
    public static partial class OutBoundHelper
    {
        /// <summary>A column of a template: its title, width and alignment, and the cell it takes from a line.</summary>
        internal sealed class Cell
        {
            public Cell(string title, int width, Func<ShipMentDetailVo, int, string> value, StringAlignment align = StringAlignment.Near)
            {
                Column = new Column(title, width, align);
                Value = value;
            }

            public Column Column { get; }

            /// <summary>The cell's text from a line and its row number (0 on a subtotal row).</summary>
            public Func<ShipMentDetailVo, int, string> Value { get; }
        }

        /// <summary>The columns of one note.</summary>
        internal sealed class Template
        {
            private readonly Cell[] cells;

            public Template(params Cell[] cells)
            {
                this.cells = cells;
            }

            public ColumnsPart Header()
            {
                return new ColumnsPart(cells.Select(c => c.Column).ToArray());
            }

            public BodyPart Body(string[,] rows)
            {
                return new BodyPart(rows, Header());
            }

            /// <summary>One row a line; data rows are numbered from 1, subtotal rows get number 0.</summary>
            public string[,] Rows(IList<ShipMentDetailVo> list)
            {
                var rows = new string[list.Count, cells.Length];
                int no = 0;
                for (int i = 0; i < list.Count; i++)
                {
                    int rowNo = IsSubtotal(list[i]) ? 0 : ++no;
                    for (int j = 0; j < cells.Length; j++)
                    {
                        rows[i, j] = cells[j].Value(list[i], rowNo) ?? "";
                    }
                }
                return rows;
            }
        }

        /// <summary>A subtotal row that a caller put between the lines: "本页合计", "本页小计" or a name ending in "(合计)".</summary>
        internal static bool IsSubtotal(ShipMentDetailVo line)
        {
            return line.customerGoodsName == "本页合计" || line.customerGoodsName == "本页小计" || (line.customerGoodsName ?? "").EndsWith("(合计)");
        }

        // The shared cells are properties, not fields: the templates of the other files are built from
        // them while the class initializes, in an order of files that C# does not fix.
        private static Cell RowNo => new Cell("序号", 35, (l, n) => n == 0 ? "" : n.ToString(), StringAlignment.Center);
        private static Cell SkuCode => new Cell("商品编码", 80, (l, n) => l.customerSkuCode);
        private static Cell GoodsUnit => new Cell("单位", 40, (l, n) => l.goodsUnit, StringAlignment.Center);

        private static Cell GoodsName(int width) => new Cell("商品名称", width, (l, n) => l.customerGoodsName);

        private static Cell GoodsModel(int width) => new Cell("规格", width, (l, n) => l.goodsModel);

        private static Cell Quantity(string title, Func<ShipMentDetailVo, decimal> qty) =>
            new Cell(title, 60, (l, n) => Num(qty(l)), StringAlignment.Far);

        private static Template Columns(params Cell[] cells) => new Template(cells.Where(c => c != null).ToArray());

        /// <summary>A summary across orders: one row a goods with its summed quantity, no prices.</summary>
        private static Template Summary(Cell category, string qtyTitle, Func<ShipMentDetailVo, decimal> qty) =>
            Columns(RowNo, category, SkuCode, GoodsName(260), GoodsModel(110), GoodsUnit, Quantity(qtyTitle, qty));

        private static Func<ShipMentDetailVo, decimal> Shipped => l => l.deliveryNum;
        private static Func<ShipMentDetailVo, decimal> Received => l => l.customerReceiveNum;

        /// <summary>The unit price; blank on a subtotal row.</summary>
        internal static Cell Price => new Cell("单价", 55, (l, n) => n == 0 ? "" : Num(l.taxPrice), StringAlignment.Far);

        /// <summary>
        /// A line's amount: its price times the quantity shown, rounded as the callers round their page
        /// subtotals; a subtotal row shows the amount the caller summed.
        /// </summary>
        internal static Cell Amount(Func<ShipMentDetailVo, decimal> qty) =>
            new Cell("金额", 65, (l, n) => Num(n == 0 ? l.amount : Math.Round(l.taxPrice * qty(l), 2, MidpointRounding.AwayFromZero)), StringAlignment.Far);

        /// <summary>A quantity or price as printed: up to two decimals, no trailing zeros.</summary>
        internal static string Num(decimal value)
        {
            return value.ToString("0.##");
        }

        /// <summary>The note's title; an Image passed as the third argument prints beside it.</summary>
        public static TitlePart BuildBarCode(string title, int type = 0, object image = null)
        {
            return new TitlePart { Text = title, Image = image as Image };
        }

        /// <summary>The page number line under each page.</summary>
        public static FooterPart BuildFooter()
        {
            return new FooterPart();
        }
    }
}
