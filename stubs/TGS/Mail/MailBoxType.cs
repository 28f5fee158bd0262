// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.MailBoxType, the boxes of the SDK's mail service, numbered
// as the game's MailConst.MAIL_BOX_TYPE_* gives them.
namespace TGS
{
    public enum MailBoxType
    {
        Route = 11,
    }
}
