// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.Chat.TextPayloadVal, a text chat record's content.
namespace TGS.Chat
{
    public class TextPayloadVal : PayloadValueBase
    {
        public string content;
        /// <summary>The translations by language code.</summary>
        public System.Collections.Generic.Dictionary<string, string> contentTranslated;
    }
}
