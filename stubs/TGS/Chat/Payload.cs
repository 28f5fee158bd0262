// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.Payload, the content of a chat record, one value set
// according to its type.
namespace TGS.Chat
{
    public class Payload
    {
        public PayloadType payloadTypeInEnum;
        public TextPayloadVal textPayloadValue;
        public ImagePayloadVal imagePayloadValue;
        public AudioPayloadVal audioPayloadValue;
    }
}
