/*
 * Holds one order as the server returns it in ShipmentOrderPage.rows for a
 * ShipmentOrderPageRequest; its fields arrive by JSON name, so a renamed property no longer
 * receives its value.
 */
namespace WmsSDK.Model
{
    /// <summary>A shipment order as the order grid shows it.</summary>
    public class ShipmentOrderModel
    {
        public string orderNo { get; set; }
        public string storedCode { get; set; }
        public string storedName { get; set; }
        public string deliveryDate { get; set; }
        public int mergeType { get; set; }
        public int huizongType { get; set; }
        public string groupCode { get; set; }
        public string groupName { get; set; }
        public string chainCode { get; set; }
        public string chainName { get; set; }
        public string orderLabel { get; set; }
        public string waveName { get; set; }
    }
}
