/*
 * Handles invasion activities by following a config chain: activity config, online content id, the
 * invasion config's ActvTask key, then the task ids indexed under that key in
 * CActvInvasionTask.ContentIndexIds. The same chain, started from a config id, an activity id or a
 * content id, drives the count, the completion check, the UI rows, per-task rewards and preview
 * rewards. Row state is read from the player's ActivityMeta. GetActivityRank pairs the rank UI
 * type with data built from the player's invade data and the state reported by ActivityUtils.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(alteria.eActivityType.Invade)]
    public class ActivityInvadeCondition : ActivityTriggerConditionBase, Task.ITaskDataProvider
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        /// <summary>
        /// Static, so callers can resolve the task group without an instance; a missing online or
        /// invasion config yields 0.
        /// </summary>
        public static int GetActivityTaskGroupID(int activityCfgId)
        {
            var onlineCfg = CActvOnline.I(activityCfgId);
            int contentId = onlineCfg?.ContentID ?? 0;
            return CActvInvasion.I(contentId)?.ActvTask ?? 0;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            int taskCfgID = GetActivityTaskGroupID(cfgId);
            // The value is used as a key into the task index, not as a single task id; an unknown
            // key gives a count of 0.
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(taskCfgID, out var list))
                return 0;
            return list.Vals.Count;
        }

        void Task.ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit,
            long activityId)
        {
        }

        long Task.ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        Task.ITaskCfg Task.ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            return CActvInvasionTask.I(taskCfgID);
        }

        bool Task.ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var taskCfg = CActvInvasionTask.I(subActivityId);
            if (taskCfg == null)
                return null;
            return new List<int>() { taskCfg.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            // This is the same chain as GetActivityTaskGroupID, but started from the activity's
            // content id.
            int taskCfgID = CActvInvasion.I(contentId)?.ActvTask ?? 0;
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(taskCfgID, out var list))
                return true;
            return CheckAllSubActivityFinishedBase(activityId, list.Vals.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvInvasion);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared before filling, so it can be reused.
            allSubActivityDatas.Clear();
            int contentId = GetContentId(activityId);
            var invasion = CActvInvasion.I(contentId);
            // Resolves the same task index key as the completion check, so rows and counts stay
            // consistent.
            int taskCfgID = CActvInvasion.I(contentId)?.ActvTask ?? 0;
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(taskCfgID, out var list))
                return;
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The pooled list collects received rows and is returned to the pool at the end of the
            // scope.
            using var l = ListPool<UISubActivityData>.Get(out var received);
            foreach (var taskCfgId in list.Vals)
            {
                var cfg = CActvInvasionTask.I(taskCfgId);
                bool finished = activityMeta.CheckSubActivityFinished(activityId, taskCfgId);
                bool isReceived = false;
                // Received is queried only for finished tasks; unfinished tasks always show as not
                // received.
                if (finished)
                {
                    isReceived = activityMeta.CheckSubActivityReceived(activityId, taskCfgId);
                }

                var data = new UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = taskCfgId,
                    Finished = finished,
                    Received = isReceived,
                    Rewards = new List<int>() { cfg.Reward },
                    Progress = activityMeta.GetSubActivityProgress(activityId, taskCfgId),
                    TotalProgress = cfg.Count
                };

                if (isReceived)
                {
                    received.Add(data);
                }
                else
                {
                    allSubActivityDatas.Add(data);
                }
            }

            // Unlike the try-out activity, rows are not sorted: each block keeps the index order,
            // and received rows follow all unreceived ones.
            allSubActivityDatas.AddRange(received);
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var taskCfg = CActvInvasionTask.I(subActivityId);
            if (taskCfg == null)
                return string.Empty;
            // Always uses the generated description; custom task text is not consulted here.
            return UIHelper.GetTaskDesc(taskCfg);
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewards = new List<int>();
            itemIds = null;
            // Missing configs resolve to key 0, and the result is empty if that key is not
            // indexed.
            int taskCfgID = CActvInvasion.I(contentId)?.ActvTask ?? 0;
            if (!CActvInvasionTask.Instance.ContentIndexIds.TryGetValue(taskCfgID, out var list))
                return rewards;
            foreach (var taskCfgId in list.Vals)
            {
                int reward = CActvInvasionTask.I(taskCfgId)?.Reward ?? 0;
                // Distinct positive rewards in task order, for example 5, 0, 5, 6 gives [5, 6].
                if (reward > 0 && !rewards.Contains(reward))
                    rewards.Add(reward);
            }

            return rewards;
        }

        public override (Type, UIData) GetActivityRank(long activityId, params object[] args)
        {
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityItem = activityMeta.GetActivityData(activityId);
            // Without activity data or invade data, a (null, null) pair is returned, telling the
            // caller that no rank view is available.
            if (activityItem == null || activityItem.invadeData == null)
                return new ValueTuple<Type, UIData>(null, null);
            long endTime;
            // The helper gives the invasion state and, through the out parameter, an end time.
            var rankState = ActivityUtils.GetInvadeActivityState(activityItem, out endTime);
            // RankEndTime carries the end time only while the state is Opening; in any other state
            // it is 0.
            return new ValueTuple<Type, UIData>(typeof(UIActvInvasionRank), new UIActvInvasionRankData
            {
                ActivityID = activityId,
                ActivityCfgID = activityItem.cfgID,
                State = rankState,
                RankEndTime = rankState == ActvInvasionState.Opening ? endTime : 0,
            });
        }
    }
}
