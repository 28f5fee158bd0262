/*
 * Game state for visiting another player's home. Prepare builds a shop-trade manager and a
 * home-data provider from Data.PlayerCacheInfo, then creates the local scene with the systems
 * listed in Build. Entering shows the visit UI; hiding it calls Back, which leaves for the world
 * map or home depending on the previous state. Around other state changes it records the open
 * window-layer UIs and reopens them one per frame. A disconnect destroys the scene, and only a
 * silent reconnect recreates it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using GameEvent;
using EasyBuildSystem.Features;
using Logic;
using Render.Scene;
using GARBEZO;
using UI;
using Utils;

namespace GameState {
    public class GSVisitOtherHome : GSBase, ILocalSceneHolder, ISceneBuilder, IDataHolder<GSVisitOtherHomeData>, IChangeGameStateListener {
        /// <summary>
        /// A per-state event manager, stored in SceneData and given to the trade manager so both
        /// use the same instance.
        /// </summary>
        private readonly EventMgr EventMgr = new();
        private readonly SceneData SceneData;
        private VisitHomeDataProvider mVisitHomeDataProvider;
        private VisitPlayerShopTradeMgr mShopTradeMgr;

        public GSVisitOtherHome() : base(103, typeof(UIMain)) {
            SceneData = new SceneData("Home");
            // The registrations are lambdas, so they return whatever the fields hold when
            // resolved. Both fields are only assigned in Prepare, so resolving earlier yields
            // null.
            SceneData.Services.Register<IHomeDataProvider>(() => mVisitHomeDataProvider);
            SceneData.Services.Register<IShopTradeMgr>(() => mShopTradeMgr);
            SceneData.Datas.SetData(EventMgr);
            SceneData.Datas.SetData("shopTradeFakeFlag", true);
            SceneData.Datas.SetData(GameCameraType.Normal);
        }

        #region implement IDataHolder

        /// <summary>
        /// Data must be set before Prepare, which reads Data.PlayerCacheInfo.
        /// </summary>
        bool IDataHolder.IsInputDataRequired => true;
        public GSVisitOtherHomeData Data { get; set; }

        #endregion

        public override async UniTask<bool> Prepare(CancellationToken token) {
            // Both services are assigned before CreateSceneAsync, because the lambdas registered
            // in the constructor read these fields.
            mShopTradeMgr = new VisitPlayerShopTradeMgr(Data.PlayerCacheInfo, EventMgr);
            SceneData.Datas.SetData(Data.PlayerCacheInfo);
            mShopTradeMgr.Init();
            mVisitHomeDataProvider = new VisitHomeDataProvider(Data.PlayerCacheInfo);
            return await ILocalSceneHolder.CreateSceneAsync(this, true, false, token);
        }

        protected override void EnterImpl(IGState fromState) {
            // Kept so Back can choose where to return; null when there was no previous state.
            mLastGameStateID = fromState?.ID;
            ShowUI();
            Singleton<SdkManager>.Instance.TraceApplicationLog("GSVisitOtherHome_Enter");
            GameAudio.PlayBgm(100003);
        }

        protected override void ExitImpl(IGState toState) {
            mShopTradeMgr.Clear();
            WndMgr.HideAll();
            ILocalSceneHolder.DestroyScene(this);
        }

        /// <summary>
        /// Drops the saved UI history and all windows as well as the scene, so nothing stale is
        /// reopened after a reconnect.
        /// </summary>
        protected override void OnDisconnectedImpl(bool silent) {
            mUIHistories?.Clear();
            WndMgr.Clear(false);
            ILocalSceneHolder.DestroyScene(this, true);
        }

        protected override async UniTask<bool> OnReconnectedImplAsync(bool silent, CancellationToken token) {
            // A non-silent reconnect returns false without rebuilding the scene.
            if (!silent) {
                return false;
            }

            var isCreated = await ILocalSceneHolder.CreateSceneAsync(this, false, true, token);
            // The UI is shown again only when the scene was actually recreated.
            if (isCreated) {
                ShowUI();
            }

            return isCreated;
        }

        #region implement ILocalSceneHolder

        long ILocalSceneHolder.SceneID { get; set; }
        SceneData ILocalSceneHolder.SceneData => SceneData;

        #endregion

        #region implement ISceneBuilder

        void ISceneBuilder.Build(Scene scene) {
            scene.AddSystem<LocalUnitySceneSystem>();
            scene.AddSystem<Render.Scene.EventSystem>();
            scene.AddSystem<UnitSystem>();
            scene.AddSystem<ActiveUnitSystem>();
            scene.AddSystem<CameraSystem>();
            scene.AddSystem<HomeMapSystem>();
            scene.AddSystem<CollisionSystem>();
            scene.AddSystem<InteractSystem>();
            scene.AddSystem<RoomSystem>();
            scene.AddSystem<FurnitureSystem>();
            scene.AddSystem<VisitFurnitureSystem>();
            scene.AddSystem<ShopTradeSystem>();
        }

        #endregion

        #region implement IChangeGameStateListener

        /// <summary>
        /// Snapshots the shown window-layer UIs before leaving so OnEnterAfter can reopen them. UIs
        /// that hold no data are saved with null data. Data holders are saved only when they
        /// implement IReshowWithCopyData and TryGetReshowData succeeds; all other data holders are
        /// dropped.
        /// </summary>
        void IChangeGameStateListener.OnExitBefore(IGState state) {
            if (mUIHistories != null) {
                mUIHistories.Clear();
            }
            else {
                mUIHistories = new List<UIHistory>();
            }

            var uis = WndMgr.GetLayerUIs(UILayer.Window);
            for (var i = 0; i < uis.Count; i++) {
                // The window at index 0 is never recorded.
                if (i == 0) continue;
                var uiBase = uis[i];
                if (!uiBase.IsIndependentShown()) continue;
                if (uiBase is not IDataHolder) {
                    var h = new UIHistory() {
                        uiType = uiBase.GetType(),
                        uiData = null
                    };
                    mUIHistories.Add(h);
                }
                else if (uiBase is IReshowWithCopyData c) {
                    if (c.TryGetReshowData(out var uiData)) {
                        var h = new UIHistory() {
                            uiType = uiBase.GetType(),
                            uiData = uiData
                        };
                        mUIHistories.Add(h);
                    }
                }
            }
        }

        /// <summary>
        /// Reopens one saved UI per frame. If the token is cancelled, SuppressCancellationThrow
        /// returns true and the loop stops. The list is cleared either way, so each snapshot is
        /// replayed at most once.
        /// </summary>
        async UniTaskVoid IChangeGameStateListener.OnEnterAfter(IGState state, CancellationToken cancellationToken) {
            if (mUIHistories == null || mUIHistories.Count <= 0) {
                return;
            }

            foreach (var h in mUIHistories) {
                WndMgr.Show(h.uiType, h.uiData, false);
                if (await UniTask.NextFrame(cancellationToken, false).SuppressCancellationThrow()) {
                    break;
                }
            }

            mUIHistories.Clear();
        }

        #endregion

        void ShowUI() {
            BuildManager.SetSelectable(false);
            WndMgr.Show<UIHUDMapWidgets>(null);
            var uiPlayerVisit = WndMgr.Show<UIPlayerVisit>(new UIPlayerVisitData() { visitOtherHomeData = Data });
            // Hiding the visit window is what leaves this state.
            uiPlayerVisit.OnHiddenCallback += Back;
        }

        private void Back() {
            // A previous state ID of 1001 returns to the world map at the player's current scene,
            // passing Data.VisitUnitID. Any other ID, or none, goes home.
            if (mLastGameStateID == 1001) {
                var sceneID = G.Player.GetMeta<SceneMeta>().GetSceneID();
                GameApp.I.GetModule<GameStateModule>().EnterWorldMap(sceneID, null, Data.VisitUnitID);
            }
            else {
                GameApp.I.GetModule<GameStateModule>().EnterHome();
            }
        }

        private int? mLastGameStateID;

        private struct UIHistory {
            public Type uiType;
            public UIData uiData;
        }

        private List<UIHistory> mUIHistories;
    }
}
