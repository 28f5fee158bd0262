/*
 * Runs a task-based activity whose sub-activities are CActvTask rows grouped by content id and
 * shown in UIActvSoldierTrain. GetSubActivityData builds the displayed list from ActivityMeta's
 * finished, received and progress state. Unclaimed tasks come first and claimed ones last, with
 * each group in descending Order. As a task data provider it only serves configs from CActvTask:
 * progress and completion reads return 0 and false, and writes are dropped. The progress shown in
 * the list is read from ActivityMeta.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_SOLDIER_EQUIP_TASK)]
    public class ActivitySoldierEquipTaskCondition : ActivityTriggerConditionBase, GameCommon.Task.ITaskDataProvider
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
        /// Maps the CActvOnline id to its ContentID, then counts that content's CActvTask rows. A
        /// missing config, a zero ContentID or a missing index entry all give 0.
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
        /// Returns the row's Privilege list as stored, or null for an unknown id.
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
            // The id is used directly as the CActvTask key, with no translation.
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
        /// Returns a one-item list holding the task row's Reward, or null for an unknown row.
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
        /// A content id with no index entry counts as finished; otherwise the base check gets the
        /// task count as the total.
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
            return typeof(UIActvSoldierTrain);
        }

        public override void
            GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared first, so it is fully replaced on every call. An
            // unknown content id leaves it empty.
            allSubActivityDatas.Clear();

            int contentId = GetContentId(activityId);
            if (!CActvTask.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return;
            }

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The received bucket is rented from ListPool and given back when the using block
            // ends. Its items must therefore be copied into allSubActivityDatas before then, as
            // the AddRange below does.
            using (ListPool<UISubActivityData>.Get(out var finishedSubActivityDatas))
            {
                foreach (var cfgId in cListInt32InnerMessage.Vals)
                {
                    bool finished = activityMeta.CheckSubActivityFinished(activityId, cfgId);
                    bool received = false;
                    // Received is only queried for finished tasks; an unfinished task is always
                    // reported as not received.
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

                    // Finished but unclaimed tasks stay in the main group, so tasks with a reward
                    // waiting are listed with open tasks, ahead of claimed ones.
                    if (received)
                    {
                        finishedSubActivityDatas.Add(data);
                    }
                    else
                    {
                        allSubActivityDatas.Add(data);
                    }
                }

                // Negating CompareTo sorts by Order from high to low. For example, orders 1, 3 and
                // 2, with 3 already received, end up as 2, 1, then 3.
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
        /// A non-empty CustomTaskText overrides the text built by UIHelper.GetTaskDesc; an unknown
        /// id yields an empty string.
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
        /// An unknown content id returns an empty list, not null. Positive Reward ids are kept once
        /// in row order, and itemIds is always null.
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
