/*
 * Runs the donation activity's daily reset and maps donation config tables to rewards. On each day
 * change, the per-day donation state of every open activity it owns is cleared. Server-wide
 * rewards act as the sub-activities and are counted and looked up through the server reward group
 * named by the donate config. Personal rewards are reached through the progress-reward path
 * instead. Lookups chain from the online activity config to a content ID, then to the donate
 * config, then to a reward group, then to reward rows.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    /// <summary>
    /// 捐赠
    /// </summary>
    [ActivityTriggerCondition(ActivityType.ActvDonate)]
    public class ActivityDonateCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        /// <summary>
        /// Day rollover passes isDayUpdate as true so that the daily reset branch runs.
        /// </summary>
        public override void OnDayUpdate(int dayPassed, long now)
        {
            RefreshActivities(isDayUpdate: true, now: now);
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        /// <summary>
        /// Walks the activity IDs owned by this condition and skips closed activities and those
        /// without data. On a day update, it clears donated items, the daily help count and the
        /// score when donate data exists. It also clears the finished-progress list.
        /// </summary>
        public void RefreshActivities(bool isDayUpdate = false, long now = 0)
        {
            foreach (var activityId in ActivityIds)
            {
                if (!Master.CheckIsActivityOpen(activityId))
                    continue;
                var activity = Master.GetActivityData(activityId);
                if (activity == null)
                    continue;
                activity.allSubActivityFinished = false;
                if (!isDayUpdate)
                    return;
                if (activity.donateData != null)
                {
                    activity.donateData.dayDonateItems.Clear();
                    activity.donateData.dailyHelpCount = 0;
                    activity.donateData.score = 0;
                }
                activity.allSubActivityFinished = false;
                activity.finishProgressItems.Clear();
            }
        }
        
        /// <summary>
        /// Chains three lookups: config ID to content ID, content ID to server reward group, and
        /// group to its row IDs. Any missing link gives 0. Example: a group with four server reward
        /// rows reports 4 sub-activities.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var contentId = Cfg.CActvOnline.I(cfgId)?.ContentID??0;
            if (contentId == 0)
                return 0;
            var serverRewardId = Cfg.CActvDonate.I(contentId)?.ServerReward??0;
            if (!Cfg.CActvDonateServerReward.Instance.Group2IDs.TryGetValue(serverRewardId, out var idLists))
                return 0;
            return idLists.Vals.Count;
        }

        /// <summary>
        /// Sub-activity IDs are server reward row IDs. A missing row yields null.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CActvDonateServerReward.I(subActivityId);
            if (cfg == null)
                return null;
            return new List<int>(){cfg.Reward};
        }

        /// <summary>
        /// Progress IDs are personal reward row IDs, which makes this the personal counterpart of
        /// GetReward.
        /// </summary>
        public override IReadOnlyList<int> GetProgressReward(int progressId)
        {
            var cfg = Cfg.CActvDonatePersonalReward.I(progressId);
            if (cfg == null)
                return null;
            return new List<int>{cfg.Reward};
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvDonate);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Builds a distinct list of personal rewards followed by server rewards, skipping missing
        /// rows and non-positive rewards. If either group is missing, the whole result is null even
        /// when the other group exists. Capacity is preset to both groups' combined size, the most
        /// entries the list can hold.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var personalRewardId = Cfg.CActvDonate.I(contentId)?.PersonalReward??0;
            var serverRewardId = Cfg.CActvDonate.I(contentId)?.ServerReward??0;
            itemIds = null;
            if (!Cfg.CActvDonatePersonalReward.Instance.Group2IDs.TryGetValue(personalRewardId, out var personalCfgGroup))
                return null;
            if (!Cfg.CActvDonateServerReward.Instance.Group2IDs.TryGetValue(serverRewardId, out var serverCfgGroup))
                return null;
            var result = new List<int>(personalCfgGroup.Vals.Count + serverCfgGroup.Vals.Count);
            foreach (var id in personalCfgGroup.Vals)
            {
                var cfg = Cfg.CActvDonatePersonalReward.I(id);
                if (cfg == null || cfg.Reward <= 0 || result.Contains(cfg.Reward))
                    continue;
                result.Add(cfg.Reward);
            }
            foreach (var id in serverCfgGroup.Vals)
            {
                var cfg = Cfg.CActvDonateServerReward.I(id);
                if (cfg == null || cfg.Reward <= 0 || result.Contains(cfg.Reward))
                    continue;
                result.Add(cfg.Reward);
            }
            return result;
        }
    }
}
