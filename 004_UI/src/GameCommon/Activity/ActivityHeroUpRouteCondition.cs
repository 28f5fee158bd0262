/*
 * Handles hero-up-route activities. On each day update, the challenge counter of every open
 * activity that has route data is reset to 0. Sub-activity rewards are looked up in the
 * progress-reward config, and preview rewards come from the reward group of the hero secret
 * activity config. The activity reports zero sub-activities and never reports itself as all
 * finished.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(eActivityType.HeroUpRoute)]
    public class ActivityHeroUpRouteCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
            // Passing true is what triggers the reset; with the default false the loop changes
            // nothing.
            RefreshActivities(now, true);
        }

        private void RefreshActivities(long now, bool isDayUpdate = false)
        {
            // Every tracked activity id is visited, but only open activities are touched.
            foreach (long i64ActivityID in this.ActivityIds)
            {
                if (this.Master.CheckIsActivityOpen(i64ActivityID))
                {
                    ActivityItem activityData = this.Master.GetActivityData(i64ActivityID);
                    // Activities without data or without route data are skipped, so the reset
                    // never dereferences null.
                    if (activityData != null && isDayUpdate && activityData.heroUpRouteData != null)
                    {
                        activityData.heroUpRouteData.challengeTime = 0;
                    }
                }
            }
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // For this type the sub-activity id is a progress-reward config id.
            var rewardCfg = CProgressReward.I(subActivityId);
            if (rewardCfg == null)
                return null;
            return new List<int> { rewardCfg.RewardID };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            // Always false, so this check never marks the activity complete.
            return false;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvHeroUpRoute);
        }

        public override void GetSubActivityData(long activityId,
            ref List<UISubActivityData> allSubActivityDatas)
        {
            
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewards = new List<int>();
            itemIds = null;
            // A missing secret activity config gives reward group 0; if that group is not in the
            // index, the result is an empty list.
            int cvrCvgId = CHeroSecretActv.I(contentId)?.RewardGroup ?? 0;
            if (!CHeroSecretActvReward.Instance.Group2Ids.TryGetValue(cvrCvgId, out var group))
                return rewards;
            foreach (var rewardCfgId in group.Ids)
            {
                int reward = CHeroSecretActvReward.I(rewardCfgId)?.Reward ?? 0;
                // Keeps only positive rewards, once each, in the group's id order.
                if (reward > 0 && !rewards.Contains(reward))
                    rewards.Add(reward);
            }

            return rewards;
        }
    }
}
