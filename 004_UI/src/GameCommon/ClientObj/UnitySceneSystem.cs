/*
 * Scene system that loads the Unity scene configured for this map scene in the background. Once
 * both the load and this system's post-init have finished, it tells the scene and fires the
 * scene-loaded event. InitFromData starts the load without awaiting it and creates the
 * cancellation source that UnloadScene cancels; Destroy calls UnloadScene, so a load that finishes
 * late stops instead of touching a torn-down scene. The scene name resolved at init is reused for
 * the unload.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Cysharp.Threading.Tasks;
using GameEvent;
using Logic;
using Map;
using MapCommon;
using Services.Scene;
using GARBEZO;
using UI;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine.SceneManagement;

namespace Map
{
    [Order(-960)]
    public class UnitySceneSystem : SceneSystem
    {
        private bool mInitFinished;
        private string mSceneName;
        private CancellationTokenSource mCts;
        
        protected override async Task<bool> InitFromData()
        {
            if (!await base.InitFromData())
            {
                return false;
            }

            mSceneName = CGameScenes.I(Scene.SceneConfigID).SceneName;
            mCts = new CancellationTokenSource();
            // Fire-and-forget: InitFromData returns true before the load finishes, so load errors
            // are logged inside LoadSceneAsync rather than reported through this result.
            LoadSceneAsync(mCts.Token).Forget();
            return true;
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            // LoadSceneAsync polls this flag, so Scene.OnSceneLoaded never runs before post-init
            // completes, even when the Unity load finishes first.
            mInitFinished = true;
        }

        public override System.Threading.Tasks.Task Destroy(bool removeFromDB)
        {
            UnloadScene();
            return base.Destroy(removeFromDB);
        }

        public void UnloadScene()
        {
            if (mCts != null)
            {
                mCts.Cancel();
                mCts.Dispose();
                mCts = null;
            }
            
            // The unload is requested even when the load was cancelled part-way.
            Singleton<UnitySceneService>.Instance.UnloadSceneAsync(new UnloadSceneData(mSceneName, true)).Forget();
        }

        private async UniTaskVoid LoadSceneAsync(CancellationToken token)
        {
            try
            {
                var data = new LoadSceneData(
                    mSceneName,
                    true, 
                    MapCommon.SceneLayerUtils.GetCameraCullingMask(Scene.SceneMode));
                var result = await Singleton<UnitySceneService>.Instance.LoadSceneAsync(data);
                token.ThrowIfCancellationRequested();
                // The map module may have dropped this scene while the load was pending; returning
                // here skips the callbacks for a scene that no longer exists.
                if (!GameApp.I.GetModule<MapSceneModule>().HasScene(Scene.ID, true))
                {
                    return;
                }

                if (result == LoadSceneResult.Success)
                {
                    // Checks once per frame until OnPostInit sets the flag; a cancelled token ends
                    // the wait with OperationCanceledException, which the catch below logs.
                    while (!mInitFinished)
                    {
                        await UniTask.NextFrame(token);
                    }
                    
                    token.ThrowIfCancellationRequested();
                    // The scene is checked again because it may have been removed during the frame
                    // wait.
                    if (!GameApp.I.GetModule<MapSceneModule>().HasScene(Scene.ID, true))
                    {
                        return;
                    }

                    Scene.OnSceneLoaded();
                    EventMgr.I.FireEvent(TEventType.OnSceneLoaded, Scene.ID, Scene.SceneMode, Scene.GetSceneData().enterPos);
                }
            }
            catch (OperationCanceledException)
            {
                D.I?.Debug("LoadScene Cancelled");
            }
            catch (Exception e)
            {
                D.I?.Error("LoadScene Error: ", e);
                Singleton<SdkManager>.Instance.LogException(e);
            }
        }
    }
}
