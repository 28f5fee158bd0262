// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.EnterRoomResult, the data of ChatClient.EnterRoomAsync.
namespace TGS.Chat
{
    public class EnterRoomResult
    {
        public bool success;
        public string errMsg;
    }
}
