/*
 * Runs a world-map scene hosted by a map server as a game state, keyed by the scene ID in
 * GSMapServerData. Prepare either requests entry and waits for the acknowledgement event, or
 * assumes entry is allowed when SendRequest is false. It then polls every frame for the map scene
 * and reports load progress, optionally waiting until the scene's map service ID matches. Enter
 * shows the main UI in world-map status with a handle to that scene. Exit leaves the map and drops
 * the scene entity only when the next state is not another GSMapServer. Connection-loss handlers
 * and ActivateScene/DeactivateScene, which toggle the world camera and the scene's objects,
 * complete it.
 */
#pragma warning disable

namespace GameState
{
    using GameCommon;
    using Map;
    using System;
    using System.Threading;
    using UI;
    using UnityEngine;
    using Utils;
    using Logic;
    using Cysharp.Threading.Tasks;
    using GameEvent;
    using GARBEZO;

    /// 地图服数据
    public class GSMapServerData
    {
        public Vector3? Pos { get; }
        public long UnitID { get; }
        public long SceneID { get; }
        public long ActivityID { get; }
        /// 是否发送请求，设置 false 时以依赖方式进行数据获取
        public bool SendRequest { get; }
        public long MapServiceID { get; }

        /// <summary>
        /// All values are set once here and exposed read-only. A null pos is passed on unchanged to
        /// RequestEnterWorldMap.
        /// </summary>
        public GSMapServerData(long sceneID, Vector3? pos, long unitID, long activityID, bool sendRequest, long mapServiceID)
        {
            SceneID = sceneID;
            Pos = pos;
            UnitID = unitID;
            ActivityID = activityID;
            SendRequest = sendRequest;
            MapServiceID = mapServiceID;
        }
    }

    /// <summary>
    /// 地图服
    /// 该状态对应进入世界地图时所在的场景状态，场景的区分就需要依赖场景ID了
    /// </summary>
    public class GSMapServer : GSBase, IDataHolder<GSMapServerData>, ISceneHolder
    {
        /// 是否允许进入世界地图（null: 尚未获取到目标信息）
        private bool? mCanEnterWorldMap;

        /// <summary>
        /// The state ID 1001 is the value GSTown.Back matches to send the player back to the world
        /// map.
        /// </summary>
        public GSMapServer() : base(1001, typeof(UIMain))
        {
        }

        #region IGState implementation

        /// <summary>
        /// Input data is required here; when Data is still null, SceneID reads -1.
        /// </summary>
        bool IDataHolder.IsInputDataRequired => true;
        public GSMapServerData Data { get; set; }

        /// <summary>
        /// 场景 ID
        /// </summary>
        public long SceneID => Data?.SceneID ?? -1;

        /// <summary> 开始预加载，返回值表示是否成功 </summary>
        public override async UniTask<bool> Prepare(CancellationToken token)
        {
            // On the request path the flag is reset to null, so the loop keeps waiting until the
            // acknowledgement arrives. The acknowledgement handler is registered before the
            // request is sent.
            if (Data?.SendRequest ?? false)
            {
                mCanEnterWorldMap = null;
                EventMgr.I.RegisterEvent<ErrorCode>(TEventType.EnterWorldMapAck, OnEnterWorldMapAck, this);
                G.Player.GetMeta<SceneMeta>().RequestEnterWorldMap(Data.Pos, Data.UnitID);
            }
            else
            {
                mCanEnterWorldMap = true;
            }

            // This handler is registered on both paths and is removed, along with the
            // acknowledgement handler, by UnregisterEvent(this) in ExitImpl.
            EventMgr.I.RegisterEvent(TEventType.LoseMapServer, OnLoseMapServer, this);

            // 初始化加载进度
            PrepareProgress = 0f;

            // 等待会话返回
            while (true)
            {
                // 等待一帧
                await UniTask.DelayFrame(1, cancellationToken: token);

                // 检查返回值
                if (mCanEnterWorldMap is false)
                {
                    // This is the loop's only failure exit; otherwise it ends by reaching full
                    // load or by DelayFrame throwing on cancellation. A null flag does not block
                    // the scene check below.
                    D.I?.Debug("GSMapServer.Prepare: enter world map failed");
                    return false;
                }

                // 检查地图场景
                var scene = GameApp.I.GetModule<MapSceneModule>().GetScene(SceneID);
                if (scene != null)
                {
                    // 检查 map service id
                    var mapServiceID = Data?.MapServiceID ?? 0;
                    // A MapServiceID of 0 skips the check. With 7 requested and the scene on 5,
                    // the loop continues without updating progress until the scene reports 7.
                    if (mapServiceID != 0 && scene.MapServiceID != mapServiceID)
                    {
                        D.I?.DebugFormat(">>> wait for map service {0} to be ready, current {1}", mapServiceID,
                            scene.MapServiceID);
                        continue;
                    }

                    // 更新进度: 进度 10% 开始, 到 95% 结束
                    PrepareProgress = 0.1f + scene.LoadProgress * 0.85f;
                    if (scene.LoadProgress >= 1f)
                    {
                        break;
                    }
                }
            }

            // 加载完成后续工作
            await UniTask.Delay(100, cancellationToken: token);

            PrepareProgress = 1f; // 加载完成
            return true;
        }

