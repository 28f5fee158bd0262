// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.HistoryMessages, the data of
// ChatClient.GetHistoryMessageByDbIdAsync: a room's records.
using System.Collections.Generic;

namespace TGS.Chat
{
    public class HistoryMessages
    {
        public string jid;
        public IList<ChatMessage> messages = new List<ChatMessage>();
    }
}
