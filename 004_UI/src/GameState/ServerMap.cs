/*
 * A plugin that shows the server map in a local scene while it is attached. Enter starts scene
 * creation, switches to the server-map camera, turns off camera effects and opens the server-map
 * UI. Hiding that UI removes the plugin. Exit destroys the scene, restores the default camera and
 * turns the effects back on.
 */
using JetBrains.Annotations;
using Utils;

namespace GameState {
    using UI;
    using UnityEngine;
    using Cysharp.Threading.Tasks;
    using Logic;
    using Render.Effect;
    using Render.Scene;

    public sealed class ServerMap : GStatePluginBase, ILocalSceneHolder {
        public override void Enter() {
            // Creation is not awaited; the token cancels it when the player is destroyed.
            ILocalSceneHolder.CreateSceneAsync(this, false, false, G.GetCancellationTokenOnPlayerDestroyed()).Forget();
            SceneCameraManager.I?.SwitchCamera(GameCameraType.ServerMap, null, false);
            SetCameraEffectEnabled(false);
            var uiBase = WndMgr.Show<UIServerMapMain>(new UIServerMapMainData {
                scene = ILocalSceneHolder.GetScene(this)
            });
            uiBase.OnHiddenCallback += DestroySelf;
        }

        public override void Exit(GsStatePluginExitReason reason) {
            ILocalSceneHolder.DestroyScene(this);
            SceneCameraManager.I?.BackDefault();
            SetCameraEffectEnabled(true);
        }

        private void SetCameraEffectEnabled(bool enabled) {
            if (G.MainCamera == null) {
                return;
            }

            if (G.MainCamera.TryGetComponent<EffectRandomPlayer>(out var effectRandomPlayer)) {
                effectRandomPlayer.enabled = enabled;
            }

            // Every direct child of the main camera is toggled along with the random effect
            // player.
            foreach (Transform child in G.MainCamera.transform) {
                child.gameObject.SetActive(enabled);
            }
        }

        SceneData ILocalSceneHolder.SceneData { get; } = null;
        long ILocalSceneHolder.SceneID { get; set; }
        /// <summary>
        /// Progress reports are discarded.
        /// </summary>
        float ILocalSceneHolder.PrepareProgress {
            set { }
        }
        void ISceneBuilder.Build(Scene scene) {
            scene.AddSystem<Render.Scene.EventSystem>();
            scene.AddSystem<UnitSystem>();
            scene.AddSystem<ServerMapSystem>();
        }
    }
}
