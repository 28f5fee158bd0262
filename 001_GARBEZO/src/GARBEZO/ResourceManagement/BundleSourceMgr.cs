using System.IO;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// The remote and the cached bundle sources; the cached ones are kept in the download cache
    /// folder.
    /// </summary>
    public static class BundleSourceMgr
    {
        public static string CacheDirectory => Path.Combine(Application.persistentDataPath, "Bundles");
        static string CachedManifestPath => Path.Combine(CacheDirectory, "bundle_sources.json");

        public static BundleSourceManifest Remote { get; set; }

        static BundleSourceManifest sCached;
        public static BundleSourceManifest Cached => sCached ??= LoadCached();

        static BundleSourceManifest LoadCached()
        {
            if (File.Exists(CachedManifestPath))
            {
                try
                {
                    return JsonConvert.DeserializeObject<BundleSourceManifest>(File.ReadAllText(CachedManifestPath))
                           ?? new BundleSourceManifest();
                }
                catch (JsonException e)
                {
                    D.I?.ErrorFormat("BundleSourceMgr: cached manifest unreadable: {0}", e.Message);
                }
            }
            return new BundleSourceManifest();
        }

        /// <summary>
        /// Makes the remote sources the cached ones; with save, writes them to the cache folder.
        /// </summary>
        public static async UniTask SaveRemoteSourceManifestToCache(bool save)
        {
            if (Remote == null)
            {
                return;
            }
            sCached = JsonConvert.DeserializeObject<BundleSourceManifest>(JsonConvert.SerializeObject(Remote));
            if (save)
            {
                Directory.CreateDirectory(CacheDirectory);
                await File.WriteAllTextAsync(CachedManifestPath, JsonConvert.SerializeObject(sCached));
            }
        }
    }
}
