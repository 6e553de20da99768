using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Wms.Print.DocumentObject;
using WmsSDK.Model;

namespace Wms.Print
{
    /// <summary>
    /// The notes of the ElviRo screen. Most stores print the MelroTo columns; the other names are the
    /// templates of particular stores and reuse these columns unless their callers show a difference.
    /// </summary>
    public static partial class OutBoundHelper
    {
        /// <summary>A delivery note's columns.</summary>
        private static Template Note(Func<ShipMentDetailVo, decimal> qty, int nameWidth = 190, int remarkWidth = 95,
            string qtyTitle = "数量", Cell category = null, Cell plan = null)
        {
            return Columns(RowNo, category, SkuCode, GoodsName(nameWidth), GoodsModel(70), GoodsUnit, plan,
                Quantity(qtyTitle, qty), Price, Amount(qty), new Cell("备注", remarkWidth, (l, n) => l.remark));
        }

        /// <summary>The shipped quantities (deliveryNum, or planNum where the caller copied it there).</summary>
        private static readonly Template MelroTo = Note(Shipped);

        /// <summary>A reprint (BuDa): the quantities the store received.</summary>
        private static readonly Template MelroToBuDa = Note(Received);

        /// <summary>Stores 405/406: the ordered quantity beside the shipped one (FenriLio) or the received one (HdYey).</summary>
        private static readonly Template FenriLio = Note(Shipped, 150, 75, "发货数量", plan: Quantity("订货数量", l => l.planNum));
        private static readonly Template HdYey = Note(Received, 150, 75, "实收数量", plan: Quantity("订货数量", l => l.planNum));

        /// <summary>Customer 51005: lines sorted by category, which gets its own column.</summary>
        private static readonly Template ValbeTra = Note(Shipped, 150, 70, category: new Cell("品类", 60, (l, n) => l.categoryName));

        /// <summary>The summaries: the caller put a "(合计)" row before each category's goods (HuiZong), or
        /// the lines come in category order (PlanNum, ValbeTra).</summary>
        private static readonly Template HuiZong = Summary(null, "数量", Shipped);
        private static readonly Template HuiZongPlanNum = Summary(new Cell("品类", 90, (l, n) => l.twoCategoryName), "下单数量", l => l.planNum);
        private static readonly Template HuiZongValbeTra = Summary(new Cell("品类", 90, (l, n) => l.categoryName), "数量", Shipped);

