using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// One asset that ResourceMgr has loaded: its path, the loaded object (null while it is not
    /// loaded or when loading failed), and the request that loads it (the Bundle it comes from;
    /// null for an asset read from the project's files).
    /// </summary>
    public class Asset
    {
        public readonly string path;
        public Object asset;
        protected object request;

        public Asset(string path, Object asset, object request = null)
        {
            this.path = path;
            this.asset = asset;
            this.request = request;
        }
    }
}
