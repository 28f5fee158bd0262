/*
 * Mail object serialised with Newtonsoft.Json inside MailPayload. JsonProperty renames fields on
 * the wire: baseInfo becomes base, title becomes subject, catalog becomes box_id. Fields marked
 * null! are filled in by MailFactory.
 */
#nullable enable
namespace Play
{
    public sealed class Mail
    {
        [Newtonsoft.Json.JsonProperty(PropertyName = "base")]
        public Base baseInfo = null!;
        public string body = null!;
        public string attr = null!;
        public string extdata = null!;
        /// <summary>
        /// Lifetime in seconds, as set by MailFactory after converting from milliseconds and
        /// capping at 90 days.
        /// </summary>
        public int expire;
        [Newtonsoft.Json.JsonProperty(PropertyName = "nlp_message")]
        public string nlpMessage = null!;

        public sealed class Head
        {
            public string from = null!;
            public string to = null!;
            [Newtonsoft.Json.JsonProperty(PropertyName = "subject")]
            public string title = null!;
        }

        public sealed class Base
        {
            public Head head = null!;
            [Newtonsoft.Json.JsonProperty(PropertyName = "box_id")]
            public int catalog;
            [Newtonsoft.Json.JsonProperty(PropertyName = "create_time")]
            public long createTime;
            public sbyte type;
        }
    }
}
