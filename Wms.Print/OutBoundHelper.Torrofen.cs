using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using Wms.Print.DocumentObject;
using WmsSDK.Model;

namespace Wms.Print
{
    /// <summary>
    /// The notes of the Torrofen screen. Its delivery notes leave out the goods model (the callers'
    /// "忽略规格配送单"); the store variants (GallaZa, YuYing) print under the same body builder and so
    /// keep these columns. The decimal of the array builders is the note's total: it prints under the
    /// table (BuildTorrofen), not as a row, since the callers count the pages from their own rows.
    /// </summary>
    public static partial class OutBoundHelper
    {
        /// <summary>A reprint's received quantity; a subtotal row carries the sum in whichever quantity its caller filled.</summary>
        private static readonly Func<ShipMentDetailVo, decimal> ReceivedOrSum =
            l => IsSubtotal(l) && l.customerReceiveNum == 0 ? l.deliveryNum : l.customerReceiveNum;

        private static Template TorrofenNote(Func<ShipMentDetailVo, decimal> qty) =>
            Columns(RowNo, SkuCode, GoodsName(220), GoodsUnit, Quantity("数量", qty), Price, Amount(qty),
                new Cell("备注", 110, (l, n) => l.remark));

        /// <summary>The shipped quantities (or the planned ones, where the caller copied them into deliveryNum).</summary>
        private static readonly Template Torrofen = TorrofenNote(Shipped);

        /// <summary>A reprint (BuDa): the quantities the store received.</summary>
        private static readonly Template TorrofenBuDa = TorrofenNote(ReceivedOrSum);

        /// <summary>The A4 summary of one store's orders of a day: the goods summed, in category order.</summary>
        private static readonly Template TorrofenHuiZong = Summary(new Cell("分类", 90, (l, n) => l.categoryName), "数量", Shipped);

        /// <summary>The sorting sheet: the quantity to sort (planNum; the caller put the shipped one there for category 102).</summary>
        private static readonly Template BelvifenFenJian = Summary(new Cell("二级分类", 90, (l, n) => l.twoCategoryName), "分拣数量", l => l.planNum);

        public static string[,] ToPrintTorrofenArrFromList(List<ShipMentDetailVo> list, decimal total) => Torrofen.Rows(list);
        public static string[,] ToPrintTorrofenGallaZaArrFromList(List<ShipMentDetailVo> list, decimal total) => Torrofen.Rows(list);
        public static string[,] ToPrintTorrofenYuYingArrFromList(List<ShipMentDetailVo> list, decimal total) => Torrofen.Rows(list);
        public static string[,] ToPrintTorrofenBuDaArrFromList(List<ShipMentDetailVo> list, decimal total) => TorrofenBuDa.Rows(list);
        public static string[,] ToPrintTorrofenBuDaGallaZaArrFromList(List<ShipMentDetailVo> list, decimal total) => TorrofenBuDa.Rows(list);
        public static string[,] ToPrintTorrofenBuDaYuYingArrFromList(List<ShipMentDetailVo> list, decimal total) => TorrofenBuDa.Rows(list);
        public static string[,] ToHuiZongPrintTorrofenArrFromList(List<ShipMentDetailVo> list) => TorrofenHuiZong.Rows(list);
        public static string[,] ToHuiZongPrintTorrofenArrFromList2(List<ShipMentDetailVo> list) => TorrofenHuiZong.Rows(list);
        public static string[,] ToBelvifenFenJianArrFromList(List<ShipMentDetailVo> list) => BelvifenFenJian.Rows(list);

        public static ColumnsPart BuildPrintTorrofenHeader() => Torrofen.Header();
        public static ColumnsPart BuildPrintTorrofenGallaZaHeader() => Torrofen.Header();
        public static ColumnsPart BuildPrintTorrofenYuYingHeader() => Torrofen.Header();
        public static ColumnsPart BuildTorrofenHuiZongPrintHeader() => TorrofenHuiZong.Header();
        public static ColumnsPart BuildTorrofenHuiZongPrintHeader2() => TorrofenHuiZong.Header();
        public static ColumnsPart BuildBelvifenFenJianMultiHeader() => BelvifenFenJian.Header();

        public static BodyPart BuildTorrofenBody(string[,] rows) => Torrofen.Body(rows);
        public static BodyPart BuildHuiZongPrintTorrofenBody(string[,] rows) => TorrofenHuiZong.Body(rows);
        public static BodyPart BuildHuiZongPrintTorrofenBody2(string[,] rows) => TorrofenHuiZong.Body(rows);
        public static BodyPart BuildIxteMexFenJianArriveBody(string[,] rows) => BelvifenFenJian.Body(rows);

        /// <summary>The denser pages (9 rows on 550, 30 on 1100 where the others hold 7 and 23): the same columns in a smaller font.</summary>
        public static BodyPart BuildTorrofen57Body(string[,] rows)
        {
            BodyPart body = Torrofen.Body(rows);
            body.FontSize = 8f;
            return body;
        }

        /// <summary>The title with the company logo where one is passed.</summary>
        public static TitlePart BuildTorrofenLogo(string title, int type, Image logo = null) => BuildBarCode(title, type, logo);

        public static FieldsPart BuildTorrofenHeader(string orderNos, OutBoundPrintModel model) => OrderFacts(orderNos, model);
        public static FieldsPart BuildTorrofenHuiZongHeader(string orderNos, OutBoundPrintModel model) => OrderFacts(orderNos, model);
        public static FieldsPart BuildBelvifenFenJianHeader(OutBoundPrintModel model) => OrderFacts(model.orderNo, model);

        /// <summary>The order's facts above the table; a blank one (no order numbers on a summary, no label) is left out.</summary>
        private static FieldsPart OrderFacts(string orderNos, OutBoundPrintModel model)
        {
            var part = new FieldsPart();
            foreach (var (label, value) in new[] { ("单号", orderNos), ("门店", model.storedName), ("门店编码", model.storedCode),
                ("配送日期", (model.deliveryDate ?? "").Replace(" 00:00:00", "")), ("订单标签", model.orderLabel) })
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    part.Add(label, value);
                }
            }
            return part;
        }

        /// <summary>The part under the table: the note's total, in figures and in capitals, and the signatures.</summary>
        public static FieldsPart BuildTorrofen(decimal total, OutBoundPrintModel model)
        {
            return new FieldsPart { Columns = 2 }
                .Add("合计金额", total.ToString("0.00"))
                .Add("大写", Capitals(total))
                .Add("发货人", "__________")
                .Add("收货人", "__________");
        }

        /// <summary>An amount in capital numerals: 1203.5 gives 壹仟贰佰零叁元伍角整.</summary>
        internal static string Capitals(decimal amount)
        {
            const string digits = "零壹贰叁肆伍陆柒捌玖", units = "分角元拾佰仟万拾佰仟亿拾佰仟";
            long n = (long)Math.Round(Math.Abs(amount) * 100, MidpointRounding.AwayFromZero);
            string s = "";
            for (int i = 0; n > 0 && i < units.Length; i++, n /= 10)
            {
                s = digits[(int)(n % 10)] + units.Substring(i, 1) + s;
            }
            // Every place was written with its unit; drop the zeros the way the capitals are read.
            foreach (var (zeros, to) in new[] { ("零角零分$", "整"), ("零分$", "整"), ("零角", "零"), ("零[拾佰仟]", "零"),
                ("零+", "零"), ("零([亿万元])", "$1"), ("亿万", "亿") })
            {
                s = Regex.Replace(s, zeros, to);
            }
            return s == "" ? "零元整" : (amount < 0 ? "负" : "") + s;
        }
    }
}
