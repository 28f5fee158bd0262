/*
 * Initializes the TGS V3 SDK name services for the app's environment, then fetches and caches the
 * entrance info that login needs, and supplies the UDID, client key, name URLs and CDN URLs that
 * feed into it. InitNamesServices starts a callback-based SDK Init guarded by mInitializing and
 * mInitSuccess. InitNamesServicesAsync and RequestEntranceAsync poll mInitializing until the Init
 * callback clears it. RequestEntranceAsync needs a successful init first, then retries
 * PullEntranceAsync with a per-attempt timeout and stores the parsed EntranceInfo. URL lists, the
 * network timeout and the BI switch are read from PlayerPrefs first, so values written by the Set*
 * methods take effect on the next init.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Newtonsoft.Json;
using UnityEngine;

namespace GARBEZO {
    /// <summary>
    /// 游服名字服务初始化与启动
    /// </summary>
    public class TgsBoot : Singleton<TgsBoot> {
#region 常量定义
        /// <summary>
        /// 资源cdn自定义配置KEY
        /// </summary>
        public const string FILE_CDN_URLS_KEY = "FILE_CDN_URLS_KEY";
        /// <summary>
        /// Serves as both the loop bound and the back-off threshold in RequestEntranceAsync;
        /// because the loop tests with &lt;=, it allows up to four attempts.
        /// </summary>
        private const int ENTRANCE_MAX_RECONNECT_COUNT = 3;
        /// <summary>
        /// Seconds that each PullEntranceAsync attempt may run before its cancellation token fires.
        /// </summary>
        private const int ENTRANCE_TIMEOUT = 10;
        /// <summary>
        /// PlayerPrefs key for the persisted UDID, which lets GetUdid return the same value on
        /// later launches.
        /// </summary>
        private const string UNI_UDID_KEY = "universal_udid_key";
        private const string UDID_SUFFIX_KEY = "udid_suffix_key";
        /// <summary>
        /// PlayerPrefs flag; any nonzero value stops InitNamesServices from installing the BI trace
        /// delegate.
        /// </summary>
        private const string DISABLE_TGS_BI = "DISABLE_TGS_BI";
        /// <summary>
        /// PlayerPrefs key for the SDK network timeout; InitNamesServices uses 15 when it is unset.
        /// </summary>
        private const string TGS_NETWORK_TIMEOUT = "TGS_NETWORK_TIMEOUT";
        /// <summary>
        /// Appended to every newly built UDID, after the stored suffix.
        /// </summary>
        private const string UDID_TAIL = "@0077";
#endregion

#region private
        /// <summary>
        /// 是否初始化成功
        /// </summary>
        private bool mInitSuccess;
        /// <summary>
        /// Set by InitNamesServices and cleared only in the main Init callback; callers polling it
        /// continue only after that callback has run.
        /// </summary>
        private bool mInitializing;
        /// <summary>
        /// Set by the foundation callback, so GetUdid can work before the main init reports
        /// success.
        /// </summary>
        private bool mInitFoundationSuccess;
        /// <summary>
        /// Reset at the start of each RequestEntranceAsync call and set only after an attempt
        /// parses successfully.
        /// </summary>
        private bool mEntranceFetched;
        /// <summary>
        /// Holds the last parsed or externally assigned entrance info; it is null until one of
        /// those happens.
        /// </summary>
        private EntranceInfo mEntranceInfo;
#endregion

#region 开服前Boot接口
        /// <summary>
        /// Returns at once when already initialized. Otherwise it starts an init (when forced or
        /// when none is running), yields frame by frame until mInitializing clears, and then
        /// reports the stored result.
        /// </summary>
        internal async UniTask<bool> InitNamesServicesAsync(bool force = false) {
            if (mInitSuccess) return true;
            // 进行初始化
            if (force || !mInitializing) InitNamesServices(force);
            while (mInitializing) await UniTask.NextFrame();
            return mInitSuccess;
        }
        
        /// <summary>
        /// 初始化 TGS 网络
        /// </summary>
        public void InitNamesServices(bool force = false) {
            // Without force, a call made during or after initialization is ignored; with force, a
            // new SDK Init is issued even while one is in flight.
            if(!force) {
                if (mInitSuccess || mInitializing) return;
            }
            mInitializing = true;
            TGS.Utils.LogUtil.SetInternalLogEnable(AppInfos.IsDebug);
            // Up to three name addresses are passed, and extra entries are not used. For example,
            // a two-entry list sets NameAddress2 to its second entry and NameAddress3 to an empty
            // string.
            var nameUrls = GetNameUrl(AppInfos.EnvType);
            int count = nameUrls.Count;
            var nameUrl = nameUrls[0];
            var nameUrl2 = count > 1 ? nameUrls[1] : "";
            var nameUrl3 = count > 2 ? nameUrls[2] : "";
            var info = new TGS.SDKAppInfo {
                GameId = AppInfos.GameID,
                ClientKey = GetClientKey(AppInfos.EnvType),
                GameVersion = AppInfos.Version,
                Env = GetEnv(AppInfos.EnvType),
                NameAddress = nameUrl,
                NameAddress2 = nameUrl2,
                NameAddress3 = nameUrl3,
                WindowsBundleId = AppInfos.BundleID,
                InitTimeOut = TimeSpan.FromSeconds(10),
                CDNUrls = GetFileCdnUrls(AppInfos.EnvType),
            };
            // SDK trace events are forwarded to SdkManager only while the DISABLE_TGS_BI flag is
            // 0, which is the default.
            if(PlayerPrefs.GetInt(DISABLE_TGS_BI, 0) == 0) {
                TGS.Utils.BITraceUtil.SetBiTraceDelegate((eventName, data) => {
                    SdkManager.Instance.TraceApplicationLog(eventName, data);
                });
            }
            // The client key is masked as *** only for the logged JSON and restored before Init,
            // so the SDK still receives the real key.
            var clientKey = info.ClientKey;
            info.ClientKey = "***";
            D.I?.Info($"InitNamesServices: {JsonConvert.SerializeObject(info)}");
            info.ClientKey = clientKey;
            var start = DateTime.UtcNow;
            // The first callback reports the main init result. The second reports the foundation
            // stage, which sets the flag GetUdid checks and calls InitAdjust with the UDID.
            TGS.V3SDKManager.Instance.Init(info, (bool success, string message, string data) => {
                mInitializing = false;
                // A callback that arrives after an earlier success only clears mInitializing; it
                // neither overwrites the success flag nor re-runs InitAICS.
                if (mInitSuccess) {
                    D.I?.Info($"V3SDKManager already initialized");
                    return;
                }
                mInitSuccess = success;
                // Reported as whole milliseconds since Init was called; the cast truncates, so
                // 1234.9 ms is sent as "1234".
                TimeSpan d = DateTime.UtcNow - start;
                string duration = $"{(int)d.TotalMilliseconds}";
                Dictionary<string, string> eventData = (new Dictionary<string, string> {
                    {"duration", duration},
                    {"success", success.ToString()},
                    {"message", message},
                });
                SdkManager.Instance.TraceApplicationLog("InitNamesServices", eventData);
                if(success) {
                    D.I?.Debug($"V3SDKManager Init success");
                    // AICS is configured only after success, because its config includes the UDID
                    // from GetUdid.
                    InitAICS();
                } else {
                    D.I?.Error($"V3SDKManager Init failed: {message}", true);
                }
            }, (bool success) => {
                mInitFoundationSuccess = success;
                TimeSpan d = DateTime.UtcNow - start;
                string duration = $"{(int)d.TotalMilliseconds}";
                D.I?.InfoFormat("V3SDKManager FoundationCallback success: {0}", success);
                // GetUdid may create and persist a new UDID at this point if none is cached or
                // stored.
                SdkManager.Instance.InitAdjust(GetUdid());
                Dictionary<string, string> eventData = (new Dictionary<string, string> {
                    {"success", success.ToString()},
                    {"duration", duration},
                });
                SdkManager.Instance.TraceApplicationLog("InitNamesServicesFoundation", eventData);
            });
            // The timeout comes from PlayerPrefs and is applied after Init is called, so a value
            // saved by SetTgsNetworkTimeout takes effect only on the next init.
            int timeout = PlayerPrefs.GetInt(TGS_NETWORK_TIMEOUT, 15);
            TGS.V3SDKManager.Instance.SetNetworkTimeout(timeout);
        }

        /// <summary>
        /// 设置TGS网络通讯超时
        /// </summary>
        /// <param name="timeout">超时时间</param>
        public void SetTgsNetworkTimeout(int timeout) {
            // Only persisted here; the running SDK keeps its timeout until InitNamesServices runs
            // again.
            PlayerPrefs.SetInt(TGS_NETWORK_TIMEOUT, timeout);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 禁用TGS的BITrace上报功能，主要用于排查网络问题
        /// </summary>
        /// <param name="enable">是否启用BITrace</param>
        public void SetEnableTgsBi(bool enable) {
            // Stored inverted: enable=true writes 0, which InitNamesServices reads as not
            // disabled.
            PlayerPrefs.SetInt(DISABLE_TGS_BI, enable ? 0 : 1);
            PlayerPrefs.Save();
        }
#endregion
        #region 游戏中
        /// <summary>
        /// 请求入口点
        /// </summary>
        public async UniTask RequestEntranceAsync() {
            // Waits out any in-flight init. If init failed, a new non-forced init starts after 300
            // ms and this call still throws, so the caller has to retry after that init completes.
            while (mInitializing) {
                await UniTask.Yield();
            }
            if (!mInitSuccess) {
                await UniTask.Delay(TimeSpan.FromMilliseconds(300));
                InitNamesServices();
                throw new LoginFailedMessage("V3SDKManager init failed");
            }
            // Trace with the limit 3: attempts run with counts 1 to 4. After a failed third or
            // fourth attempt there is a 3 s wait, and a fourth failure ends the loop and throws
            // below.
            mEntranceFetched = false;
            var reconnectCount = 0;
            while (!mEntranceFetched && reconnectCount <= ENTRANCE_MAX_RECONNECT_COUNT) {
                reconnectCount++;
                try {
                    // Each attempt gets its own token that cancels after ENTRANCE_TIMEOUT; a
                    // timeout surfaces as an exception caught below and counts as one failed
                    // attempt.
                    var cts = new System.Threading.CancellationTokenSource();
                    cts.CancelAfterSlim(TimeSpan.FromSeconds(ENTRANCE_TIMEOUT));
                    var entranceData = await PullEntranceAsync(cts.Token);
                    D.I?.InfoFormat("entranceData: {0}", entranceData);
                    // JSON or OnInit exceptions are caught by the same handler, so bad data uses
                    // up a retry just like a network failure.
                    mEntranceInfo = JsonConvert.DeserializeObject<EntranceInfo>(entranceData);
                    mEntranceInfo.OnInit();
                    // The client IP is forwarded only when the entrance info contains a non-empty
                    // value.
                    if (!string.IsNullOrEmpty(mEntranceInfo.ClientIP)) {
                        SdkManager.Instance.SetClientIP(mEntranceInfo.ClientIP);
                    }
                    mEntranceFetched = true;
                    D.I?.Info($"get entrance success");
                } catch (Exception e) {
                    D.I?.Error(e.ToString(), true);
                }
                // The back-off applies only once the count has reached the limit and the entrance
                // is still missing.
                if (reconnectCount >= ENTRANCE_MAX_RECONNECT_COUNT && !mEntranceFetched) {
                    await UniTask.Delay(TimeSpan.FromSeconds(3));
                }
            }
            if (!mEntranceFetched) {
                throw new LoginFailedMessage("Network Error: EntranceReq failed");
            }
        }

        /// <summary>
        /// Wraps the callback-based GetEntrance in a UniTask and traces each callback with its
        /// duration. The task succeeds only when status is true and data is non-empty; otherwise it
        /// faults with LoginFailedMessage. Cancellation ends only the await, and TrySet* keeps a
        /// late callback from throwing.
        /// </summary>
        private async UniTask<string> PullEntranceAsync(System.Threading.CancellationToken cancellationToken) {
            var result = new UniTaskCompletionSource<string>();
            DateTime start = DateTime.UtcNow;
            TGS.V3SDKManager.Instance.GetEntrance((bool status, string msg, string data) => {
                TimeSpan d = DateTime.UtcNow - start;
                string duration = $"{(int)d.TotalMilliseconds}";
                Dictionary<string, string> eventData = (new Dictionary<string, string> {
                    {"duration", duration},
                    {"status", status.ToString()},
                    {"msg", msg},
                });
                SdkManager.Instance.TraceApplicationLog("PullEntranceAsync", eventData);
                if (status && !string.IsNullOrEmpty(data)) {
                    result.TrySetResult(data);
                    return;
                }
                D.I?.Error(msg, true);
                result.TrySetException(new LoginFailedMessage("PullEntranceAsync failed"));
            });
            return await result.Task.AttachExternalCancellation(cancellationToken);
        }

        /// <summary>
        /// Reads the current AICS config and fills in the UDID, the saved language (default "en")
        /// and the log path. It then writes the config back and only logs whether UpdateConfig
        /// succeeded.
        /// </summary>
        private void InitAICS() {
            TGS.SDK.AICS.AicsParamConfig aicsParam = TGS.SDK.AICS.AicsParamConfig.Current();
            aicsParam.Udid = GetUdid();
            string curLanguage = PlayerPrefs.GetString("LOCALIZATION_LANGUAGE_PLAYER_SETTING", "en");
            aicsParam.GameLanguage = curLanguage;
            aicsParam.LogFilePath = LogDispatcher.LogFilePath;
            var success = TGS.SDK.AICS.SDKAicsManager.Instance.UpdateConfig(aicsParam);
            D.I?.Info(string.Format("InitAICS：{0}", success));
        }

        /// <summary>
        /// 入口信息
        /// </summary>
        public EntranceInfo GetEntranceInfo() {
            // Null until RequestEntranceAsync succeeds or SetEntranceInfo is called.
            return mEntranceInfo;
        }

        internal void SetEntranceInfo(EntranceInfo entranceInfo) {
            mEntranceInfo = entranceInfo;
        }

        /// <summary>
        /// 获取TGS的UDID
        /// </summary>
        public string GetUdid() {
            // Lookup order: return empty when neither SDK stage succeeded and nothing is
            // persisted; otherwise use the in-memory cache, then the persisted value. Only then is
            // a new UDID built and persisted. For example, a Foundation id "X" with no saved
            // suffix gives "X@0077".
            var universalUdid = GetUniversalUdid();
            if (!mInitFoundationSuccess && !mInitSuccess && string.IsNullOrEmpty(universalUdid)) {
                D.I?.Error($"GetUdid: Foundation not init", true);
                return string.Empty;
            }
            if (!string.IsNullOrEmpty(mUdid)) {
                return mUdid;
            }
            // TGS的udid丢失后的处理
            if (!string.IsNullOrEmpty(universalUdid)) {
                mUdid = universalUdid;
                return mUdid;
            }
            mUdid = TGS.Foundation.GetUDID() + GetUdidSuffix() + UDID_TAIL;
            SetUniversalUdid(mUdid);
            return mUdid;
        }

        /// <summary>
        /// In-memory copy of the resolved UDID; an empty string means it is not yet resolved.
        /// </summary>
        private string mUdid = string.Empty;
        private void SetUniversalUdid(string udid) {
            PlayerPrefs.SetString(UNI_UDID_KEY, udid);
            PlayerPrefs.Save();
        }

        private string GetUniversalUdid() {
            return PlayerPrefs.GetString(UNI_UDID_KEY, string.Empty);
        }

        private void SaveUdidSuffix(string suffix) {
            PlayerPrefs.SetString(UDID_SUFFIX_KEY, suffix);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Returns empty when no suffix is saved, and the built UDID then omits the suffix.
        /// </summary>
        private static string GetUdidSuffix() {
            return PlayerPrefs.GetString(UDID_SUFFIX_KEY, string.Empty);
        }
        #endregion
        #region enumtoconfig
        private static readonly List<string> DEV_FILE_CDN_URLS = new() {"https://pf-chat-en2en.studio.example" };
        private static readonly List<string> GOLD_FILE_CDN_URLS = new() {"https://tgsus3-assets.game.example", "https://tgsus3-assets.cdn.game.example", "https://tgsus3-assets-1.cdn.game.example"};
        private static readonly List<string> GOLD_FILE_CDN_URLS_RU = new() {"https://tgsus3-assets.studio.example", "https://tgsus3-assets.cdn.studio.example", "https://tgsus3-assets-1.cdn.studio.example"};

        private const string GOLD_CLIENT_KEY = "YOUR_GOLD_CLIENT_KEY";
        private const string BETA_CLIENT_KEY = "YOUR_BETA_CLIENT_KEY";
        private const string DEV_CLIENT_KEY  = "YOUR_DEV_CLIENT_KEY";

        /// <summary>
        /// Any environment other than Gold or Beta falls back to the Dev key.
        /// </summary>
        public string GetClientKey(EnvironmentType env) {
            switch (env)
            {
                case EnvironmentType.Gold: return GOLD_CLIENT_KEY;
                case EnvironmentType.Beta: return BETA_CLIENT_KEY;
                case EnvironmentType.Dev: return DEV_CLIENT_KEY;
                default: return DEV_CLIENT_KEY;
            }
        }

        /// <summary>
        /// Any environment other than Gold or Beta maps to the same SDK Env as Dev.
        /// </summary>
        private static TGS.Names.Env GetEnv(EnvironmentType env) {
            switch (env)
            {
                case EnvironmentType.Gold: return TGS.Names.Env.perProd;
                case EnvironmentType.Beta: return TGS.Names.Env.preProd;
                case EnvironmentType.Dev: return TGS.Names.Env.test3;
                default: return TGS.Names.Env.test3;
            }
        }

        /// <summary>
        /// The override is one comma-separated string shared by every environment; env does not
        /// select the key.
        /// </summary>
        public void SetFileCdnUrls(EnvironmentType env, string url) {
            PlayerPrefs.SetString(FILE_CDN_URLS_KEY, url);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Lookup order: the PlayerPrefs override split on commas (e.g. "a,b" gives two entries),
        /// then the Dev list, then the RU or default Gold list chosen by bundle id. Beta uses the
        /// Gold lists. The static lists are returned as shared instances, so changing a returned
        /// list changes later results.
        /// </summary>
        public List<string> GetFileCdnUrls(EnvironmentType env) {
            var urls = PlayerPrefs.GetString(FILE_CDN_URLS_KEY, string.Empty);
            if (!string.IsNullOrEmpty(urls)) {
                return urls.Split(",").ToList();
            } else if (env == EnvironmentType.Dev) {
                return DEV_FILE_CDN_URLS;
            }
            return IsRuBundleID() ? GOLD_FILE_CDN_URLS_RU : GOLD_FILE_CDN_URLS;
        }

        public const string RuAndroidBundleID = "com.studio.x3.ru";
        public const string RuIosBundleID = "com.studio.x3.ru.appstore";

        public void SetNameUrl(EnvironmentType env, string url) {
            PlayerPrefs.SetString(GetPrefNameKey(env), url);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Each environment has its own override key; for example, Beta gives "NAME_URL_BETA".
        /// </summary>
        public string GetPrefNameKey(EnvironmentType env) {
            return "NAME_URL_" + env.ToString().ToUpper();
        }

        private static readonly List<string> GOLD_NAME_URLS_RU = new() {"https://name-ru1-tgsru1.studio-hub.example/tgs/name", "https://name-ru2-tgsru1.studio-hub.example/tgs/name", "https://name-ru3-tgsru1.studio-hub.example/tgs/name"};
        private static readonly List<string> GOLD_NAME_URLS = new() {"https://name-1-tgsus3.game.example/tgs/name", "https://name-2-tgsus3.game-alt.example/tgs/name", "https://name-3-tgsus3.game.example/tgs/name"};
        private static readonly List<string> BETA_NAME_URLS = new() {"https://name-1-tgsbeta.game.example/tgs/name"};
        private static readonly List<string> DEV_NAME_URLS = new() {"https://dev.dev-host.example/tgs/name"};

        /// <summary>
        /// A saved comma-separated override wins over the built-in lists. The RU bundle check
        /// applies only to Gold, and unknown environments use the Dev list.
        /// </summary>
        public List<string> GetNameUrl(EnvironmentType env) {
            var urls = PlayerPrefs.GetString(GetPrefNameKey(env), string.Empty);
            if (!string.IsNullOrEmpty(urls)) {
                return urls.Split(",").ToList();
            }
            switch (env)
            {
                case EnvironmentType.Gold: return IsRuBundleID()? GOLD_NAME_URLS_RU : GOLD_NAME_URLS;
                case EnvironmentType.Beta: return BETA_NAME_URLS;
                case EnvironmentType.Dev: return DEV_NAME_URLS;
                default: return DEV_NAME_URLS;
            }
        }

        /// <summary>
        /// True when the app identifier equals either the Android or the iOS RU bundle id.
        /// </summary>
        public static bool IsRuBundleID() {
            var identifier = UnityEngine.Application.identifier;
            return identifier == RuAndroidBundleID || identifier == RuIosBundleID;
        }
        #endregion

    }
}
