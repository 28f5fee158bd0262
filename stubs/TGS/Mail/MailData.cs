// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.MailData, one mail of the SDK's mail service.
namespace TGS
{
    public class MailData
    {
        public class MailHead
        {
            public string From { get; set; }
            public string To { get; set; }
            public string Subject { get; set; }
        }

        public class MailBase
        {
            public int Type { get; set; }
            public MailHead Head { get; set; }
            public double CreateTime { get; set; }
            public double ExpireAfter { get; set; }
            public int Flags { get; set; }

            public void SetFlag(int flag)
            {
                Flags |= flag;
            }
        }

        public long MailId { get; set; }
        public int BoxId { get; set; }
        public MailBase Base { get; set; }
        public string Body { get; set; }
        /// <summary>The game's extra data, base64.</summary>
        public string Extdata { get; set; }
        public int HasAttachment { get; set; }
        /// <summary>The mail's attachment as the game wrote it (JSON or base64 protobuf).</summary>
        public string Attachment { get; set; }

        public static bool IsRead(int flags) => (flags & MailFlags.Read) != 0;

        public static bool IsGetAttachment(int flags) => (flags & MailFlags.AttachmentTaken) != 0;

        public static bool IsShared(int flags) => (flags & MailFlags.Shared) != 0;
    }
}
