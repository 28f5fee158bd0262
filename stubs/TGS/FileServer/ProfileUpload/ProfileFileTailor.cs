// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.ProfileUpload.ProfileFileTailor, how a picked picture is cut down.
namespace TGS.ProfileUpload
{
    public class ProfileFileTailor
    {
        public int Quality { get; set; }
        public int Width { get; set; }
    }
}
