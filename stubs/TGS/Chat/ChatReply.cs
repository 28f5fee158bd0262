// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.ChatReply, the answer of the chat client's requests:
// ErrorCode 2000 when the chat service did it.
namespace TGS.Chat
{
    public class ChatReply<T>
    {
        public int ErrorCode;
        public string ErrorMsg;
        public T Data;
    }
}
