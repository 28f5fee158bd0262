// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.IChatClientHandler, what the game hands the chat
// client for its callbacks (those the stand-in client raises).
namespace TGS.Chat
{
    public interface IChatClientHandler
    {
        void OnLogin(bool success, string errorMsg = "");
        void OnDisconnect();
        void OnSendMessageFailed(ChatMessage message, string errorMsg);
    }
}
