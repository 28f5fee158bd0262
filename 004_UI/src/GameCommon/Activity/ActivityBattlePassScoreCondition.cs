/*
 * Serves score-based battle passes in the same way as the plain pass. A content id leads to
 * CBattlePassScore.RewardGroup, which keys CBattlePassScoreReward.GroupIds. Claims are stored per
 * sub-activity as an integer in battlePassScoreData.receivedIds and are compared bitwise with the
 * purchased value. Both the completion check and the UI build create battlePassScoreData with
 * purchased = 1 when it is absent, which writes into the stored activity data as a side effect of
 * reading it.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using Logic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.BattlePassScore)]
    public class ActivityBattlePassScoreCondition : ActivityTriggerConditionBase, ITaskDataProvider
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

        void ITaskDataProvider.SetTaskProgress(int taskCfgId, long progress, bool isCompleted, bool isInit, long uniqueId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgId, long uniqueId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgId)
        {
            // Before the CActvScoreTask lookup, the task id passes through
            // ActivityUtils.RealActvScoreTaskID.
            return CActvScoreTask.I(ActivityUtils.RealActvScoreTaskID(taskCfgId));
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgId, long uniqueId)
        {
            return false;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            // A missing CActvOnline row or a ContentID of 0 gives a count of 0. A missing
            // CBattlePassScore row falls through as reward group 0.
            var scoreID = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (scoreID == 0)
            {
                return 0;
            }

            var rewardGroup = CBattlePassScore.I(scoreID)?.RewardGroup ?? 0;
            if (!CBattlePassScoreReward.Instance.GroupIds.TryGetValue(rewardGroup, out var subActivityIds))
            {
                return 0;
            }

            return subActivityIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var row = CBattlePassScoreReward.I(subActivityId);
            if (row == null)
            {
                return null;
            }

            // Only FreeReward is returned. AdvanceReward and SuperReward appear only in the
            // preview list.
            return new List<int> { row.FreeReward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var scoreID = GetContentId(activityId);
            var rewardGroup = CBattlePassScore.I(scoreID)?.RewardGroup ?? 0;
            if (!CBattlePassScoreReward.Instance.GroupIds.TryGetValue(rewardGroup, out var subActivityIds))
            {
                // Here a missing group or missing data counts as not finished, the opposite of the
                // plain battle pass.
                return false;
            }

            var subActivityCount = subActivityIds.Vals.Count;
            var activityData = Master.GetActivityData(activityId);
            if (activityData == null)
            {
                return false;
            }

            // When the record is absent, a default is stored in the activity data so that the
            // bitwise test below always has a purchased value.
            activityData.battlePassScoreData ??= new alteria.ActivityBattlePassScoreData{ purchased = 1 };
            var purchased = activityData.battlePassScoreData.purchased;
            // Every sub-activity in the group must be finished before the claim bits are checked.
            var isLastStage = activityData.finishSubItems.Count == subActivityCount;
            if (!isLastStage)
            {
                return false;
            }

            // (v | purchased) == purchased holds when v sets no bits outside purchased. For
            // example, with purchased = 3, v = 1 passes (1|3 = 3) and v = 4 fails (4|3 = 7). An
            // empty receivedIds makes All return true.
            return activityData.battlePassScoreData.receivedIds.All(kv => (kv.Value | purchased) == purchased);
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIActvBattlePassScore);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            // The list is cleared first, so every early return leaves it empty.
            allSubActivityDatas.Clear();

            var scoreID = GetContentId(activityId);
            var rewardGroup = CBattlePassScore.I(scoreID)?.RewardGroup ?? 0;
            if (!CBattlePassScoreReward.Instance.GroupIds.TryGetValue(rewardGroup, out var subActivityIds))
            {
                return;
            }

            var metas = G.Player.GetMeta<ActivityMeta>();
            var activityData = metas.GetActivityData(activityId);
            // Unlike the plain battle pass, missing activity data produces no rows at all.
            if (activityData == null)
            {
                return;
            }

            // The same default record is created here, so opening the UI can also write to the
            // activity data.
            activityData.battlePassScoreData ??= new alteria.ActivityBattlePassScoreData{ purchased = 1 };
            using var __ = ListPool<UI.UISubActivityData>.Get(out _);
            foreach (var subActivityId in subActivityIds.Vals)
            {
                var finished = metas.CheckSubActivityFinished(activityId, subActivityId);
                var battlePassScoreReceived = 0;
                if (finished)
                {
                    // Finished rows without an entry read as 0, and unfinished rows always report
                    // 0.
                    battlePassScoreReceived = activityData.battlePassScoreData.receivedIds.GetValueOrDefault(subActivityId, 0);
                }

                var uiData = new UI.UISubActivityData
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId,
                    Finished = finished,
                    BattlePassScoreReceived = battlePassScoreReceived
                };

                allSubActivityDatas.Add(uiData);
            }
        }

        /// <summary>
        /// Gathers the Free, Advance and Super reward ids of every row. Ids of 0 or below and
        /// duplicates are skipped, and first-seen order is kept. itemIds is null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardGroup = CBattlePassScore.I(contentId)?.RewardGroup ?? 0;
            itemIds = null;
            if (!CBattlePassScoreReward.Instance.GroupIds.TryGetValue(rewardGroup, out var subActivityIds))
            {
                return null;
            }

            var rewardIds = new List<int>(subActivityIds.Vals.Count);
            foreach (var subActivityId in subActivityIds.Vals)
            {
                var row = CBattlePassScoreReward.I(subActivityId);
                if (row != null)
                {
                    var rewardId = row.FreeReward;
                    if (rewardId > 0 && !rewardIds.Contains(rewardId))
                    {
                        rewardIds.Add(rewardId);
                    }

                    rewardId = row.AdvanceReward;
                    if (rewardId > 0 && !rewardIds.Contains(rewardId))
                    {
                        rewardIds.Add(rewardId);
                    }

                    rewardId = row.SuperReward;
                    if (rewardId > 0 && !rewardIds.Contains(rewardId))
                    {
                        rewardIds.Add(rewardId);
                    }
                }
            }

            return rewardIds;
        }
    }
}
