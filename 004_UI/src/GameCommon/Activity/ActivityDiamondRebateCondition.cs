/*
 * Registers the diamond-rebate activity type and points it at UIActvDiamondRebate. Every other
 * query returns a constant: no rewards, zero sub-activities and never finished.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvDiamondRebate)]
    public class ActivityDiamondRebateCondition : ActivityTriggerConditionBase
    {
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            return null;
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvDiamondRebate);
        }

        /// <summary>
        /// Empties the caller's list rather than leaving earlier contents, so this type shows no
        /// sub-activity rows.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();
        }
        
        /// <summary>
        /// The item output is an empty list while the reward result is null, so callers must check
        /// the two outputs differently.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = new List<int>();
            return null;
        }
    }
}
