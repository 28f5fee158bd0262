// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.SessionInfo, a private chat session of the chat
// service's session list.
namespace TGS.Chat
{
    public class SessionInfo
    {
        public bool hasLatestMessage;
        public ChatMessage latestMessage;
    }
}
