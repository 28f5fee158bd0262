/*
 * Behavior-tree action that opens the first activity of a configured trigger type and can then
 * switch that activity's window to a tab. OnStart marks the task Running and starts PerformAsync
 * without awaiting it, passing a token tied to the player's lifetime. OnUpdate only reports
 * mTaskStatus. PerformAsync overwrites that status with Success or Failure when it finishes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Cysharp.Threading.Tasks;
using GameCommon.Pool;
using Logic;
using TGS;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("打开活动UI")]
    public class OpenActvUI : Action
    {
        /// <summary>
        /// Trigger type used to look up candidate activity IDs; if it is unset or None, the task
        /// fails.
        /// </summary>
        [SerializeField] private SharedInt actvTriggerType;
        /// <summary>
        /// Tab to switch to after opening; None or a negative value skips the switch and the task
        /// counts as Success.
        /// </summary>
        [SerializeField] private SharedInt tabIndex;

        /// <summary>
        /// Shared between the async body and OnUpdate; the tree keeps ticking this task while it
        /// reads Running.
        /// </summary>
        private TaskStatus mTaskStatus;

        public override void OnStart()
        {
            mTaskStatus = TaskStatus.Running;

            PerformAsync(G.GetCancellationTokenOnPlayerDestroyed()).Forget();
        }

        public override TaskStatus OnUpdate()
        {
            return mTaskStatus;
        }

        private async UniTaskVoid PerformAsync(CancellationToken cancellationToken)
        {
            if (actvTriggerType != null && !actvTriggerType.IsNone)
            {
                // 获取可开启的活动ID列表
                var activityMeta = G.Player.GetMeta<ActivityMeta>();
                // The pooled list is returned when the using block ends, so actvIDs must not be
                // kept past it.
                using (ListPool<long>.Get(out var actvIDs))
                {
                    actvIDs.AddRange(activityMeta.GetActivityIdsByType(actvTriggerType.Value));
                    if (actvIDs.Count == 0)
                    {
                        // No activity of this type is available, so nothing is opened.
                        mTaskStatus = TaskStatus.Failure;
                        return;
                    }

                    // 打开活动主界面
                    var actvID = actvIDs[0];
                    // Only the first ID is used; for example, IDs [1001, 1002] open activity 1001.
                    UIHelper.OpenActivityPanel(actvID);

                    // 指定打开的Tab
                    if (tabIndex != null && !tabIndex.IsNone && tabIndex.Value >= 0)
                    {
                        // Switches the tab on the UI type that belongs to this activity; the final
                        // status depends only on whether that switch succeeds.
                        var result = await UIHelper.SwitchUITabAsync(
                            activityMeta.GetActivityUIType(actvID), tabIndex.Value, cancellationToken);

                        mTaskStatus = result ? TaskStatus.Success : TaskStatus.Failure;
                    }
                    else
                    {
                        mTaskStatus = TaskStatus.Success;
                    }
                }
            }
            else
            {
                mTaskStatus = TaskStatus.Failure;
            }
        }
    }
}
