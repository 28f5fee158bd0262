// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.BuyItemInfo, one purchase asked of the payment SDK.
namespace TGS
{
    public class BuyItemInfo
    {
        public string ClientID { get; set; }
        public string AccountID { get; set; }
        public string ServerID { get; set; }
        public string Provider { get; set; }
        public string PayToken { get; set; }
        public string ProductID { get; set; }
        public string Quantity { get; set; }
        public string CPProduct { get; set; }
        public string CharacterID { get; set; }
        public string ExtensionInfo { get; set; }
        public string CountryCode { get; set; }
        public string UrlScheme { get; set; }
    }
}
