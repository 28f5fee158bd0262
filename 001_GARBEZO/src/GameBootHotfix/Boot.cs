/*
 * Drives game startup as a retrying chain of stages: wait for network, fetch gateway and entrance
 * info, run the version gates, start the name-services login in parallel, pick a CDN, pull the
 * resource patch, load localization, then start the hot-update main logic. BootAsync runs the
 * stages in order and records each finished one in CompletedBootTasks, so a retry resumes at the
 * first unfinished stage. The entrance info fetched first is stored on the TgsBoot singleton, and
 * the version checks, CDN choice and bundle-source setup read it back. Several mirror URLs are
 * queried at once and the first usable answer is taken. Player prompts are tips whose button
 * callbacks complete a UniTaskCompletionSource that the caller awaits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameBootInstall;
using HotFix;
using LitJson;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.ResourceManagement;
using GARBEZO.Settings;
using UnityEngine;
using UnityEngine.Networking;
using NetworkReachability = UnityEngine.NetworkReachability;
using Object = UnityEngine.Object;
using Stopwatch = System.Diagnostics.Stopwatch;
using Task = System.Threading.Tasks.Task;
using Version = GARBEZO.Version;

namespace GameBootHotfix
{
    /// <summary>
    /// Boot executor component that Awake wires into SDK and download hooks. BootAsync is its entry
    /// point, and the instance keeps the stage bookkeeping that lets a retry resume where the last
    /// one failed.
    /// </summary>
    class Boot : MonoBehaviour, IGameBootExecutor
    {
        /// <summary>
        /// Set once the player declines an app-update suggestion. Both the version-based and the
        /// size-based suggestion check it, so declining one also suppresses the other for the rest
        /// of this instance's life.
        /// </summary>
        bool mIsSkippedSuggestion;
        /// <summary>
        /// PlayerPrefs key holding the CDN root chosen last time. It is the fallback when no mirror
        /// answers inside the quick window.
        /// </summary>
        const string LAST_CDN_URL_KEY = "LastCdnUrl";
        /// <summary>
        /// Service name asked for in the batchlocate query and looked up under "servers" in the
        /// reply.
        /// </summary>
        const string GATE_WAY2 = "gateway2";
        /// <summary>
        /// When true, BootAsync stops after the parallel stages, asks the player to restart and
        /// ends with CancelReBoot instead of launching the main logic.
        /// </summary>
        bool mBootHotfixDllsChanged;

        #region ExitInfo

        /// <summary>
        /// Reads the recent Android process exit records and sends them as a single
        /// "android_exit_infos" event. Each record becomes one compact "rc:…,rs:…,it:…" line under
        /// "exit_info_0", "exit_info_1" and so on, plus the elapsed time. Exceptions are logged,
        /// not thrown, so boot goes on.
        /// </summary>
        static void ReportExitInfos()
        {
            try
            {
                var sw = Stopwatch.StartNew();
                var exitInfos = GetExitInfos(30);
                // Non-Android platforms and API levels below 30 produce an empty list here, so
                // nothing is reported.
                if (exitInfos == null || exitInfos.Count <= 0)
                {
                    D.I?.Debug("No exit infos found.");
                    return;
                }

                var exitInfoInfos = new Dictionary<string, string>();
                // The pooled builder is reused for every record and cleared after each one.
                // Without the Clear, each line would carry all earlier records in front of it.
                using var strCache = StringBuilderCache.Acquire(out var sb);
                for (int i = 0, icnt = exitInfos.Count; i < icnt; i++)
                {
                    var exitInfo = exitInfos[i];
                    sb.Append("rc:").Append(exitInfo.reason);
                    sb.Append(",rs:").Append(exitInfo.reasonStr);
                    sb.Append(",it:").Append(exitInfo.importance);
                    // Round-trip "O" format keeps the full timestamp precision in the report.
                    sb.Append(",ts:").Append(exitInfo.timestamp.ToString("O"));
                    sb.Append(",pn:").Append(exitInfo.processName);
                    sb.Append(",pid:").Append(exitInfo.pid);
                    sb.Append(",pss:").Append(exitInfo.pss);
                    sb.Append(",rss:").Append(exitInfo.rss);
                    sb.Append(",st:").Append(exitInfo.status);
                    sb.Append(",ds:").Append(exitInfo.description);
                    var value = sb.ToString();
                    var key = $"exit_info_{i}";
                    exitInfoInfos[key] = value;
                    D.I?.DebugFormat("{0}: {1}", key, value);
                    sb.Clear();
                }
                sw.Stop();
                D.I?.DebugFormat("ReportExitInfos took {0} ms", sw.ElapsedMilliseconds);
                exitInfoInfos["took_ms"] = sw.ElapsedMilliseconds.ToString();
                Singleton<SdkManager>.Instance.TraceApplicationLog("android_exit_infos", exitInfoInfos);
            }
            catch (Exception e)
            {
                Singleton<SdkManager>.Instance.LogException(e);
            }
        }


        /// <summary>
        /// Fetches up to maxRecords exit records for this package from
        /// ActivityManager.getHistoricalProcessExitReasons. That call only exists from API 30 on,
        /// hence the version gate. A failure while reading the API level counts as level 0, which
        /// returns an empty array. A failure in the middle of the loop returns the records
        /// collected so far.
        /// </summary>
        static IReadOnlyList<ExitInfoData> GetExitInfos(int maxRecords)
        {
            int apiLevel;
            try
            {
                // Each Java proxy is disposed via using, so the JNI references are freed even when
                // a later call throws.
                using var versionClass = new AndroidJavaClass("android.os.Build$VERSION");
                apiLevel = versionClass.GetStatic<int>("SDK_INT");
            }
            catch (Exception e)
            {
                Singleton<SdkManager>.Instance.LogException(e);
                apiLevel = 0;
            }

            if (apiLevel < 30)
            {
                D.I?.DebugFormat("GetExitInfos not supported on Android API level {0}", apiLevel);
                return Array.Empty<ExitInfoData>();
            }

            var exitInfos = new List<ExitInfoData>();
            try
            {
                using var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                using var currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                using var context = currentActivity.Call<AndroidJavaObject>("getApplicationContext");
                using var am = context.Call<AndroidJavaObject>("getSystemService", "activity");
                var packageName = context.Call<string>("getPackageName");

                using var exitInfoList =
                    am.Call<AndroidJavaObject>("getHistoricalProcessExitReasons", packageName, 0, maxRecords);
                var size = exitInfoList.Call<int>("size");
                for (var i = 0; i < size; ++i)
                {
                    using var javaExitInfo = exitInfoList.Call<AndroidJavaObject>("get", i);
                    // Records that fail to parse come back as null and are skipped, so the list
                    // may be shorter than the size Java reports.
                    var exitInfo = ParseExitInfoData(javaExitInfo);
                    if (exitInfo != null)
                    {
                        exitInfos.Add(exitInfo);
                    }
                }
            }
            catch (Exception e)
            {
                Singleton<SdkManager>.Instance.LogException(e);
            }

            return exitInfos;
        }

        /// <summary>
        /// Copies the fields of one ApplicationExitInfo through JNI getter calls. Returns null if
        /// any call throws, after logging the exception.
        /// </summary>
        static ExitInfoData ParseExitInfoData(AndroidJavaObject javaExitInfo)
        {
            try
            {
                var reason = javaExitInfo.Call<int>("getReason");
                var timestamp = javaExitInfo.Call<long>("getTimestamp");
                return new ExitInfoData
                {
                    reason = reason,
                    reasonStr = GetReasonString(reason),
                    importance = javaExitInfo.Call<int>("getImportance"),
                    timestamp = DateTimeOffset.FromUnixTimeMilliseconds(timestamp).DateTime,
                    processName = javaExitInfo.Call<string>("getProcessName"),
                    pid = javaExitInfo.Call<int>("getPid"),
                    pss = javaExitInfo.Call<long>("getPss"),
                    rss = javaExitInfo.Call<long>("getRss"),
                    status = javaExitInfo.Call<int>("getStatus"),
                    description = javaExitInfo.Call<string>("getDescription"),
                };
            }
            catch (Exception e)
            {
                Singleton<SdkManager>.Instance.LogException(e);
            }

            return null;
        }

        /// <summary>
        /// Maps ApplicationExitInfo REASON_* codes 0 through 14 to their constant names. Any other
        /// code is kept as a number, so 15 gives "UNKNOWN(15)".
        /// </summary>
        static string GetReasonString(int reason)
        {
            return reason switch
            {
                0 => "UNKNOWN",
                1 => "EXIT_SELF",
                2 => "SIGNALED",
                3 => "LOW_MEMORY",
                4 => "CRASH",
                5 => "CRASH_NATIVE",
                6 => "ANR",
                7 => "INITIALIZATION_FAILURE",
                8 => "PERMISSION_CHANGE",
                9 => "EXCESSIVE_RESOURCE_USAGE",
                10 => "USER_REQUESTED",
                11 => "USER_STOPPED",
                12 => "DEPENDENCY_DIED",
                13 => "OTHER",
                14 => "FREEZER",
                _ => $"UNKNOWN({reason})"
            };
        }

        /// <summary>
        /// Plain holder for one exit record as read from Java. It is consumed only by the
        /// formatting loop in ReportExitInfos.
        /// </summary>
        class ExitInfoData
        {
            public int reason;
            public string reasonStr;
            public int importance;
            public DateTime timestamp;
            public string processName;
            public int pid;
            public long pss;
            public long rss;
            public int status;
            public string description;
        }

        #endregion

        /// <summary>
        /// Hard version gate. It returns true when the app version is at least the entrance info's
        /// MinimumCompatibleVersion. Otherwise it shows a blocking tip whose only button opens the
        /// download page, quits the game and completes the task with false. BootAsync turns that
        /// false into CancelReBoot.
        /// </summary>
        async UniTask<bool> CheckCompatibleVersionAsync()
        {
            var entranceInfo = Singleton<TgsBoot>.Instance.GetEntranceInfo();
            // The build number is appended as an extra component when present. App version "1.2"
            // with build "345" compares as "1.2.345".
            Version curVersion = string.IsNullOrEmpty(AppInfos.BuildVersion)
                ? new Version(AppInfos.Version)
                : new Version(AppInfos.Version + "." + AppInfos.BuildVersion);

            var ver = entranceInfo.MinimumCompatibleVersion;
            if (curVersion >= ver)
                return true;
            var tcs = new UniTaskCompletionSource<bool>();
            var key = "Text_System_VersionOutofdate";
            var tip = LocalizationMgr.Get(key);
            // A Get that returns the very key instance is taken to mean no translation exists, and
            // the English fallback is used instead.
            if (ReferenceEquals(tip, key))
            {
                tip = $"A new version of the game has been released, requires an update.";
            }

            var okKey = "Text_Btn_Update";
            var btnText = LocalizationMgr.Get(okKey);
            if (ReferenceEquals(btnText, okKey))
            {
                btnText = "Update";
            }

            GameBoot.UILogo.ShowTip(tip, btnText, () =>
            {
                // The URL is checked through GetAppDownloadUrl, which logs when it is empty. The
                // game quits either way, even when no page could be opened.
                if (string.IsNullOrEmpty(GetAppDownloadUrl()))
                {
                    D.I?.Error("app download url is empty.");
                }
                else
                {
                    Application.OpenURL(entranceInfo.DownloadURL);
                }

                PlatformUtil.QuitGame();
                tcs.TrySetResult(false);
            });
            return await tcs.Task;
        }

        /// <summary>
        /// Optional update prompt, driven by SDKConfig.SuggestUpdateAppVersion. It returns false
        /// without prompting when the player already declined, when there is no SDK config or
        /// suggested version, or when the app is already at or above that version. It returns true
        /// only after opening the store page and quitting.
        /// </summary>
        async UniTask<bool> CompareVersionSuggestUpdateAppAsync()
        {
            if (mIsSkippedSuggestion)
                return false;

            var sdkConfig = Singleton<TgsBoot>.Instance.GetEntranceInfo().SDKConfig;
            if (sdkConfig == null)
                return false;
            if (string.IsNullOrEmpty(sdkConfig.SuggestUpdateAppVersion))
                return false;
            Version curVersion = string.IsNullOrEmpty(AppInfos.BuildVersion)
                ? new Version(AppInfos.Version)
                : new Version(AppInfos.Version + "." + AppInfos.BuildVersion);
            var suggestVer = new Version(sdkConfig.SuggestUpdateAppVersion);

            if (curVersion >= suggestVer)
                return false;


            var tcs = new UniTaskCompletionSource<bool>();
            // The first button means continue playing (false), and the "Shop" button means upgrade
            // (true).
            GameBoot.UILogo.ShowTip("Text_Suggested_Version_Updates", "Text_Suggested_Version_Open", () =>
            {
                tcs.TrySetResult(false);
            }, "Text_Suggested_Updates_Shop", () => { tcs.TrySetResult(true); });
            var doUpgrade = await tcs.Task;
            if (doUpgrade)
            {
                var appDownloadUrl = GetAppDownloadUrl();
                if (!string.IsNullOrEmpty(appDownloadUrl))
                {
                    Application.OpenURL(appDownloadUrl);
                    PlatformUtil.QuitGame();
                }
                else
                {
                    D.I?.Error("app download url is empty.");
                    // With no download URL, an upgrade choice is treated as a decline. The skip
                    // flag stays unset, though, so a later suggestion can still appear.
                    doUpgrade = false;
                }
            }
            else
            {
                mIsSkippedSuggestion = true;
            }

            return doUpgrade;
        }

        /// <summary>
        /// Size-based update prompt. It fires when the patch to download (changedSize, in bytes)
        /// reaches SuggestUpdateAppPatchSizeMb megabytes. For example, a 100 MB threshold and a
        /// 157,286,400-byte patch show "150.00" in the tip. A threshold of zero, a negative one or
        /// a missing one disables the prompt.
        /// </summary>
        async UniTask<bool> ComparePatchSizeSuggestUpdateAppAsync(long changedSize)
        {
            if (mIsSkippedSuggestion)
                return false;

            // A missing SDKConfig falls back to 0 here, which means disabled.
            var suggestUpdateAppPatchSizeMb = Singleton<TgsBoot>.Instance.GetEntranceInfo().SDKConfig?.SuggestUpdateAppPatchSizeMb ?? 0;
            if (suggestUpdateAppPatchSizeMb <= 0)
                return false;
            var suggestSizeByte = suggestUpdateAppPatchSizeMb * 1024 * 1024;
            if (changedSize < suggestSizeByte)
                return false;

            var tcs = new UniTaskCompletionSource<bool>();

            var sizeStr = $"{changedSize / 1024f / 1024f:F2}";
            var tip = LocalizationMgr.Format("Text_Suggested_Updates", sizeStr);
            GameBoot.UILogo.ShowTip(tip, "Text_Suggested_Updates_Up", () =>
            {
                tcs.TrySetResult(false);
            }, "Text_Suggested_Updates_Shop", () => { tcs.TrySetResult(true); });
            var doUpgrade = await tcs.Task;
            if (doUpgrade)
            {
                var appDownloadUrl = GetAppDownloadUrl();
                if (!string.IsNullOrEmpty(appDownloadUrl))
                {
                    Application.OpenURL(appDownloadUrl);
                    PlatformUtil.QuitGame();
                }
                else
                {
                    D.I?.Error("app download url is empty.");
                    doUpgrade = false;
                }
            }
            else
            {
                mIsSkippedSuggestion = true;
            }

            return doUpgrade;
        }

        /// <summary>
        /// Returns the entrance info's DownloadURL unchanged and logs an error when it is null or
        /// empty. Callers must still check for emptiness themselves.
        /// </summary>
        string GetAppDownloadUrl()
        {
            var url = Singleton<TgsBoot>.Instance.GetEntranceInfo().DownloadURL;
            if (string.IsNullOrEmpty(url))
            {
                D.I?.Error("app download url is empty.");
            }

            return url;
        }

        /// <summary>
        /// Chooses the CDN root for web assets and stores it both in ResourceMgr.RootPath and in
        /// PlayerPrefs. CdnUrl and AdditionalCdnUrl are ';'-separated lists that are merged in that
        /// order. With several URLs they are raced. If racing throws, for example on cancellation,
        /// the first URL is used and the error is reported in the "GameBoot_QuickDetermineCDN"
        /// event.
        /// </summary>
        static async UniTask DetermineCdnUrlAsync(CancellationToken cancellationToken)
        {
            var entranceInfo = Singleton<TgsBoot>.Instance.GetEntranceInfo();
            var cdnUrls = new List<string>();
            cdnUrls.AddRange(entranceInfo.CdnUrl.Split(';'));
            if (!string.IsNullOrEmpty(entranceInfo.AdditionalCdnUrl))
                cdnUrls.AddRange(entranceInfo.AdditionalCdnUrl.Split(';'));
            var biAttrs = new Dictionary<string, string>();
            string rootPath;
            if (cdnUrls.Count > 1)
            {
                try
                {
                    // The returned delay is null when the quick window ran out and the last-used
                    // or first URL was picked instead of a measured winner.
                    var (url, delay) = await PingUrlsAsync(cdnUrls, entranceInfo.QuickDetermineCdnTime, cancellationToken);
                    rootPath = url;
                    biAttrs["delay"] = $"{delay}";
                    biAttrs["result"] = "success";
                    D.I?.DebugFormat("Quick determined CDN: {0}, delay: {1}", rootPath, delay);
                }
                catch (Exception e)
                {
                    rootPath = cdnUrls[0];
                    biAttrs["result"] = "failed";
                    biAttrs["error"] = e.Message;
                    D.I?.ErrorFormat("Failed to quick determine CDN use first URL: {0}\n{1}\n{2}", rootPath, e.Message,
                        e.StackTrace);
                    Singleton<SdkManager>.Instance.LogException(e);
                }
            }
            else if (cdnUrls.Count == 1)
            {
                rootPath = cdnUrls[0];
                biAttrs["result"] = "single url";
                D.I?.DebugFormat("Quick determined Single CDN: {0}", rootPath);
            }
            else
            {
                rootPath = string.Empty;
                biAttrs["result"] = "no urls";
                D.I?.Debug("Quick determine CDN failed: no URLs provided.");
            }

            ResourceMgr.RootPath = rootPath;
            PlayerPrefs.SetString(LAST_CDN_URL_KEY, rootPath);
            PlayerPrefs.Save();
            biAttrs["url"] = rootPath;
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_QuickDetermineCDN", biAttrs);
        }

        /// <summary>
        /// Starts a ping to every mirror's version file at once, then checks each frame, for up to
        /// quickDetermineTime seconds, for any successful result. The delays array is shared by all
        /// ping tasks and is filled in as they finish. If none succeeds in time, it returns the
        /// last-used URL when that is still in the list, otherwise the first one, and keeps a
        /// background watcher running.
        /// </summary>
        static async UniTask<(string url, float? delay)> PingUrlsAsync(IReadOnlyList<string> urls,
            float quickDetermineTime, CancellationToken cancellationToken)
        {
            var delays = new float?[urls.Count];
            for (int i = 0; i < urls.Count; i++)
            {
                // Fire-and-forget: each ping writes only its own slot in delays, and the polling
                // loop below reads them.
                PingUrlAsync(GetDlcVersionUrl(urls[i]), delays, i).Forget();
            }


            string url = null;
            float? delay = null;
            var endTime = Time.realtimeSinceStartup + quickDetermineTime;
            while (endTime > Time.realtimeSinceStartup)
            {
                // Waiting a frame before each check means a cancelled token throws here and the
                // exception leaves the method.
                await UniTask.NextFrame(cancellationToken);

                // Because the check runs every frame, the result is usually the first mirror to
                // answer. If several finished in the same frame, the lowest delay wins.
                if (FindFastUrl(urls, delays, out url, out delay))
                {
                    break;
                }
            }

            if (url == null)
            {
                // 如果没找到最快URL, 则使用上次使用的URL
                var lastUrl = PlayerPrefs.GetString(LAST_CDN_URL_KEY);
                if (string.IsNullOrEmpty(lastUrl) || !urls.Contains(lastUrl))
                {
                    url = urls[0];
                    D.I?.DebugFormat("last cdn url {0} is not valid, use first url {1}", lastUrl, url);
                }
                else
                {
                    url = lastUrl;
                    D.I?.DebugFormat("use last cdn url {0}", url);
                }

                // 开启后台持续检测最快URL更新
                DetermineCdnUrlAsync(urls, delays, cancellationToken).Forget();
            }

            return (url, delay);
        }

        /// <summary>
        /// Builds the probe URL for a CDN root by adding a slash only when one is missing, then the
        /// platform folder and "version.txt". For example, roots "base" and "base/" both give
        /// "base/&lt;platform&gt;/version.txt".
        /// </summary>
        static string GetDlcVersionUrl(string cdnUrl)
        {
            using var strCache = StringBuilderCache.Acquire(out var sb);
            sb.Append(cdnUrl);
            if (!cdnUrl.EndsWith("/"))
                sb.Append('/');
            sb.Append(BundleUtility.GetPlatformName()).Append('/').Append("version.txt");
            return sb.ToString();
        }

        /// <summary>
        /// Times one GET of the given URL and stores the elapsed seconds in results[index]. Any
        /// non-success result stores NaN, so the slot still counts as finished but can never win in
        /// FindFastUrl. Each ping is also reported as a "GameBoot_PingCDN" event.
        /// </summary>
        static async UniTask PingUrlAsync(string url, float?[] results, int index)
        {
            var startTime = Time.realtimeSinceStartup;
            using var www = UnityWebRequest.Get(url);
            try
            {
                // Timeout is in seconds, so a silent mirror is given up after 10 s.
                www.timeout = 10;
                await www.SendWebRequest();
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("Ping url failed: {0}\r\n{1}\n{2}", url, e.Message, e.StackTrace);
            }

            var time = Time.realtimeSinceStartup - startTime;
            results[index] = www.result == UnityWebRequest.Result.Success ? time : float.NaN;

            var attributes = new Dictionary<string, string>
            {
                { "url", url },
                { "took", $"{time}" },
                { "result", $"{www.result}" }
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_PingCDN", attributes);
        }


        /// <summary>
        /// Background watcher used after the quick window failed. Each frame it looks for a
        /// successful mirror and stops once one appears or every slot is filled. A winner replaces
        /// ResourceMgr.RootPath and the saved URL. If every slot ended as NaN, "all unreachable" is
        /// reported and the current root stays in place.
        /// </summary>
        static async UniTask DetermineCdnUrlAsync(IReadOnlyList<string> urls, IReadOnlyList<float?> delays,
            CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            string url;
            float? delay;
            while (true)
            {
                if (FindFastUrl(urls, delays, out url, out delay))
                {
                    break;
                }

                // Every slot having a value means every ping finished. With no winner found above,
                // all of them failed.
                if (delays.All(d => d.HasValue))
                {
                    break;
                }

                await UniTask.NextFrame(cancellationToken);
            }

            var biAttrs = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(url))
            {
                biAttrs["result"] = "all unreachable";
                D.I?.Error("All CDN URLs are unreachable.");
            }
            else
            {
                ResourceMgr.RootPath = url;
                PlayerPrefs.SetString(LAST_CDN_URL_KEY, url);
                PlayerPrefs.Save();
                biAttrs["url"] = url;
                biAttrs["delay"] = $"{delay}";
                D.I?.DebugFormat("Determined CDN:{0}, delay: {1}", url, delay);
            }

            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_DetermineCDN", biAttrs);
        }

        /// <summary>
        /// Picks the lowest finished, successful delay. Null slots and NaN slots both fail the
        /// "&lt;" test, so they are skipped. For example, delays [null, 0.4, NaN, 0.2] give index 3
        /// with delay 0.2. It returns false, with null outputs, when no slot qualifies.
        /// </summary>
        static bool FindFastUrl(IReadOnlyList<string> urls, IReadOnlyList<float?> delays, out string url,
            out float? delay)
        {
            var index = -1;
            var min = float.MaxValue;
            for (int i = 0; i < delays.Count; i++)
            {
                var dl = delays[i];
                if (dl < min)
                {
                    min = dl.Value;
                    index = i;
                }
            }

            if (index >= 0)
            {
                url = urls[index];
                delay = min;
                return true;
            }

            url = null;
            delay = null;
            return false;
        }

        /// <summary>
        /// Runs the boot stages up to BootTryTimes times, waiting BootTryDelay seconds before each
        /// retry. Stages that finished are recorded by name in CompletedBootTasks and skipped on
        /// later passes. Cancellation always propagates. A LoginFailedMessage shows the
        /// network-unreachable message and retries. Other exceptions are retried only while
        /// throwException is false. The method returns Success, CancelReBoot when a version gate
        /// stops boot, or Failure when the attempts run out.
        /// </summary>
        public async UniTask<GameBootExecuteResult>
            BootAsync(ExceptionDispatchInfo exceptionDispatchInfo, CancellationToken cancellationToken)
        {
            ReportExitInfos();
            var tryTimes = ScriptableObjectSingleton<GameBootConfig>.Instance.BootTryTimes;
            var tryDelay = ScriptableObjectSingleton<GameBootConfig>.Instance.BootTryDelay;
            bool throwException = false;
            for (var i = 0; i < tryTimes; ++i)
            {
                try
                {
                    if (i > 0)
                    {
                        D.I?.DebugFormat("Boot retry {0}/{1} after {2} seconds", i, tryTimes, tryDelay);
                        // Each pass starts in retry-on-error mode again, until it gets past the
                        // version gates.
                        throwException = false;
                        await UniTask.Delay(TimeSpan.FromSeconds(tryDelay), cancellationToken: cancellationToken);
                    }

                    if (!await WaitNetworkReachableAsync(1000, 10, cancellationToken))
                    {
                        // A pass that finds no network within about 10 s does not use up an
                        // attempt, because the budget grows by one. An offline device therefore
                        // keeps polling instead of failing.
                        ++tryTimes;
                        D.I?.Debug("Boot network unreachable, add try times");

                        Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_NetworkUnreachable");
                        continue;
                    }

                    //通过中转服获得入口信息
                    if (!CompletedBootTasks.Contains(nameof(RequestEntranceAsync)))
                    {
                        await RequestEntranceAsync(cancellationToken);
                        GameBoot.UILogo.SetPromptText("Text_System_LoadingVersion");
                        Singleton<SdkManager>.Instance.TraceUserFte("game_open", "game_open");
                        CompletedBootTasks.Add(nameof(RequestEntranceAsync));
                        GameBoot.UILogo.CheckNetworkStatus();
                    }

                    //检查版本更新
                    if (!CompletedBootTasks.Contains(nameof(CheckCompatibleVersionAsync)))
                    {
                        Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_VersionChecked");
                        var isCompatible = await CheckCompatibleVersionAsync();
                        if (!isCompatible)
                        {
                            // The player was sent to the store and the game quit, so boot is
                            // cancelled rather than retried.
                            return GameBootExecuteResult.CancelReBoot;
                        }

                        CompletedBootTasks.Add(nameof(CheckCompatibleVersionAsync));
                        GameBoot.UILogo.CheckNetworkStatus();
                    }

                    //检查版本更新
                    if (!CompletedBootTasks.Contains(nameof(CompareVersionSuggestUpdateAppAsync)))
                    {
                        var suggestUpgrade = await CompareVersionSuggestUpdateAppAsync();
                        if (suggestUpgrade)
                        {
                            return GameBootExecuteResult.CancelReBoot;
                        }

                        CompletedBootTasks.Add(nameof(CompareVersionSuggestUpdateAppAsync));
                        GameBoot.UILogo.CheckNetworkStatus();
                    }

                    // From here on, any exception other than LoginFailedMessage is rethrown to the
                    // caller instead of retried. That includes an error passed in from an earlier
                    // boot phase, which is rethrown at this point.
                    throwException = true;
                    exceptionDispatchInfo?.Throw();

                    //验证账户
                    UniTask<bool>? initNamesServicesTask = null;
                    // nameof on the member access gives just "InitNamesServicesAsync", which is
                    // the key recorded in CompletedBootTasks.
                    if (!CompletedBootTasks.Contains(nameof(Singleton<TgsBoot>.Instance.InitNamesServicesAsync)))
                    {
                        Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_StartInitNamesServices");
                        // Started without awaiting, so the login runs alongside the CDN selection,
                        // the resource update and the localization load. It is awaited further
                        // down.
                        initNamesServicesTask = Singleton<TgsBoot>.Instance.InitNamesServicesAsync(false);
                    }

                    //快速确定CDN
                    if (ResourceMgr.LoadType == AssetType.WebAsset &&
                        !CompletedBootTasks.Contains(nameof(DetermineCdnUrlAsync)))
                    {
                        Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_StartDetermineCdn");
                        await DetermineCdnUrlAsync(cancellationToken);
                        CompletedBootTasks.Add(nameof(DetermineCdnUrlAsync));
                        GameBoot.UILogo.CheckNetworkStatus();
                    }

                    //检查资源更新
                    if (!CompletedBootTasks.Contains(nameof(UpdateResAsync)))
                    {
                        await UpdateResAsync(cancellationToken);
                        CompletedBootTasks.Add(nameof(UpdateResAsync));
                        GameBoot.UILogo.CheckNetworkStatus();
                    }

                    //初始化多语言
                    if (!CompletedBootTasks.Contains(nameof(InitLocalizationAsync)))
                    {
                        await InitLocalizationAsync();
                        CompletedBootTasks.Add(nameof(InitLocalizationAsync));
                    }

                    if (initNamesServicesTask != null)
                    {
                        // Joins the login started earlier. A failure becomes a LoginFailedMessage,
                        // which the catch below turns into a retry.
                        var succ = await initNamesServicesTask.Value;
                        if (succ)
                        {
                            CompletedBootTasks.Add(nameof(Singleton<TgsBoot>.Instance.InitNamesServicesAsync));
                            GameBoot.UILogo.CheckNetworkStatus();
                        }
                        else
                        {
                            // 登录失败
                            throw new LoginFailedMessage("Init names services failed.");
                        }
                    }

                    // Checked after all preparation stages. Once this flag is set, the main logic
                    // is never started in this process, and the game restarts after the player
                    // confirms.
                    if (mBootHotfixDllsChanged)
                    {
                        Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_HotfixDllsChanged_Restarting");
                        GameBoot.UILogo.SetPromptText(string.Empty);
                        string text = Extensions.GetLanguageText("Text_System_HotfixDllsChanged",
                            "Game update detected, please restart the game.");
                        string btnText = Extensions.GetLanguageText("Text_Repair_Login_Restart_Game", "Restart Game");
                        var tcs = new UniTaskCompletionSource();
                        GameBoot.UILogo.ShowTip(text, btnText, () => { tcs.TrySetResult(); });
                        await tcs.Task;
                        PlatformUtil.RestartGame();
                        return GameBootExecuteResult.CancelReBoot;
                    }

                    //热更启动主逻辑
                    if (!CompletedBootTasks.Contains(nameof(HotfixMainLogicAsync)))
                    {
                        await HotfixMainLogicAsync(cancellationToken);
                        CompletedBootTasks.Add(nameof(HotfixMainLogicAsync));
                        GameBoot.UILogo.CheckNetworkStatus();
                    }

                    return GameBootExecuteResult.Success;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown before the general handler, so it is never treated
                    // as a retryable error.
                    throw;
                }
                catch (LoginFailedMessage e)
                {
                    D.I?.DebugFormat("Boot LoginFailed: {0}", e.Message);
                    GameBoot.UILogo.ShowNetworkNotReachableMsg();
                }
                catch (Exception e)
                {
                    if (throwException)
                        throw;
                    D.I?.Error("Boot Exception", e);
                }
            }

            return GameBootExecuteResult.Failure;
        }

        /// <summary>
        /// Checks the network status right away and then every intervalMS milliseconds. It returns
        /// true as soon as the network is reachable, and false after maxTimes waits. A negative
        /// maxTimes never gives up. For example, (1000, 10) makes up to 11 checks over about 10 s.
        /// </summary>
        static async UniTask<bool> WaitNetworkReachableAsync(int intervalMS, int maxTimes,
            CancellationToken cancellationToken)
        {
            var times = 0;
            while (true)
            {
                if (GameBoot.UILogo.CheckNetworkStatus())
                {
                    return true;
                }

                if (maxTimes >= 0 && times >= maxTimes)
                {
                    return false;
                }

                await UniTask.Delay(TimeSpan.FromMilliseconds(intervalMS), cancellationToken: cancellationToken);
                times++;
            }
        }

        /// <summary>
        /// Installs the FAQ callback and the hook that adds device advertising and vendor IDs to
        /// every BI attribute set. It also subscribes to the two static download events. OnDestroy
        /// removes those same handlers, which keeps the subscriptions tied to this component's
        /// lifetime.
        /// </summary>
        void Awake()
        {
            GameBoot.ShowAllFaqSections = () => { TGS.SDK.AICS.SDKAicsManager.Instance.ShowAllFaqSections(username: null); };
            Singleton<SdkManager>.Instance.AddBiAttributes = (biAttrs) =>
            {
                biAttrs["googleAid"] = TGS.TFOpenUDID.GetGAID();
                biAttrs["androidId"] = TGS.TFOpenUDID.GetAndroidID();
                biAttrs["idfa"] = TGS.Foundation.IOSAdvertisingID();
                biAttrs["idfv"] = TGS.Foundation.IOSVendorID();
            };
            BundleManifestDownloader.OnDownloadFailure += OnBundleManifestDownloadFailure;
            DownloadUtil.OnDownloadProgressStall += OnBundleDownloadProgressStall;
        }


        void OnDestroy()
        {
            BundleManifestDownloader.OnDownloadFailure -= OnBundleManifestDownloadFailure;
            DownloadUtil.OnDownloadProgressStall -= OnBundleDownloadProgressStall;
        }

        /// <summary>
        /// Reports a failed pull of a bundle manifest as "BundleManifestPullFailed". A null error
        /// is sent as an empty string so that every attribute has a value.
        /// </summary>
        static void OnBundleManifestDownloadFailure(string manifestPath, UnityWebRequest.Result result, string error)
        {
            var biAttrs = new Dictionary<string, string>
            {
                { "manifestPath", manifestPath },
                { "result", result.ToString() },
                { "error", error ?? string.Empty }
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("BundleManifestPullFailed", biAttrs);
        }

        /// <summary>
        /// Reports a bundle download whose progress has stopped moving, with the URL, the size and
        /// the progress rounded to two decimals.
        /// </summary>
        static void OnBundleDownloadProgressStall(string url, ulong size, float progress)
        {
            var biAttrs = new Dictionary<string, string>
            {
                { "url", url },
                { "size", $"{size}" },
                { "progress", progress.ToString("F2") },
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("BundleDownloadProgressStall", biAttrs);
        }


        #region entrance info

        /// <summary>
        /// Fills the TgsBoot entrance info. Entrance URLs are built once from the gateway list and
        /// kept in mEntranceUrls across retries. The gateway list comes from PlayerPrefs when a
        /// cached copy exists, and otherwise from the name service, in which case a failure throws
        /// LoginFailedMessage with that request's error text.
        /// </summary>
        async UniTask RequestEntranceAsync(CancellationToken cancellationToken)
        {
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_StartRequestEntranceAsync");
            GameBoot.UILogo.SetProgressPhase(GameBootPhase.FetchingVersionInfo);
            if (mEntranceUrls.Count == 0)
            {
                // 获取中转服url
                var gatewaysJson = PlayerPrefs.GetString(GatewayPrefsKey, string.Empty);
                List<Gateway> gateways = null;
                if (!string.IsNullOrEmpty(gatewaysJson))
                {
                    try
                    {
                        gateways = JsonConvert.DeserializeObject<List<Gateway>>(gatewaysJson);
                    }
                    catch (Exception e)
                    {
                        D.I?.ErrorFormat("Parse gateways from PlayerPrefs failed: {0}", e);
                    }
                }

                if (gateways == null || gateways.Count <= 0)
                {
                    // 若没有缓存或解析失败，则重新获取
                    var (fetchGateways, errorMsg) = await RequestGatewaysAsync(cancellationToken);
                    gateways = fetchGateways;
                    if (gateways == null || gateways.Count <= 0)
                    {
                        throw new LoginFailedMessage(errorMsg);
                    }
                }
                else
                {
                    // A cached list is used right away. The refresh runs in the background, and
                    // ParseGateways writes its result to PlayerPrefs, so it only affects entrance
                    // URLs built later.
                    RequestGatewaysAsync(cancellationToken).Forget();
                }

                // 构造entrance url
                foreach (var gateway in gateways)
                {
                    var url = BuildEntranceUrl(gateway);
                    mEntranceUrls.Add(url);
                }
            }

            var entranceInfo = await GetEntranceInfoAsync(mEntranceUrls, cancellationToken);
            if (entranceInfo == null)
            {
                //获取失败，可能是Gateway信息已过期, 重置Entrance URL，下次将重新获取
                mEntranceUrls.Clear();
                throw new LoginFailedMessage("Failed to get entrance info.");
            }

            Singleton<TgsBoot>.Instance.SetEntranceInfo(entranceInfo);
            D.I?.Info("request entrance info success");
        }

        /// <summary>
        /// Asks every name-service address for the gateway list in parallel, using the first
        /// non-empty reply. It returns (gateways, "") on success, or (null, message) when every
        /// request failed or the reply yields no gateway. Each outcome is reported as a
        /// "GameBoot_RequestGateways" event with the elapsed time.
        /// </summary>
        static async UniTask<(List<Gateway>, string)> RequestGatewaysAsync(CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            var biAttrs = new Dictionary<string, string>();
            var nameAddress = Singleton<TgsBoot>.Instance.GetNameUrl(AppInfos.EnvType);
            var urls = new List<string>(nameAddress.Count);
            for (int i = 0, icnt = nameAddress.Count; i < icnt; i++)
            {
                var url = BuildGatewayUrl(nameAddress[i]);
                urls.Add(url);
                biAttrs.Add($"gateway_url_{i}", url);
            }

            var gatewayInfo = await FastDownloadTextAsync(urls, cancellationToken);

            if (string.IsNullOrEmpty(gatewayInfo))
            {
                sw.Stop();
                biAttrs.Add("time_ms", sw.ElapsedMilliseconds.ToString());
                biAttrs.Add("result", "failed");
                biAttrs.Add("error", "json is empty");
                Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_RequestGateways", biAttrs);
                return (null, "Failed to get gateway info.");
            }

            var gateways = ParseGateways(gatewayInfo);
            if (gateways == null || gateways.Count <= 0)
            {
                sw.Stop();
                biAttrs.Add("time_ms", sw.ElapsedMilliseconds.ToString());
                biAttrs.Add("result", "failed");
                biAttrs.Add("error", "parse failed");
                biAttrs.Add("json", gatewayInfo);
                Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_RequestGateways", biAttrs);
                return (null, "Failed to parse gateway info.");
            }

            sw.Stop();

            D.I?.InfoFormat("RequestGatewaysAsync success, json:{0} time: {1} ms", gatewayInfo, sw.ElapsedMilliseconds);
            biAttrs.Add("time_ms", sw.ElapsedMilliseconds.ToString());
            biAttrs.Add("result", "success");
            biAttrs.Add("json", gatewayInfo);
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_RequestGateways", biAttrs);
            return (gateways, string.Empty);
        }

        /// <summary>
        /// TrimEnd removes every trailing slash, so "name/" and "name" both give
        /// "name/batchlocate?…".
        /// </summary>
        static string BuildGatewayUrl(string nameAddress)
        {
            // {nameAddress}/batchlocate?client_id=GameID:Version&services=gateway2
            return nameAddress.TrimEnd('/') + "/batchlocate" + $"?client_id={AppInfos.GameID}:{AppInfos.Version}&services={GATE_WAY2}";
        }

        /// <summary>
        /// Reads servers.gateway2 from the batchlocate JSON. It accepts up to three gateways, keyed
        /// "host"/"path"/"schema" for the first and "host2"… and "host3"… for the others. A gateway
        /// missing any of the three keys is skipped. It returns null when "servers" or "gateway2"
        /// is absent. Otherwise the list is cached in PlayerPrefs, even when empty, and an empty
        /// cached list makes the next boot fetch again.
        /// </summary>
        static List<Gateway> ParseGateways(string gatewayInfo)
        {
            var info = JsonMapper.ToObject(gatewayInfo);
            if (!info.ContainsKey("servers"))
            {
                return null;
            }

            var servers = info["servers"];
            if (!servers.ContainsKey(GATE_WAY2))
            {
                return null;
            }

            var gateways = new List<Gateway>();
            var servers2 = servers[GATE_WAY2];
            for (int i = 1; i < 4; ++i)
            {
                var hostKey = i == 1 ? "host" : $"host{i}";

                if (!servers2.ContainsKey(hostKey))
                {
                    continue;
                }

                var host = servers2[hostKey].ToString();

                var pathKey = i == 1 ? "path" : $"path{i}";
                if (!servers2.ContainsKey(pathKey))
                {
                    continue;
                }

                var path = servers2[pathKey].ToString();
                var schemaKey = i == 1 ? "schema" : $"schema{i}";
                if (!servers2.ContainsKey(schemaKey))
                {
                    continue;
                }

                var schema = servers2[schemaKey].ToString();
                var gateway = new Gateway
                {
                    host = host,
                    path = path,
                    schema = schema
                };

                gateways.Add(gateway);
            }

            PlayerPrefs.SetString(GatewayPrefsKey, JsonConvert.SerializeObject(gateways));
            return gateways;
        }


        /// <summary>
        /// Downloads entrance JSON from the first entrance URL that answers, deserializes it and
        /// calls OnInit on it. A reported ClientIP is passed on to the SDK. It returns null only
        /// when no URL produced any text.
        /// </summary>
        static async UniTask<EntranceInfo> GetEntranceInfoAsync(IReadOnlyList<string> urls,
            CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            var biAttrs = new Dictionary<string, string>
            {
                { "urls", string.Join(",", urls) }
            };

            var json = await FastDownloadTextAsync(urls, cancellationToken);
            if (string.IsNullOrEmpty(json))
            {
                sw.Stop();
                biAttrs.Add("time_ms", sw.ElapsedMilliseconds.ToString());
                biAttrs.Add("result", "failed");
                biAttrs.Add("error", "json is empty");
                Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_GetEntranceInfo", biAttrs);
                return null;
            }

            var entranceInfo = JsonConvert.DeserializeObject<EntranceInfo>(json);
            entranceInfo.OnInit();
            if (!string.IsNullOrEmpty(entranceInfo.ClientIP))
            {
                Singleton<SdkManager>.Instance.SetClientIP(entranceInfo.ClientIP);
            }

            sw.Stop();
            biAttrs.Add("time_ms", sw.ElapsedMilliseconds.ToString());
            biAttrs.Add("result", "success");
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_GetEntranceInfo", biAttrs);
            D.I?.InfoFormat("GetEntranceInfoAsync success, time: {0} ms", sw.ElapsedMilliseconds);
            return entranceInfo;
        }

        static string BuildEntranceUrl(Gateway gateway)
        {
            return gateway.schema + "://" + gateway.host + gateway.path + "/entrance" +
                   $"?client_id={AppInfos.GameID}:{AppInfos.Version}&bundle_id={AppInfos.BundleID}";
        }

        /// <summary>
        /// Each environment has its own cache key, so gateways cached for one environment type are
        /// never read by another.
        /// </summary>
        static string GatewayPrefsKey => "GATEWAY_" + AppInfos.EnvType.ToString().ToUpper();

        /// <summary>
        /// One gateway endpoint as parsed from batchlocate. It is also the shape serialized to and
        /// from the PlayerPrefs cache.
        /// </summary>
        class Gateway
        {
            public string host;
            public string schema;
            public string path;
        }

        /// <summary>
        /// Starts a download for every URL and polls once per frame. A slot is null while its
        /// request runs, empty after a failure, and holds text after a success. The first non-empty
        /// slot in array order wins. When all slots are filled and empty it returns null. For
        /// example, [null, ""] keeps waiting, and ["", ""] returns null.
        /// </summary>
        static async UniTask<string> FastDownloadTextAsync(IReadOnlyList<string> urls, CancellationToken cancellationToken)
        {
            var results = new string[urls.Count];

            for (int i = 0,icnt = urls.Count; i < icnt; i++)
            {
                DownloadTextAsync(urls[i], results, i, cancellationToken).Forget();
            }

            string text = null;
            bool running;
            do
            {
                running = false;
                foreach (var txt in results)
                {
                    if (!string.IsNullOrEmpty(txt))
                    {
                        text = txt;
                        running = false;
                        break;
                    }

                    // Any slot still null means a download is in flight, so the loop waits another
                    // frame.
                    running |= txt == null;
                }

                if (running)
                {
                    await UniTask.NextFrame(cancellationToken);
                }
            } while (running);

            return text;
        }

        /// <summary>
        /// Downloads one URL with a 10 s timeout and writes its text into results[index]. The
        /// finally block writes an empty string on failure, cancellation or exception. The polling
        /// loop depends on every slot eventually leaving null.
        /// </summary>
        static async UniTaskVoid DownloadTextAsync(string url, string[] results, int index,
            CancellationToken cancellationToken)
        {
            var sw = Stopwatch.StartNew();
            string text = null;
            using var www = UnityWebRequest.Get(url);
            try
            {
                www.timeout = 10;
                await www.SendWebRequest();
                // A token cancelled while the request was in flight discards the result, even a
                // successful one.
                cancellationToken.ThrowIfCancellationRequested();
                if (www.result == UnityWebRequest.Result.Success)
                {
                    text = www.downloadHandler.text;
                    D.I?.DebugFormat("DownloadTextAsync success, url: {0} cost: {1}", url, sw.ElapsedMilliseconds);
                }
                else
                {
                    D.I?.ErrorFormat("DownloadTextAsync failed, url: {0}, result: {1} error: {2} cost: {3}", url,
                        www.result, www.error, sw.ElapsedMilliseconds);
                }
            }
            catch (OperationCanceledException)
            {
                D.I?.DebugFormat("DownloadTextAsync cancelled, url: {0} cost: {1}", url, sw.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                D.I?.ErrorFormat("DownloadTextAsync exception, url: {0}, error: {1} cost: {2}", url, e.Message,
                    sw.ElapsedMilliseconds);
            }
            finally
            {
                results[index] = text ?? string.Empty;
            }
        }

        #endregion

        #region hotfix

        /// <summary>
        /// Loads the hot-update assemblies and starts the game logic. The name list is cleared
        /// before the config reload, and then every name in the list is loaded one per frame.
        /// HotFix.Main.Startup is then invoked in GameMainLogic with this GameObject. If a
        /// component implementing IGameLogicLauncher is present, its launch is awaited so the stage
        /// ends when launching ends.
        /// </summary>
        async UniTask HotfixMainLogicAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            HotFixMgr.HotupdateDllNames.Clear();
            ScriptableObjectSingleton<HotUpdateConfig>.Reload();
            await UniTask.NextFrame(cancellationToken);

            foreach (var dllName in HotFixMgr.HotupdateDllNames)
            {
                HotFixMgr.Load(dllName);
                await UniTask.NextFrame(cancellationToken);
            }

            HotFixMgr.InvokeStatic("GameMainLogic", "HotFix.Main", "Startup", gameObject);

            if (gameObject.TryGetComponent(out IGameLogicLauncher gameLogicLauncher))
            {
                Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_StartHotfix");
                await gameLogicLauncher.LaunchAsync(cancellationToken);
                Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_EndHotfix");
            }
        }

        #endregion

        #region update resource

        /// <summary>
        /// Initializes WebAssetManager and brings resources up to date. Web-asset builds compute
        /// the lowest allowed patch version, build the remote bundle-source list and pull the
        /// patch. Asset-bundle builds get an empty remote manifest. All other load types count as
        /// NoUpdate. Any result other than Success or NoUpdate throws LoginFailedMessage, which
        /// makes BootAsync retry.
        /// </summary>
        async UniTask UpdateResAsync(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();

            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_UpdateRes");
            // 获取模式
            var sw = Stopwatch.StartNew();
            var biAttrs = new Dictionary<string, string>();
            await WebAssetManager.Instance.Initialize().ToUniTask();
            sw.Stop();
            biAttrs.Add("webAssetManagerInit_spendTime", sw.ElapsedMilliseconds.ToString());
            UpdateResult result;
            if (ResourceMgr.LoadType == AssetType.WebAsset)
            {
                // 创建远端bundle源
                sw.Restart();
                // The minimum patch version has to be computed before the remote source list is
                // built, because code sources below it are replaced or dropped there.
                CreateRemoteBundleSource(ExtractPatchVersion());
                result = await PullPatchAsync(biAttrs, cancellationToken);
                sw.Stop();
                biAttrs["pullPatchResult"] = result.ToString();
                biAttrs["pullPatch_duration"] = sw.ElapsedMilliseconds.ToString();
            }
            else
            {
                if (ResourceMgr.LoadType == AssetType.Assetbundle)
                {
                    BundleSourceMgr.Remote = new BundleSourceManifest();
                }

                result = UpdateResult.NoUpdate;
            }

            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_UpdateResFinished", biAttrs);
            if (result != UpdateResult.Success && result != UpdateResult.NoUpdate)
            {
                throw new LoginFailedMessage($"Update Resource Failed. {result}");
            }

            GameBoot.UILogo.SetProgressPhase(GameBootPhase.DownloadFinished);

        }

        /// <summary>
        /// Keeps pulling the remote patch until it succeeds, the remote manifest is missing, the
        /// call is cancelled, or a retry limit stops it with DownloadFailed. Each attempt sends its
        /// own "GameBoot_PullPatch" report. Between attempts it waits for the network and then for
        /// a backoff interval taken from ExponentialBackoffFactory.
        /// </summary>
        async UniTask<UpdateResult> PullPatchAsync(Dictionary<string, string> biAttrs, CancellationToken cancellationToken)
        {
            var retryTimeFactory = new ExponentialBackoffFactory(2, 10, 5);
            var pullPatchStarTime = Time.realtimeSinceStartup;
            var sleepTime = 0f;
            biAttrs ??= new Dictionary<string, string>();
            UpdateResult updateResult = default;
            while (true)
            {
                var sw = Stopwatch.StartNew();

                // 加载bundle源信息
                using var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                try
                {
                    updateResult = await WebAssetManager.Instance.PullPatch(cts.Token);
                    if (updateResult == UpdateResult.Success)
                    {
                        break;
                    }
                    
                    if(updateResult == UpdateResult.NotFoundRemoteFile)
                    {
                        // 网络链接成功, 远端文件不存在, 直接退出
                        D.I?.Error("Pull patch failed, remote manifest is not found.");
                        // The server answered but has no manifest, so retrying cannot help. The
                        // result is returned as is, and UpdateResAsync turns it into a failure.
                        break;
                    }

                    await UniTask.NextFrame(cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    updateResult = UpdateResult.DownloadFailed;
                    break;
                }
                catch (Exception e)
                {
                    updateResult = UpdateResult.Success;
                    D.I?.ErrorFormat("[Bundle] PullPatch exception: {0}", e);
                }
                finally
                {
                    sw.Stop();
                    // The caller's attributes go out only with the first attempt's report, because
                    // they are cleared right after. Later reports carry only the per-attempt
                    // timing and result.
                    var biAttrsClone = new Dictionary<string, string>(biAttrs)
                    {
                        { "cloud_bundle_cost_time", $"{sw.ElapsedMilliseconds}" },
                        { "cloud_bundle_spend_time", $"{Time.realtimeSinceStartup - pullPatchStarTime}" },
                        { "cloud_bundle_retry_time", $"{sleepTime}" },
                        { "cloud_bundle_pull_result", $"{updateResult}" },
                    };
                    Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_PullPatch", biAttrsClone);
                    biAttrs.Clear();
                }

                var curSpendTime = Time.realtimeSinceStartup - pullPatchStarTime;
                // Once the total time spent pulling passes PullPatchOverSpendTimeInS, the offline
                // rule below applies instead of the retry rule.
                var isOverTime = curSpendTime > ResourceMgr.PullPatchOverSpendTimeInS;
                var pullPatchRetryFuncName = isOverTime ? "offline" : "retry";
                if (!isOverTime)
                {
                    // The optional remote config at pullPatch.retry.checkSpendTimeMax is passed to
                    // the backoff factory. A non-positive interval from it stops retrying with
                    // DownloadFailed.
                    var configData = RemoteConfigManager.SharedInstance.GetConfig("retry_480_check");
                    if (configData != null && configData.Enable)
                    {
                        var configJonData = configData.ConfigData;
                        if (configJonData.ContainsKey("pullPatch"))
                        {
                            var pullPatchConfig = configJonData["pullPatch"];
                            if (pullPatchConfig.ContainsKey(pullPatchRetryFuncName))
                            {
                                var pullPatchRetryConfig = pullPatchConfig[pullPatchRetryFuncName];
                                if (pullPatchRetryConfig.ContainsKey("checkSpendTimeMax"))
                                {
                                    var roundTime =
                                        retryTimeFactory.Interval(Convert.ToInt32(pullPatchRetryConfig[
                                            "checkSpendTimeMax"]));
                                    if (roundTime <= 0)
                                    {
                                        updateResult = UpdateResult.DownloadFailed;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                if (isOverTime)
                {
                    // Past the time limit, giving up is the default. Only an enabled
                    // offline_mode_config that sets "offline" to false keeps retrying.
                    var checkoutOffline = true;
                    var configData = RemoteConfigManager.SharedInstance.GetConfig("offline_mode_config");
                    if (configData != null && configData.Enable)
                    {
                        // In this branch the key being checked is "offline", the same key that is
                        // read on the next line.
                        if (configData.ConfigData.ContainsKey(pullPatchRetryFuncName))
                        {
                            checkoutOffline = Convert.ToBoolean(configData.ConfigData["offline"]);
                        }
                    }

                    if (checkoutOffline)
                    {
                        updateResult = UpdateResult.DownloadFailed;
                        break;
                    }
                }
                // The backoff interval is rounded to whole seconds and added to sleepTime, which
                // the next attempt's report includes.
                var roundingFloatTime = Mathf.RoundToInt(retryTimeFactory.Interval());
                sleepTime += roundingFloatTime;
                // Waits without limit for the network. The backoff delay is skipped when the
                // rounded interval is 0.
                if (await WaitNetworkReachableAsync(1000, -1, cts.Token) && roundingFloatTime > 0)
                {
                    await UniTask.Delay(TimeSpan.FromSeconds(roundingFloatTime));
                }
            }
            return updateResult;
        }

        /// <summary>
        /// Finds the lowest patch version the remote list may use. First, a Code source in the
        /// cached manifest overwrites AppInfos.PatchVersion. If that version is numeric, the saved
        /// patch version is used. Otherwise, and also when the saved value is missing, the numeric
        /// BuildVersion is used, and if that fails too the result is 0. For example, PatchVersion
        /// "error" with BuildVersion "345" gives 345.
        /// </summary>
        static int ExtractPatchVersion()
        {
            if (BundleSourceMgr.Cached != null)
            {
                if (BundleSourceMgr.Cached.sources is { Count: > 0 })
                {
                    AppInfos.PatchVersion = BundleSourceMgr.Cached.sources.Find(s => s.update_type == UpdateType.Code)
                        ?.version ?? AppInfos.PatchVersion;
                }
            }

            string patchVersionStr;
            if (int.TryParse(AppInfos.PatchVersion, out _))
            {
                patchVersionStr = LoadCachedPatchVersion();
            }
            else
            {
                patchVersionStr = string.Empty;
            }

            int minPatchVersion;
            if (int.TryParse(patchVersionStr, out minPatchVersion))
            {
                D.I?.DebugFormat("minPatchVersion:{0} from cached patch version", minPatchVersion);
            }
            else if (int.TryParse(AppInfos.BuildVersion, out minPatchVersion))
            {
                D.I?.DebugFormat("minPatchVersion:{0} from build version", minPatchVersion);
            }
            else
            {
                D.I?.Error("Failed to parse minPatchVersion");
            }

            return minPatchVersion;
        }

        /// <summary>
        /// Turns the entrance info's bundle sources into BundleSourceMgr.Remote. Unless
        /// IgnorePatchVersionCompare is set, a Code source whose version is not a number or is
        /// below minPatchVersion takes the version of the cached source with the same name and
        /// type, or is left out. For example, with minimum 120, remote "118" and cached "121", the
        /// source uses "121". The remote manifest is replaced even when the resulting list is
        /// empty.
        /// </summary>
        static void CreateRemoteBundleSource(int minPatchVersion)
        {
            var remoteBundleSource = new BundleSourceManifest();
            var entranceInfo = Singleton<TgsBoot>.Instance.GetEntranceInfo();
            var bundleSourceArray = entranceInfo?.BundleSources;
            if (bundleSourceArray is { Length: > 0 })
            {
                var ignorePatchVersionCompare = entranceInfo.IgnorePatchVersionCompare;

                foreach (var info in entranceInfo.BundleSources)
                {
                    var src = new BundleSource()
                    {
                        name = info.Name,
                        version = info.Version,
                        update_type = (UpdateType)info.UpdateType,
                    };

                    // patch类型的额外处理(进包没有patch类型, 所以只需要处理远端)
                    if (src.update_type == UpdateType.Code && !ignorePatchVersionCompare)
                    {
                        if (!int.TryParse(src.version, out var version) || version < minPatchVersion)
                        {
                            var cachedSrc =
                                BundleSourceMgr.Cached?.Get(src.name);
                            if (cachedSrc != null && cachedSrc.update_type == src.update_type)
                            {
                                D.I?.DebugFormat(
                                    "Remote bundle source {0} with version {1} is less than minPatchVersion {2}, use cached version {3}",
                                    src.name, src.version, minPatchVersion, cachedSrc.version);
                                src.version = cachedSrc.version;
                            }
                            else
                            {
                                D.I?.DebugFormat(
                                    "Ignore bundle source {0} with version {1} less than minPatchVersion {2}",
                                    src.name, src.version, minPatchVersion);
                                continue;
                            }
                        }
                    }


                    remoteBundleSource.sources.Add(src);
                }
            }
            else
            {
                D.I?.Info("No bundle sources found in entrance info");
            }


            BundleSourceMgr.Remote = remoteBundleSource;
        }

        /// <summary>
        /// Returns the saved patch version for the current app version, or an empty string when
        /// nothing is saved.
        /// </summary>
        static string LoadCachedPatchVersion()
        {
            return PlayerPrefs.GetString(PatchVersionKey, string.Empty);
        }

        /// <summary>
        /// Writes and flushes the patch version under the key for the current app version.
        /// </summary>
        static void SaveCachedPatchVersion(string patchVersion)
        {
            PlayerPrefs.SetString(PatchVersionKey, patchVersion);
            PlayerPrefs.Save();
        }
        
        /// <summary>
        /// Decides whether the patch download should go ahead. It first reports the sizes, then
        /// returns true when there is nothing to download. It returns false if the player takes the
        /// size-based store suggestion. Next it checks free disk space against the larger of the
        /// diff size and the original size. On mobile data it asks for confirmation when the diff
        /// reaches PatchDownloadNotifySizeMb, 5 MB by default, for example an 8 MB diff.
        /// </summary>
        async UniTask<bool> CreateUpdateLicense(long bsDiffSize, long originalSize,
            Dictionary<string, BundleData> bundleDatas)
        {
            // 统计
            var biAttrs = new Dictionary<string, string>
            {
                { "bsDiffSize", bsDiffSize.ToString() },
                { "originalSize", originalSize.ToString() },
                { "BundleCount", bundleDatas.Count.ToString() },
                { "patchVersion", AppInfos.PatchVersion }
            };

            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_UpdateResManifestAfter", biAttrs);
            if (bundleDatas.Count <= 0)
            {
                return true;
            }
            
            if(await ComparePatchSizeSuggestUpdateAppAsync(bsDiffSize))
            {
                return false;
            }

            // 检查磁盘空间
            await CheckDownloadSpaceAsync(bsDiffSize > originalSize ? bsDiffSize : originalSize);

            var download = true;
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            {
                // 移动网络判断是否下载
                var limitSize = (Singleton<TgsBoot>.Instance.GetEntranceInfo().SDKConfig?.PatchDownloadNotifySizeMb ?? 5) * 1024 * 1024;
                if (bsDiffSize >= limitSize)
                {
                    var tcs = new UniTaskCompletionSource<bool>();
                    var descStr = $"{bsDiffSize / 1024 / 1024:F2}MB";
                    var tip = LocalizationMgr.Format("Text_System_Downloading_Warning", descStr);
                    GameBoot.UILogo.ShowTip(tip, "Text_Btn_Update", () => tcs.TrySetResult(true));
                    // The tip's only button completes the task with true, so this await finishes
                    // only once the player agrees.
                    download = await tcs.Task;
                }
            }

            GameBoot.UILogo.SetProgress(0, 0);
            return download;
        }

        /// <summary>
        /// Compares free space with the size plus the entrance info's reserved amount, and reports
        /// both numbers. A negative free-space value, or more space than needed, returns at once.
        /// Otherwise a tip shows the needed and available amounts, and the method returns once the
        /// player confirms.
        /// </summary>
        static async UniTask CheckDownloadSpaceAsync(long size)
        {
            // 检查磁盘空间是否足够
            var availableSpace = AppStorageUtility.GetAppAvailableSpace();
            var needSpace = size + Singleton<TgsBoot>.Instance.GetEntranceInfo().DownloadPatchReservedSpace;
            D.I?.DebugFormat("[GameBoot] Check download space, available:{0} need:{1}", availableSpace, needSpace);
            var biAttrs = new Dictionary<string, string>
            {
                { "availableSpace", availableSpace.ToString() },
                { "needSpace", needSpace.ToString() }
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_InsufficientDiskSpace", biAttrs);

            if (availableSpace < 0 || availableSpace > needSpace)
            {
                return;
            }

            var availableSpaceStr = AppStorageUtility.FormatSpace(availableSpace);
            var needSpaceStr = AppStorageUtility.FormatSpace(needSpace);
            var tip = LocalizationMgr.Format("Text_Phone_Insufficient_Disk_Space", needSpaceStr, availableSpaceStr);
            var okBtnText = "Text_Brn_Confirm";
            var tcs = new UniTaskCompletionSource();
            GameBoot.UILogo.ShowTip(tip, okBtnText, () => tcs.TrySetResult());
            await tcs.Task;
        }

        /// <summary>
        /// Progress callback that updates the prompt text and the progress bar. The speed is
        /// recalculated at most once a second from the static counters and stays the same between
        /// updates. For example, 2,097,152 more bytes over 2 s gives 1024.00 KB/s.
        /// </summary>
        static void OnAssetsDownloading(float downloadedSize, float totalSize)
        {
            using var strCache = StringBuilderCache.Acquire(out var sb);

            // 下载速度
            if (Time.realtimeSinceStartup - sLastCalcDownloadSpeedTime >= 1.0f)
            {
                var interval = Time.realtimeSinceStartup - sLastCalcDownloadSpeedTime;
                var dif = (downloadedSize - sLastCalcDownloadedSize) / 1024;
                sDownloadSpeed = interval > 0f ? dif / interval : dif;

                sLastCalcDownloadSpeedTime = Time.realtimeSinceStartup;
                sLastCalcDownloadedSize = downloadedSize;
            }

            sb.Append(sDownloadSpeed.ToString("F2")).Append("KB/s, ");
            var downloadedSizerInM = downloadedSize / 1024f / 1024f;
            var totalSizeInM = totalSize / 1024f / 1024f;
            sb.Append(downloadedSizerInM.ToString("F2")).Append("MB/").Append(totalSizeInM.ToString("F2")).Append("MB");

            var sizeStr = sb.ToString();
            var tip = LocalizationMgr.Format("Text_System_Downloading", sizeStr);
            GameBoot.UILogo.SetPromptText(tip);
            // UI
            var progress = downloadedSize / totalSize;
            GameBoot.UILogo.SetProgress(progress, 1.0f);
        }

        /// <summary>
        /// Reports the failure and marks the patch version invalid. The returned task completes
        /// with false when the player presses the restart button.
        /// </summary>
        static UniTask<bool> HandleDownloadFail()
        {
            var biAttrs = new Dictionary<string, string>
            {
                { "patchVersion", AppInfos.PatchVersion }
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("GameBoot_UpdateResDownloadFail", biAttrs);

            AppInfos.PatchVersion = "error"; // 然后退出重启游戏，这样patchVersion就不对了，不会重复下载了
            var tcs = new UniTaskCompletionSource<bool>();
            GameBoot.UILogo.ShowTip("Text_Repair_Login_Tips", "Text_Repair_Login_Restart_Game", () =>
            {
                D.I?.Info("AssetBundle download fail, but user choose restart");
                tcs.TrySetResult(default);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Reports a bundle retrieval error. When the code points to a full disk, either a
        /// disk-load error or a directory error whose message mentions no space or file creation,
        /// it shows a disk-full tip and waits for confirmation. All other errors return right away.
        /// </summary>
        static async UniTask HandleDownloadErrorAsync(RetrieveResult result)
        {
            var biAttrs = new Dictionary<string, string>
            {
                { "target", result.Target },
                { "code", result.Code.ToString() },
                { "error", result.Error ?? string.Empty }
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("BundleDownloadError", biAttrs);

            if ((result.Code == ErrorCode.LoadFromDiskError) ||
                (result.Code == ErrorCode.CreateDirectoryError && !string.IsNullOrEmpty(result.Error) &&
                 (result.Error.Contains("No space left on device", StringComparison.Ordinal) ||
                  result.Error.Contains("Failed to create file", StringComparison.Ordinal))))
            {
                // 加载资源失败   或者  创建目录失败
                // 磁盘空间不足
                var tcs = new UniTaskCompletionSource();
                var text = Extensions.GetLanguageText("Text_Insufficient_Phone_Memory", "Disk Full, Please free up space");
                var okBtnText = Extensions.GetLanguageText("Text_Brn_Confirm", "Confirm");
                GameBoot.UILogo.ShowTip(text, okBtnText, () => tcs.TrySetResult());
                await tcs.Task;
            }
        }

        /// <summary>
        /// Repeats the network-status check every few seconds until the token is cancelled. The
        /// interval comes from PlayerPrefs and defaults to 5 s. Cancellation ends it with
        /// OperationCanceledException thrown from the delay.
        /// </summary>
        static async UniTask CheckNetworkStateAsync(CancellationToken cancellationToken)
        {
            var checkNetworkStateDelaySec =
                PlayerPrefs.GetInt("GameBoot_CheckNetworkStateDelaySec", 5);
            var delayTimespan = TimeSpan.FromSeconds(checkNetworkStateDelaySec);
            while (!cancellationToken.IsCancellationRequested)
            {
                await UniTask.Delay(delayTimespan, cancellationToken: cancellationToken);
                GameBoot.UILogo.CheckNetworkStatus();
            }
        }

        #region hotfix

        /// <summary>
        /// Hash of the boot DLL bundle from the bundle manager, or an empty string when that bundle
        /// is not known.
        /// </summary>
        static string GetGameBootDllsBundleHash()
        {
            if (BundleManager.Datas.TryGetValue("x3.game_boot_dlls.ab", out var data))
            {
                return data.bundleHash;
            }

            return string.Empty;
        }

        /// <summary>
        /// Hash of the bundle holding the current language's table, or an empty string when no
        /// bundle data is found for it.
        /// </summary>
        static string GetLanguageBundleHash()
        {
            if (BundleManager.GetBundleData(GetLanguageAssetPath()) is { } data)
            {
                return data.bundleHash;
            }

            return string.Empty;
        }

        /// <summary>
        /// Makes sure the current language file exists, then initializes LocalizationMgr from the
        /// i18n folder. When the file is missing it is loaded as a stream that is disposed at once,
        /// without reading its content. An empty current language after Init throws, which fails
        /// this boot pass.
        /// </summary>
        static async UniTask InitLocalizationAsync()
        {
            var path = GetLanguageAssetPath();
            if (!ResourceMgr.Exists(path, true))
            {
                await using var lang = await ResourceMgr.LoadTextUnmanagedStreamAsync(path);
            }

            LocalizationMgr.Init(LANG_CONFIG_PATH, true);
            if (string.IsNullOrEmpty(LocalizationMgr.CurrentLanguage))
            {
                throw new Exception("init localization failed");
            }
        }

        /// <summary>
        /// Defaults to the current language, so "en" becomes
        /// "Assets/Res/Config/ProtoGen/i18n/en.bytes".
        /// </summary>
        static string GetLanguageAssetPath(string language = null)
        {
            language ??= LocalizationMgr.CurrentLanguage;
            return LANG_CONFIG_PATH + language + ".bytes";
        }
        const string LANG_CONFIG_PATH = "Assets/Res/Config/ProtoGen/i18n/";

        #endregion

        /// <summary>
        /// The key includes the app version, so a new app version starts with no saved patch
        /// version.
        /// </summary>
        static string PatchVersionKey => AppInfos.Version + "_CachedPatchVersion";
        #endregion

        #region resource loading

        /// <summary>
        /// Static state for OnAssetsDownloading: the byte count and time at the last speed
        /// calculation, and the last speed in KB/s.
        /// </summary>
        static float sLastCalcDownloadedSize, sLastCalcDownloadSpeedTime, sDownloadSpeed;
        /// <summary>
        /// Names of the boot stages finished on this instance, keyed by nameof. BootAsync skips
        /// these on retry.
        /// </summary>
        readonly HashSet<string> CompletedBootTasks = new();
        /// <summary>
        /// Entrance URLs built from the gateways. They are kept across retries and cleared when no
        /// entrance info could be fetched.
        /// </summary>
        List<string> mEntranceUrls = new List<string>();

        #endregion
    }
}
