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
    }
}
