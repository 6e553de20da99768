using System.Collections.Generic;

namespace WmsSDK.Model
{
    /// <summary>One page of orders and the count of all orders that match.</summary>
    public class ShipmentOrderPage
    {
        public int total { get; set; }
        public List<ShipmentOrderModel> rows { get; set; }
    }
}
