/*
 * Brings the bundles registered with BundleManager in line with the remote bundle sources.
 * PullPatch skips each remote source whose cached entry matches, downloads the manifest of every
 * other source and adds its bundles. Once at least one source has changed, it saves the remote
 * source list as the cache. Any failed download ends the pull before that save.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Keeps the device's bundles in step with the CDN: PullPatch fetches the manifests of the
    /// remote bundle sources that differ from the cached ones and then makes them the cached ones.
    /// </summary>
    public class WebAssetManager
    {
        public static WebAssetManager Instance { get; } = new WebAssetManager();

        bool mInitialized;

        /// <summary>
        /// Reads the cached bundle sources, once.
        /// </summary>
        public Task Initialize()
        {
            if (!mInitialized)
            {
                mInitialized = true;
                var cached = BundleSourceMgr.Cached;
                D.I?.DebugFormat("WebAssetManager: {0} cached bundle sources", cached.sources.Count);
            }
            return Task.CompletedTask;
        }

        public async UniTask<UpdateResult> PullPatch(CancellationToken cancellationToken)
        {
            var remote = BundleSourceMgr.Remote;
            if (remote == null || remote.sources.Count == 0)
            {
                return UpdateResult.NoUpdate;
            }
            var changed = false;
            foreach (var source in remote.sources)
            {
                var cached = BundleSourceMgr.Cached.Get(source.name);
                // A source missing from the cache, or differing only in update_type (say Res
                // cached, Code remote), is still downloaded.
                if (cached != null && cached.version == source.version && cached.update_type == source.update_type)
                {
                    continue;
                }
                var (bundles, code) = await BundleManifestDownloader.DownloadAsync(source, cancellationToken);
                if (bundles == null)
                {
                    // Bundles of sources added before this failure stay registered, but the cache
                    // is left unsaved, so the next pull downloads those sources again.
                    return code == 404 ? UpdateResult.NotFoundRemoteFile : UpdateResult.DownloadFailed;
                }
                foreach (var (data, assets) in bundles)
                {
                    BundleManager.Add(data, assets);
                }
                changed = true;
            }
            if (!changed)
            {
                return UpdateResult.NoUpdate;
            }
            await BundleSourceMgr.SaveRemoteSourceManifestToCache(true);
            return UpdateResult.Success;
        }
    }
}
