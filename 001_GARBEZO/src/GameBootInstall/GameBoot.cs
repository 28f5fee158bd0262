using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Cysharp.Threading.Tasks;
using GARBEZO;
using UnityEngine;

namespace GameBootInstall
{
    /// <summary>
    /// The boot scene's component: sets up the loading screen, hands the boot object to the
    /// updatable boot code (GameBootHotfix.Main.Startup), runs the IGameBootExecutor that this adds
    /// and acts on how it ends: Success leaves the game logic running, CancelReBoot stops the
    /// boot, Failure offers to try again.
    /// </summary>
    public class GameBoot : MonoBehaviour
    {
        const string CLEAR_RES_CACHE_KEY = "GameBoot_ClearResCache";

        /// <summary>
        /// The loading screen.
        /// </summary>
        public static UILogo UILogo { get; private set; }

        /// <summary>
        /// Opens the help pages; set by the boot code once the help SDK is known.
        /// </summary>
        public static Action ShowAllFaqSections;

        /// <summary>
        /// Gate addresses and server id set on the boot object for a fixed server; empty and 0
        /// when the entrance chooses.
        /// </summary>
        public List<string> GateAddrs = new();
        public int GameServerID;

        readonly CancellationTokenSource mCts = new();

        /// <summary>
        /// Marks the downloaded resources to be deleted, and restarts; the next boot deletes them
        /// before it fetches them again.
        /// </summary>
        public static void MarkClearResCache()
        {
            PlayerPrefs.SetInt(CLEAR_RES_CACHE_KEY, 1);
            PlayerPrefs.Save();
            PlatformUtil.RestartGame();
        }

        void Awake()
        {
            UILogo = gameObject.GetComponent<UILogo>() ?? gameObject.AddComponent<UILogo>();
        }

        void Start()
        {
            RunAsync(mCts.Token).Forget();
        }

        void OnDestroy()
        {
            mCts.Cancel();
        }

        async UniTaskVoid RunAsync(CancellationToken cancellationToken)
        {
            D.I?.InfoFormat("GameBoot: start, app {0} ({1}), env {2}", AppInfos.Version, AppInfos.BundleID, AppInfos.EnvType);
            UILogo.SetActive(true);
            UILogo.SetProgressPhase(GameBootPhase.FetchingVersionInfo);

            // An error of this setup is handed to the executor, which raises it after the app
            // update check, so that a broken install can still be told to update.
            ExceptionDispatchInfo setupError = null;
            try
            {
                ClearResCacheIfMarked();
            }
            catch (Exception e)
            {
                setupError = ExceptionDispatchInfo.Capture(e);
            }

            D.I?.Info("GameBoot: GameBootHotfix.Main.Startup");
            GameBootHotfix.Main.Startup(gameObject);
            // The executor's Awake runs before it is used.
            await UniTask.NextFrame(cancellationToken);
            if (!gameObject.TryGetComponent(out IGameBootExecutor executor))
            {
                D.I?.Error("GameBoot: the boot code added no IGameBootExecutor");
                return;
            }

            while (true)
            {
                GameBootExecuteResult result;
                try
                {
                    D.I?.InfoFormat("GameBoot: running {0}.BootAsync", executor.GetType().Name);
                    result = await executor.BootAsync(setupError, cancellationToken);
                }
                catch (OperationCanceledException)
                {
                    D.I?.Info("GameBoot: boot cancelled");
                    return;
                }
                catch (Exception e)
                {
                    D.I?.Error("GameBoot: boot failed", e);
                    result = GameBootExecuteResult.Failure;
                }
                setupError = null;
                D.I?.InfoFormat("GameBoot: boot ended: {0}", result);

                switch (result)
                {
                    case GameBootExecuteResult.Success:
                        D.I?.Info("GameBoot: done, the boot has handed over to the game logic");
                        return;
                    case GameBootExecuteResult.CancelReBoot:
                        D.I?.Info("GameBoot: boot given up, not retried");
                        return;
                }

                var tcs = new UniTaskCompletionSource();
                UILogo.ShowTip("Text_Network_Not_Reachable", "Text_Btn_Retry", () => tcs.TrySetResult());
                await tcs.Task.AttachExternalCancellation(cancellationToken);
                D.I?.Info("GameBoot: retrying the boot");
            }
        }

        static void ClearResCacheIfMarked()
        {
            if (PlayerPrefs.GetInt(CLEAR_RES_CACHE_KEY, 0) == 0)
            {
                return;
            }
            PlayerPrefs.DeleteKey(CLEAR_RES_CACHE_KEY);
            PlayerPrefs.Save();
            var cacheDir = GARBEZO.ResourceManagement.BundleSourceMgr.CacheDirectory;
            if (Directory.Exists(cacheDir))
            {
                Directory.Delete(cacheDir, true);
            }
            D.I?.InfoFormat("GameBoot: resource cache cleared ({0})", cacheDir);
        }
    }
}
