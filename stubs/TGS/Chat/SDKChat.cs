// Stand-in for the TGS SDK (name service / sign-in SDK): sdktgs.Runtime.Chat.SDKChat, the SDK's text filter.
// There is no word list or text-checking service here: a text is answered as checked (code 2000) and left as it
// was, with no sensitive words found.
using System;

namespace sdktgs.Runtime.Chat
{
    public static class SDKChat
    {
        public const int CodeChecked = 2000;

        /// <summary>callback: requestSucceed, errorCode, errMsg, data.</summary>
        public static void FilterText(string text, string scene, Action<bool, int, string, FilterTextData> callback)
        {
            callback?.Invoke(true, CodeChecked, string.Empty, new FilterTextData
            {
                OriginContent = text,
                AfterFilterContent = text,
            });
        }
    }
}
