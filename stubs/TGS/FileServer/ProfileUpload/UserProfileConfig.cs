// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.ProfileUpload.UserProfileConfig, a profile-picture selection.
using System.Collections.Generic;

namespace TGS.ProfileUpload
{
    public class UserProfileConfig
    {
        public string AndroidMainActivityFullName { get; set; }
        public SDKFileServer.FileCheckType CheckType { get; set; }
        public string DirPrefix { get; set; }
        public List<SDKFileServer.FileCheckProvider> CheckProviderList { get; set; }
        public ProfileFileConfig FileConfig { get; set; }
    }
}
