// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.MsgType, the kind of a message sent: to a room or to
// one player.
namespace TGS.Chat
{
    public enum MsgType
    {
        TeamText = 1,
        PrivateText = 2,
    }
}
