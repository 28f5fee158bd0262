/*
 * Runs the player's home as a game state that owns a local SceneData named "Home". The scene's
 * service registry resolves the furniture and trade metas from the current player, and its camera
 * type is Normal. Prepare creates the local scene, then waits frame by frame for
 * SceneCameraManager to exist and report prepared, and logs how long both steps took. Enter shows
 * the main UI in shop status. Exit and disconnect tear the scene down through the
 * ILocalSceneHolder helpers, and reconnect rebuilds it. Build lists the scene's systems, and
 * ActivateScene/DeactivateScene delegate to the shared local-scene helpers.
 */
#pragma warning disable

namespace GameState
{
    using alteria;
    using Render.Scene;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using UI;
    using GameCommon;
    using GameCommon.Pool;
    using Utils;
    using Logic;
    using Cysharp.Threading.Tasks;
    using GameEvent;
    using GARBEZO;

    /// <summary>
    /// 主界面 - 家园游戏状态
    /// </summary>
    public class GSHome : GSBase, ILocalSceneHolder, ISceneHolder, ISceneBuilder, IDataHolder<UIMainData>
    {
        // 本地场景数据
        readonly SceneData SceneData;

        /// <summary>
        /// The state ID 102 is also the value GSTown.Back matches to return here. The two services
        /// are registered as lambdas that read G.Player when they run, so they produce null
        /// whenever no player is present.
        /// </summary>
        public GSHome() : base(102, typeof(UIMain))
        {
            // 创建局部 SceneData
            SceneData = new SceneData("Home");

            // 注册 IHomeDataProvider 服务
            SceneData.Services.Register<IHomeDataProvider>(() => G.Player?.GetMeta<FurnitureMeta>());

            // 注册 IShopTradeMgr 服务
            SceneData.Services.Register<IShopTradeMgr>(() => G.Player?.GetMeta<TradeMeta>());

            // 设置相机类型为 Normal
            SceneData.Datas.SetData(GameCameraType.Normal);
        }

        /// <summary>
        /// Input data is optional, so Data can be null; ShowUI then falls back to activityID 0.
        /// </summary>
        bool IDataHolder.IsInputDataRequired => false;
        public UIMainData Data { get; set; }

        /// <summary>
        /// 异步多阶段初始化
        /// </summary>
        public override async UniTask<bool> Prepare(CancellationToken token)
        {
            // The stopwatch covers the whole Prepare, including the camera wait, while createTime
            // is a snapshot taken right after scene creation.
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            // 场景创建并加载
            var createResult = await ILocalSceneHolder.CreateSceneAsync(this, true, false, token);
            // The final result is kept apart from createResult so the log can report both the
            // scene-creation outcome and the outcome after the camera wait.
            var result = createResult;
            var createTime = stopwatch.ElapsedMilliseconds;

            if (result)
            {
                // 等待场景相机准备完成
                var time = 5f;
                // time counts down by each frame's deltaTime. Every 5 seconds of waiting it logs a
                // timeout trace and resets, so the wait never gives up on its own: after about 10
                // seconds two traces have been sent and the loop is still running.
                while (SceneCameraManager.I == null || !SceneCameraManager.I.IsPrepared)
                {
                    if (time <= 0f)
                    {
                        time = 5f;
                        var tmpContext = new Dictionary<string, string>()
                        {
                            ["scene_camera_mgr"] = SceneCameraManager.I == null ? "null" : "not null",
                        };
                        Singleton<SdkManager>.Instance.TraceApplicationLog("GSHome_Prepare_SceneCamera_Timeout", tmpContext);
                    }

                    // SuppressCancellationThrow yields true on cancellation, so a cancelled token
                    // ends the wait with result false instead of throwing.
                    if (await UniTask.NextFrame(token).SuppressCancellationThrow())
                    {
                        result = false;
                        break;
                    }

                    time -= UnityEngine.Time.deltaTime;
                }
            }

            // The stopwatch is stopped only after the camera wait, so duration minus
            // create_scene_time is the time spent waiting for the camera.
            stopwatch.Stop();

            // 使用 DictionaryPool 管理上下文数据
            using var contextScope = DictionaryPool<string, string>.Get(out var context);

            context.Add("create_scene_result", createResult.ToString());
            context.Add("create_scene_time", createTime.ToString());
            context.Add("result", result.ToString());
            context.Add("duration", stopwatch.ElapsedMilliseconds.ToString());

            Singleton<SdkManager>.Instance.TraceApplicationLog("GSHome_Prepare_Finished", context);

            return result;
        }

