using Newtonsoft.Json;

namespace GameCommon
{
    /// <summary>
    /// JSON text of the game's objects (messages in the log, data read from text), on Newtonsoft.Json.
    /// </summary>
    public static class JsonUtility
    {
        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
