/*
 * Runs the town as a game state that owns a local SceneData named "City" with the City camera type
 * and a small set of scene systems. Its UITownMain back action returns to whichever state the town
 * was entered from. Prepare only creates the local scene. Enter may raise the building-upgrade red
 * point, records the previous state's ID and shows the UI. Exit and disconnect destroy the scene,
 * and reconnect rebuilds it and shows the UI again. GSVisitOtherHomeData is a separate immutable
 * holder for a visited player's cache info and unit ID.
 */
#pragma warning disable

namespace GameState
{
    using alteria;
    using Logic;
    using Render.Scene;
    using System;
    using System.Threading;
    using UI;
    using Utils;
    using Cysharp.Threading.Tasks;
    using GameEvent;
    using Red;
    using GARBEZO;

    /// 城镇界面状态，显示场景和仅一个 TownUI
    public class GSTown : GSBase, ILocalSceneHolder, ISceneHolder, ISceneBuilder
    {
        readonly SceneData SceneData;
        /// <summary>
        /// This holds the ID of the state entered from, or null when there was none; Back reads it
        /// to choose where to go.
        /// </summary>
        private int? mLastGameStateID;

        /// <summary>
        /// The state ID 105 identifies this town state to the base class.
        /// </summary>
        public GSTown() : base(105, typeof(UITownMain))
        {
            // 创建 SceneData
            SceneData = new SceneData("City");

            // 设置相机类型为 City
            SceneData.Datas.SetData(GameCameraType.City);
        }

        #region IGState implementation

        public override async UniTask<bool> Prepare(CancellationToken token)
        {
            return await ILocalSceneHolder.CreateSceneAsync(this, true, false, token);
        }

        protected override void EnterImpl(IGState fromState)
        {
            // When RedPointBuildingGoldUpgradable reports true, the flag is set and a Building
            // red-point refresh is fired before the UI opens.
            if (RedPointEventConfig.RedPointBuildingGoldUpgradable())
            {
                FlagUtils.SetFlag("BTN_BUILDING_UPGRADE");
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
            }

            // This is recorded on every enter, so Back always follows the most recent entry.
            mLastGameStateID = fromState?.ID;

            GameAudio.PlayBgm(100005);

            ShowUI();

            Singleton<SdkManager>.Instance.TraceApplicationLog("GSTown_Enter");
        }

        protected override void ExitImpl(IGState toState)
        {
            WndMgr.HideAll();

            // 卸载场景
            ILocalSceneHolder.DestroyScene(this);
        }

        /// <summary>
        /// Windows are cleared whether or not the disconnect is silent, and the scene is then
        /// destroyed.
        /// </summary>
        protected override void OnDisconnectedImpl(bool silent)
        {
            WndMgr.Clear();

            // 销毁本地场景
            ILocalSceneHolder.DestroyScene(this, true);
        }

        protected override async UniTask<bool> OnReconnectedImplAsync(bool silent, CancellationToken token)
        {
            // 重新创建场景（静默恢复）
            var result = await ILocalSceneHolder.CreateSceneAsync(this, false, true, token);

            // After any successful rebuild the UI is shown again, silent or not.
            if (result)
            {
                ShowUI();
            }

            return result;
        }

        #endregion

        #region ILocalSceneHolder implementation

        long ILocalSceneHolder.SceneID { get; set; }
        SceneData ILocalSceneHolder.SceneData => SceneData;

        #endregion

        #region ISceneBuilder implementation

        /// <summary>
        /// 构建场景系统
        /// </summary>
        void ISceneBuilder.Build(Scene scene)
        {
            // 添加 LocalUnityScene
            scene.AddSystem<LocalUnitySceneSystem>();
            scene.AddSystem<EventSystem>();
            scene.AddSystem<UnitSystem>();
            scene.AddSystem<CameraSystem>();

            // city 专属系统
            scene.AddSystem<TownBuildingSystem>();
        }

        #endregion

        #region ISceneHolder 实现

        /// <summary>
        /// 激活场景（设置引用，打开场景）
        /// </summary>
        void ISceneHolder.ActivateScene()
        {
            // The town UI, with its back handler, is reopened only when the common activation
            // succeeds.
            if (ILocalSceneHolder.ActivateSceneCommon(this))
            {
                WndMgr.Show<UITownMain>(new UITownMainData()
                {
                    onBack = Back,
                });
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

        #region private methods

        /// <summary>
        /// 显示 UI
        /// </summary>
        private void ShowUI()
        {
            WndMgr.Show<UITownMain>(new UITownMainData() { onBack = Back });
            WndMgr.Show<UIHUDMapWidgets>();
            // The GM button is shown only when the ShowGM tab flag is set.
            if (PanelTabRecord.TabIndex.ShowGM)
                WndMgr.Show<UIGMButton>();
        }

        private void Back()
        {
            // A null or 102 ID returns home. An ID of 1001 re-enters the world map with the
            // player's current scene ID, a null position and zeros. Any other ID, such as 105,
            // makes Back do nothing.
            switch (mLastGameStateID)
            {
                case null:
                case 102:
                    GameApp.I.GetModule<GameStateModule>().EnterHome();
                    break;

                case 1001:
                    var sceneID = G.Player.GetMeta<SceneMeta>().GetSceneID();
                    GameApp.I.GetModule<GameStateModule>().EnterWorldMap(sceneID, null, 0, 0);
                    break;
            }
        }

        #endregion
    }

    /// <summary>
    /// 访问他人家园数据
    /// </summary>
    public class GSVisitOtherHomeData
    {
        /// <summary> 被访问者的 PlayerCacheInfo </summary>
        public PlayerCacheInfoNew PlayerCacheInfo { get; }
        /// <summary> 被访问者的 UnitID </summary>
        public long VisitUnitID { get; }

        /// <summary>
        /// Both values are stored once and exposed read-only.
        /// </summary>
        public GSVisitOtherHomeData(PlayerCacheInfoNew playerCacheInfo, long visitUnitID)
        {
            PlayerCacheInfo = playerCacheInfo;
            VisitUnitID = visitUnitID;
        }
    }
}
