// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.MailBrief, the list entry of a mail.
namespace TGS
{
    public class MailBrief
    {
        public long MailId { get; set; }
        public int BoxId { get; set; }
        public int Type { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Subject { get; set; }
        public double CreateTime { get; set; }
        public int HasAttachment { get; set; }
        public int Flags { get; set; }

        public MailBrief()
        {
        }

        public MailBrief(MailData data)
        {
            MailId = data.MailId;
            BoxId = data.BoxId;
            HasAttachment = data.HasAttachment;
            if (data.Base != null)
            {
                Type = data.Base.Type;
                From = data.Base.Head?.From;
                To = data.Base.Head?.To;
                Subject = data.Base.Head?.Subject;
                CreateTime = data.Base.CreateTime;
                Flags = data.Base.Flags;
            }
        }

        public void SetFlag(int flag)
        {
            Flags |= flag;
        }

        public bool IsRead() => MailData.IsRead(Flags);

        public void SetIsRead(bool isRead)
        {
            Flags = isRead ? Flags | MailFlags.Read : Flags & ~MailFlags.Read;
        }

        public bool IsGetAttachment() => MailData.IsGetAttachment(Flags);
    }
}
