// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.AudioPayloadVal, a voice chat record's content.
namespace TGS.Chat
{
    public class AudioPayloadVal : PayloadValueBase
    {
    }
}
