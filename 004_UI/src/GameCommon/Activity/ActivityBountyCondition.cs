/*
 * Serves bounty activities, whose rewards are tracked as progress items rather than
 * sub-activities. The sub-activity count is always 0, the completion check is always false, and
 * GetReward always returns null. A content id leads to CActvBounty.Reward, which is used as a
 * group key into CActvBountyReward.GroupInfo. The IDs there are progress reward rows, and their
 * finished and received state comes from activityData.finishProgressItems.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using Logic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.Bounty)]
    public class ActivityBountyCondition : ActivityTriggerConditionBase, ITaskDataProvider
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

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            // Always 0 for any cfgId.
            return 0;
        }

        public override IReadOnlyList<int> GetProgressReward(int progressId)
        {
            // progressId is a CActvBountyReward row id. An unknown id gives null, and a known one
            // gives a one-item list holding its Reward.
            var rewardRow = CActvBountyReward.I(progressId);
            if (rewardRow == null)
            {
                return null;
            }

            return new List<int> { rewardRow.Reward };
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
            return false;
        }

        void ITaskDataProvider.SetTaskProgress(int taskCfgId, long progress, bool isCompleted, bool isInit,
            long activityId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgId, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgId)
        {
            // The task id is looked up directly in CActvBountyTask, with no RealActvScoreTaskID
            // mapping.
            return CActvBountyTask.I(taskCfgId);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgId, long activityId)
        {
            return false;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIExpdBounty);
        }

        public override System.Type GetActivityRankUIType()
        {
            return typeof(UI.UIRank);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();

            // The CActvBounty row's Reward field is used as the group key. A missing row gives key
            // 0.
            var bountyID = CActvBounty.I(GetContentId(activityId))?.Reward ?? 0;
            if (!CActvBountyReward.Instance.GroupInfo.TryGetValue(bountyID, out var subActivityIds))
            {
                return;
            }

            // Missing activity data for this id leaves the cleared list empty.
            var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
            if (activityData == null)
            {
                return;
            }

            using var __ = ListPool<UI.UISubActivityData>.Get(out _);
            foreach (var subActivityId in subActivityIds.IDs)
            {
                var uiData = new UI.UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId
                };

                allSubActivityDatas.Add(uiData);
                // Progress items with no entry in finishProgressItems keep the initializer's
                // default Finished and Received values.
                if (activityData.finishProgressItems.TryGetValue(subActivityId, out var subItem))
                {
                    uiData.Finished = subItem.finished;
                    uiData.Received = subItem.received;
                }
            }
        }

        /// <summary>
        /// Unlike the other preview methods, itemIds is an empty list rather than null. A missing
        /// group also returns an empty list, not null. Reward ids of 0 or below and duplicates are
        /// skipped.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = new List<int>();
            var bountyID = CActvBounty.I(contentId)?.Reward ?? 0;
            if (!CActvBountyReward.Instance.GroupInfo.TryGetValue(bountyID, out var subActivityIds))
            {
                return rewardIds;
            }

            foreach (var subActivityId in subActivityIds.IDs)
            {
                var rewardId = CActvBountyReward.I(subActivityId)?.Reward ?? 0;
                if (rewardId > 0 && !rewardIds.Contains(rewardId))
                {
                    rewardIds.Add(rewardId);
                }
            }

            return rewardIds;
        }
    }
}
