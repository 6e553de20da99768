namespace WmsSDK.Model
{
    /// <summary>A store of a customer.</summary>
    public class StoreModel
    {
        public string storedCode { get; set; }
        public string storedName { get; set; }
    }
}
