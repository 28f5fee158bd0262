// Stand-in for Unity's UnityEngine.PlayerPrefs (the engine is the host and is not rebuilt here): kept in
// <persistentDataPath>/PlayerPrefs.json, read at first use and written at each change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads the dictionary lazily through Values and reloads it from the new file whenever
    /// persistentDataPath changes. Each setter, a DeleteKey that removes a key, and DeleteAll
    /// rewrite the whole JSON file at once, whereas Unity writes to platform storage only on Save
    /// or at quit.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> s_Values;
        private static string s_Path;

        private static Dictionary<string, JToken> Values
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (s_Values == null || s_Path != path)
                {
                    s_Path = path;
                    s_Values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
                        : new Dictionary<string, JToken>();
                }
                return s_Values;
            }
        }

        private static void Set(string key, JToken value) { Values[key] = value; Save(); }

        public static void SetInt(string key, int value) => Set(key, new JValue(value));
        public static void SetFloat(string key, float value) => Set(key, new JValue(value));
        public static void SetString(string key, string value) => Set(key, new JValue(value));
        public static int GetInt(string key, int defaultValue)
            => Values.TryGetValue(key, out var v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        public static float GetFloat(string key, float defaultValue)
            => Values.TryGetValue(key, out var v) && (v.Type == JTokenType.Float || v.Type == JTokenType.Integer) ? v.Value<float>() : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
            => Values.TryGetValue(key, out var v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }

        public static void Save()
        {
            var values = Values;
            File.WriteAllText(s_Path, JsonConvert.SerializeObject(values, Formatting.Indented));
        }
    }
}
