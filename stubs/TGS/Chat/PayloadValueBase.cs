// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.PayloadValueBase, the base of a chat record's content
// values.
namespace TGS.Chat
{
    public abstract class PayloadValueBase
    {
    }
}
