/*
 * Behavior tree condition that succeeds only when BuildingMeta reports the configured building as
 * unlocked; unlike BuildingVisible, it does not accept buildings that are merely unlockable.
 */
using BehaviorDesigner.Runtime.Tasks;
using GameCommon;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("判断建筑是否解锁")]
    [TaskCategory("Custom/Conditional")]
    public class HasBuilding : Conditional
    {
        [SerializeField] [Tooltip("建筑配置id")] private SharedInt buildingCfgID;
        
        public override TaskStatus OnUpdate()
        {
            // Comparing with != true treats the null produced by a null G.Player the same as
            // false.
            if (G.Player?.GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingCfgID.Value) != true)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }    
    }
}
