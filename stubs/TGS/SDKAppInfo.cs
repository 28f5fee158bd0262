// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKAppInfo, what the game gives V3SDKManager.Init.
using System;
using System.Collections.Generic;

namespace TGS
{
    public class SDKAppInfo
    {
        public string GameId { get; set; }
        public string ClientKey { get; set; }
        public string GameVersion { get; set; }
        public Names.Env Env { get; set; }
        public string NameAddress { get; set; }
        public string NameAddress2 { get; set; }
        public string NameAddress3 { get; set; }
        public string WindowsBundleId { get; set; }
        public TimeSpan InitTimeOut { get; set; }
        public List<string> CDNUrls { get; set; }
    }
}
