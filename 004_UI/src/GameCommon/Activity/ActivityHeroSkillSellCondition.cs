/*
 * Registers the ActvHeroSecretSkillSell activity type and routes it to UIActvHeroSkillSell. Every
 * query returns a fixed answer: no rewards, no sub-activities and never finished. The preview
 * gives null rewards and null items.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvHeroSecretSkillSell)]
    public class ActivityHeroSkillSellCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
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
            return typeof(UI.UIActvHeroSkillSell);
        }

        /// <summary>
        /// Leaves the caller's list untouched, unlike the types whose version clears it, so any
        /// rows already in it remain.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            return null;
        }
    }
}
