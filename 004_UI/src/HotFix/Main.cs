/*
 * Boots and tears down the game's hot-fix layer. Startup attaches a Launcher to the boot object.
 * Launcher.LaunchAsync sets up the SDK and starts YieldInit as a coroutine, which sets up
 * subsystems one step per frame. Meanwhile LaunchAsync creates the network singletons, then waits
 * on the shared sInitFinished flag before adding the Runner that drives per-frame updates and
 * starting GameApp. Both write step timings into one shared dictionary. DeInit undoes the setup
 * from the Launcher's OnDestroy or OnApplicationQuit, and memory cleanup runs in the background,
 * guarded by sCleanMemory.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Cysharp.Threading.Tasks;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using Announce;
using AutoScan;
using GameBootInstall;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Pool;
using GameCommon.Skill;
using GameEvent;
using Global;
using Helper;
using MongoDB.Bson.Serialization.Conventions;
using Network;
using Services.Effect;
using Services.Pool.UObjectPool;
using Services.Scene;
using Logic;
using Newtonsoft.Json;
using Map;
using GARBEZO;
using GARBEZO.ResourceManagement;
using GARBEZOExtension;
using UI;
using UnityEngine;
using UnityEngine.Rendering;
using Utils;
using Application = UnityEngine.Application;

namespace HotFix
{
    public static class Main
    {
        /// <summary>
        /// The Launcher is kept in sLauncher so Teardown can destroy it later.
        /// </summary>
        public static void Startup(GameObject gameBoot)
        {
            sLauncher = gameBoot.CheckAddComponent<Launcher>();
        }

        /// <summary>
        /// Destroying the Launcher runs its OnDestroy, which removes the Runner and calls DeInit.
        /// </summary>
        public static void Teardown()
        {
            UnityEngine.Object.Destroy(sLauncher);
        }

        /// <summary>
        /// Spreads setup across frames by yielding after each step, so the progress tween started
        /// in LaunchAsync keeps running between steps. spendTimes is LaunchAsync's attr dictionary,
        /// and each timed step stores its milliseconds as a string. The last line sets
        /// sInitFinished, which is what LaunchAsync waits for.
        /// </summary>
        private static IEnumerator YieldInit(Dictionary<string, string> spendTimes)
        {
            if (sInitialized)
            {
                yield break;
            }
            sInitialized = true;
            // This is reset before any step runs, so on a relaunch after DeInit the wait in
            // LaunchAsync cannot pass early on a stale true value.
            sInitFinished = false;
            // The config preload runs as its own coroutine, and this method goes on without
            // waiting for it to finish.
            CoroutineMgr.StartCoroutine(GameCommon.Cfg.CfgHelper.YieldStartPreloadData());
            yield return null;

            //GameQuality
            var sw = Stopwatch.StartNew();
            // The handler is subscribed before Init, so a QualityChanged raised during Init still
            // reaches OnQualityChanged. DeInit removes it again.
            GameQuality.QualityChanged += OnQualityChanged;
            GameQuality.Init(new Dictionary<GameQuality.RenderQuality, string>(GameQuality.RenderQualityComparer.Instance)
            {
                { GameQuality.RenderQuality.LowQuality, "DK_LowQualityUniversalRP_Asset".ToDisplayKeyAssetPath() },
                { GameQuality.RenderQuality.MediumQuality, "DK_MediumQualityUniversalRP_Asset".ToDisplayKeyAssetPath() },
                { GameQuality.RenderQuality.HighQuality, "DK_HighQualityUniversalRP_Asset".ToDisplayKeyAssetPath() },
                { GameQuality.RenderQuality.VeryHighQuality, "DK_VeryHighQualityUniversalRP_Asset".ToDisplayKeyAssetPath() }
            });
            sw.Stop();
            spendTimes["gameQuality_speedTime"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //WndMgrEx
            sw.Restart();
            // The pool and effect manager are created here, so their cost is counted under
            // wndMgrEx_init.
            Singleton.Create<GameObjectPool>(ASSISTED_SINGLETON_LABEL);
            Singleton.Create<EffectManager>(ASSISTED_SINGLETON_LABEL);
            WndMgrEx.Init();
            sw.Stop();
            spendTimes["wndMgrEx_init"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //GameAudio
            sw.Restart();
            GameAudio.Init();
            sw.Stop();
            spendTimes["gameAudio_init"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //InitURP
            DebugManager.instance.enableRuntimeUI = false;
            // This line and the one before it are not timed.
            EasyTouch.SetEnableUIDetection(false);
            yield return null;
            
            //WarmUp Preload ShaderVariant
            if (GameQuality.Quality > GameQuality.RenderQuality.LowQuality)
            {
                // The warm-up depends on enum order: it runs only above LowQuality, so on Low
                // devices the shaderVariant_speedTime key is never written.
                sw.Restart();
                ShaderVariantMgr.WarmUp("Home");
                sw.Stop();
                spendTimes["shaderVariant_speedTime"] = sw.ElapsedMilliseconds.ToString();
                yield return null;
            }

            //BsonAutoRegister
            sw.Restart();
            // Sets up the Bson conventions: camelCase element names, unknown elements ignored when
            // reading, default values left out when writing, and the id member found by any of the
            // listed names. The filter t => true applies the pack to every type. It must be
            // registered before the generated class maps are built on the next lines, because
            // conventions only affect maps created after registration.
            var pack = new ConventionPack();
            pack.Add(new CamelCaseElementNameConvention());
            pack.Add(new IgnoreExtraElementsConvention(true));
            pack.Add(new IgnoreIfDefaultConvention(true));
            pack.Add(new NamedIdMemberConvention("ID", "Id", "id", "_id"));
            ConventionRegistry.Register("x3", pack, t => true);
            BsonAutoRegisterGen.AutoRegister();
            sw.Stop();
            spendTimes["bson_speedTime"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //AutoScan Types
            sw.Restart();
            // The registry is cleared before registering, so a relaunch does not keep stale
            // entries. The subtype scan further down depends on this registration.
            Singleton<TypeManager>.Instance.Clear();
            TypeAutoRegisterGen.AutoRegister();
            sw.Stop();
            spendTimes["ScanTypes"] = sw.ElapsedMilliseconds.ToString();
            D.I?.DebugFormat("ScanTypes-usedTime: {0}", sw.ElapsedMilliseconds);
            yield return null;

            // The handler manager is cleared once, and then both the numeric and the message scans
            // add to the same fresh state.
            Singleton<HandlerManager>.Instance.Clear();
            //AutoScan Numeric
            sw.Restart();
            Singleton<HandlerManager>.Instance.ScanNumericHandler(typeof(ClientPlayer));
            Singleton<HandlerManager>.Instance.ScanNumericHandler(typeof(Unit));            
            sw.Stop();
            spendTimes["ScanNumericHandler"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //AutoScan Message
            sw.Restart();
            Singleton<HandlerManager>.Instance.ScanMsgHandler(typeof(ClientBoot));
            Singleton<HandlerManager>.Instance.ScanMsgHandler(typeof(ClientPlayer));
            Singleton<HandlerManager>.Instance.ScanMsgHandler(typeof(Scene));
            Singleton<HandlerManager>.Instance.ScanMsgHandler(typeof(Unit));
            sw.Stop();
            spendTimes["ScanMsgHandler"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //AutoScan Activity
            //ClientPlayer SKill
            sw.Restart();
            ActivityTriggerConditionMgr.ScanActivityTriggerCondition();
            SkillManager.ScanSkill();
            sw.Stop();
            spendTimes["ScanGift_Activity_Skill"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //LoadBuilders
            sw.Restart();
            UnitSystem.LoadUnitBuilders();
            SceneManager.LoadSceneBuilders();
            sw.Stop();
            spendTimes["LoadBuilders"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            sw.Restart();
            // The caches are emptied first. Then IsTypeRecyclable is called for every
            // IRecyclableObject subtype found by the type scan, which happens during loading
            // instead of on first use. Its return value is not kept.
            RecyclableObjectHelper.ClearCache();
            Singleton<RecyclableObjectPool>.Instance.Clear();
            foreach (var pair in Singleton<TypeManager>.Instance.CollectSubtypes(typeof(IRecyclableObject), false))
            {
                RecyclableObjectHelper.IsTypeRecyclable(pair.type);
            }
            sw.Stop();
            spendTimes["ScanRecycleTypes"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            // Each of these singletons is created in a frame of its own. GameApp.I.Init comes only
            // after all the scans and creations above it.
            Singleton.Create<GMDebug.GMDebug>();
            yield return null;

            Singleton.Create<GameInputManager>();
            yield return null;

            Singleton.Create<ClockManager>();
            yield return null;

            Singleton.Create<UnitySceneService>();
            yield return null;

            GameApp.I.Init();
            yield return null;

            WndMgrEx.InitUITypes();
            yield return null;

            GameTime.Init();
            yield return null;

            //GameAudio
            sw.Restart();
            // Starting the music is timed separately from GameAudio.Init.
            GameAudio.PlayBgm(100001);
            sw.Stop();
            spendTimes["audio_speedTime"] = sw.ElapsedMilliseconds.ToString();
            yield return null;

            //low memory
            Application.lowMemory += OnApplicationLowMemory;

            // The low-memory hook and this flag come last, so LaunchAsync only goes on once every
            // step above has run.
            sInitFinished = true;
        }

        /// <summary>
        /// Both OnDestroy and OnApplicationQuit call this method, and the sInitialized guard makes
        /// the second call do nothing. Coroutines are stopped first, so an unfinished YieldInit
        /// cannot keep setting things up during teardown. The static events are removed so a later
        /// Startup does not subscribe twice. Player prefs are saved before Singleton.DestroyAll.
        /// sInitFinished is not reset here; YieldInit resets it.
        /// </summary>
        private static void DeInit()
        {
            if (!sInitialized)
            {
                return;
            }
            CoroutineMgr.StopAllCoroutines();
            Application.lowMemory -= OnApplicationLowMemory;
            GameQuality.QualityChanged -= OnQualityChanged;
            G.DeInit();
            GameApp.I.DeInit();
            WndMgrEx.DeInit();
            GameTime.DeInit();
            GameAudio.DeInit();
            GamePlayerPrefs.Save();
            Singleton.DestroyAll();
            sLauncher = null;
            sInitialized = false;
        }

        private static void OnApplicationLowMemory()
        {
            // The cleanup is not awaited. CleanMemoryAsync catches and logs its own exceptions.
            CleanMemoryAsync().Forget();
        }

        /// <summary>
        /// Maps levels 0 to 4 to names, and any other value is logged as "error". For example, 3
        /// gives "high": a cleanup is started, streaming mipmaps are turned on and the persistent
        /// async upload buffer is turned off. A value of 2 starts no cleanup and sets the opposite
        /// settings. Errors from QualitySettings are logged and not rethrown.
        /// </summary>
        private static void OnMemoryUsageChanged(int memoryUsage)
        {
            var memoryUsageStr = memoryUsage switch
            {
                0 => "unknown",
                1 => "low",
                2 => "medium",
                3 => "high",
                4 => "critical",
                _ => "error",
            };
            Singleton<SdkManager>.Instance.TraceApplicationLog("MemoryUsageChanged", new Dictionary<string, string> { { "memoryUsage", memoryUsageStr } });
            D.I?.DebugFormat("OnMemoryUsageChanged: {0}", memoryUsageStr);
            var memoryUsageHigh = memoryUsage >= 3;
            if (memoryUsageHigh)
            {
                CleanMemoryAsync().Forget();
            }

            try
            {
                QualitySettings.streamingMipmapsActive = memoryUsageHigh;
                QualitySettings.asyncUploadPersistentBuffer = !memoryUsageHigh;
            }
            catch (Exception e)
            {
                Singleton<SdkManager>.Instance.LogException(e);
            }
        }

        /// <summary>
        /// sCleanMemory stops runs from overlapping. A request made while a run is still awaiting
        /// returns at once and is logged as skipped, not queued. The flag is set before the first
        /// await and cleared in finally, so a failed run does not block later ones. The pools are
        /// cleared before UnloadUnusedAssets so that what they held can be unloaded. The memory
        /// figures come from GC.GetTotalMemory(false): the managed heap size in bytes, measured
        /// without forcing a collection.
        /// </summary>
        private static async UniTask CleanMemoryAsync()
        {
            if (sCleanMemory)
            {
                Singleton<SdkManager>.Instance.TraceApplicationLog("CleanMemorySkipped", null);
                return;
            }
            sCleanMemory =  true;
            try
            {
                var sw = Stopwatch.StartNew();
                Singleton<SdkManager>.Instance.TraceApplicationLog("CleanMemoryBegin", null);
                var memBefore = GC.GetTotalMemory(false);
                Singleton<GameObjectPool>.Instance.Clear();
                ResourceMgr.Collect();
                Singleton<ObjectPoolStats>.Instance.Clear();
                await Resources.UnloadUnusedAssets();
                await UniTask.NextFrame();
                GC.Collect();
                await UniTask.NextFrame();
                var memAfter = GC.GetTotalMemory(false);
                sw.Stop();
                var attributes = new Dictionary<string, string>
                {
                    { "duration", sw.ElapsedMilliseconds.ToString() },
                    { "mem_before", memBefore.ToString() },
                    { "mem_after", memAfter.ToString() },
                };
                D.I?.DebugFormat("CleanMemory d:{0} mb:{1} ma:{2}", sw.ElapsedMilliseconds, memBefore, memAfter);
                Singleton<SdkManager>.Instance.TraceApplicationLog("CleanMemoryEnd", attributes);
            }
            catch (Exception e)
            {
                Singleton<SdkManager>.Instance.LogException(e);
            }
            finally
            {
                sCleanMemory = false;
            }
        }

        /// <summary>
        /// Both quality values are passed to the SDK as their enum integer values.
        /// </summary>
        private static void OnQualityChanged(GameQuality.RenderQuality prev, GameQuality.RenderQuality cur)
        {
            Singleton<SdkManager>.Instance.SetGameQuality(cur.ToString());
            SDKAPT.OnQualityLevelChanged((int)prev, (int)cur);
        }

        private class Launcher : MonoBehaviour, IGameLogicLauncher
        {
            /// <summary>
            /// The order of steps matters. First come the SDK entrance, G.Init and the exception
            /// hook. Then the progress tween and camera, and YieldInit is started in the
            /// background. Next the network singletons are created, an optional delay runs, and
            /// login and on-demand assets are started without waiting. Only after YieldInit
            /// finishes are the Runner added and GameApp started. Cancelling the token stops the
            /// optional delay and the wait.
            /// </summary>
            public async UniTask LaunchAsync(CancellationToken cancellationToken)
            {
                //SDK entrance setup
                var entranceInfo = Singleton<TgsBoot>.Instance.GetEntranceInfo();
                Singleton<TgsHelper>.Instance.Init(new SdkInfoProvider());
                Singleton<TgsHelper>.Instance.SetEntranceInfo(entranceInfo);

                var isAppleReview = Singleton<TgsHelper>.Instance.IsAppleReview();
                // The auth platform is overridden only when the review flag is set and the app is
                // running on iPhone.
                if (isAppleReview && Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    TGS.SDKAuthParameterTool.SetValue(TGS.AuthParameterKey.Platform, TgsConst.GetSupportPlatform(Application.platform));
                }

                GameBoot.UILogo.ShowSwitchAccount = () =>
                {
                    Singleton<TgsHelper>.Instance.SwitchAccountByLogo();
                };
                G.Init();
                // Removing the handler before adding it means a repeated launch leaves exactly one
                // subscription. Removing a handler that was never added does nothing.
                UniTaskScheduler.UnobservedTaskException -= OnHandleUnobservedTaskException;
                UniTaskScheduler.UnobservedTaskException += OnHandleUnobservedTaskException;
                Singleton<SdkManager>.Instance.TraceApplicationLog("MainRunner_Init", null);

                var tipsText = UIHelper.GetGameTipsAndChangeIndex();
                GameBoot.UILogo.SetPromptText(tipsText);
                var ctsProgress = new CancellationTokenSource();
                // The slider tween is capped at 0.95 and runs until ctsProgress is cancelled, just
                // before GameApp startup.
                UIHelper.DoTweenGameBootProgressSliderAsync(GameBootPhase.InstallProgress, ctsProgress.Token, maxT: 0.95f).Forget();
                RegisterCamera();
                var attr = new Dictionary<string, string>();
                // The coroutine runs across later frames while this method goes on, so attr
                // collects entries from both.
                CoroutineMgr.StartCoroutine(YieldInit(attr));

                //NetManager
                Singleton.Create<NetManager>();
                Singleton.Create<ReconnectedManager>();
                Singleton.Create<AnnounceMgr>();
                if (isAppleReview || AppInfos.IsDebug)
                {
                    // This delay happens only in review or debug builds.
                    await UniTask.Delay(TimeSpan.FromSeconds(3), false, cancellationToken: cancellationToken);
                }
                // Because the login is not awaited, tgs_duration measures only the synchronous
                // start of LoginAsync, not the whole login. The same holds for
                // onDemandAssetsInit_duration.
                var sw = Stopwatch.StartNew();
                Singleton<TgsHelper>.Instance.LoginAsync().Forget();
                sw.Stop();
                attr["tgs_duration"] = sw.ElapsedMilliseconds.ToString();

                sw.Restart();
                Singleton<OnDemandAssetsMgr>.Instance.InitializeAsync(attr, cancellationToken).Forget();
                sw.Stop();
                attr["onDemandAssetsInit_duration"] = sw.ElapsedMilliseconds.ToString();

                sw.Restart();
                // Checks the flag every frame until YieldInit sets it. Cancelling the token throws
                // OperationCanceledException from here.
                await UniTask.WaitUntil(() => sInitFinished == true, cancellationToken: cancellationToken);
                sw.Stop();
                attr["init_duration"] = sw.ElapsedMilliseconds.ToString();

                sw.Restart();
                // The Runner is added only after setup is done, so its Update finds GameApp, the
                // input manager and the network manager already initialised.
                gameObject.CheckAddComponent<Runner>();
                sw.Stop();
                attr["postInit_spendTime"] = sw.ElapsedMilliseconds.ToString();

                sw.Restart();
                // Cancelling stops the progress tween started above. The source is then disposed
                // because nothing else uses it.
                ctsProgress.Cancel();
                ctsProgress.Dispose();
                await GameApp.I.StartupAsync();
                sw.Stop();
                attr["gameAppStartup_spendTime"] = sw.ElapsedMilliseconds.ToString();

                Singleton<SdkManager>.Instance.TraceApplicationLog("MainRunner_InitFinished", attr);

                if (AppInfos.IsDebug)
                {
                    D.I?.InfoFormat("LaunchAsync spend time: {0}", JsonConvert.SerializeObject(attr));
                }
            }

            /// <summary>
            /// Exceptions whose Message exactly equals one of these strings are only logged as
            /// warnings.
            /// </summary>
            readonly HashSet<string> mSkipExceptionMessages = new HashSet<string>()
            {
                "Text_SDK_Login_Failed",
                "Text_SDK_Login_Cancel"
            };

            void OnHandleUnobservedTaskException(Exception exception)
            {
                // A null exception is treated the same as a skipped message. That is why the
                // warning uses exception?.Message.
                if (exception is null || mSkipExceptionMessages.Contains(exception.Message))
                {
                    D.I?.WarnFormat("OnHandleUnobservedTaskException: {0}", exception?.Message);
                    return;
                }
                Singleton<SdkManager>.Instance.LogException(exception);
            }

            void OnDestroy()
            {
                // The Runner is destroyed too, so its OnDestroy removes its event registrations.
                // Then DeInit runs, and it returns early if OnApplicationQuit has already run it.
                if (gameObject.TryGetComponent<Runner>(out var runner))
                {
                    UnityEngine.Object.Destroy(runner);
                }
                DeInit();
            }

            void OnApplicationPause(bool pauseStatus)
            {
                // Full screen is forced only when the app resumes. Pausing does nothing here.
                if (pauseStatus == false)
                {
                    Screen.fullScreen = true;
                }
                
            }

            private void OnApplicationQuit()
            {
                DeInit();
            }

            /// <summary>
            /// Server settings are copied only when a GameBoot sits on the same object. Otherwise
            /// ServerConf is left as it was.
            /// </summary>
            private void InitServerConfig()
            {
                if (this.TryGetComponent<GameBoot>(out var gameBoot))
                {
                    ServerConf.GateAddrList = gameBoot.GateAddrs;
                    ServerConf.GameServerID = gameBoot.GameServerID;
                }
            }

            private void RegisterCamera()
            {
                // Transform.Find looks for a child named UICamera under this object. If there is
                // no such child, camera registration is skipped silently.
                var uiCameraTrans = transform.Find("UICamera");
                if (uiCameraTrans != null)
                {
                    uiCameraTrans.gameObject.CheckAddComponent<Utils.Camera.CameraRegister>();
                }
            }
        }

        private class Runner : MonoBehaviour
        {
            private void Start()
            {
                // The current reachability is stored as the baseline, so the first network check
                // does not report a change that did not happen.
                mOldNetworkReachability = Application.internetReachability;
                SetDevelopToolsActive(AppInfos.IsDebug);
                // The event is registered with this as the owner, so UnregisterEvent(this) in
                // OnDestroy removes it.
                EventMgr.I.RegisterEvent(TEventType.SwitchDebugUI, (Action<bool>)SetDevelopToolsActive, this);

                LogDispatcher.CleanHistoryLogFilesAsync(TimeSpan.FromDays(1)).Forget();
                if (AppInfos.IsDebug)
                {
                    gameObject.CheckAddComponent<EventSystemDetector>();
                }
                PlayerPrefs.SetInt("DownloadBundleRequestTimeout", 300);
            }

            private void OnDestroy()
            {
                EventMgr.I.UnregisterEvent(this);
            }

            private void FixedUpdate()
            {
                // Network work queued on the main thread is handled before GameApp's fixed step,
                // on every physics tick.
                Singleton<NetManager>.Instance.UpdateInMainThread();
                GameApp.I.FixedUpdate(Time.fixedDeltaTime);
            }

            private void Update()
            {
                // deltaTime is read once, so every system in this frame gets the same value, in
                // the order shown.
                float deltaTime = Time.deltaTime;
                FrameUpdateRegistry.Update(deltaTime);
                G.Timer.Update(deltaTime);
                GameApp.I.Update(deltaTime);
                Singleton<GameInputManager>.Instance.Update();
                Singleton<TgsHelper>.Instance.Update();
                CheckNetworkStatus();
            }

            private void LateUpdate()
            {
                FrameUpdateRegistry.LateUpdate(Time.deltaTime);
                GameApp.I.LateUpdate(Time.deltaTime);
            }

            private void OnApplicationFocus(bool hasFocus)
            {
                D.I?.InfoFormat($"OnApplicationFocus: {hasFocus}");
                EventMgr.I.FireEvent(TEventTypeCCommon.ApplicationFocus, hasFocus);
            }

            private void OnApplicationPause(bool pauseStatus)
            {
                D.I?.InfoFormat("OnApplicationPause: {0}", pauseStatus);
                EventMgr.I.FireEvent(TEventTypeCCommon.ApplicationPause, pauseStatus);
              
            }

            private void SetDevelopToolsActive(bool value)
            {
                // The DevelopTools child is optional. Its component is added only when turning the
                // tools on; turning them off just deactivates the object.
                var tsfDevTools = transform.Find("DevelopTools");
                if (tsfDevTools == null)
                {
                    return;
                }
                var goDevTools = tsfDevTools.gameObject;
                goDevTools.SetActive(value);
                if (value)
                {
                    goDevTools.CheckAddComponent<GARBEZO.DevelopTools>();
                }
            }

            #region Network

            /// <summary>
            /// This starts at 0, so the first check happens as soon as realtimeSinceStartup reaches
            /// 1 second.
            /// </summary>
            private float mCheckNetworkStatusTime;
            private const float CHECK_NETWORK_STATUS_INTERVAL = 1f;
            private NetworkReachability mOldNetworkReachability;

            private void CheckNetworkStatus()
            {
                // The check runs at most once per second of real time. For example, after a check
                // at t=5.3, a frame at 5.9 is skipped (0.6 < 1) and the next check runs at 6.3 or
                // later.
                if (Time.realtimeSinceStartup - mCheckNetworkStatusTime < CHECK_NETWORK_STATUS_INTERVAL)
                {
                    return;
                }
                mCheckNetworkStatusTime = Time.realtimeSinceStartup;
                var currentNetworkReachability = Application.internetReachability;
                // The event fires only when reachability actually changes, for example from a
                // local-network connection to NotReachable.
                if (currentNetworkReachability == mOldNetworkReachability)
                {
                    return;
                }
                mOldNetworkReachability = currentNetworkReachability;
                EventMgr.I.FireEvent(TEventType.NetworkStatusChanged, currentNetworkReachability);
            }
            #endregion
        }

        /// <summary>
        /// This static state is shared by YieldInit, DeInit, CleanMemoryAsync, Startup, Teardown
        /// and the Launcher.
        /// </summary>
        private static Launcher sLauncher;
        private static bool sInitialized;
        private static bool sInitFinished;
        private static bool sCleanMemory;

        /// <summary>
        /// This label is passed to Singleton.Create for the object pool and the effect manager
        /// only.
        /// </summary>
        private const int ASSISTED_SINGLETON_LABEL = 1;
        /// <summary>
        /// These constants match the literal levels used in the switch in OnMemoryUsageChanged.
        /// </summary>
        private const int MEMORY_USAGE_UNKNOWN = 0;
        private const int MEMORY_USAGE_LOW = 1;
        private const int MEMORY_USAGE_MEDIUM = 2;
        private const int MEMORY_USAGE_HIGH = 3;
        private const int MEMORY_USAGE_CRITICAL = 4;
    }
}
