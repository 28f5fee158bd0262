/*
 * Registers the hero badge access activity type with its UI type, UIActvHeroVerify. It supplies no
 * sub-activities: the count is 0, the reward is null, preview rewards are empty, no rows are
 * added, and the activity is never reported as all finished.
 */
using System;
using System.Collections.Generic;
using alteria;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(eActivityType.HeroBadgeAccess)]
    public class ActivityHeroVerifyCondition : ActivityTriggerConditionBase
    {
        protected override void OnStart(long now)
        {
        }

        /// <summary>
        /// Only defers to the base end handling.
        /// </summary>
        public override void OnActivityEnd(long activityId, int cfgId)
        {
            base.OnActivityEnd(activityId, cfgId);
        }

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
            return typeof(UIActvHeroVerify);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            // itemIds is null, and an empty list is returned rather than null.
            itemIds = null;
            return new List<int>();
        }
    }
}
