using System.Reflection;
using UnityEngine;

namespace GARBEZO.Settings
{
    /// <summary>
    /// A settings asset of which one instance is used, loaded on first use from the path its
    /// [SerializedPath] names (Assets/Res/Config/&lt;Type&gt;.asset when it names none); without
    /// that asset the type's defaults are used.
    /// </summary>
    public class ScriptableObjectSingleton<T> : ScriptableObject where T : ScriptableObjectSingleton<T>
    {
        static T sInstance;

        public static T Instance => sInstance != null ? sInstance : Reload();

        public static string AssetPath =>
            typeof(T).GetCustomAttribute<SerializedPathAttribute>()?.Path ?? $"Assets/Res/Config/{typeof(T).Name}.asset";

        /// <summary>
        /// Loads the asset again, replacing the instance in use.
        /// </summary>
        public static T Reload()
        {
            var asset = ResourceMgr.LoadScriptableObject<T>(AssetPath);
            sInstance = asset != null ? asset : (T)CreateInstance(typeof(T));
            return sInstance;
        }
    }
}