        protected override void EnterImpl(IGState fromState)
        {
            // The UI gets a MapSceneHandle built from SceneID, so it addresses the same scene
            // Prepare waited for.
            var activityID = Data?.ActivityID ?? 0;
            WndMgr.Show<UIMain>(new UIMainData()
            {
                status = UIMainStatus.WordMap,
                activityID = activityID,
                sceneHandle = new MapSceneHandle(SceneID),
            });
            WndMgr.Show<UIHUDMapWidgets>();

            Singleton<SdkManager>.Instance.TraceApplicationLog("GSMap_Enter");
        }

        protected override void ExitImpl(IGState toState)
        {
            // Moving to another GSMapServer keeps the player on the map and keeps the scene
            // entity. Any other target state leaves the map and deletes the entity if it still
            // exists.
            WndMgr.HideAll();

            // 离开世界地图
            if (toState is not GSMapServer)
            {
                // 退出世界地图
                var player = G.Player;
                player?.GetMeta<SceneMeta>().ReqLeaveCurrentMap();

                // 清除实体引用
                var entityMgr = GameApp.I.GetModule<EntityManager>();
                if (entityMgr.HasEntity(SceneID))
                {
                    entityMgr.DelEntity(SceneID);
                }
            }

            // Events are unregistered on every exit, whatever the target state.
            EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// A silent disconnect keeps the scene entity so a reconnect can reuse it. A non-silent one
        /// clears windows and deletes the entity keyed by SceneID.
        /// </summary>
        protected override void OnDisconnectedImpl(bool silent)
        {
            // 非静默：退出到登录界面，清理所有状态
            if (!silent)
            {
                WndMgr.Clear();

                // 销毁场景实体
                GameApp.I.GetModule<EntityManager>().DelEntity(SceneID);
            }
            // 静默：保持场景并等待重连
        }

        /// <summary>
        /// The result equals silent, so a non-silent reconnect reports false. A silent one
        /// re-requests world-map entry with no position and unit 0 and does not wait for an
        /// acknowledgement.
        /// </summary>
        protected override UniTask<bool> OnReconnectedImplAsync(bool silent, CancellationToken token)
        {
            // 静默重连：重新进入世界地图
            if (silent)
            {
                D.I?.Debug("GSMapServer.OnReconnected: silent reconnected, reenter world map");
                G.Player?.GetMeta<SceneMeta>().RequestEnterWorldMap(null, 0);
            }

            return UniTask.FromResult(silent);
        }

        private void OnEnterWorldMapAck(ErrorCode errCode)
        {
            // The result is read by the Prepare loop: a success (0) lets it wait for the scene, a
            // failure ends it with false.
            mCanEnterWorldMap = errCode == 0;
        }

        /// <summary>
        /// Losing the map server moves the game to the home state through GameStateModule.
        /// </summary>
        private void OnLoseMapServer()
        {
            // 退出地图服状态，进入主界面状态
            GameApp.I.GetModule<GameStateModule>().EnterHome();
        }

        #endregion

        #region ISceneHolder implementation

        /// <summary>
        /// 激活场景
        /// </summary>
        void ISceneHolder.ActivateScene()
        {
            // The handle is rebuilt from SceneID on each call; if no scene is found, activation
            // does nothing.
            var handle = new MapSceneHandle(SceneID);
            var scene = handle.Scene;

            if (scene != null)
            {
                // 进入 WorldCamera
                scene.GetSystem<Map.WorldCameraSystem>().Enter();

                // 显示地图上所有游戏对象
                USceneObjectRegistry.SetAllGameObjectsActive(scene.SceneConfig.SceneName, true);

                // 打开 MapUI
                WndMgr.Show<UIMain>(new UIMainData
                {
                    status = UIMainStatus.WordMap,
                    activityID = Data?.ActivityID ?? 0,
                    sceneHandle = handle
                });
            }
        }

        /// <summary>
        /// 停用场景
        /// </summary>
        void ISceneHolder.DeactivateScene()
        {
            // This mirrors ActivateScene but leaves the UI as it is; with no scene found it does
            // nothing.
            var handle = new MapSceneHandle(SceneID);
            var scene = handle.Scene;

            if (scene != null)
            {
                // 退出 WorldCamera
                scene.GetSystem<Map.WorldCameraSystem>().Exit();

                // 隐藏地图上所有游戏对象
                USceneObjectRegistry.SetAllGameObjectsActive(scene.SceneConfig.SceneName, false);
            }
        }

        #endregion
    }
}
