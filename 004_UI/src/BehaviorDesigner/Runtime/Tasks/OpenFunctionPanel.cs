/*
 * Behavior-tree action that, when the configured function is unlocked, shows the command room
 * window for the Adventure and Intelligence types. It returns Success in every case, including
 * locked functions and types outside the switch, so the next node always runs.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameCommon.Const;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// 打开功能相关主界面
    /// </summary>
    [TaskCategory("Custom/Action")]
    [TaskDescription("打开功能相关主界面")]
    public class OpenFunctionPanel : Action
    {
        [SerializeField, Tooltip("功能ID")]
        private SharedInt functionType;

        public override TaskStatus OnUpdate()
        {
            // The shared int is cast straight to FunctionType with no range check.
            var type = (FunctionType) functionType.Value;
            if (UIHelper.IsUnlock(type))
            {
                switch (type)
                {
                    case FunctionType.Adventure: //探险
                        WndMgr.Show<UICommandRoom>();
                        break;
                    case FunctionType.Intelligence: //科技
                        WndMgr.Show<UICommandRoom>();
                        break;
                }
            }
            return TaskStatus.Success;
        }
    }
}
