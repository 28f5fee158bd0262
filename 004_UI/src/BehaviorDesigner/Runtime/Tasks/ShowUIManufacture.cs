/*
 * Behavior-tree action that opens the manufacture window on the configured big and mid tab indices
 * and reports Success at once. The indices are plain ints set on the task, not shared variables.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("显示制造界面")]
    public class ShowUIManufacture : Action
    {
        [SerializeField, Tooltip("大页签索引")]
        private int bigIndex;

        [SerializeField, Tooltip("中页签索引")]
        private int midIndex;

        public override TaskStatus OnUpdate()
        {
            WndMgr.Show<UIManufacture>(new UIManufactureData()
            {
                bigIndex = bigIndex,
                midIndex = midIndex,
            });
            return TaskStatus.Success;
        }
    }
}
