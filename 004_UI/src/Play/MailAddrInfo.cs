/*
 * JSON-serialized mail address; gameId is written under the key "gameid".
 */
using Newtonsoft.Json;

namespace Play
{
  public sealed class MailAddrInfo
  {
    [JsonProperty("gameid")] public string gameId = "x3";
    public long id;
    public int type;
  }

}
