/*
 * Runs a generic task activity shown in UIActvTaskTemplate, with sub-activities that are CActvTask
 * rows indexed by content id. The displayed list combines each row with ActivityMeta's finished,
 * received and progress state. Tasks not yet claimed are listed first and claimed ones last, each
 * group ordered by descending Order. As a task data provider it only resolves configs from
 * CActvTask: reads of progress and completion return 0 and false, and writes are ignored.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_TASK)]
    public class ActivityTaskCondition : ActivityTriggerConditionBase, GameCommon.Task.ITaskDataProvider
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

        /// <summary>
        /// The CActvOnline id is turned into a content id first. A missing row, a zero ContentID or
        /// an unindexed content id all report 0 tasks.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var onlineCfg = CActvOnline.I(cfgId);
            int contentId = onlineCfg?.ContentID ?? 0;
            if (contentId == 0)
            {
                return 0;
            }

            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return 0;
            }

            return cListInt32InnerMessage.Vals.Count;
        }

        /// <summary>
        /// Gives the task row's Privilege list unchanged, or null if the row is missing.
        /// </summary>
        public override IReadOnlyList<int> GetPrivilegeIds(int subActivityId)
        {
            var cfg = CActvTask.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            return cfg.Privilege;
        }

        void GameCommon.Task.ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress,
            bool isCompleted, bool isInit, long activityId)
        {
        }

        long GameCommon.Task.ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        GameCommon.Task.ITaskCfg GameCommon.Task.ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            // The task id is the CActvTask key as passed in.
            return CActvTask.I(taskCfgID);
        }

        bool GameCommon.Task.ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        /// <summary>
        /// Returns the task's Reward as a one-item list; a missing row gives null.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvTask.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            return new List<int>() { cfg.Reward };
        }

        /// <summary>
        /// Content without indexed tasks counts as finished; otherwise the task count is the total
        /// given to the base check.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, cListInt32InnerMessage.Vals.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvTaskTemplate);
        }

        public override void
            GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // Clearing first makes each call rebuild the caller's list from scratch; if the
            // content id is unknown, the list stays empty.
            allSubActivityDatas.Clear();

            int contentId = GetContentId(activityId);
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return;
            }

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The pooled list is returned to ListPool when the using block exits, so its entries
            // are appended to allSubActivityDatas inside the block.
            using (ListPool<UISubActivityData>.Get(out var finishedSubActivityDatas))
            {
                foreach (var cfgId in cListInt32InnerMessage.Vals)
                {
                    bool finished = activityMeta.CheckSubActivityFinished(activityId, cfgId);
                    bool received = false;
                    // Received is only checked once a task is finished; otherwise it stays false.
                    if (finished)
                    {
                        received = activityMeta.CheckSubActivityReceived(activityId, cfgId);
                    }

                    var cfg = CActvTask.I(cfgId);
                    var data = new UISubActivityData()
                    {
                        ActivityId = activityId,
                        SubActivityId = cfgId,
                        Finished = finished,
                        Received = received,
                        Rewards = new List<int>() { cfg.Reward },
                        Progress = activityMeta.GetSubActivityProgress(activityId, cfgId),
                        TotalProgress = cfg.Count,
                    };

                    // Only claimed tasks go to the tail group; finished but unclaimed tasks remain
                    // with the open ones.
                    if (received)
                    {
                        finishedSubActivityDatas.Add(data);
                    }
                    else
                    {
                        allSubActivityDatas.Add(data);
                    }
                }

                // The negated comparison orders by Order from high to low. For example, orders 5,
                // 8 and 6, with 8 received, end up as 6, 5, then 8.
                allSubActivityDatas.Sort((a, b) =>
                {
                    return -CActvTask.I(a.SubActivityId).Order.CompareTo(CActvTask.I(b.SubActivityId).Order);
                });
                finishedSubActivityDatas.Sort((a, b) =>
                {
                    return -CActvTask.I(a.SubActivityId).Order.CompareTo(CActvTask.I(b.SubActivityId).Order);
                });
                allSubActivityDatas.AddRange(finishedSubActivityDatas);
            }
        }

        /// <summary>
        /// Returns CustomTaskText when it is set, else the text generated by UIHelper.GetTaskDesc;
        /// an unknown id gives an empty string.
        /// </summary>
        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = CActvTask.I(subActivityId);
            if (cfg == null)
            {
                return string.Empty;
            }
            
            if (!string.IsNullOrEmpty(cfg.CustomTaskText))
            {
                return cfg.CustomTaskText;
            }

            return UIHelper.GetTaskDesc(cfg);
        }

        /// <summary>
        /// Returns an empty list, not null, for an unknown content id. Positive Reward ids are kept
        /// once in row order, and itemIds is always null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = null;
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return rewardIds;
            }

            foreach (var cfgId in cListInt32InnerMessage.Vals)
            {
                int cfgRewardId = CActvTask.I(cfgId)?.Reward ?? 0;
                if (cfgRewardId > 0 && !rewardIds.Contains(cfgRewardId))
                {
                    rewardIds.Add(cfgRewardId);
                }
            }

            return rewardIds;
        }
    }
}
