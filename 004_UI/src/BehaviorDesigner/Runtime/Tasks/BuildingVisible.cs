/*
 * Behavior tree condition that succeeds when the configured building is already unlocked or can
 * currently be unlocked. It fails when neither holds or when no BuildingMeta is available.
 */
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("判断建筑是否可见")]
    [TaskCategory("Custom/Conditional")]
    public class BuildingVisible : Conditional
    {
        [SerializeField][Tooltip("建筑配置ID")] private SharedInt buildingCfgID;

        public override TaskStatus OnUpdate()
        {
            var buildingMeta = G.Player?.GetMeta<BuildingMeta>();
            if (buildingMeta == null)
            {
                return TaskStatus.Failure;
            }
            // Both checks must be false for the task to fail, so a building that is only
            // unlockable still counts as visible.
            if (!buildingMeta.IsBuildingUnlocked(buildingCfgID.Value) 
                && !buildingMeta.IsBuildingUnlockable(buildingCfgID.Value))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
