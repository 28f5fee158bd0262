/*
 * Serialized singleton asset that maps UI type names to integer priorities and answers lookups by
 * name.
 */
using GARBEZO;
using GARBEZO.Settings;

namespace UI
{
    /// <summary>
    /// 各个UI的优先级配置文件.
    /// </summary>
    [SerializedPath("Assets/Res/Config/PopupConfig.asset")]
    public class PopupConfig : ScriptableObjectSingleton<PopupConfig>
    {
        public int maxCountInDebugMode = 5;

        /// <summary>
        /// Unknown names return false and set priority to 0, so a configured priority of 0 can be
        /// told apart only by the return value.
        /// </summary>
        public bool TryGetPriority(string uiTypeName, out int priority)
        {
            if (configs.TryGetValue(uiTypeName, out var config))
            {
                priority = config.priority;
                return true;
            }

            priority = 0;
            return false;
        }
        [System.Serializable]
        private class ConfigDictionary : SerializableDictionary<string, Config> { }

        [System.Serializable]
        private struct Config
        {
            public int priority;
        }

        [UnityEngine.SerializeField]
        private ConfigDictionary configs = new ConfigDictionary();


    }
}