        public static string[,] ToPrintMelroToArrFromList(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToAnNingArrFromList(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToShiYanArrFromList(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToShiYanArrFromTwoList(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToShiYanArrFromList3(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToVelvaNorArrFromList(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToVelvaNorArrFromTwoList(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToVelvaNorArrFromListTwo(List<ShipMentDetailVo> list) => MelroTo.Rows(list);
        public static string[,] ToPrintMelroToBuDaArrFromList(List<ShipMentDetailVo> list) => MelroToBuDa.Rows(list);
        public static string[,] ToPrintMelroToBuDaArrFromTwoList(List<ShipMentDetailVo> list) => MelroToBuDa.Rows(list);
        public static string[,] ToPrintMelroToBuDaArrFromListTwo(List<ShipMentDetailVo> list) => MelroToBuDa.Rows(list);
        /// <summary>The 51005 reprint: the caller copied the planned quantities into the received ones.</summary>
        public static string[,] ToPrintMelroToLandeNoArrFromList(List<ShipMentDetailVo> list) => MelroToBuDa.Rows(list);
        public static string[,] ToPrintMelroToFenriLioArrFromList(List<ShipMentDetailVo> list) => FenriLio.Rows(list);
        public static string[,] ToPrintMelroToBuDaHdYeyArrFromList(List<ShipMentDetailVo> list) => HdYey.Rows(list);
        public static string[,] ToPrintValbeTraArrFromList(List<ShipMentDetailVo> list) => ValbeTra.Rows(list);
        public static string[,] ToHuiZongPrintMelroToArrFromList(List<ShipMentDetailVo> list) => HuiZong.Rows(list);
        public static string[,] ToHuiZongPrintMelroToPlanNumArrFromList(List<ShipMentDetailVo> list) => HuiZongPlanNum.Rows(list);
        public static string[,] ToHuiZongPrintValbeTraArrFromList(List<ShipMentDetailVo> list) => HuiZongValbeTra.Rows(list);

        public static ColumnsPart BuildPrintMelroToHeader() => MelroTo.Header();
        public static ColumnsPart BuildPrintMelroToFenriLioHeader() => FenriLio.Header();
        public static ColumnsPart BuildPrintMelroToHdYeyHeader() => HdYey.Header();
        public static ColumnsPart BuildPrintValbeTraHeader() => ValbeTra.Header();
        public static ColumnsPart BuildHuiZongPrintMelroToHeader() => HuiZong.Header();
        public static ColumnsPart BuildHuiZongPrintMelroToPlanNumHeader() => HuiZongPlanNum.Header();
        public static ColumnsPart BuildHuiZongPrintValbeTraHeader() => HuiZongValbeTra.Header();

        public static BodyPart BuildPrintMelroToBody(string[,] rows) => MelroTo.Body(rows);
        public static BodyPart BuildPrintMelroToLinYeBody(string[,] rows) => MelroTo.Body(rows);
        // These print under BuildPrintMelroToHeader's titles, so they keep its widths; long goods names
        // (List3) are shrunk to their cell by the engine.
        public static BodyPart BuildPrintMelroToShiYanBody(string[,] rows) => MelroTo.Body(rows);
        public static BodyPart BuildPrintMelroToVelvaNorBody(string[,] rows) => MelroTo.Body(rows);
        public static BodyPart BuildPrintZhongFenriLioKenBody(string[,] rows) => FenriLio.Body(rows);
        public static BodyPart BuildPrintZhongHdYeyKenBody(string[,] rows) => HdYey.Body(rows);
        public static BodyPart BuildPrintValbeTraBody(string[,] rows) => ValbeTra.Body(rows);
        public static BodyPart BuildHuiZongPrintMelroToBody(string[,] rows) => HuiZong.Body(rows);
        public static BodyPart BuildHuiZongPrintMelroToPlanNumBody(string[,] rows) => HuiZongPlanNum.Body(rows);
        public static BodyPart BuildHuiZongPrintValbeTraBody(string[,] rows) => HuiZongValbeTra.Body(rows);

        /// <summary>The order's facts above the table; group is the category or split the note holds.</summary>
        public static FieldsPart BuildMelroToHeader(string orderNos, OutBoundPrintModel model, string group = "")
        {
            return new FieldsPart()
                .Add("单号", orderNos)
                .Add("门店", model.storedName)
                .Add("配送日期", (model.deliveryDate ?? "").Replace(" 00:00:00", ""))
                .Add("类别", group)
                .Add("订单标签", model.orderLabel)
                .Add("门店编码", model.storedCode);
        }

        public static FieldsPart BuildShiYanHeader(string orderNos, OutBoundPrintModel model, string group) => BuildMelroToHeader(orderNos, model, group);
        public static FieldsPart BuildVelvaNorHeader(string orderNos, OutBoundPrintModel model, string group) => BuildMelroToHeader(orderNos, model, group);
        public static FieldsPart BuildMelroToJiaoShiHeader(string orderNos, OutBoundPrintModel model, string group) => BuildMelroToHeader(orderNos, model, group);

        /// <summary>The header of a summary across the orders of one group and date.</summary>
        public static FieldsPart BuildMelroToHuiZongHeader(string orderNos, string deliveryDate, string groupName)
        {
            return new FieldsPart().Add("单号", orderNos).Add("配送日期", deliveryDate).Add("分组", groupName);
        }

        /// <summary>The part under the table: route, company address, who printed it, the receiver's signature.</summary>
        public static FieldsPart BuildMelroTo(string priority, string companyAddress, string realName, OutBoundPrintModel model) =>
            BuildMelroToTwo(priority, companyAddress, realName, model, null);

        /// <summary>As BuildMelroTo, with the contact of the store's own supplier.</summary>
        public static FieldsPart BuildMelroToTwo(string priority, string companyAddress, string realName, OutBoundPrintModel model, string contact)
        {
            var part = new FieldsPart { Columns = 2 }
                .Add("线路", priority)
                .Add("公司地址", companyAddress)
                .Add("打印人", realName)
                .Add("收货人签字", "________________");
            return contact == null ? part : part.Add("联系人", contact);
        }

        public static FieldsPart BuildMelroToShiYan(string priority, string companyAddress, string realName, OutBoundPrintModel model) => BuildMelroTo(priority, companyAddress, realName, model);
        public static FieldsPart BuildMelroToVelvaNor(string priority, string companyAddress, string realName, OutBoundPrintModel model) => BuildMelroTo(priority, companyAddress, realName, model);
        public static FieldsPart BuildMelroToZenleTia(string priority, string companyAddress, string realName, OutBoundPrintModel model) => BuildMelroTo(priority, companyAddress, realName, model);
        public static FieldsPart BuildMelroToLiuYi(string priority, string companyAddress, string realName, OutBoundPrintModel model) => BuildMelroTo(priority, companyAddress, realName, model);
    }
}