        /// <summary>
        /// The UI is shown before the enter trace and the music, so UIMain opens first.
        /// </summary>
        protected override void EnterImpl(IGState fromState)
        {
            // 显示 UI
            ShowUI();

            Singleton<SdkManager>.Instance.TraceApplicationLog("GSHome_Enter");
            GameAudio.PlayBgm(100003);
            // The FPS alarm is switched on only when the locked frame rate is above 30, and off
            // otherwise.
            GARBEZO.Optimization.FPSAlarm.Enable = GameQuality.LockFps > 30;
        }

        protected override void ExitImpl(IGState toState)
        {
            // Events registered under this state are removed before the windows are hidden and the
            // local scene is destroyed.
            EventMgr.I.UnregisterEvent(this);
            WndMgr.HideAll();

            // 销毁本地场景
            ILocalSceneHolder.DestroyScene(this);
        }

        /// <summary>
        /// Windows are cleared only on a non-silent disconnect, but the local scene is destroyed in
        /// both cases.
        /// </summary>
        protected override void OnDisconnectedImpl(bool silent)
        {
            if (!silent)
            {
                WndMgr.Clear();
            }

            // 销毁本地场景
            ILocalSceneHolder.DestroyScene(this, true);
        }

        /// <summary>
        /// Unlike Prepare, this passes different flags to CreateSceneAsync and does not wait for
        /// the scene camera. The UI is reshown only after a successful, non-silent reconnect.
        /// </summary>
        protected override async UniTask<bool> OnReconnectedImplAsync(bool silent, CancellationToken token)
        {
            // 重新创建场景（静默恢复）
            var result = await ILocalSceneHolder.CreateSceneAsync(this, false, true, token);

            if (result && !silent)
            {
                ShowUI();
            }

            return result;
        }

        #region ILocalSceneHolder 实现

        /// <summary>
        /// This is the storage the ILocalSceneHolder helpers use for the created scene's ID.
        /// </summary>
        long ILocalSceneHolder.SceneID { get; set; }
        SceneData ILocalSceneHolder.SceneData => SceneData;

        #endregion

        #region ISceneBuilder 实现

        /// <summary>
        /// 构建场景系统
        /// </summary>
        void ISceneBuilder.Build(Scene scene)
        {
            // 添加 LocalUnityScene
            scene.AddSystem<LocalUnitySceneSystem>();
            scene.AddSystem<EventSystem>();
            scene.AddSystem<UnitSystem>();
            scene.AddSystem<ActiveUnitSystem>();
            scene.AddSystem<CameraSystem>();

            // home 专属系统
            scene.AddSystem<HomeMapSystem>();
            scene.AddSystem<CollisionSystem>();
            scene.AddSystem<InteractSystem>();
            scene.AddSystem<RoomSystem>();
            scene.AddSystem<CounterSystem>();
            scene.AddSystem<FurnitureSystem>();
            scene.AddSystem<StallSystem>();
            scene.AddSystem<VisitFurnitureSystem>();
            scene.AddSystem<ShopTradeSystem>();
            scene.AddSystem<NPCSystem>();
            scene.AddSystem<ActivityBuildingSystem>();
            scene.AddSystem<PirateInvasionSystem>();
            scene.AddSystem<HeroTalentTrailSystem>();
        }

        #endregion

        #region ISceneHolder 实现

        /// <summary>
        /// 激活场景（设置引用，打开场景）
        /// </summary>
        void ISceneHolder.ActivateScene()
        {
            // The main UI is switched to shop status only when the common activation reports
            // success.
            if (ILocalSceneHolder.ActivateSceneCommon(this))
            {
                EventMgr.I.FireEvent(TEventType.OnChangeMainStatus, UIMainStatus.Shop);
            }
        }

        /// <summary>
        /// 停用场景（清除引用，关闭场景）
        /// </summary>
        void ISceneHolder.DeactivateScene()
        {
            ILocalSceneHolder.DeactivateSceneCommon(this);
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 显示 UI
        /// </summary>
        private void ShowUI()
        {
            // The activity ID comes from the optional input data, or 0 when there is none.
            WndMgr.Show<UIMain>(new UIMainData() { status = UIMainStatus.Shop, activityID = Data?.activityID ?? 0 });
            WndMgr.Show<UIHUDMapWidgets>();
        }

        #endregion
    }
}
