/*
 * ScriptableObject asset that creates a pass-through state which becomes exitable as soon as it is
 * entered, so it can serve as a shared transition node between other states.
 */
namespace Render.FSM
{
    using UnityEngine;

    /// <summary>
    /// 一个空的状态，不处理任何事情，
    /// 进入该状态时直接返回可退出，用于做转换节点。例如以下情况：
    /// 除了ActionStateA外， PlayB, PlayC, PlayD都需要从ActionStateA转换， 此时可新建一个Empty状态， ActionStateA -> Empty -> PlayerB,
    /// 这样只需要创建一个ActionStateA到Empty的转换节点
    /// </summary>
    [CreateAssetMenu(fileName = "EmptyStateCreator", menuName = "PVE/FSM/StateCreator/EmptyState", order = 100)]
    public class EmptyStateCreator : StateCreatorBase
    {
        public override StateBase Create(string stateName)
        {
            return new EmptyState(stateName);
        }
        
        private class EmptyState : StateBase
        {
            public EmptyState(string name)
                : base(name)
            {
            }

            public override void OnEnter()
            {
                // The base OnEnter is not called, so CanExit ends up true instead of being reset
                // to false on entry.
                CanExit = true;
            }
        }
    }
}
