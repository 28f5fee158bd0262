/*
 * Behavior-tree action that opens an activity panel by a long ID when the tree's "jumpType"
 * variable is JumpActivity. A missing or differently typed variable fails the task. Any other jump
 * type only logs an error and still reports Success.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Logic;
using GARBEZO;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("打开传递long参数的UI面板")]
    public class OpenParamLongPanel : Action
    {
        [SerializeField]
        private SharedLong mParam;

        public override TaskStatus OnUpdate()
        {
            var jType = Owner.GetVariable("jumpType") as SharedFunctionJumpType;
            if (jType == null)
            {
                D.I?.Error("not found jumpType variable in behavior tree");
                return TaskStatus.Failure;
            }

            if (jType.Value == FunctionJumpType.JumpActivity)
            {
                // mParam is the activity ID, passed unchanged to the panel opener.
                UIHelper.OpenActivityPanel(mParam.Value);
            }
            else
            {
                D.I?.ErrorFormat("unsupported jump type: {0}", jType);
            }
            
            return TaskStatus.Success;
        }
    }
}
