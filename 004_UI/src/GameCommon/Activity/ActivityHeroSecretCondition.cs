/*
 * Registers the hero secret activity type with UIActvHeroSecret. Lifecycle hooks and sub-activity
 * queries do nothing or return constants. Only the reward preview reads config.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvHeroSecret)]
    public class ActivityHeroSecretCondition : ActivityTriggerConditionBase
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
            return null;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvHeroSecret);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Resolves the content's reward group, using group 0 when the config is missing, then adds
        /// each positive reward once. Unlike several sibling types, it returns an empty list, not
        /// null, when the group is unknown. It walks the group's Ids collection, and itemIds stays
        /// null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var result = new List<int>();
            itemIds = null;
            var rewardGroup = Cfg.CHeroSecretActv.I(contentId)?.RewardGroup ?? 0;
            if (!Cfg.CHeroSecretActvReward.Instance.Group2Ids.TryGetValue(rewardGroup, out var rewardGroups))
                return result;
            foreach (var id in rewardGroups.Ids)
            {
                var reward = Cfg.CHeroSecretActvReward.I(id)?.Reward ?? 0;
                if (reward <= 0 || result.Contains(reward))
                    continue;
                result.Add(reward);
            }
            return result;
        }
    }
}
