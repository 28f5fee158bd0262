// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.ProfileUpload.ProfileFileConfig, how a picked picture is stored.
namespace TGS.ProfileUpload
{
    public class ProfileFileConfig
    {
        public ProfileFileTailor Tailor { get; set; }
        public string Authorities { get; set; }
    }
}
