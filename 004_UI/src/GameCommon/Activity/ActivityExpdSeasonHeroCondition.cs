/*
 * Registers the expedition season-hero activity type and points it at UIActvExpdSeasonHero. All
 * other queries return fixed answers: no rewards, zero sub-activities and never finished.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvExpdSeasonHero)]
    public class ActivityExpdSeasonHeroCondition : ActivityTriggerConditionBase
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
            return typeof(UI.UIActvExpdSeasonHero);
        }

        /// <summary>
        /// Clears the caller's list so that no stale rows remain.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();
        }


        /// <summary>
        /// Outputs an empty item list and null rewards.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = new List<int>();
            return null;
        }
    }
}
