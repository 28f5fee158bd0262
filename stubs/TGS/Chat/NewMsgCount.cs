// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.NewMsgCount, the data of
// ChatClient.GetNewChatMsgCountAsync.
namespace TGS.Chat
{
    public class NewMsgCount
    {
        public int Count;
    }
}
