using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// One asset bundle by name: the engine's bundle once it is loaded, and the error when loading
    /// it failed.
    /// </summary>
    public class Bundle
    {
        public string name;
        public AssetBundle assetBundle;
        public string error;

        public virtual bool isDone => assetBundle != null || !string.IsNullOrEmpty(error);
    }
}
