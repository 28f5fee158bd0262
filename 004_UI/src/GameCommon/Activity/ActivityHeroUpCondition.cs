/*
 * Measures hero build-up activities by walking the build-up rows of a content id and summing the
 * task configs indexed under each row's task group. That total feeds both GetTotalSubActivityCount
 * and the completion check. Preview rewards come from the build-up rows themselves, while
 * descriptions and the task-provider config lookup use the generic activity task table.
 * Per-sub-activity rewards return null and the UI-row method adds nothing.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(alteria.eActivityType.HeroUp)]
    public class ActivityHeroUpCondition : ActivityTriggerConditionBase, Task.ITaskDataProvider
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

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var onlineCfg = CActvOnline.I(cfgId);
            int contentId = onlineCfg?.ContentID ?? 0;
            // Content id 0 means no content, so the count is 0 without touching the build-up
            // index.
            if (contentId == 0) return 0;
            if (!CActvBuildup.Instance.ContentIndexIds.TryGetValue(contentId, out var list))
                return 0;
            int result = 0;
            foreach (var cfgItem in list.Vals)
            {
                // Rows with task group 0 add nothing; for example, rows with group 5 (3 tasks) and
                // group 0 give a total of 3.
                int taskGroup = CActvBuildup.I(cfgItem).TaskGroup;
                if (taskGroup != 0 && CActvTask.Instance.ContentIndexIds.TryGetValue(taskGroup, out var taskGroupCfgs))
                    result += taskGroupCfgs.Vals.Count;
            }

            return result;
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
            return CActvTask.I(taskCfgID);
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
            return null;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            // This counts task configs through the build-up rows, as GetTotalSubActivityCount does.
            if (!CActvBuildup.Instance.ContentIndexIds.ContainsKey(contentId))
                return true;
            // The activity's config id is looked up again so that the same row-and-group walk as
            // GetTotalSubActivityCount gives the target count.
            return CheckAllSubActivityFinishedBase(activityId, GetTotalSubActivityCount(Master.GetActivityCfgID(activityId)));
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvBuildup);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var taskCfg = CActvTask.I(subActivityId);
            if (taskCfg == null)
                return string.Empty;
            // Custom text from the config takes priority; otherwise the text is generated from the
            // task config.
            if (!string.IsNullOrEmpty(taskCfg.CustomTaskText))
                return taskCfg.CustomTaskText;
            return UIHelper.GetTaskDesc(taskCfg);
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewards = new List<int>();
            itemIds = null;
            // Preview rewards are read from the build-up rows, not from their tasks, and kept
            // distinct and positive in row order.
            if (!CActvBuildup.Instance.ContentIndexIds.TryGetValue(contentId, out var list))
                return rewards;
            foreach (var cfgId in list.Vals)
            {
                int reward = CActvBuildup.I(cfgId)?.Reward ?? 0;
                if (reward > 0 && !rewards.Contains(reward))
                    rewards.Add(reward);
            }

            return rewards;
        }
    }
}
