/*
 * Enters and leaves the server map view. EnterServerMap builds the scene description once, starts
 * creating the scene, switches the camera, turns camera effects off, opens UIServerMapMain and
 * listens for scene destruction. Closing that window, scene destruction or losing the server all
 * lead to ExitServerMap, and mIsEntered makes it undo those steps only once.
 */
using Cysharp.Threading.Tasks;
using GameEvent;
using Render.Effect;
using Render.Scene;
using GARBEZO;
using UI;
using GameCommon;
using UnityEngine;

namespace Logic
{
    [Order(10)]
    public sealed class ServerMapModule : GameFlowModule, ILocalSceneHolder
    {
        /// <summary>
        /// Built on first entry with its three systems and reused on later entries.
        /// </summary>
        private SceneData mSceneData;

        private bool mIsEntered;
        
        public void EnterServerMap()
        {
            if (mIsEntered)
            {
                return;
            }
            mIsEntered = true;
            
            if (mSceneData == null)
            {
                mSceneData = new SceneData("ServerMap");
                mSceneData.RegisterSceneSystem<EventSystem>();
                mSceneData.RegisterSceneSystem<UnitSystem>();
                mSceneData.RegisterSceneSystem<ServerMapSystem>();
            }
            // Creation is not awaited, so the scene handle passed to the window below is read
            // right after creation starts.
            ILocalSceneHolder.CreateSceneAsync(this, cancellationToken: G.GetCancellationTokenOnPlayerDestroyed()).Forget();
            SceneCameraManager.I?.SwitchCamera(GameCameraType.ServerMap);
            SetCameraEffectEnabled(false);
            WndMgr.Show<UIServerMapMain>(new UIServerMapMainData { scene = (LocalSceneHandle)ILocalSceneHolder.GetScene(this) })
                .OnHiddenCallback += ExitServerMap;
            // Registered with this as the listener, so the UnregisterEvent(this) call in
            // ExitServerMap removes it.
            EventMgr.I.RegisterEvent<long, alteria.SceneMode>(TEventType.OnSceneDestroyed, OnSceneDestroy, this);
        }
        
        public void ExitServerMap()
        {
            if (mIsEntered)
            {
                ILocalSceneHolder.DestroyScene(this);
                SceneCameraManager.I?.BackDefault();
                SetCameraEffectEnabled(true);
                EventMgr.I.UnregisterEvent(this);
                // Once this is cleared, later calls from the other exit triggers do nothing.
                mIsEntered = false;
            }
        }

        public override void OnLoseServer()
        {
            base.OnLoseServer();
            ExitServerMap();
        }
        
        private void SetCameraEffectEnabled(bool enabled)
        {
            if (G.MainCamera == null)
            {
                return;
            }
            if (G.MainCamera.TryGetComponent(out EffectRandomPlayer effectRandomPlayer))
            {
                effectRandomPlayer.enabled = enabled;
            }
            // Every direct child of the main camera is toggled along with the effect player.
            foreach (Transform child in G.MainCamera.transform)
            {
                child.gameObject.SetActive(enabled);
            }
        }

        private void OnSceneDestroy(long sceneID, alteria.SceneMode sceneMode)
        {
            ExitServerMap();
        }

        // 必须手动维护sceneID的set get，因为这里用了显式interface
        SceneData ILocalSceneHolder.SceneData => mSceneData;
        long ILocalSceneHolder.SceneID { get; set; }
        /// <summary>
        /// Progress values are accepted and ignored.
        /// </summary>
        float ILocalSceneHolder.PrepareProgress { set { } }
    }
}
