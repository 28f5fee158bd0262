/*
 * Serves community activities. It reports zero sub-activities, is never finished, and adds no UI
 * sub rows. Both reward lookups read a single Reward from a CActvCommunity row, but GetReward keys
 * that row by subActivityId while the preview keys it by contentId.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.Community)]
    public class ActivityCommunityCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // subActivityId is used directly as a CActvCommunity row id. An unknown id gives null.
            var communityCfg = CActvCommunity.I(subActivityId);
            if (communityCfg == null)
            {
                return null;
            }

            return new List<int> { communityCfg.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIActvCommunity);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = null;
            // A missing row or a reward id of 0 or below gives an empty list, not null. itemIds is
            // null.
            var reward = CActvCommunity.I(contentId)?.Reward ?? 0;
            if (reward > 0)
            {
                rewardIds.Add(reward);
            }

            return rewardIds;
        }
    }
}
