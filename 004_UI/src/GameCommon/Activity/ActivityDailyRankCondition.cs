/*
 * Describes the daily-rank activity type to the shared activity framework, which finds it through
 * the ActvDailyRank attribute. Its lifecycle hooks do nothing. Its task, completion and
 * sub-activity queries return constants: zero count, never finished, zero progress. Real logic
 * sits in the reward lookup, the task-config lookup, the UI type and the reward preview. The
 * preview merges two config sources for each content entry: fixed stage rewards and rank-tier
 * settlement rewards.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvDailyRank)]
    public class ActivityDailyRankCondition : ActivityTriggerConditionBase, Task.ITaskDataProvider
    {
        protected override void OnInit()
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnActivityStart(IList<long> activityIds, long now) { }

        protected override void OnStart(long now)
        {
        }
        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }
        /// <summary>
        /// The sub-activity ID is used as a CActvDailyRankReward row ID, and that row's single
        /// Reward is wrapped in a one-element list. A missing row gives null, so callers must
        /// handle null.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CActvDailyRankReward.I(subActivityId);
            if (cfg == null)
                return null;
            return new List<int>{cfg.Reward};
        }
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        void Task.ITaskDataProvider.SetTaskProgress(int taskCfgId, long progress, bool isCompleted, bool isInit, long activityId)
        {
        }

        long Task.ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        /// <summary>
        /// Task configs come from the score-task table. The raw task ID first passes through
        /// ActivityUtils.RealActvScoreTaskID and is not used as the row key directly.
        /// </summary>
        Task.ITaskCfg Task.ITaskDataProvider.GetTaskCfg(int taskCfgId)
        {
            return Cfg.CActvScoreTask.I(ActivityUtils.RealActvScoreTaskID(taskCfgId));
        }

        bool Task.ITaskDataProvider.IsCompleted(int taskCfgId, long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvDailyRank);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        /// <summary>
        /// Collects distinct reward IDs, in first-seen order, for every daily-rank config under the
        /// content ID. For each config it takes the stage-reward score group first, then the rank
        /// reward group. An unknown content ID yields an empty list, not null. Example: stage
        /// rewards 5, 7 and rank rewards 7, 9 give [5, 7, 9].
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var result = new List<int>();
            itemIds = null;
            if (!Cfg.CActvDailyRank.Instance.ContentId2IDs.TryGetValue(contentId, out var idLists))
                return result;
            foreach (var id in idLists.Vals)
            {
                var actDailyRankCfg = Cfg.CActvDailyRank.I(id);
                //固定奖励
                if (Cfg.CActvDailyRankReward.Instance.ScoreGroup2IDs.TryGetValue(actDailyRankCfg.StageReward, out var rewardIds))
                {
                    // Each config that has a stage-reward group assigns this again. itemIds
                    // therefore ends up holding the reward row IDs of the last such config, or
                    // null if no config matched.
                    itemIds = rewardIds.Vals;
                    foreach (var rewardId in rewardIds.Vals)
                    {
                        var rid = Cfg.CActvDailyRankReward.I(rewardId).Reward;
                        if (!result.Contains(rid))
                        {
                            result.Add(rid);
                        }
                    }
                }
                //排行挡位奖励
                if (Cfg.CSpecialRewardSettlement.Instance.GroupRewardIds.TryGetValue(actDailyRankCfg.RewardGroupID, out var groupRewardIds))
                {
                    foreach (var rewardId in groupRewardIds.Vals)
                    {
                        var rid = Cfg.CSpecialRewardSettlement.I(rewardId).RewardID;
                        if (!result.Contains(rid))
                        {
                            result.Add(rid);
                        }
                    }
                }
            }
            return result;
        }
    }
}
