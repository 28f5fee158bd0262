// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.MailData, one mail of the SDK's mail service.
namespace TGS
{
    public class MailData
    {
        public long MailId { get; set; }
        public int BoxId { get; set; }
    }
}
