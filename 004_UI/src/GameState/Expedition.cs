/*
 * A game-state plugin that opens the expedition map. Prepare sends the open request and passes its
 * error code to UIHelper.CheckErrorCode. Enter then subscribes to the acknowledgement and to scene
 * load and destroy events. A failed acknowledgement removes the plugin. When an expedition scene
 * loads, the master's scene is deactivated, the camera is switched and the main UI is shown for
 * the map. When that scene is destroyed, the main UI comes back and the plugin removes itself.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameEvent;
using Logic;
using Render.Scene;
using UI;

namespace GameState {
    public class Expedition : GStatePluginBase {
        public override bool Prepare() {
            return UIHelper.CheckErrorCode(G.Player.GetMeta<ExpdMeta>().RequestOpenExpdMap(), true);
        }

        /// <summary>
        /// Set only by a successful acknowledgement and cleared when the expedition scene is
        /// destroyed or on a non-silent disconnect. Exit asks to close the map only while it is
        /// true.
        /// </summary>
        bool mEnterExpdMap = false;

        public override void Enter() {
            EventMgr.I.RegisterEvent<ErrorCode>(TEventType.OnOpenExpdMapAck, OnOpenExpdMapAck, this);
            EventMgr.I.RegisterEvent<long, alteria.SceneMode, alteria.Vec3>(TEventType.OnSceneLoaded, OnExpeditionMapCreated,
                this);
            EventMgr.I.RegisterEvent<long, alteria.SceneMode>(TEventType.OnSceneDestroyed, OnExpeditionMapDestroyed, this);
        }

        public override void Exit(GsStatePluginExitReason reason) {
            EventMgr.I.UnregisterEvent(this);
            // Only manual or cleanup exits reactivate the master's scene, which
            // OnExpeditionMapCreated deactivated.
            if (reason == GsStatePluginExitReason.MANUAL || reason == GsStatePluginExitReason.CLEANUP) {
                if (Master is ISceneHolder sceneHolder) {
                    sceneHolder.ActivateScene();
                }
            }
            if (mEnterExpdMap) {
                G.Player?.GetMeta<ExpdMeta>().RequestCloseExpdMap();
            }
        }

        public override bool OnDisconnected(bool silent) {
            // A non-silent disconnect clears the flag, so the later Exit sends no close request.
            mEnterExpdMap &= silent;
            return !silent;
        }

        private void OnOpenExpdMapAck(ErrorCode errCode) {
            if (!UIHelper.CheckErrorCode(errCode, false)) {
                DestroySelf();
                return;
            }

            mEnterExpdMap = true;
        }

        private void OnExpeditionMapCreated(long sceneID, alteria.SceneMode sceneMode, alteria.Vec3 enterPos) {
            // Load events arrive for every scene mode; only expedition scenes are handled.
            if (sceneMode != alteria.SceneMode.Expd) {
                return;
            }

            if (Master is ISceneHolder sceneHolder)
            {
                sceneHolder.DeactivateScene();
            }

            SceneCameraManager.I?.SetDefaultCamera(GameCameraType.ExpdMap, false);

            UIHelper.BackToShowUIMain();

            WndMgr.Show<UIMain>(new UIMainData() {
                status = UIMainStatus.ExpdMap,
                sceneHandle = new Map.MapSceneHandle(sceneID)
            });
        }

        private void OnExpeditionMapDestroyed(long sceneID, alteria.SceneMode sceneMode) {
            if (sceneMode != alteria.SceneMode.Expd) {
                return;
            }

            mEnterExpdMap = false;
            UIHelper.BackToShowUIMain();
            DestroySelf();
        }
    }
}
