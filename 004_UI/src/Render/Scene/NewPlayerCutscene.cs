/*
 * Plays the first-run cutscene. A local scene named "FirstTimeShowcase" is created with the
 * guide-animation camera, and its camera animation runs until it completes or the player presses
 * the skip button. The outcome is traced, and then the given display change starts. Cutscene is
 * both scene holder and builder: it adds the local scene and camera systems and forwards
 * preparation progress to the boot logo. The scene is destroyed on every exit path, and
 * cancellation and errors are caught and reported rather than rethrown.
 */
using Animancer;
using Cysharp.Threading.Tasks;
using GameBootInstall;
using GameEvent;
using Logic;
using Render.Scene;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using Debug = GARBEZO.D;
using SdkManager = GARBEZO.SdkManager;

namespace Render.Scene
{
    public static class NewPlayerCutscene
    {
        private class Cutscene : ILocalSceneHolder, ISceneBuilder
        {
            private float mPrepareProgress;
            long ILocalSceneHolder.SceneID { get; set; }

            public SceneData SceneData { get; }

            void ISceneBuilder.Build(Scene scene)
            {
                scene.AddSystem<LocalUnitySceneSystem>();
                scene.AddSystem<CameraSystem>();
            }

            public float PrepareProgress
            {
                get => mPrepareProgress;
                set
                {
                    // Ignores unchanged values, so the logo is not updated again for the same
                    // progress.
                    if(Mathf.Approximately(mPrepareProgress, value))
                        return;
                    mPrepareProgress = value;
                    // The first 80% maps onto the phase range, e.g. 0.4 becomes 0.5 of the way
                    // through it; at 0.8 or more the logo is set straight to the
                    // StartPreloadConfigAssetProgress phase.
                    if (value < 0.8f)
                    {
                        var progress = value / 0.8f;
                        GameBoot.UILogo.LerpProgressToPhase(GameBootPhase.PrepareDownloadConfigAssetSave, progress);
                    }
                    else
                    {
                        GameBoot.UILogo.SetProgressPhase(GameBootPhase.StartPreloadConfigAssetProgress);
                    }
                }
            }

            public bool IsSkipped { get; private set; }

            public Cutscene()
            {
                SceneData = new SceneData("FirstTimeShowcase");
                // Requests the guide-animation camera type for this scene; PlayAsync then waits
                // until that controller is current.
                SceneData.Datas.SetData(GameCameraType.GuideAnimation);
            }

            public void AddSkipListener()
            {
                var sd = SceneData;
                var scene = UnityEngine.SceneManagement.SceneManager.GetSceneByName(sd.Name);
                // Works only once the Unity scene with this name is loaded. A missing scene,
                // Canvas root or BtnSkip child leaves the cutscene unskippable, with no error.
                if(!scene.IsValid())
                    return;

                // The pooled list goes back to the pool when the method exits.
                using var listItem = UnityEngine.Pool.ListPool<GameObject>.Get(out var rootGameObjects);

                scene.GetRootGameObjects(rootGameObjects);
                var go = rootGameObjects.Find(o => o.name == "Canvas");
                if(!go)
                    return;
                var tr = go.transform.Find("BtnSkip");
                if(!tr)
                    return;
                var btnGo = tr.gameObject;
                btnGo.SetActive(true);
                UI.UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, btnGo, OnBtnSkipClick);
            }

            private void OnBtnSkipClick(GameObject go, PointerEventData data)
            {
                // Only sets a flag; PlayAsync polls it each frame and stops waiting once it is
                // set.
                IsSkipped = true;
                Debug.I?.Debug("Skip new player cutscene");
            }
        }

        public static async UniTask PlayAsync(GameState.IChangeDisplay changeDisplay, System.Threading.CancellationToken cancellationToken)
        {
            Cutscene cutscene = null;
            try
            {
                cutscene = new Cutscene();
                // A failed creation returns early, and the finally block still destroys the scene.
                if (!await ILocalSceneHolder.CreateSceneAsync(cutscene, true, false, cancellationToken))
                    return;
                
                GameBoot.UILogo.SetActive(false);
                
                var scene = ILocalSceneHolder.GetScene(cutscene);
                if (scene == null)
                    return;

                // Times the run from scene-ready to skip; only the skip trace reports this
                // duration, in milliseconds.
                var sw = Stopwatch.StartNew();
                cutscene.AddSkipListener();
                var cameraSystem = scene.GetSystem<CameraSystem>();
                await UniTask.WaitUntil(() => cameraSystem.Current is CameraControllerGuideAnimation,
                    PlayerLoopTiming.Update, cancellationToken);

                // Starts true, so without a guide-animation controller the wait loop below is
                // skipped; the completion callback sets it back to true when the animation ends.
                var isAnimationEnd = true;
                if (cameraSystem.Current is CameraControllerGuideAnimation cameraAnimation)
                {
                    isAnimationEnd = false;
                    cameraAnimation.onAnimationComplete = () =>
                    {
                        isAnimationEnd = true;
                    };
                    cameraAnimation.PlayAnimation();
                }

                // Polls once per frame; cancellation ends the wait with
                // OperationCanceledException.
                while (!isAnimationEnd && !cutscene.IsSkipped)
                {
                    await UniTask.NextFrame(cancellationToken);
                }

                if (cutscene.IsSkipped)
                {
                    sw.Stop();
                    var parameter = new Dictionary<string, string>
                    {
                        ["duration"] = sw.ElapsedMilliseconds.ToString(),
                    };
                    SdkManager.Instance.TraceApplicationLog("NewPlayerCutscene_Skip", parameter);
                }
                else
                {
                    SdkManager.Instance.TraceApplicationLog("NewPlayerCutscene_Finish", null);
                }
                
                // Catches a cancellation that arrives after the loop has ended, so the display
                // change does not start for a cancelled run.
                cancellationToken.ThrowIfCancellationRequested();
                await changeDisplay.StartAsync(null);
            }
            catch (System.OperationCanceledException)
            {
                Debug.I?.Debug("Play new player cutscene canceled");
                SdkManager.Instance.TraceApplicationLog("NewPlayerCutscene_Canceled", null);
            }
            catch (System.Exception e)
            {
                Debug.I?.Error("Play new player cutscene Exception:", e, true);
                var parameter = new Dictionary<string, string>
                {
                    ["message"] = e.Message,
                    ["stacktrace"] = e.StackTrace ?? string.Empty,
                };
                SdkManager.Instance.TraceApplicationLog("NewPlayerCutscene_Exception", parameter);
                SdkManager.Instance.LogException(e);
            }
            finally
            {
                // Runs for success, early return, cancellation and error alike once the cutscene
                // object exists.
                if(cutscene != null)
                    ILocalSceneHolder.DestroyScene(cutscene!);
            }
        }
        
    }
}
