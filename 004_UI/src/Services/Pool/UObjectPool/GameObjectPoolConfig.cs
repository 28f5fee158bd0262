/*
 * Supplies per-render-quality limits for the object pool from a ScriptableObject asset cached in a
 * static field. GetSetting loads the asset on demand if Load was not called or Unload cleared it.
 * When the asset or the quality entry is missing, it logs a warning and returns a new default
 * Setting.
 */
using GARBEZO;
using UnityEngine;

namespace Services.Pool.UObjectPool
{
    public class GameObjectPoolConfig : ScriptableObject
    {
        [System.Serializable]
        public class Setting
        {
            /// <summary>
            /// In UObjectPool, typeMax bounds the number of distinct keys, elementMax bounds the
            /// objects kept per key, and maxWorkCount bounds how many requests run at once.
            /// </summary>
            public int typeMax = 30;
            public int elementMax = 50;
            public int maxWorkCount = 20;
        }
        
        [System.Serializable]
        public class Settings : SerializableDictionary<GameQuality.RenderQuality, Setting> { }

        [SerializeField]
        private Settings settings = new Settings();
        
        private const string ASSET_PATH = "Assets/Res/Config/GameObjectPoolConfig.asset";
        
        private static GameObjectPoolConfig sConfig;
        
        public static void Load()
        {
            sConfig = ResourceMgr.LoadScriptableObject<GameObjectPoolConfig>(ASSET_PATH);
        }
        
        public static void Unload()
        {
            sConfig = null;
        }
        
        public static Setting GetSetting(GameQuality.RenderQuality quality)
        {
            if (sConfig == null)
                Load();
            if (sConfig != null && sConfig.settings.TryGetValue(quality, out Setting setting))
                return setting;
            D.I?.WarnFormat("GameObjectPoolConfig not found for quality: {0}", quality.ToString());
            return new Setting();
        }
    }
}
