// Stand-in for the TGS SDK (name service / sign-in SDK): the flag bits of a mail (read, attachment taken, shared),
// as TGS.MailBrief and TGS.MailData keep them.
namespace TGS
{
    internal static class MailFlags
    {
        internal const int Read = 1;
        internal const int AttachmentTaken = 2;
        internal const int Shared = 4;
    }
}
