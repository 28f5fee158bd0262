// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.MailBrief, the list entry of a mail.
namespace TGS
{
    public class MailBrief
    {
        public long MailId { get; set; }
        public int BoxId { get; set; }

        public MailBrief()
        {
        }

        public MailBrief(MailData data)
        {
            MailId = data.MailId;
            BoxId = data.BoxId;
        }
    }
}
