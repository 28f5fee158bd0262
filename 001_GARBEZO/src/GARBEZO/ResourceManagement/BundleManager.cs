using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// The bundles known from the pulled manifests, by bundle name, and the asset paths in them.
    /// </summary>
    public static class BundleManager
    {
        public static readonly Dictionary<string, BundleData> Datas = new();
        static readonly Dictionary<string, string> sAssetToBundle = new();
        static readonly Dictionary<string, Bundle> m_Bundles = new();

        /// <summary>
        /// Raised with a bundle's URL as its download starts.
        /// </summary>
        public static event Action<string> OnBeginDownloadAssetBundle;

        internal static void NotifyBeginDownload(string url) => OnBeginDownloadAssetBundle?.Invoke(url);

        /// <summary>
        /// Pulls the manifests of the named sources (name to version) and adds their bundles;
        /// returns the bundles, or null when a manifest cannot be had.
        /// </summary>
        public static async UniTask<List<BundleData>> PullBundleManifestAsync(Dictionary<string, string> sources)
        {
            var result = new List<BundleData>();
            foreach (var (name, version) in sources)
            {
                var source = new BundleSource { name = name, version = version, update_type = UpdateType.STREAMING_ASSETS };
                var (bundles, _) = await BundleManifestDownloader.DownloadAsync(source, default);
                if (bundles == null)
                {
                    return null;
                }
                foreach (var (data, assets) in bundles)
                {
                    Add(data, assets);
                    result.Add(data);
                }
            }
            return result;
        }

        internal static void Add(BundleData data, IEnumerable<string> assetPaths)
        {
            Datas[data.bundleName] = data;
            foreach (var path in assetPaths)
            {
                sAssetToBundle[path] = data.bundleName;
            }
        }

        /// <summary>
        /// The bundle that holds the asset, or null.
        /// </summary>
        public static BundleData GetBundleData(string assetPath)
        {
            return sAssetToBundle.TryGetValue(assetPath, out var bundle) && Datas.TryGetValue(bundle, out var data)
                ? data
                : null;
        }

        /// <summary>
        /// Whether the bundle ships inside the app: no pulled manifest lists it.
        /// </summary>
        public static bool IsInternalBundle(string bundleName)
        {
            return !Datas.ContainsKey(bundleName);
        }

        /// <summary>
        /// The content hash of a downloaded bundle, empty for one that ships inside the app.
        /// </summary>
        public static string GetHash128(string bundleName)
        {
            return Datas.TryGetValue(bundleName, out var data) ? data.bundleHash : string.Empty;
        }
    }
}
