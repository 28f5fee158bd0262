/*
 * Behavior tree condition that succeeds when FurnitureMeta reports the configured furniture as
 * unlocked; a null G.Player falls back to false and the task fails.
 */
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("判断家具是否解锁")]
    public class FurnitureUnlocked : Conditional
    {
        [SerializeField][Tooltip("家具配置id")] private SharedInt furnitureCfgID;

        public override TaskStatus OnUpdate()
        {
            if (!(G.Player?.GetMeta<FurnitureMeta>().IsUnlockFurniture(furnitureCfgID.Value) ?? false))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
           
        }
    }
}
