// Stand-in for the TGS SDK (name service / sign-in SDK): TGS.SDKPush, the push-token registration tied to the
// signed-in character. There is no push service here: the token stays registered locally.
using System;
using System.Collections.Generic;

namespace TGS
{
    public static class SDKPush
    {
        static bool sRegistered;
        static string sBlockListTags = string.Empty;

        public static void UnregisterCurrentCharacterPushToken()
        {
            sRegistered = false;
        }

        public static void RegisterLastRegisteredToken()
        {
            sRegistered = true;
        }

        /// <summary>callback(success, message, data); the tags are kept as given, comma-separated.</summary>
        public static void SetBlockListMessageTags(string tags, Action<bool, string, string> callback)
        {
            sBlockListTags = tags ?? string.Empty;
            callback?.Invoke(true, "ok", sBlockListTags);
        }

        /// <summary>callback(success, message, content), content being {"message_tags": "a,b"}.</summary>
        public static void GetBlockListMessageTags(Action<bool, string, string> callback)
        {
            callback?.Invoke(true, "ok", Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, object> { { "message_tags", sBlockListTags } }));
        }
    }
}
