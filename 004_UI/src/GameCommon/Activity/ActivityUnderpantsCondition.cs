/*
 * Drives the FlyerCollect trigger type, whose sub-activities are the CActvUnderpants entries
 * grouped under an activity's content id. Completion and totals both count that group, while the
 * reward for a sub-activity is the single Reward field of its entry. As an ITaskDataProvider it
 * resolves task configs from the same table, reports progress as 0 and reports completion as
 * false.
 */
using alteria;
using Logic;
using UI;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition((int)EActivityTriggerType.FlyerCollect)]
    public class ActivityUnderpantsCondition : ActivityTriggerConditionBase, ITaskDataProvider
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
            return;
        }

        public override void OnActivityEnd(long activityId, int cfgId)
        {
            base.OnActivityEnd(activityId,cfgId);
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var contentId = GetContentId(activityId);
            // With no group for the content id there is nothing to finish, so the activity counts
            // as complete.
            if (!CActvUnderpants.Instance.GroupInfos.TryGetValue(contentId, out var matchIds))
            {
                return true;
            }

            // The base check compares the finished sub-activities against the group size.
            return CheckAllSubActivityFinishedBase(activityId, matchIds.Vals.Count);
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvUnderpants.I(subActivityId);
            if (cfg == null) return null;
            return new List<int>() { cfg.Reward };
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            // cfgId is an online activity config id, so it is first mapped to its content id; a
            // missing or zero content id yields 0 sub-activities.
            var contentId = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (contentId == 0) return 0;

            if (!CActvUnderpants.Instance.GroupInfos.TryGetValue(contentId, out var matchIds)) return 0;
            return matchIds.Vals.Count;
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
            // Task config ids are looked up in the same CActvUnderpants table that GetReward uses
            // for sub-activity ids.
            return CActvUnderpants.I(taskCfgID);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvFindUnderpants);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            // Returns null when the content id has no group and an empty list when it does. No
            // reward ids are collected either way, and itemIds stays null.
            if (!CActvUnderpants.Instance.GroupInfos.TryGetValue(contentId, out var matchIds))
            {
                return null;
            }

            return new List<int>();
        }
    }
}
