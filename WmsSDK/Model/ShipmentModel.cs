namespace WmsSDK.Model
{
    /// <summary>A group of grid rows (store, group or chain on a delivery date) that one print covers.</summary>
    public class ShipmentModel
    {
        public string storedCode { get; set; }
        public string storedName { get; set; }
        public string groupCode { get; set; }
        public string groupName { get; set; }
        public string chainCode { get; set; }
        public string chainName { get; set; }
        public string deliveryDate { get; set; }
    }
}
