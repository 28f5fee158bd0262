/*
 * Behavior-tree action that resolves a window type from its name once, shows that window when the
 * task starts and runs until it is active. The window is shown only if the type derives from
 * UIBase. OnUpdate fails when no instance exists, returns Running while the window is inactive and
 * returns Success once it is active.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("打开ui界面")]
    public class ShowUIWindow : Action
    {
        [SerializeField, Tooltip("窗口类型名")]
        private string windowTypeName;
        
        private Type mWindowType = null;

        public override void OnAwake()
        {
            if (!string.IsNullOrEmpty(windowTypeName))
            {
                // Type.GetType needs an assembly-qualified name unless the type is in the calling
                // assembly or mscorlib; otherwise it returns null.
                mWindowType = Type.GetType(windowTypeName);
            }
        }

        public override void OnStart()
        {
            if (mWindowType != null && mWindowType.IsSubclassOf(typeof(UIBase)))
            {
                WndMgr.Show(mWindowType);
            }
        }

        public override TaskStatus OnUpdate()
        {
            var wnd = WndMgr.Get(mWindowType);
            if (wnd == null) return TaskStatus.Failure;
            if (!wnd.IsActive) return TaskStatus.Running;
            return TaskStatus.Success;
        }
    }
}
