// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.ChatMessage, a record of the SDK's chat service (none
// reaches the game here, as there is no chat service).
namespace TGS.Chat
{
    public class ChatMessage
    {
    }
}
