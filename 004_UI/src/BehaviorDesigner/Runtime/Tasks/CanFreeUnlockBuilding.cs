/*
 * Behavior tree condition that succeeds only when the configured building is unlockable and its
 * config has a GoldCost of zero. A missing BuildingMeta, a building that is not unlockable, or any
 * nonzero cost gives Failure.
 */
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("判断建筑可否免费解锁")]
    [TaskCategory("Custom/Conditional")]
    public class CanFreeUnlockBuilding : Conditional
    {
        [SerializeField] private SharedInt buildingCfgID;

        public override TaskStatus OnUpdate()
        {
            var buildingMeta = G.Player?.GetMeta<BuildingMeta>();
            if (buildingMeta == null)
            {
                return TaskStatus.Failure;
            }
            if (!buildingMeta.IsBuildingUnlockable(buildingCfgID.Value))
            {
                return TaskStatus.Failure;
            }

            var buildingCfg = buildingMeta.GetBuildingCfg(buildingCfgID.Value);
            // Any nonzero cost, for example 500, fails the task, so only free unlocks pass.
            if (buildingCfg.GoldCost != 0)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
