/*
 * Behavior tree condition that asks FunctionUnlockMeta whether the selected function type is
 * unlocked, and returns Success or Failure from the answer.
 */
using BehaviorDesigner.Runtime.Tasks;
using GameCommon;
using Logic;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// 功能是否开放
    /// </summary>
    [TaskDescription("判断功能是否开启")]
    [TaskCategory("Custom/Conditional")]
    public class FunctionUnlocked : Conditional
    {

        [SerializeField] private SharedFunctionType functionType;
        [SerializeField][Tooltip("是否显示浮动提示")] private bool tips = false;

        public override TaskStatus OnUpdate()
        {
            // If G.Player is null, the ?? false fallback turns the lifted null into false and the
            // task fails; tips is passed straight through to IsUnlock.
            if (!(G.Player?.GetMeta<FunctionUnlockMeta>().IsUnlock(functionType.Value, tips) ?? false))
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
            
        }
    }
}
