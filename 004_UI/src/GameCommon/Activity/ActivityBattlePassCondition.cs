/*
 * Serves battle-pass activities. An activity's content id leads to a CBattlePass row, and that
 * row's Group keys CBattlePassReward.ContentIndexIds, which lists the sub-activity reward rows.
 * The sub-activity count, the completion check, the UI rows and the preview rewards are all built
 * from that one group list. Completion reads activity state through Master, while the UI rows read
 * it through the player's ActivityMeta, where free claims sit in finishSubItems and paid claims in
 * battlePassData.receivedIds.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using Logic;
using GARBEZO;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.BattlePass)]
    public class ActivityBattlePassCondition : ActivityTriggerConditionBase, ITaskDataProvider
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

        void ITaskDataProvider.SetTaskProgress(int taskCfgId, long progress, bool isCompleted, bool isInit, long activityId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgID, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            // The task id is looked up directly in the CBattlePass table, with no id mapping
            // first.
            return CBattlePass.I(taskCfgID);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long uniqueId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            // cfgId is a CActvOnline row id. A missing row or a ContentID of 0 means there is no
            // pass, so the count is 0.
            var passID = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (passID == 0)
            {
                return 0;
            }

            // A missing CBattlePass row turns into group 0, which is then looked up like any other
            // key.
            var group = CBattlePass.I(passID)?.Group ?? 0;
            if (!CBattlePassReward.Instance.ContentIndexIds.TryGetValue(group, out var subActivityIds))
            {
                return 0;
            }

            return subActivityIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // subActivityId is a CBattlePassReward row id. Only its FreeReward is returned, and
            // PackReward is left out here.
            var row = CBattlePassReward.I(subActivityId);
            if (row == null)
            {
                return null;
            }

            return new List<int> { row.FreeReward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var passID = GetContentId(activityId);
            var group = CBattlePass.I(passID)?.Group ?? 0;
            if (!CBattlePassReward.Instance.ContentIndexIds.TryGetValue(group, out var subActivityIds))
            {
                // If the group is missing, or the activity data is missing below, the activity
                // counts as finished.
                return true;
            }

            var subActivityCount = subActivityIds.Vals.Count;
            var activityData = Master.GetActivityData(activityId);
            if (activityData == null)
            {
                return true;
            }

            // A stored finished flag ends the check early, before any per-item work.
            if (activityData.allSubActivityFinished)
            {
                return true;
            }

            var isPurchased = activityData.battlePassData?.purchased ?? false;
            // Every row in the group must be finished, for example 30 finished items for a 30-row
            // group. A pass that was not purchased never counts as finished here, even when every
            // free reward has been claimed.
            var isLastStage = activityData.finishSubItems.Count == subActivityCount;
            if (!isLastStage || !isPurchased)
            {
                return false;
            }

            // Every finished item's free reward must have been received.
            if (!activityData.finishSubItems.All(subItem => subItem.Value.received))
            {
                return false;
            }

            // The number of paid claims must equal the group size. A null battlePassData or
            // receivedIds counts as 0 claims, so a non-empty group fails this test.
            var rewardCount = activityData.battlePassData?.receivedIds?.Count ?? 0;
            return rewardCount == subActivityCount;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIActvBattlePass);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared first, so an early return leaves it empty rather than
            // holding stale rows.
            allSubActivityDatas.Clear();

            var passID = GetContentId(activityId);
            var group = CBattlePass.I(passID)?.Group ?? 0;
            if (!CBattlePassReward.Instance.ContentIndexIds.TryGetValue(group, out var subActivityIds))
            {
                return;
            }

            var metas = G.Player.GetMeta<ActivityMeta>();
            var activityData = metas.GetActivityData(activityId);
            var isPurchased = activityData?.battlePassData?.purchased ?? false;
            using var __ = ListPool<UI.UISubActivityData>.Get(out _);
            foreach (var subActivityId in subActivityIds.Vals)
            {
                var finished = metas.CheckSubActivityFinished(activityId, subActivityId);
                var received = false;
                var battlePassReceived = false;
                // Claim flags are only looked up for finished items. Unfinished rows report both
                // flags as false.
                if (finished)
                {
                    received = metas.CheckSubActivityReceived(activityId, subActivityId);
                    // isPurchased can only be true when activityData and battlePassData both
                    // exist, so the && stops those two from being dereferenced when null.
                    battlePassReceived = isPurchased && activityData.battlePassData.receivedIds.Contains(subActivityId);
                }

                var uiData = new UI.UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId,
                    Finished = finished,
                    Received = received,
                    BattlePassReceived = battlePassReceived
                };

                allSubActivityDatas.Add(uiData);
            }
        }

        /// <summary>
        /// Gathers each row's FreeReward and PackReward into one list. Duplicates are dropped and
        /// first-seen order is kept. itemIds is always null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var group = CBattlePass.I(contentId)?.Group ?? 0;
            itemIds = null;
            if (!CBattlePassReward.Instance.ContentIndexIds.TryGetValue(group, out var subActivityIds))
            {
                return null;
            }

            // The capacity is set to the group size, but the list can grow to twice that because
            // each row adds up to two ids.
            var rewardIds = new List<int>(subActivityIds.Vals.Count);
            foreach (var subActivityId in subActivityIds.Vals)
            {
                var row = CBattlePassReward.I(subActivityId);
                if (row != null)
                {
                    var rewardId = row.FreeReward;
                    if (!rewardIds.Contains(rewardId))
                    {
                        rewardIds.Add(rewardId);
                    }

                    rewardId = row.PackReward;
                    if (!rewardIds.Contains(rewardId))
                    {
                        rewardIds.Add(rewardId);
                    }
                }
            }

            return rewardIds;
        }
    }
}
