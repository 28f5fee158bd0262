// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.ImagePayloadVal, an image chat record's content.
namespace TGS.Chat
{
    public class ImagePayloadVal : PayloadValueBase
    {
        public string title;
        public string mediaUrl;
    }
}
