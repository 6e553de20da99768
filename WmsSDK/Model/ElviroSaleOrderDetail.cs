namespace WmsSDK.Model
{
    /// <summary>A goods line of a chain's orders on one delivery date (test certificates).</summary>
    public class ElviroSaleOrderDetail
    {
        public string seqNo { get; set; }
        public string customerGoodsName { get; set; }
        public decimal sortingNum { get; set; }
    }
}
