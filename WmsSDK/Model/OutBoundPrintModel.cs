using System.Collections.Generic;

namespace WmsSDK.Model
{
    /// <summary>An order (or several merged) ready to print: its header and its lines.</summary>
    public class OutBoundPrintModel
    {
        public string orderNo { get; set; }
        public string storedCode { get; set; }
        public string storedName { get; set; }
        public string deliveryDate { get; set; }
        public int? billType { get; set; }
        public string priority { get; set; }
        public string orderLabel { get; set; }
        public string companyAddress { get; set; }
        public string remark { get; set; }
        public List<ShipMentDetailVo> detailList { get; set; }
    }
}
