/*
 * Downloads named groups of bundles into the device's bundle cache, one bundle at a time, with
 * progress, pause and resume. AddGroup registers a StreamingGroup, whose Missing list holds the
 * bundles with no cache file. RetrieveGroup raises the group's RunId and starts RetrieveAsync,
 * which fetches Missing[0] through DownloadAsync until the list is empty, the status leaves
 * RETRIEVING, or a newer run starts. The shared sCts cancels every running download at once.
 * OnApplicationPause records the groups that were downloading, and RestoreWaitAndRetrievingTasks
 * restarts just those.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine.Networking;

namespace GARBEZO.ResourceManagement
{
    /// <summary>
    /// Bundles streamed on demand: named groups of bundles (from pulled manifests) downloaded one
    /// at a time into the bundle cache, with progress, pause and resume. A bundle that fails is
    /// reported (OnDownloadException) and handed to DownloadErrorHandler, whose answer decides
    /// what the download does with it.
    /// </summary>
    public static class StreamingManager
    {
        private static readonly Dictionary<string, StreamingGroup> sGroups = new Dictionary<string, StreamingGroup>();
        /// <summary>
        /// Listeners per group, under a caller-chosen key, so registering the same key again
        /// replaces the pair. They are kept apart from sGroups, so they outlive Init and the
        /// replacement of a group.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, (Action<long, long> progress, Action complete)>> sEvents =
            new Dictionary<string, Dictionary<string, (Action<long, long>, Action)>>();
        private static readonly List<string> sPausedGroups = new List<string>();
        /// <summary>
        /// One source shared by all runs. It is cancelled and replaced, never reset, so each run
        /// started afterwards gets a live token.
        /// </summary>
        private static CancellationTokenSource sCts = new CancellationTokenSource();

        public static Func<string, RetrieveResult, UniTask<DownloadErrorHandleStrategy>> DownloadErrorHandler { get; set; }
        public static event Action<string, RetrieveResult> OnDownloadException;
        public static event Action<string> OnGroupRetrieveCompleted;

        /// <summary>
        /// Starts afresh: the groups of an earlier start are stopped and forgotten.
        /// </summary>
        public static UniTask Init(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            // Cancelling before clearing makes running loops return instead of updating groups
            // that are about to be forgotten.
            CancelAllGroups();
            sGroups.Clear();
            sPausedGroups.Clear();
            return UniTask.CompletedTask;
        }

        /// <summary>
        /// Adds (or replaces) a group of bundles; false when there is none to add.
        /// </summary>
        public static UniTask<bool> AddGroup(string groupName, List<BundleData> bundles, CancellationToken cancellationToken)
        {
            if (bundles == null || cancellationToken.IsCancellationRequested)
            {
                return UniTask.FromResult(false);
            }
            // A new StreamingGroup starts with RunId 0 and takes its status from its own Refresh.
            // A loop still running for a replaced group keeps its reference to the old object.
            sGroups[groupName] = new StreamingGroup(groupName, bundles);
            return UniTask.FromResult(true);
        }

        public static StreamingGroup GetGroup(string groupName)
        {
            // The null check is needed because a Dictionary lookup throws on a null key.
            return groupName != null && sGroups.TryGetValue(groupName, out var group) ? group : null;
        }

        public static bool TryGetGroup(string groupName, out StreamingGroup group)
        {
            group = GetGroup(groupName);
            return group != null;
        }

        public static void RegisterGroupRetrieveEvent(string groupName, string key, Action<long, long> onProgress, Action onComplete)
        {
            if (!sEvents.TryGetValue(groupName, out var events))
            {
                sEvents[groupName] = events = new Dictionary<string, (Action<long, long>, Action)>();
            }
            events[key] = (onProgress, onComplete);
        }

        public static void UnregisterGroupRetrieveEvent(string groupName, string key)
        {
            if (sEvents.TryGetValue(groupName, out var events))
            {
                events.Remove(key);
            }
        }

        /// <summary>
        /// Starts downloading the group's bundles that are not in the cache, unless it is ready or
        /// already downloading.
        /// </summary>
        public static void RetrieveGroup(string groupName, RetrieveTiming timing, RetrieveType type)
        {
            var group = GetGroup(groupName);
            // A group that is already RETRIEVING is not started twice. A SUSPENDED or NONE group
            // restarts from a Missing list that Refresh computes again.
            if (group == null || group.Status == RetrieveStatus.RETRIEVING)
            {
                return;
            }
            group.Refresh();
            if (group.IsReady())
            {
                return;
            }
            group.Status = RetrieveStatus.RETRIEVING;
            // Raising RunId ends any older loop for this group at its next check. For example, run
            // 1 was suspended while its bundle was still downloading; it sees RunId 2 after that
            // download and returns.
            RetrieveAsync(group, ++group.RunId, sCts.Token).Forget();
        }

        public static void CancelAllGroups()
        {
            sCts.Cancel();
            sCts.Dispose();
            // A fresh source lets later calls to RetrieveGroup run with an uncancelled token.
            sCts = new CancellationTokenSource();
            foreach (var group in sGroups.Values)
            {
                // READY and NONE groups keep their status. Interrupted groups drop to NONE so that
                // RetrieveGroup can start them again.
                if (group.Status == RetrieveStatus.RETRIEVING || group.Status == RetrieveStatus.SUSPENDED)
                {
                    group.Status = RetrieveStatus.NONE;
                }
            }
        }

        /// <summary>
        /// Stops the downloads while the app is in the background; RestoreWaitAndRetrievingTasks
        /// starts them again.
        /// </summary>
        public static void OnApplicationPause()
        {
            foreach (var group in sGroups.Values)
            {
                // The Contains check keeps each name once if the app pauses twice.
                if (group.Status == RetrieveStatus.RETRIEVING && !sPausedGroups.Contains(group.Name))
                {
                    sPausedGroups.Add(group.Name);
                }
            }
            // This comes after the names are recorded because CancelAllGroups sets those statuses
            // to NONE.
            CancelAllGroups();
        }

        public static void RestoreWaitAndRetrievingTasks()
        {
            // The list is copied and cleared first. Names whose group was removed, or whose group
            // is now ready, are skipped by RetrieveGroup.
            var paused = sPausedGroups.ToArray();
            sPausedGroups.Clear();
            foreach (var groupName in paused)
            {
                RetrieveGroup(groupName, RetrieveTiming.IMMEDIATELY, RetrieveType.NEW_ONLY);
            }
        }

        private static async UniTaskVoid RetrieveAsync(StreamingGroup group, int runId, CancellationToken cancellationToken)
        {
            var info = group.DownloadInfo;
            // The start time is kept across runs, so speedAvg spans from the group's first
            // download, time spent paused included.
            if (info.beginTime == default)
            {
                info.beginTime = DateTime.UtcNow;
            }
            while (group.RunId == runId && group.Status == RetrieveStatus.RETRIEVING && group.Missing.Count > 0)
            {
                var bundle = group.Missing[0];
                var (size, failure) = await DownloadAsync(bundle, cancellationToken);
                // A cancelled or superseded run returns without touching Missing or the counters,
                // so the bundle stays missing for the next run.
                if (cancellationToken.IsCancellationRequested || group.RunId != runId)
                {
                    return;
                }
                // A failed bundle is still removed from Missing below, so this run goes on without
                // it. Its size is 0 and it does not add to downloadedCount.
                if (failure != null)
                {
                    OnDownloadException?.Invoke(group.Name, failure);
                    if (DownloadErrorHandler != null)
                    {
                        await DownloadErrorHandler(group.Name, failure);
                    }
                }
                group.Missing.Remove(bundle);
                info.downloadedSize += size;
                info.downloadedCount += failure == null ? 1 : 0;
                // Counters accumulate across runs. For example, 3 bundles totalling 30 MB with 5
                // left give an average of 10 MB and remainTotalSize 30 + 5×10 = 80 MB. Before any
                // success the average is 0, so the total equals downloadedSize.
                var average = info.downloadedCount > 0 ? info.downloadedSize / info.downloadedCount : 0;
                info.remainTotalSize = info.downloadedSize + average * group.Missing.Count;
                // A snapshot, so a listener may unregister during its callback without breaking
                // the enumeration.
                foreach (var (onProgress, _) in CopyEvents(group.Name))
                {
                    onProgress?.Invoke(info.downloadedSize, info.remainTotalSize);
                }
            }
            // A suspended or superseded run ends here without reporting completion.
            if (group.RunId != runId || group.Status != RetrieveStatus.RETRIEVING)
            {
                return;
            }
            var seconds = (DateTime.UtcNow - info.beginTime).TotalSeconds;
            info.speedAvg = seconds > 0 ? info.downloadedSize / seconds : 0;
            // The status is reset before Refresh, which sets READY only when every cache file
            // exists. Bundles that failed are still missing, so the group stays NONE, no
            // completion fires, and a later RetrieveGroup tries them again.
            group.Status = RetrieveStatus.NONE;
            group.Refresh();
            if (!group.IsReady())
            {
                return;
            }
            OnGroupRetrieveCompleted?.Invoke(group.Name);
            foreach (var (_, onComplete) in CopyEvents(group.Name))
            {
                onComplete?.Invoke();
            }
        }

        private static List<(Action<long, long>, Action)> CopyEvents(string groupName)
        {
            return sEvents.TryGetValue(groupName, out var events)
                ? new List<(Action<long, long>, Action)>(events.Values)
                : new List<(Action<long, long>, Action)>();
        }

        /// <summary>
        /// Fetches one bundle into the cache: its size, or the failure.
        /// </summary>
        private static async UniTask<(long size, RetrieveResult failure)> DownloadAsync(BundleData bundle, CancellationToken cancellationToken)
        {
            var url = BundleUtility.GetBundleUrl(bundle.bundleName);
            BundleManager.NotifyBeginDownload(url);
            // The request is disposed when the method returns, on every path.
            using var www = UnityWebRequest.Get(url);
            try
            {
                await www.SendWebRequest().ToUniTask(cancellationToken: cancellationToken);
            }
            catch (Exception)
            {
            }
            // Cancellation yields neither size nor failure. RetrieveAsync checks the same token
            // first, so this result is never counted.
            if (cancellationToken.IsCancellationRequested)
            {
                return (0, null);
            }
            if (www.result != UnityWebRequest.Result.Success)
            {
                return (0, new RetrieveResult { Target = url, Code = ErrorCode.DownloadError, Error = www.error });
            }
            // Null data is written as an empty file.
            var bytes = www.downloadHandler.data ?? Array.Empty<byte>();
            // The same path that StreamingGroup.Refresh checks, so a bundle written here stops
            // counting as missing.
            var path = StreamingGroup.GetCachePath(bundle);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                await File.WriteAllBytesAsync(path, bytes, cancellationToken);
            }
            catch (IOException e)
            {
                // ENOSPC (28) where the disk is full; ERROR_DISK_FULL (0x70) on Windows.
                var full = (e.HResult & 0xFFFF) == 28 || (e.HResult & 0xFFFF) == 0x70;
                // Any other IOException from creating the folder or writing the file is reported
                // as CreateDirectoryError.
                return (0, new RetrieveResult { Target = url, Code = full ? ErrorCode.INSUFFICIENT_STORAGE : ErrorCode.CreateDirectoryError, Error = e.Message });
            }
            // The size is the number of bytes written, which feeds the group's progress totals.
            return (bytes.Length, null);
        }
    }
}
