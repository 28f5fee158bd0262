using System.Collections.Generic;
using LitJson;

namespace GARBEZO
{
    /// <summary>
    /// Feature switches sent by the server, by name; GetConfig gives null for one not received.
    /// </summary>
    public class RemoteConfigManager
    {
        public class ConfigItem
        {
            public bool Enable { get; set; }
            public JsonData ConfigData { get; set; }
        }

        public static RemoteConfigManager SharedInstance { get; } = new RemoteConfigManager();

        readonly Dictionary<string, ConfigItem> mConfigs = new();

        public ConfigItem GetConfig(string name)
        {
            return mConfigs.TryGetValue(name, out var config) ? config : null;
        }
    }
}
