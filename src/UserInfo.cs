namespace WmsApp
{
    /// <summary>The signed-in user and customer, read from config.xml at start.</summary>
    public static class UserInfo
    {
        public static string UserName { get; set; }
        public static string RealName { get; set; }
        public static string CustomerCode { get; set; }
        public static string CustomerName { get; set; }
    }
}
