using System;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Bundle file downloads; OnDownloadProgressStall reports a download (url, size, progress)
    /// whose progress has stopped moving.
    /// </summary>
    public static class DownloadUtil
    {
        public static event Action<string, ulong, float> OnDownloadProgressStall;

        /// <summary>
        /// Where the download of url at the given content hash is cached on the device.
        /// </summary>
        public static string GetCacheFilePath(string url, string hash)
        {
            return System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, "BundleCache",
                System.IO.Path.GetFileName(url ?? string.Empty), hash ?? string.Empty);
        }
    }
}
