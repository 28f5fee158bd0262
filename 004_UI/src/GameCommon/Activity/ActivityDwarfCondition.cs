/*
 * Registers the dwarf-rescue activity type. The class is also a task data provider whose task
 * configs are rows of CActvSaveDwarves. The same table supplies rewards: a sub-activity ID is a
 * row ID, and that row's SaveReward is the reward. Progress, completion, sub-activity data and
 * preview queries return constants or empty results.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    /// <summary>
    /// 营救矮人
    /// </summary>
    [ActivityTriggerCondition(ActivityType.ActvDwarf)]
    public class ActivityDwarfCondition : ActivityTriggerConditionBase, Task.ITaskDataProvider
    {
        protected override void OnStart(long now)
        {
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override void OnActivityEnd(long activityId, int cfgId)
        {
            base.OnActivityEnd(activityId, cfgId);
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        /// <summary>
        /// Returns the row's SaveReward as a one-element list, or null when the row doesn't exist.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CActvSaveDwarves.I(subActivityId);
            if (cfg == null)
                return null;
            return new List<int>{cfg.SaveReward};
        }
        
        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        void Task.ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit,
            long activityId)
        {
        }

        long Task.ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        /// <summary>
        /// The task config ID indexes CActvSaveDwarves directly, so the same rows serve as both
        /// task configs and reward sources.
        /// </summary>
        Task.ITaskCfg Task.ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            return Cfg.CActvSaveDwarves.I(taskCfgID);
        }

        bool Task.ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }
        
        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvSaveDwarves);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        /// <summary>
        /// Always returns an empty, non-null list, and itemIds is left null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var result = new List<int>();
            itemIds = null;

            return result;
        }
    }
}
