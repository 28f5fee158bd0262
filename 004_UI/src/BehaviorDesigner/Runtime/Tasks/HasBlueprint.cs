/*
 * Behavior tree condition that succeeds when ManufactureMeta reports the configured blueprint as
 * unlocked; with a null G.Player the null-coalescing fallback of false makes it fail.
 */
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("判断蓝图是否解锁")]
    [TaskCategory("Custom/Conditional")]
    public class HasBlueprint : Conditional
    {
        [SerializeField] [Tooltip("蓝图配置id")] private SharedInt blueprintCfgID;
        
        public override TaskStatus OnUpdate()
        {
            if (!(G.Player?.GetMeta<ManufactureMeta>().IsUnlockBlueprint(blueprintCfgID.Value) ?? false))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
            
        }
    }
}
