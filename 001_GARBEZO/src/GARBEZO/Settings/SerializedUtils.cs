using Object = UnityEngine.Object;

namespace GARBEZO.Settings
{
    public static class SerializedUtils
    {
        /// <summary>
        /// Lets go of a settings asset that ScriptableObjectSingleton loaded: it leaves the loaded
        /// assets and is destroyed, so the next Instance reads it again.
        /// </summary>
        public static void Unload<T>(T asset) where T : ScriptableObjectSingleton<T>
        {
            ResourceMgr.Unload(ScriptableObjectSingleton<T>.AssetPath);
            Object.DestroyImmediate(asset, true);
        }
    }
}
