// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.PayConfig, the web-checkout settings of the payment SDK.
using System.Collections.Generic;

namespace TGS
{
    public class PayConfig
    {
        public string PayEnvironment { get; set; }
        public List<string> H5PayUrls { get; set; }
    }
}
