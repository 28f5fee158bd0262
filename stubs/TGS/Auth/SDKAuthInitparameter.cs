// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKAuthInitparameter, what the game signs in with.
using System.Collections.Generic;

namespace TGS
{
    public class SDKAuthInitparameter
    {
        public string Account { get; set; }
        public string AppId { get; set; }
        public string AppKey { get; set; }
        public string Permissions { get; set; }
        public string Password { get; set; }
        public Login.Platform Platform { get; set; }
        public string Udid { get; set; }
        public Dictionary<string, object> ClientInfo { get; set; }
    }
}
