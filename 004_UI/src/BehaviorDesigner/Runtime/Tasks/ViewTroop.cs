/*
 * Behavior tree action that waits for the troop unit to exist with a non-zero position, then asks
 * UIHelper.ViewTroop to show it. It fails when there is no WorldCameraSystem or when the wait runs
 * out.
 */
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using Map;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("查看队伍信息")]
    [TaskCategory("Custom/Action")]
    public class ViewTroop : Action
    {
        [SerializeField] [Tooltip("队伍唯一ID")] private SharedLong troopID;

        private int mDelayCount = 50;

        public override void OnStart()
        {
            base.OnStart();
            mDelayCount = 50;
        }

        public override TaskStatus OnUpdate()
        {
            var scene = G.CurScene;
            if (scene?.GetSystem<WorldCameraSystem>() == null)
            {
                return TaskStatus.Failure;
            }

            var unit = scene.GetSystem<UnitSystem>().GetUnit(this.troopID.Value);
            // A zero position is treated like a missing unit. mDelayCount, reset to 50 in OnStart,
            // allows up to 50 Running ticks before Failure.
            if (unit == null || unit.Position == Vector3.zero)
            {
                if (mDelayCount > 0)
                {
                    mDelayCount--;
                    return TaskStatus.Running;
                }
                return TaskStatus.Failure;
            }
            // The scene is cast to Map.Entity so its ID can be passed along with the troop ID; a
            // false result fails the task.
            if (!UIHelper.ViewTroop(((Map.Entity)scene).ID, troopID.Value))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
