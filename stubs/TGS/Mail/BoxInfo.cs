// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.BoxInfo, the counts of one mailbox.
namespace TGS
{
    public class BoxInfo
    {
        public int BoxId { get; set; }
        public int TotalNum { get; set; }
        public int UnReadNum { get; set; }
    }
}
