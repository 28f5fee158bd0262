/*
 * Handles the romance task activity, whose tasks give score and whose score thresholds unlock
 * progress rewards on top of the task rewards. As task provider it supplies task configs directly
 * from CActvRomanceTask, while the progress methods return defaults.
 * OnUpdateUnclaimedRewardProgressScore, reached through the base method only when the activity
 * config has a MailID, marks every threshold the score has reached as finished and unclaimed.
 * Completion needs all tasks and all progress rewards finished and received. Tips are disabled for
 * this type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using GameEvent;
using GARBEZO.Localization;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition((int) ActivityType.RomanceTask)]
    public class RomanceTaskCondition : ActivityTriggerConditionBase, ITaskDataProvider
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

        /// <summary>
        /// Each completed task adds its configured Score, or 0 when the task config is missing.
        /// </summary>
        public override int GetFinishSubActivityProgressScore(int subActivityId)
        {
            var cfg = CActvRomanceTask.I(subActivityId);
            return cfg?.Score ?? 0;
        }

        public override IReadOnlyList<int> GetProgressReward(int progressId)
        {
            var cfg = CActvRomanceReward.I(progressId);
            if (cfg == null)
                return null;
            return new List<int>() { cfg.Reward };
        }

        protected override void OnUpdateUnclaimedRewardProgressScore(ActivityItem item, long progressScore)
        {
            int cfgId = item.cfgID;
            // The content id is resolved by passing the item's cfgID to GetContentId.
            int contentId = GetContentId(cfgId);
            if (!CActvRomanceReward.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return;
            }

            var finishProgress = item.finishProgressItems;
            // Thresholds are walked in config order, and the walk stops at the first one above the
            // score. Example: thresholds 100, 200 and 300 with score 250 mark 100 and 200.
            foreach (var id in value.Vals)
            {
                var cfg = CActvRomanceReward.I(id);
                if (progressScore < cfg.RequiredScore)
                {
                    return;
                }
                // Entries that are already finished are left alone, so their received flag is
                // kept; any other entry is written as finished and not received.
                if (!finishProgress.TryGetValue(id, out var progressItem) || !progressItem.finished)
                {
                    finishProgress[id] = new ActivityProgressItem()
                    {
                        progressId = id,
                        finished = true,
                        received = false
                    };
                }
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        void ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit,
            long activityId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            return CActvRomanceTask.I(taskCfgID);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var actvCfg = CActvOnline.I(cfgId);
            int contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
                return 0;
            // The count here is AllTaskCount, while completion below uses TaskTotalCount.
            if (!CActvRomanceTask.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
            {
                return 0;
            }

            return stageInfo.AllTaskCount;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvRomanceTask.I(subActivityId);
            if (cfg == null)
                return null;
            return new List<int>() { cfg.Reward };
        }

        /// <summary>
        /// Returns false, so this activity type asks for no tip.
        /// </summary>
        public override bool CheckNeedShowTip()
        {
            return false;
        }

        /// <summary>
        /// Returns true if either config table lacks the content. Otherwise the required progress
        /// items equal the number of reward thresholds.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            if (!CActvRomanceTask.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
            {
                return true;
            }
            if (!CActvRomanceReward.Instance.ContentIndexIds.TryGetValue(contentId, out var rewardIndexIds))
            {
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, stageInfo.TaskTotalCount
                , rewardIndexIds.Vals.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvRomance);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Progress rewards are listed first and task rewards after them, with positive ids kept
        /// once each. Without stage info, only the progress rewards are returned.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = null;

            if (CActvRomanceReward.Instance.ContentIndexIds.TryGetValue(contentId, out var indexIds))
            {
                foreach (var id in indexIds.Vals)
                {
                    int rewardId = CActvRomanceReward.I(id)?.Reward ?? 0;
                    if (rewardId > 0 && !rewardIds.Contains(rewardId))
                        rewardIds.Add(rewardId);
                }
            }

            if (!CActvRomanceTask.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
            {
                return rewardIds;
            }

            foreach (var t in stageInfo.TaskIds.Values)
            {
                foreach (int n in t.Vals)
                {
                    int rewardId = CActvRomanceTask.I(n)?.Reward ?? 0;
                    if (rewardId > 0 && !rewardIds.Contains(rewardId))
                        rewardIds.Add(rewardId);
                }
            }
            return rewardIds;
        }
    }
}
