// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.ChatMessage, a record of the SDK's chat service (none
// reaches the game here, as there is no chat service).
namespace TGS.Chat
{
    public class ChatMessage
    {
        public string from;
        public string to;
        /// <summary>The service's id of the record, a number in text.</summary>
        public string dbid;
        /// <summary>DateTime ticks.</summary>
        public long timeStamp;
        public Payload payload;
        /// <summary>The message this one replies to, as the sender handed it to SendMessage; null for none.</summary>
        public ChatMessage referMsg;
        /// <summary>The reactions on the record: how many accounts reacted with each emoji id.</summary>
        public System.Collections.Generic.Dictionary<int, int> expressions;
    }
}
