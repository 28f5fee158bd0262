/*
 * Top-level JSON object returned by MailFactory: the Mail, its sender and receivers, a request ID
 * serialised as x-request-id, and the is_skip_nlp flag.
 */
#nullable enable

using System.Collections.Generic;
using Newtonsoft.Json;

namespace Play
{
    public sealed class MailPayload
    {
        public MailAddrInfo sender = null!;
        public Mail mail = null!;

        [JsonProperty(PropertyName = "x-request-id")]
        public string reqId = null!;

        [JsonProperty(PropertyName = "is_skip_nlp")]
        public bool isSkipNlp;

        public IReadOnlyList<MailAddrInfo> receivers = null!;
    }
}
