/*
 * Handles intelligence activities, whose content is split into stages.
 * CActvIntelligence.StageInfos, keyed by content id, supplies the stage list, the task ids per
 * stage and the task counts. The same CActvIntelligence table holds the task configs used for
 * rewards, descriptions and the task-provider lookup. The static helper gets the task ids of a
 * config's stage, and the activity always asks for a tip.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(alteria.eActivityType.Intelligence)]
    public class ActivityIntelligenceCondition : ActivityTriggerConditionBase, Task.ITaskDataProvider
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

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var onlineCfg = CActvOnline.I(cfgId);
            int contentId = onlineCfg?.ContentID ?? 0;
            // Content id 0 short-circuits to 0 before the stage lookup.
            if (contentId == 0)
                return 0;

            if (!CActvIntelligence.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
                return 0;

            // The total uses AllTaskCount, while CheckAllSubActivityFinished uses TaskTotalCount,
            // so keep the two fields in mind when changing either method.
            return stageInfo.AllTaskCount;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Given one intelligence config id, finds its content and stage and returns the task ids
        /// listed under that stage, or null if the config or its content's stage info is missing.
        /// </summary>
        public static IReadOnlyList<int> GetStageCfgIDs(int cfgID)
        {
            var cfg = CActvIntelligence.I(cfgID);
            if (cfg == null)
                return null;
            int contentID = cfg.ContentID;
            if (!CActvIntelligence.Instance.StageInfos.TryGetValue(contentID, out var info))
                return null;
            int stageID = cfg.StageID;
            return info.TaskIds[stageID].Vals;
        }

        public override void OnActivityEnd(long activityId, int cfgId)
        {
            base.OnActivityEnd(activityId, cfgId);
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
            // Task config ids are rows of the same CActvIntelligence table that defines stages.
            return CActvIntelligence.I(taskCfgID);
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
            var taskCfg = CActvIntelligence.I(subActivityId);
            if (taskCfg == null)
                return null;
            return new List<int>() { taskCfg.Reward };
        }

        public override bool CheckNeedShowTip()
        {
            // Always true, so this activity type always asks to show a tip.
            return true;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            // Content with no stage info counts as already finished.
            if (!CActvIntelligence.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
                return true;
            // The completion target is TaskTotalCount, which is a different field from
            // AllTaskCount.
            return CheckAllSubActivityFinishedBase(activityId, stageInfo.TaskTotalCount);
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvIntelligence);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var taskCfg = CActvIntelligence.I(subActivityId);
            if (taskCfg == null)
                return string.Empty;
            // Custom text takes priority; otherwise a description is generated from the task
            // config.
            if (!string.IsNullOrEmpty(taskCfg.CustomTaskText))
                return taskCfg.CustomTaskText;
            return UIHelper.GetTaskDesc(taskCfg);
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewards = new List<int>();
            itemIds = null;
            if (!CActvIntelligence.Instance.StageInfos.TryGetValue(contentId, out var stageInfo))
                return rewards;
            // Stages are walked in StageList order, and a stage with no task entry is skipped
            // rather than failing.
            foreach (var stage in stageInfo.StageList)
            {
                if (
                    stageInfo.TaskIds.TryGetValue(stage, out var list))
                {
                    foreach (var cfgId in list.Vals)
                    {
                        int reward = CActvIntelligence.I(cfgId)?.Reward ?? 0;
                        // Rewards are collected across all stages as distinct positive ids in
                        // first-seen order: stage A with 7, 8 and stage B with 8, 9 gives [7, 8,
                        // 9].
                        if (reward > 0 && !rewards.Contains(reward))
                            rewards.Add(reward);
                    }
                }
            }

            return rewards;
        }
    }
}
