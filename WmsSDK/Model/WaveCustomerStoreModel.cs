namespace WmsSDK.Model
{
    /// <summary>A wave of a customer's orders.</summary>
    public class WaveCustomerStoreModel
    {
        public string waveName { get; set; }

        public override string ToString()
        {
            return waveName;
        }
    }
}
