// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.ChatClient, the client of the SDK's chat service.
// There is no chat service here: a login is answered as failed, and quitting a logged-out client tells the handler
// it is disconnected.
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
                mHandler?.OnLogin(false, "no chat service here");
            }
        }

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
