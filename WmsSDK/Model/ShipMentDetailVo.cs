/*
 * Holds one order line deserialized from the server's JSON; the print templates read its fields
 * into cells, and a line whose customerGoodsName matches IsSubtotal prints as an unnumbered
 * subtotal row.
 */
namespace WmsSDK.Model
{
    /// <summary>One line of a shipment order as the WMS server returns it.</summary>
    public class ShipMentDetailVo
    {
        public string orderNo { get; set; }
        public string orderLabel { get; set; }
        public string orderRemark { get; set; }
        public string storedCode { get; set; }
        public string storedName { get; set; }
        public string deliveryTime { get; set; }
        public string categoryCode { get; set; }
        public string categoryName { get; set; }
        public string twoCategoryCode { get; set; }
        public string twoCategoryName { get; set; }
        public string customerSkuCode { get; set; }
        public string customerGoodsName { get; set; }
        public string goodsModel { get; set; }
        public string goodsUnit { get; set; }
        public string goodsRemark { get; set; }
        public string remark { get; set; }
        public decimal planNum { get; set; }
        public decimal deliveryNum { get; set; }
        public decimal customerReceiveNum { get; set; }
        public decimal taxPrice { get; set; }
        /// <summary>
        /// Printed only on subtotal rows; a data row shows taxPrice times the shown quantity,
        /// rounded to two decimals away from zero.
        /// </summary>
        public decimal amount { get; set; }
        public int partnerSendFlag { get; set; }
    }
}
