using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// An asset loaded asynchronously out of its bundle: the engine's request for it and how far
    /// the load has come.
    /// </summary>
    public class PackageAssetAsync : Asset
    {
        public enum LoadState
        {
            None,
            LoadBundle,
            LoadAsset,
            Loaded,
        }

        private AssetBundleRequest m_AssetBundleRequest;
        private LoadState m_LoadState;

        public PackageAssetAsync(string path, Bundle bundle, AssetBundleRequest assetBundleRequest) : base(path, null, bundle)
        {
            m_AssetBundleRequest = assetBundleRequest;
            m_LoadState = assetBundleRequest == null ? LoadState.LoadBundle : LoadState.LoadAsset;
        }
    }
}
