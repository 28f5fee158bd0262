// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.CharacterStruct, a character of the signed-in account.
namespace TGS
{
    public class CharacterStruct
    {
        public string CharacterId { get; set; }
        public string ServerId { get; set; }
        public string NickName { get; set; }
        public string Level { get; set; }
        public string LastLogin { get; set; }
        public int LoginCount { get; set; }
        public string MetaInfo { get; set; }
        public string Icon { get; set; }
        public string IconFrame { get; set; }
        public long ForbiddenTime { get; set; }
    }
}
