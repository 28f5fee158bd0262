// Stand-in for the TGS SDK (name service / sign-in SDK): sdktgs.Runtime.Chat.FilterTextData, the result of
// SDKChat.FilterText.
using System.Collections.Generic;

namespace sdktgs.Runtime.Chat
{
    public class FilterTextData
    {
        public string OriginContent { get; set; }
        public string AfterFilterContent { get; set; }
        public List<string> SensitiveWords { get; set; } = new List<string>();
        public bool IsNlpAdvertisement { get; set; }
        public bool IsNlpToxic { get; set; }
    }
}
