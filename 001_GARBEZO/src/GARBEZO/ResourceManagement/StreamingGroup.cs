using System;
using System.Collections.Generic;
using System.IO;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// One named set of bundles that StreamingManager downloads into the bundle cache.
    /// </summary>
    public class StreamingGroup
    {
        public string Name { get; }
        public RetrieveStatus Status { get; internal set; }
        public StreamingDownloadInfo DownloadInfo { get; } = new StreamingDownloadInfo();

        internal readonly List<BundleData> Bundles;
        internal readonly List<BundleData> Missing = new List<BundleData>();
        // Counts the downloads started, so that a download paused and started again runs once.
        internal int RunId;

        internal StreamingGroup(string name, List<BundleData> bundles)
        {
            Name = name;
            Bundles = bundles;
            Refresh();
        }

        internal static string GetCachePath(BundleData bundle)
        {
            return DownloadUtil.GetCacheFilePath(BundleUtility.GetBundleUrl(bundle.bundleName), bundle.bundleHash);
        }

        /// <summary>
        /// Looks again which bundles are not in the cache; with none left the group is ready.
        /// </summary>
        public void Refresh()
        {
            Missing.Clear();
            foreach (var bundle in Bundles)
            {
                if (!File.Exists(GetCachePath(bundle)))
                {
                    Missing.Add(bundle);
                }
            }
            if (Missing.Count == 0)
            {
                Status = RetrieveStatus.READY;
            }
            else if (Status == RetrieveStatus.READY)
            {
                Status = RetrieveStatus.NONE;
            }
        }

        public bool IsReady() => Status == RetrieveStatus.READY;

        /// <summary>
        /// Pauses the download after the bundle in flight.
        /// </summary>
        public void SuspendRetrieve()
        {
            if (Status == RetrieveStatus.RETRIEVING)
            {
                Status = RetrieveStatus.SUSPENDED;
            }
        }

        public void ResumeRetrieve()
        {
            if (Status == RetrieveStatus.SUSPENDED)
            {
                StreamingManager.RetrieveGroup(Name, RetrieveTiming.IMMEDIATELY, RetrieveType.NEW_ONLY);
            }
        }
    }

    /// <summary>
    /// A group's download in bytes. remainTotalSize is what this download has to fetch: the
    /// bundles fetched, and each one still to come counted at the average size so far.
    /// </summary>
    public class StreamingDownloadInfo
    {
        public long downloadedSize;
        public long remainTotalSize;
        public int downloadedCount;
        public double speedAvg;
        public DateTime beginTime;

        public void FillToDictionary(Dictionary<string, string> dict)
        {
            dict["downloadedSize"] = downloadedSize.ToString();
            dict["remainTotalSize"] = remainTotalSize.ToString();
            dict["downloadedCount"] = downloadedCount.ToString();
            dict["speedAvg"] = speedAvg.ToString("F0");
            dict["beginTime"] = beginTime.ToString("O");
        }
    }
}
