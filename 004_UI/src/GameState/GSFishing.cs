/*
 * Game state for the fishing mode, which owns a local scene and a FishingMgr. Construction sets up
 * scene data with a culling mask and gives FishingMgr the Back method as its exit action. Prepare
 * builds the scene, Enter remembers the previous state so Back can return to it, and Exit or
 * disconnect tears down the fishing logic and the scene.
 */
using Cysharp.Threading.Tasks;
using GameCommon.Cfg;
using Logic;
using Render.Scene;
using System.Threading;
using GARBEZO;
using UI;
using UnityEngine;
using Utils;
using Utils.Camera;

namespace GameState
{
    /// <summary>
    /// 钓鱼玩法的状态
    /// </summary>
    public class GSFishing : GSBase, ILocalSceneHolder, ISceneBuilder, IDataHolder<UIIdleMainActivityData>
    {
        private readonly FishingMgr FishingMgr;
        private readonly SceneData SceneData;
        /// <summary>
        /// ID of the state entered from, or null; Back uses it to pick the return target.
        /// </summary>
        private int? mLastGameStateID;

        public GSFishing() : base(GSID.GS_FISHING, typeof(UIIdleMain))
        {
            SceneData = new SceneData("Fish");
            // The scene camera renders only the Default and Water layers.
            var mask = Global.UnityLayers.GetMask(
                Global.UnityLayers.Default,
                Global.UnityLayers.Water
            );
            SceneData.Datas.SetData("cullingMask", mask);
            FishingMgr = new FishingMgr() { BackAction = Back };
        }


        /// <summary>
        /// Input data is optional here, so the state can be entered without activity data.
        /// </summary>
        bool IDataHolder.IsInputDataRequired => false;
        public UIIdleMainActivityData Data { get; set; }

        public override async UniTask<bool> Prepare(CancellationToken token)
        {
            // Preparation succeeds or fails with the local scene creation; the token lets a
            // cancelled transition stop it.
            return await ILocalSceneHolder.CreateSceneAsync(this, true, false, token);
        }

        protected override void EnterImpl(IGState fromState)
        {
            if (PanelTabRecord.TabIndex.ShowGM)
            {
                WndMgr.Show<UIGMButton>();
            }

            Singleton<SdkManager>.Instance.TraceApplicationLog("GSFishing_Enter");
            mLastGameStateID = fromState?.ID;

            GameAudio.PlayBgm(100003);

            FishingMgr.Enter(Data);
        }

        public void SetWeather(bool day)
        {
            if (day)
            {
                FishingMgr.SetToDayEnvironment();
            }
            else
            {
                FishingMgr.SetToNightEnvironment();
            }
        }

        /// <summary>
        /// A disconnect clears every window and destroys the scene with the flag set to true,
        /// unlike a normal exit.
        /// </summary>
        protected override void OnDisconnectedImpl(bool silent)
        {
            WndMgr.Clear();
            FishingMgr.Exit();
            ILocalSceneHolder.DestroyScene(this, true);
        }

        /// <summary>
        /// After a silent reconnect the player is sent back to the previous state; the result is
        /// false in every case.
        /// </summary>
        protected override UniTask<bool> OnReconnectedImplAsync(bool silent, CancellationToken token)
        {
            if (silent)
            {
                Back(Data?.OpenFromActivityID ?? 0);
            }

            return UniTask.FromResult(false);
        }

        protected override void ExitImpl(IGState toState)
        {
            WndMgr.HideAll();
            FishingMgr.Exit();
            ILocalSceneHolder.DestroyScene(this, false);
        }


        long ILocalSceneHolder.SceneID { get; set; }
        SceneData ILocalSceneHolder.SceneData => SceneData;

        void ISceneBuilder.Build(Scene scene)
        {
            // 这个场景需要使用Unity本地UI
            scene.AddSystem<LocalUnitySceneSystem>();
        }

        /// <summary>
        /// Leaving goes to home for a null or 102 previous state, to the world map at the player's
        /// scene for 1001, and nowhere for any other ID.
        /// </summary>
        private void Back(long activityID)
        {
            switch (mLastGameStateID)
            {
                case null:
                case 102:
                    Logic.GameApp.I.GetModule<GameStateModule>().
                        EnterHome(new UIMainData { activityID = activityID });
                    break;
                case 1001:
                    {
                        var sceneID = G.Player.GetMeta<SceneMeta>().GetSceneID();
                        Logic.GameApp.I.GetModule<GameStateModule>()
                            .EnterWorldMap(sceneID, null, 0, activityID, true, 0);
                        break;
                    }
                default:
                    break;
            }
        }
    }
}
