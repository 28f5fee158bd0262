/*
 * Behavior-tree action that shows the hero lottery window with the configured draw card ID
 * preselected, and reports Success in the same tick without checking whether the window opened.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UI;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("Custom/Action")]
    [TaskDescription("显示英雄招募")]
    public class ShowHeroRecruitUI : Action
    {
        [SerializeField]
        private SharedInt drawCardID;

        public override TaskStatus OnUpdate()
        {
            WndMgr.Show<UIHeroLottery>(new UIHeroLotteryData()
            {
                selectedDrawCardID = drawCardID.Value
            });
            
            return TaskStatus.Success;
        }
    }
}
