// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.ChatClient, the client of the SDK's chat service.
// There is no chat service here: a login is answered as failed, the client stays offline, its requests are answered
// as not done (ErrorCode other than 2000) and a message sent is reported failed; quitting a logged-out client tells the
// handler it is disconnected.
using System.Collections.Generic;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;

namespace TGS.Chat
{
    public class ChatClient
    {
        readonly IChatClientHandler mHandler;
        readonly string mSavePath;
        bool mQuit;

        /// <summary>savePath: where the client keeps its messages.</summary>
        public ChatClient(IChatClientHandler handler, string savePath)
        {
            mHandler = handler;
            mSavePath = savePath;
        }

        public void Login()
        {
            AnswerAsync().Forget();
        }

        async UniTaskVoid AnswerAsync()
        {
            await UniTask.Yield();
            if (!mQuit)
            {
                mHandler?.OnLogin(false, NoService);
            }
        }

        const string NoService = "no chat service here";
        const int CodeNoService = 0;

        public bool IsOnline() => false;

        public Task<ChatReply<EnterRoomResult>> EnterRoomAsync(string roomID)
        {
            return Task.FromResult(NotDone(new EnterRoomResult { success = false, errMsg = NoService }));
        }

        public Task LeaveRoomAsync(string roomID)
        {
            return Task.CompletedTask;
        }

        /// <summary>newer: the records after dbid, else those before it.</summary>
        public Task<ChatReply<HistoryMessages>> GetHistoryMessageByDbIdAsync(string jid, string dbid, bool newer, int count)
        {
            return Task.FromResult(NotDone(new HistoryMessages { jid = jid }));
        }

        public Task<ChatReply<NewMsgCount>> GetNewChatMsgCountAsync(string jid, string dbid)
        {
            return Task.FromResult(NotDone(new NewMsgCount()));
        }

        /// <summary>Adds this account's reaction expressionID to the record dbid of jid (add), or takes it back.</summary>
        public Task<ChatReply<bool>> SetExpressionAsync(string jid, string dbid, int expressionID, bool add)
        {
            return Task.FromResult(NotDone(false));
        }

        /// <summary>The accounts that reacted with expressionID to the record dbid of jid.</summary>
        public Task<ChatReply<List<string>>> GetExpressionAccountsAsync(string jid, string dbid, int expressionID)
        {
            return Task.FromResult(NotDone(new List<string>()));
        }

        public IDictionary<string, SessionInfo> GetPrivateSessionList()
        {
            return new Dictionary<string, SessionInfo>();
        }

        /// <summary>The outcome comes back through the handler.</summary>
        public void SendMessage(string toJid, MsgType type, string content, ChatMessage referMsg)
        {
            var message = new ChatMessage
            {
                to = toJid,
                timeStamp = System.DateTime.UtcNow.Ticks,
                payload = new Payload { payloadTypeInEnum = PayloadType.Textpayload, textPayloadValue = new TextPayloadVal { content = content } },
                referMsg = referMsg,
            };
            mHandler?.OnSendMessageFailed(message, NoService);
        }

        static ChatReply<T> NotDone<T>(T data) => new ChatReply<T> { ErrorCode = CodeNoService, ErrorMsg = NoService, Data = data };

        public void QuitChat()
        {
            if (!mQuit)
            {
                mQuit = true;
                mHandler?.OnDisconnect();
            }
        }
    }
}
