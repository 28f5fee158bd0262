/*
 * Behavior-tree action that shows, in list order, each window whose ID is in ids, and reports
 * Success in the same tick.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UI;
using UnityEngine;
using UnityEngine.Serialization;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("通过ID打开面板")]
    public class OpenPanelByIDs : Action
    {
        [SerializeField] private SharedIntList ids;

        public override TaskStatus OnUpdate()
        {
            foreach (var id in ids.Value)
            {
                WndMgr.Show(id);
            }

            return TaskStatus.Success;
        }
    }
}
