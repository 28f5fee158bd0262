/*
 * Manages the background pre-download of streaming asset bundles and reports its progress to the
 * UI through events. InitializeAsync runs once and in a fixed order. It hooks error, exception and
 * completion handlers into StreamingManager and initializes it, applies the resource variant for
 * the current quality, and then adds and starts retrieving the "PreDownload" group built from the
 * remote streaming-asset manifest. The properties and the suspend and resume methods look that
 * group up by name on every call, so before it exists they report zero, not-found or do nothing.
 * On a mobile data connection, a download settings window is pushed once the check has run and the
 * group is still incomplete.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.ResourceManagement;
using UI;
using UnityEngine;

namespace Global
{
    public class OnDemandAssetsMgr : Singleton<OnDemandAssetsMgr>
    {
        /// <summary>
        /// Guards InitializeAsync so its steps run once. CheckNotifyAsync waits until the state
        /// reaches INITIALIZED.
        /// </summary>
        private enum InitializeState
        {
            NONE,
            INITIALIZING,
            INITIALIZED,
        }

        private InitializeState mInitializeState = InitializeState.NONE;
        /// <summary>
        /// Set by the first CheckNotifyAsync call that finds the download incomplete.
        /// OnFunctionStageChanged pushes the download window only after this is set.
        /// </summary>
        private bool mIsChecked;
        /// <summary>
        /// Real-time seconds of the last downloading tip. It starts at 0, so no tip shows until 3
        /// seconds after startup.
        /// </summary>
        private float mLastDownloadTipTime;
        /// <summary>
        /// Name under which the pre-download group is added to StreamingManager and looked up by
        /// every property and method here.
        /// </summary>
        private const string GROUP_NAME = "PreDownload";
        /// <summary>
        /// The only function ID that OnFunctionStageChanged reacts to.
        /// </summary>
        private const int ON_DEMAND_ASSETS_FUNCTION_ID = 9999;

        public event System.Action OnSuspendDownload;
        public event System.Action OnResumeDownload;
        public event System.Action<long, long> OnProgress;
        /// <summary>
        /// Raised with true when the PreDownload group completes, and with false when any group
        /// reports a download exception.
        /// </summary>
        public event System.Action<bool> OnFinish;

        protected override void Awake()
        {
            base.Awake();
            // These hooks stay in place until OnDestroy, which removes them, unregisters all
            // events of this object and cancels every streaming group.
            BundleManager.OnBeginDownloadAssetBundle += OnBeginDownloadAssetBundle;
            GameEvent.EventMgr.I.RegisterEvent<bool>(GameEvent.TEventTypeCCommon.ApplicationPause, OnApplicationPause, this);
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStageChanged, this);
        }

        protected override void OnDestroy()
        {
            BundleManager.OnBeginDownloadAssetBundle -= OnBeginDownloadAssetBundle;
            GameEvent.EventMgr.I.UnregisterEvent(this);
            StreamingManager.CancelAllGroups();
            base.OnDestroy();
        }

        /// <summary>
        /// On pause StreamingManager is told to pause; on resume its waiting and retrieving tasks
        /// are restored.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                StreamingManager.OnApplicationPause();
            }
            else
            {
                StreamingManager.RestoreWaitAndRetrievingTasks();
            }
        }

        /// <summary>
        /// Returns unless this function is the one opening. It pushes UISettingDownload only on
        /// carrier data, only after CheckNotifyAsync has set mIsChecked, and only while
        /// IsDownloaded is false. CheckNotifyAsync also calls it directly with the same ID.
        /// </summary>
        private void OnFunctionStageChanged(int functionID, bool isOpen)
        {
            if (functionID != ON_DEMAND_ASSETS_FUNCTION_ID || !isOpen)
            {
                return;
            }

            if (isOpen && Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                if (mIsChecked && !IsDownloaded)
                {
                    WndMgr.Push<UISettingDownload>(null);
                }
            }
        }

        /// <summary>
        /// Proceeds only from NONE. A call made while INITIALIZING or afterwards returns at once
        /// without waiting. The milliseconds of each step go into spendTimes under three keys, and
        /// the one stopwatch is restarted between steps.
        /// </summary>
        public async UniTask InitializeAsync(Dictionary<string, string> spendTimes, CancellationToken cancellationToken)
        {
            if (mInitializeState != InitializeState.NONE)
            {
                return;
            }

            mInitializeState = InitializeState.INITIALIZING;

            var sw = Stopwatch.StartNew();

            await InitStreamingManager(cancellationToken);

            sw.Stop();
            spendTimes["initStreaming_spendTime"] = sw.ElapsedMilliseconds.ToString();
            sw.Restart();

            // Runs after StreamingManager.Init, so the lookup and retrieval of the variant group
            // go through the initialized manager.
            ApplyResVariant();

            sw.Stop();
            spendTimes["applyResVariant_spendTime"] = sw.ElapsedMilliseconds.ToString();
            sw.Restart();

            await DownloadAsync(cancellationToken);

            sw.Stop();
            spendTimes["preDownload_spendTime"] = sw.ElapsedMilliseconds.ToString();

            mInitializeState = InitializeState.INITIALIZED;
        }

        /// <summary>
        /// Fire-and-forget. It runs at most once, and not at all if the download is already
        /// complete. It waits until initialization finishes; then, on carrier data with the
        /// Download function unlocked, it reuses OnFunctionStageChanged to show the download
        /// window.
        /// </summary>
        public async UniTaskVoid CheckNotifyAsync()
        {
            if (mIsChecked || IsDownloaded)
            {
                return;
            }

            // Set before the wait, so a second call during the wait returns at the first check.
            mIsChecked = true;

            if (mInitializeState != InitializeState.INITIALIZED)
            {
                await UniTask.WaitUntil(() => mInitializeState == InitializeState.INITIALIZED);
            }

            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork && UIHelper.IsUnlock(GameCommon.Const.FunctionType.Download, false))
            {
                OnFunctionStageChanged(ON_DEMAND_ASSETS_FUNCTION_ID, true);
            }
        }

        // 暂停下载
        public void SuspendDownload()
        {
            // Without the group, nothing happens and no event is raised.
            if (StreamingManager.TryGetGroup(GROUP_NAME, out var group))
            {
                group.SuspendRetrieve();
                OnSuspendDownload?.Invoke();
            }
        }

        // 恢复下载
        public void ResumeDownload()
        {
            if (StreamingManager.TryGetGroup(GROUP_NAME, out var group))
            {
                group.ResumeRetrieve();
                OnResumeDownload?.Invoke();
            }
        }

        /// <summary>
        /// Also true when no group exists, as happens when DownloadAsync found nothing to download
        /// or has not yet added the group.
        /// </summary>
        public bool IsDownloaded
        {
            get
            {
                StreamingManager.TryGetGroup(GROUP_NAME, out var group);
                return group == null || group.IsReady();
            }
        }

        public bool IsRetrieving
        {
            get
            {
                // GetGroup may return null here, which yields false.
                var group = StreamingManager.GetGroup(GROUP_NAME);
                return group != null && group.Status == RetrieveStatus.RETRIEVING;
            }
        }

        public long DownloadedSize
        {
            get
            {
                // Reads downloadedSize from the group's DownloadInfo, or returns 0 when no group
                // exists.
                if (!StreamingManager.TryGetGroup(GROUP_NAME, out var group))
                {
                    return 0L;
                }

                return group.DownloadInfo.downloadedSize;
            }
        }

        public long TotalSize
        {
            get
            {
                // Reads remainTotalSize from the group's DownloadInfo, or returns 0 when no group
                // exists.
                if (!StreamingManager.TryGetGroup(GROUP_NAME, out var group))
                {
                    return 0L;
                }

                return group.DownloadInfo.remainTotalSize;
            }
        }

        /// <summary>
        /// Downloaded size per second. Once the group is ready, the stored average is returned.
        /// Otherwise downloaded size is divided by the seconds since beginTime: 10,000,000 after 20
        /// seconds gives 500,000. The result is zero when there is no group or no time has elapsed.
        /// </summary>
        public double DownloadSpeed
        {
            get
            {
                if (!StreamingManager.TryGetGroup(GROUP_NAME, out var group))
                {
                    return 0;
                }

                if (group.IsReady())
                {
                    return group.DownloadInfo.speedAvg;
                }

                var elapsedTime = DateTime.UtcNow - group.DownloadInfo.beginTime;
                // Keeps the division away from a zero or negative span when beginTime is not in
                // the past.
                if (elapsedTime.TotalSeconds <= 0f)
                {
                    return 0;
                }

                return group.DownloadInfo.downloadedSize / elapsedTime.TotalSeconds;
            }
        }

        /// <summary>
        /// Picks the variant from the quality setting, turning a null variant into the empty
        /// string. If StreamingManager has a group of that name, it is refreshed and, when not
        /// ready, retrieved immediately for new entries only. ResourceMgr receives the variant
        /// whether or not such a group exists.
        /// </summary>
        private static void ApplyResVariant()
        {
            GameQuality.ChangeVariantByQuality();

            var usingVariant = GameQuality.UsingVariant ?? string.Empty;
            if (StreamingManager.TryGetGroup(usingVariant, out var group))
            {
                group.Refresh();
                if (!group.IsReady())
                {
                    StreamingManager.RetrieveGroup(usingVariant, RetrieveTiming.IMMEDIATELY, RetrieveType.NEW_ONLY);
                }
            }

            ResourceMgr.UsingVariant = usingVariant;
            D.I?.DebugFormat("Apply res quality '{0}'", usingVariant);
        }

        private async UniTask InitStreamingManager(CancellationToken cancellationToken)
        {
            StreamingManager.DownloadErrorHandler = HandleStreamingDownloadError;
            StreamingManager.OnDownloadException += OnStreamingDownloadException;
            StreamingManager.OnGroupRetrieveCompleted += OnStreamingDownloadComplete;
            await StreamingManager.Init(cancellationToken);
        }

        /// <summary>
        /// Works only in Asset load mode. Remote and cached streaming-asset sources are sorted by
        /// name and compared pairwise. When the counts match and every pair is equal, it returns;
        /// otherwise it saves the remote manifest to the cache. Both pooled lists are returned in
        /// finally blocks, including on the early return.
        /// </summary>
        private async UniTask UpdateCachedSourceManifestAsync()
        {
            if (ResourceMgr.LoadType != AssetType.Asset)
            {
                return;
            }

            var remotePooledObject = ListPool<BundleSource>.Get(out var remoteSources);
            try
            {
                BundleSourceMgr.Remote.FindAll(UpdateType.STREAMING_ASSETS, remoteSources);

                var cachedPooledObject = ListPool<BundleSource>.Get(out var cachedSources);
                try
                {
                    BundleSourceMgr.Cached.FindAll(UpdateType.STREAMING_ASSETS, cachedSources);
                    if (remoteSources.Count == cachedSources.Count)
                    {
                        // Ordinal name order puts both lists in the same sequence, so index i
                        // compares the same-named source on each side.
                        Comparison<BundleSource> comparison = (a, b) => string.CompareOrdinal(a.name, b.name);
                        remoteSources.Sort(comparison);
                        cachedSources.Sort(comparison);

                        var isSame = true;
                        for (int i = 0, count = remoteSources.Count; i < count; i++)
                        {
                            if (!remoteSources[i].Equals(cachedSources[i]))
                            {
                                isSame = false;
                                break;
                            }
                        }

                        if (isSame)
                        {
                            return;
                        }
                    }

                    await BundleSourceMgr.SaveRemoteSourceManifestToCache(true);
                }
                finally
                {
                    ((IDisposable)cachedPooledObject).Dispose();
                }
            }
            finally
            {
                ((IDisposable)remotePooledObject).Dispose();
            }
        }

        /// <summary>
        /// Returns false and starts nothing in four cases: the load type is not Asset, the remote
        /// has no streaming-asset sources, the manifest pull yields null, or AddGroup fails. The
        /// pooled list is returned in the finally block on every path.
        /// </summary>
        private async UniTask<bool> DownloadAsync(CancellationToken cancellationToken)
        {
            var pooledObject1 = ListPool<BundleSource>.Get(out var remoteSources);
            try
            {
                if (ResourceMgr.LoadType != AssetType.Asset)
                {
                    return false;
                }

                BundleSourceMgr.Remote.FindAll(UpdateType.STREAMING_ASSETS, remoteSources);
                if (remoteSources.Count == 0)
                {
                    D.I?.Debug("PreDownload does not need to download");
                    return false;
                }

                var remoteManifest = await BundleManager.PullBundleManifestAsync(
                    remoteSources.ToDictionary(bs => bs.name, bs => bs.version));
                if (remoteManifest == null)
                {
                    D.I?.Debug("PreDownload bundle manifest is null");
                    return false;
                }

                if (!await StreamingManager.AddGroup(GROUP_NAME, remoteManifest, cancellationToken))
                {
                    return false;
                }

                // Progress for this group is forwarded through OnProgress. The completion callback
                // unregisters this same subscription.
                StreamingManager.RegisterGroupRetrieveEvent(
                    GROUP_NAME, GROUP_NAME,
                    (downloadedSize, totalSize) => OnStreamingDownloading(GROUP_NAME, downloadedSize, totalSize),
                    () => StreamingManager.UnregisterGroupRetrieveEvent(GROUP_NAME, GROUP_NAME));

                // RetrieveGroup is not awaited here. Completion is reported later through
                // OnGroupRetrieveCompleted.
                StreamingManager.RetrieveGroup(GROUP_NAME, RetrieveTiming.IMMEDIATELY, RetrieveType.NEW_ONLY);
                Singleton<SdkManager>.Instance.TraceApplicationLog("Streaming_Download_Start", null);
                return true;
            }
            finally
            {
                ((IDisposable)pooledObject1).Dispose();
            }
        }

        // 下载中回调
        private void OnStreamingDownloading(string groupName, long downloadedSize, long totalSize)
        {
            OnProgress?.Invoke(downloadedSize, totalSize);
        }

        // 下载完成回调
        private void OnStreamingDownloadComplete(string groupName)
        {
            // Subscribed for all groups, so variant groups arrive here too. Each completion is
            // traced with its DownloadInfo, but only the PreDownload group raises OnFinish.
            var group = StreamingManager.GetGroup(groupName);
            if (group == null)
            {
                return;
            }

            var spendTimes = new Dictionary<string, string>() { { "groupName", groupName } };
            group.DownloadInfo.FillToDictionary(spendTimes);
            Singleton<SdkManager>.Instance.TraceApplicationLog("Streaming_Download_Complete", spendTimes);
            if (groupName == GROUP_NAME)
            {
                OnFinish?.Invoke(true);
            }
        }

        private void OnStreamingDownloadException(string groupName, RetrieveResult result)
        {
            // Skips groups that no longer exist. Unlike completion, it raises OnFinish(false) for
            // any group name after tracing the result and its DownloadInfo.
            var group = StreamingManager.GetGroup(groupName);
            if (group == null)
            {
                return;
            }

            var spendTimes = new Dictionary<string, string>() { { "groupName", groupName }, { "result", result.ToString() } };
            group.DownloadInfo.FillToDictionary(spendTimes);
            Singleton<SdkManager>.Instance.TraceApplicationLog("Streaming_Download_Exception", spendTimes);
            OnFinish?.Invoke(false);
        }

        /// <summary>
        /// Logs every error and answers IGNORE. For insufficient storage, the answer waits until
        /// the message box callback fires, so the handling stays pending meanwhile.
        /// </summary>
        private UniTask<DownloadErrorHandleStrategy> HandleStreamingDownloadError(string groupName, RetrieveResult result)
        {
            D.I?.DebugFormat(
                "PreDownload group '{0}' failed: {1} {2} {3}",
                groupName, result.Target, result.Code, result.Error);
            if (result.Code == ErrorCode.INSUFFICIENT_STORAGE)
            {
                var tcs = new UniTaskCompletionSource<DownloadErrorHandleStrategy>();
                UIHelper.ShowMsgBoxSingle(
                    null, "Text_Insufficient_Phone_Memory",
                    () => tcs.TrySetResult(DownloadErrorHandleStrategy.IGNORE));
                return tcs.Task;
            }

            return UniTask.FromResult(DownloadErrorHandleStrategy.IGNORE);
        }

        private void OnBeginDownloadAssetBundle(string url)
        {
            // Shows the tip at most once per 3 seconds of real time, while the debug log below
            // runs for every bundle.
            if (Time.realtimeSinceStartup - mLastDownloadTipTime >= 3f)
            {
                mLastDownloadTipTime = Time.realtimeSinceStartup;
                UIHelper.PopTips("Text_Downloading_Tip");
            }

            D.I?.DebugFormat("Begin download asset bundle: {0}", url);
        }
    }
}
