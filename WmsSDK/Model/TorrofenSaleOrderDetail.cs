namespace WmsSDK.Model
{
    /// <summary>A goods line of a chain's orders on one delivery date (test certificates).</summary>
    public class TorrofenSaleOrderDetail
    {
        public string seqNo { get; set; }
        public string goodsName { get; set; }
    }
}
