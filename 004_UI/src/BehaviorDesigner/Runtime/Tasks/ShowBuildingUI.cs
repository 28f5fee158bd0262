/*
 * Behavior-tree action that opens the building popup for a configured building. It uses upgrade
 * mode if the building is unlocked and unlock mode if it can be unlocked, and fails otherwise. It
 * also fails when there is no player or no building meta.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("显示建筑UI, 如果建筑已解锁则显示升级UI, 否则显示解锁UI")]
    public class ShowBuildingUI : Action
    {
        [SerializeField]
        private SharedInt buildingCfgID;

        public override TaskStatus OnUpdate()
        {
            // The null-conditional covers a missing player, so the task fails instead of throwing.
            var bMeta = G.Player?.GetMeta<BuildingMeta>();
            if (bMeta == null)
            {
                return TaskStatus.Failure;
            }

            // 已解锁的建筑显示升级UI
            if (bMeta.IsBuildingUnlocked(buildingCfgID.Value))
            {
                // CanSwitchUpgrade is the only field that differs from the unlock branch below.
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
                {
                    BuildingID = buildingCfgID.Value,
                    CanSwitchUpgrade = true,
                });
                return TaskStatus.Success;
            }
            
            // 未解锁且可解锁的建筑显示解锁UI
            if (bMeta.IsBuildingUnlockable(buildingCfgID.Value))
            {
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
                {
                    BuildingID = buildingCfgID.Value,
                    CanSwitchUpgrade = false,
                });
                return TaskStatus.Success;
            }

            // The building is locked and not yet unlockable, so nothing is shown.
            return TaskStatus.Failure;
        }
    }
}
