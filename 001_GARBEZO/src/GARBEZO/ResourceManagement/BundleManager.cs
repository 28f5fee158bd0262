using System.Collections.Generic;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// The bundles known from the pulled manifests, by bundle name, and the asset paths in them.
    /// </summary>
    public static class BundleManager
    {
        public static readonly Dictionary<string, BundleData> Datas = new();
        static readonly Dictionary<string, string> sAssetToBundle = new();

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
    }
}
