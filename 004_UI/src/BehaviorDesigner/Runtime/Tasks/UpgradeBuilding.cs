/*
 * Behavior tree action that guides the player through the UI to unlock or upgrade a building.
 * OnStart sets the status to Running and launches PerformAsync without awaiting it. OnUpdate
 * reports mTaskStatus, and PerformAsync overwrites it with Success or Failure when its guide ends
 * or a step fails. While the town function is locked, the flow points at the town button on
 * UIMain. Otherwise it opens the town and guides either to the upgrade button in UIBuildingPopup
 * (unlocked building) or to an unlock button in UIBuildingUnlock (unlockable building).
 */
using System.Threading;
using UI;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("升级建筑")]
    [TaskCategory("Custom/Action")]
    public class UpgradeBuilding : Action
    {
        /// <summary>
        /// Each path is passed as a guide targetPath together with the window named in ownerName,
        /// so it has to match that window's hierarchy.
        /// </summary>
        [SerializeField] [Tooltip("城镇按钮路径")] private string townBtnPath = "content/TownHall";

        [SerializeField] [Tooltip("建筑ID")] private SharedInt buildingID;

        [SerializeField] [Tooltip("金币升级按钮路径")]
        private string goldUpgradeBtnPath = "Root/Dynamic/Animation/Pages/pageinfo/ContentNotMax/BtnsRoot/BtnUpgrade";

        [SerializeField] [Tooltip("免费解锁按钮路径")] private string freeUnlockBtnPath = "Root/blow_btn/BtnFree";

        [SerializeField] [Tooltip("金币解锁按钮路径")]
        private string goldUnlockBtnPath = "Root/blow_btn/BtnsRes/UIBtnGoldUnlock";

        /// <summary>
        /// PerformAsync writes this field and OnUpdate reads it on every tick; it stays Running
        /// until the async flow reaches a return.
        /// </summary>
        private TaskStatus mTaskStatus;

        public override void OnStart()
        {
            mTaskStatus = TaskStatus.Running;
            // Forget starts the flow without awaiting it, so OnStart returns at once and OnUpdate
            // polls the result on later ticks.
            PerformAsync( G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        public override TaskStatus OnUpdate()
        {
            return mTaskStatus;
        }

        private async UniTask PerformAsync(CancellationToken cancellationToken)
        {
            var unlocked = G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingID.Value);
            var unlockable = G.Player.GetMeta<BuildingMeta>().IsBuildingUnlockable(buildingID.Value);
            // A building that is neither unlocked nor unlockable has nothing to guide toward, so
            // the task fails at once.
            if (!unlocked && !unlockable)
            {
                mTaskStatus = TaskStatus.Failure;
                return;
            }
            
            if (!G.Player.GetMeta<FunctionUnlockMeta>().IsUnlock(GameCommon.Const.FunctionType.Town))
            {
                var stateModule = GameApp.I.GetModule<GameStateModule>();
                // The trip home is attempted only when the game state is neither already in, nor
                // about to enter, UI or NewGuide; a failed trip fails the task. The inner if is
                // nested under this unbraced if.
                if (!stateModule.IsAlreadyOrWillEnterState((int)GameCommon.Const.GameState.UI)
                    && !stateModule.IsAlreadyOrWillEnterState((int)GameCommon.Const.GameState.NewGuide))
                    if (!await UIHelper.GoToHomeAsync(cancellationToken))
                    {
                        mTaskStatus = TaskStatus.Failure;
                        return;
                    }

                var customGuideAction = new Guide.CustomGuideActionCfg();
                var target = new Guide.CustomerGuideTargetCfg
                {
                    ownerName = nameof(UIMain), targetPath = townBtnPath, arrowDir = GuideArrowDir.Bottom,
                };
                // The guide result alone sets the status, and the method returns without opening
                // the town, because the town function is still locked.
                var ret = await UIHelper.GuideAsync(customGuideAction,target, cancellationToken);
                mTaskStatus = ret ? TaskStatus.Success : TaskStatus.Failure;
                return;
            }

            if (!await UIHelper.GoToTownAsync(cancellationToken))
            {
                mTaskStatus = TaskStatus.Failure;
                return;
            }
            // The unlocked value was read before the awaits above, so it reflects the building
            // state when the flow began.
            if (unlocked)
            {
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData { BuildingID = buildingID.Value,  CanSwitchUpgrade = true});
                var customGuideAction = new Guide.CustomGuideActionCfg();
                var target = new Guide.CustomerGuideTargetCfg
                {
                    ownerName = nameof(UIBuildingPopup), targetPath = goldUpgradeBtnPath, arrowDir = GuideArrowDir.Top,
                };
                var ret = await UIHelper.GuideAsync(customGuideAction,target, cancellationToken);
                mTaskStatus = ret ? TaskStatus.Success : TaskStatus.Failure;
                return;
            }

            // The remaining case is a building that is unlockable but not yet unlocked.
            WndMgr.Show<UIBuildingUnlock>(new UIBuildingData { BuildingID = buildingID.Value, CanSwitchUpgrade = false});
            
            var building = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(buildingID.Value);
            var action = new Guide.CustomGuideActionCfg();
            // A GoldCost of 0 points the arrow at the free-unlock button; any other cost points it
            // at the gold-unlock button.
            var t = new Guide.CustomerGuideTargetCfg
            {
                ownerName = nameof(UIBuildingUnlock), 
                targetPath = building.GoldCost == 0 ? freeUnlockBtnPath : goldUnlockBtnPath,
                arrowDir = GuideArrowDir.Top,
            };
            
            var result = await UIHelper.GuideAsync(action,t, cancellationToken);
            mTaskStatus = result ? TaskStatus.Success : TaskStatus.Failure;
        }
    }
}
