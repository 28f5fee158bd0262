using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Downloads a bundle source's manifest from the CDN: one "bundle hash asset-path…" line per
    /// bundle. A failed download is reported through OnDownloadFailure.
    /// </summary>
    public static class BundleManifestDownloader
    {
        public static event Action<string, UnityWebRequest.Result, string> OnDownloadFailure;

        public static string GetManifestUrl(BundleSource source)
        {
            return ResourceMgr.RootPath.TrimEnd('/') + "/" + BundleUtility.GetPlatformName() + "/" + source.name + "_" +
                   source.version + ".manifest";
        }

        /// <summary>
        /// The manifest's bundles, or null with the failure's HTTP code (404 for a missing file).
        /// </summary>
        public static async UniTask<(List<(BundleData data, string[] assets)> bundles, long code)> DownloadAsync(
            BundleSource source, CancellationToken cancellationToken)
        {
            var url = GetManifestUrl(source);
            using var www = UnityWebRequest.Get(url);
            www.timeout = 10;
            try
            {
                await www.SendWebRequest();
            }
            catch (Exception)
            {
                // A failed request is reported below from its result.
            }
            cancellationToken.ThrowIfCancellationRequested();
            if (www.result != UnityWebRequest.Result.Success)
            {
                OnDownloadFailure?.Invoke(url, www.result, www.error);
                return (null, www.responseCode);
            }
            var bundles = new List<(BundleData, string[])>();
            foreach (var line in www.downloadHandler.text.Split('\n', StringSplitOptions.RemoveEmptyEntries))
            {
                var parts = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length >= 2)
                {
                    bundles.Add((new BundleData { bundleName = parts[0], bundleHash = parts[1] }, parts[2..]));
                }
            }
            return (bundles, www.responseCode);
        }
    }
}
