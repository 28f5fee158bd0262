/*
 * Handles the visit package trigger type, whose sub-activities are reward stages. A content id
 * leads to a CActvVisitPack StageReward, and that id selects a group of CActvVisitPackReward
 * entries. GetTaskIdsByContentID performs this lookup for totals, completion, sub-activity rows
 * and previews, and it returns null if either step finds nothing. Rows pair each stage with the
 * player's ActivityMeta progress against its ScoreCondition. As an ITaskDataProvider it resolves
 * configs from the reward table and reports 0 progress and not completed.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Task;
using Logic;

namespace GameCommon.Activity
{
    [ActivityTriggerConditionAttribute((int)EActivityTriggerType.VisitPackage)]
    public class ActivityVisitPackCondition : ActivityTriggerConditionBase, ITaskDataProvider
    {
        protected override void OnInit()
        {

        }

        protected override void OnStart(long now)
        {
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
            return;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            // A null or empty stage list means nothing is pending, so the activity counts as
            // finished.
            var taskIds = GetTaskIdsByActivityId(activityId);
            if (taskIds == null || taskIds.Count == 0)
            {
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, taskIds.Count);
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvVisitPackReward.I(subActivityId);
            if (cfg == null) return null;
            return new List<int>() { cfg.Reward };
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var contentId = CActvOnline.I(cfgId)?.ContentID ?? 0;
            // A null result from the lookup, such as for an unknown cfgId or a missing stage
            // group, gives a total of 0.
            return GetTaskIdsByContentID(contentId)?.Count ?? 0;
        }

        private IReadOnlyList<int> GetTaskIdsByActivityId(long activityId)
        {
            int contentId = GetContentId(activityId);
            return GetTaskIdsByContentID(contentId);
        }
        
        private IReadOnlyList<int> GetTaskIdsByContentID(int contentId)
        {
            // A missing pack config and a StageReward of 0 both end here with null.
            int stageRewardId = CActvVisitPack.I(contentId)?.StageReward ?? 0;
            if (stageRewardId == 0)
            {
                return null;
            }

            if (!CActvVisitPackReward.Instance.GroupIndexIds.TryGetValue(stageRewardId, out var matchIds))
            {
                return null;
            }

            return matchIds.Vals;
        }
        
        void ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long activityId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            // Task config ids are resolved in the same reward table whose entries act as stages.
            return CActvVisitPackReward.I(taskCfgID);
        }
        
        bool ITaskDataProvider.IsCompleted(int taskCfgID, long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvVisitPack);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared first, so a missing stage group yields an empty list
            // rather than stale rows.
            allSubActivityDatas.Clear();
            var taskIds = GetTaskIdsByActivityId(activityId);
            if (taskIds == null || taskIds.Count == 0)
            {
                return;
            }
            var meta = G.Player.GetMeta<ActivityMeta>();
            foreach (var subActivityId in taskIds)
            {
                bool isFinished = meta.CheckSubActivityFinished(activityId, subActivityId);
                bool isReceived = false;
                // Received is looked up only once a stage is finished.
                if (isFinished)
                {
                    isReceived = meta.CheckSubActivityReceived(activityId, subActivityId);
                }
                var cfg = CActvVisitPackReward.I(subActivityId);
                // Progress comes from the player's meta and the target from the stage's
                // ScoreCondition, so a stage needing 100 points might show 40 of 100. Rows keep
                // the stage list's order and are not sorted.
                var subData = new UI.UISubActivityData()
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId,
                    Finished = isFinished,
                    Received = isReceived,
                    Rewards = new List<int>() { cfg.Reward },
                    Progress = meta.GetSubActivityProgress(activityId, subActivityId),
                    TotalProgress = cfg.ScoreCondition,
                };

                allSubActivityDatas.Add(subData);
            }
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            List<int> rewardIds = new List<int>();
            itemIds = null;
            var taskIds = GetTaskIdsByContentID(contentId);
            if (taskIds == null || taskIds.Count == 0)
            {
                return rewardIds;
            }

            // Positive rewards are collected once each, in stage order.
            foreach (var taskId in taskIds)
            {
                var rewardId = CActvVisitPackReward.I(taskId)?.Reward ?? 0;
                if (rewardId > 0 && !rewardIds.Contains(rewardId))
                {
                    rewardIds.Add(rewardId);
                }
            }
            return rewardIds;
        }
    }
}
