// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKCharacterInfo, the character SetCharacterInfo switches to.
namespace TGS
{
    public class SDKCharacterInfo
    {
        public string CharacterId { get; set; }
        public string ServerId { get; set; }
        public string NickName { get; set; }
    }
}
