/*
 * Turns a hero skill try-out activity into a list of tasks: activity id to content id, content id
 * to the try-out use config's task group, and task group to the task ids in the task config's
 * group index. Those task ids serve as the sub-activity ids for the completion check, per-task
 * rewards, preview rewards, descriptions and the UI rows. Finished, received and progress state
 * for each row is read from the player's ActivityMeta. Of the task-provider methods, only the
 * config lookup returns real data; the others return fixed values.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(alteria.eActivityType.HeroSkillTryOut)]
    public class ActivityHeroSkillTryOutCondition : ActivityTriggerConditionBase, Task.ITaskDataProvider
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            IReadOnlyList<int> taskIds = GetTaskIdsByActivityId(activityId);
            // A missing or empty task group counts as already finished, so an activity with no
            // tasks is never left open.
            if (taskIds == null || taskIds.Count == 0)
                return true;
            // Otherwise the base check compares against the number of tasks in the group.
            return CheckAllSubActivityFinishedBase(activityId, taskIds.Count);
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // The sub-activity id is a task config id, and each task carries a single reward id.
            var taskCfg = CActvHeroSkillTryTask.I(subActivityId);
            if (taskCfg == null)
                return null;
            return new List<int>() { taskCfg.Reward };
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var onlineCfg = CActvOnline.I(cfgId);
            // A missing online config falls back to content id 0, and the count is 0 whenever no
            // task group resolves.
            int contentId = onlineCfg?.ContentID ?? 0;
            var taskIds = GetTaskIdsByContentID(contentId);
            return taskIds?.Count ?? 0;
        }

        /// <summary>
        /// Resolves the activity to its content id, then reuses the content-id lookup below.
        /// </summary>
        private IReadOnlyList<int> GetTaskIdsByActivityId(long activityId)
        {
            int contentId = GetContentId(activityId);
            return GetTaskIdsByContentID(contentId);
        }

        private IReadOnlyList<int> GetTaskIdsByContentID(int contentId)
        {
            var useCfg = CActvHeroSkillTryUse.I(contentId);
            int taskGroup = useCfg?.TaskGroup ?? 0;
            // Group 0 means no tasks, and the method returns null rather than an empty list, so
            // callers check both null and Count == 0.
            if (taskGroup == 0)
                return null;

            if (!CActvHeroSkillTryTask.Instance.GroupIndexIds.TryGetValue(taskGroup, out var group))
                return null;

            // Returns the index's own list, so callers must treat it as read-only.
            return group.Vals;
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
            return CActvHeroSkillTryTask.I(taskCfgID);
        }

        bool Task.ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvHeroSkillTryOut);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared first, so it can be reused across refreshes.
            allSubActivityDatas.Clear();
            var taskIds = GetTaskIdsByActivityId(activityId);
            if (taskIds == null || taskIds.Count == 0)
                return;

            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The pooled list holds the received rows and goes back to the pool when the using
            // scope ends.
            using var l = ListPool<UISubActivityData>.Get(out var received);
            foreach (var taskId in taskIds)
            {
                bool finished = activityMeta.CheckSubActivityFinished(activityId, taskId);
                bool isReceived = false;
                // Received is checked only for finished tasks, so an unfinished task always shows
                // as not received.
                if (finished)
                {
                    isReceived = activityMeta.CheckSubActivityReceived(activityId, taskId);
                }

                var taskCfg = CActvHeroSkillTryTask.I(taskId);
                var data = new UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = taskId,
                    Finished = finished,
                    Received = isReceived,
                    Rewards = new List<int>() { taskCfg.Reward },
                    Progress = activityMeta.GetSubActivityProgress(activityId, taskId),
                    TotalProgress = taskCfg.Count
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

            // Negating b.CompareTo(a) gives the same result as a.CompareTo(b), so the order is
            // ascending by task id: ids 3, 1, 2 become 1, 2, 3.
            allSubActivityDatas.Sort((a, b) => -b.SubActivityId.CompareTo(a.SubActivityId));
            received.Sort((a, b) => -b.SubActivityId.CompareTo(a.SubActivityId));

            // Received rows are appended after all unreceived rows, so claimed tasks sink to the
            // bottom, and each block keeps its ascending order.
            allSubActivityDatas.AddRange(received);
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewards = new List<int>();
            // itemIds is always null for this activity type.
            itemIds = null;

            var taskIds = GetTaskIdsByContentID(contentId);
            if (taskIds == null || taskIds.Count == 0)
                return rewards;
            foreach (var taskId in taskIds)
            {
                var taskCfg = CActvHeroSkillTryTask.I(taskId);
                int reward = taskCfg?.Reward ?? 0;
                // Zero rewards are skipped and duplicates are kept once, in task order: rewards
                // 10, 10, 0, 20 give [10, 20].
                if (reward > 0 && !rewards.Contains(reward))
                    rewards.Add(reward);
            }

            return rewards;
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var taskCfg = CActvHeroSkillTryTask.I(subActivityId);
            // An unknown task id yields an empty description instead of null.
            if (taskCfg == null)
                return string.Empty;
            return taskCfg.CustomTaskText;
        }
    }
}
