/*
 * Serves a guild-internal score activity: reward lookups read CActvScoreGuidInternalReward rows,
 * and the activity opens UIActvScoreGuildInternal with UIRank as its rank screen. As a task data
 * provider it only resolves task configs. Progress reads return 0, completion reads return false,
 * and progress writes are ignored. Sub-activity counting returns 0 and CheckAllSubActivityFinished
 * always returns false, so this condition never reports the activity as finished.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_SCORE_GUILD_INTERNAL)]
    public class ActivityScoreGuildInternalCondition : ActivityTriggerConditionBase, GameCommon.Task.ITaskDataProvider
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

        void GameCommon.Task.ITaskDataProvider.SetTaskProgress(int taskCfgId, long progress, bool isCompleted, bool isInit, long uniqueId)
        {
        }

        long GameCommon.Task.ITaskDataProvider.GetTaskProgress(int taskCfgId, long uniqueId)
        {
            return 0;
        }

        /// <summary>
        /// The id is translated by ActivityUtils.RealActvScoreTaskID first, so CActvScoreTask is
        /// read with the translated id, not the one passed in.
        /// </summary>
        GameCommon.Task.ITaskCfg GameCommon.Task.ITaskDataProvider.GetTaskCfg(int taskCfgId)
        {
            return CActvScoreTask.I(ActivityUtils.RealActvScoreTaskID(taskCfgId));
        }

        bool GameCommon.Task.ITaskDataProvider.IsCompleted(int taskCfgId, long uniqueId)
        {
            return false;
        }
        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        /// <summary>
        /// subActivityId is a CActvScoreGuidInternalReward row id; its single Reward is returned in
        /// a list, or null when the row is missing.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvScoreGuidInternalReward.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            var rewardIds = new List<int>();
            rewardIds.Add(cfg.Reward);
            return rewardIds;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvScoreGuildInternal);
        }

        public override Type GetActivityRankUIType()
        {
            return typeof(UIRank);
        }


        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {

        }

        /// <summary>
        /// This is a two-step lookup. The content row's ServerReward names a group, Group2Ids lists
        /// that group's reward rows, and each positive Reward is kept once in list order.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var cfg = CActvScoreGuidInternal.I(contentId);
            // A missing content row falls back to group 0, which is looked up like any other
            // group.
            int group = cfg?.ServerReward ?? 0;
            itemIds = null;
            if (!CActvScoreGuidInternalReward.Instance.Group2Ids.TryGetValue(group,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                // A group with no Group2Ids entry gives null, and itemIds is null on every path.
                return null;
            }

            var rewardIds = new List<int>(cListInt32InnerMessage.Vals.Count);
            foreach (var cfgId in cListInt32InnerMessage.Vals)
            {
                var rewardCfg = CActvScoreGuidInternalReward.I(cfgId);
                if (rewardCfg != null)
                {
                    int cfgRewardId = rewardCfg.Reward;
                    if (cfgRewardId > 0 && !rewardIds.Contains(cfgRewardId))
                    {
                        rewardIds.Add(cfgRewardId);
                    }
                }
            }

            return rewardIds;
        }
    }
}
