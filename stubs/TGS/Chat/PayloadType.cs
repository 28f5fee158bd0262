// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.PayloadType, the kinds of chat content. The code
// names some under two or three names (Textpayload/TextPayload/TextValue, UserDefine/PassOn); each set stands for one kind.
namespace TGS.Chat
{
    public enum PayloadType
    {
        Textpayload = 1,
        TextPayload = Textpayload,
        TextValue = Textpayload,
        ImagePayload = 2,
        Audiopayload = 3,
        Videopayload = 4,
        UserDefine = 5,
        PassOn = UserDefine,
        Mapbookmarkpayload = 6,
        Locationpayload = 7,
    }
}
