/*
 * Serves cross-prepare activities, which are staged score activities. A content id keys
 * CActvScoreMulti.MultiActvScoreStageInfos, whose Sid2IDs map each stage to a CActvScoreMulti row.
 * Each row has a ScoreGroup of CActvScoreGroup sub-activities, each with an AimScore and a Reward,
 * and a RankID for rank rewards. The count comes from the precomputed TotalTaskCounts, and
 * completion walks activityData.stageItems stage by stage.
 */
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Task;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using UI;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.CrossPrepare)]
    public class ActivityCrossPrepareCondition : ActivityTriggerConditionBase, ITaskDataProvider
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

        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        public override void OnPlayerLevelChanged(int last, int now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var scoreID = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (scoreID == 0)
            {
                return 0;
            }

            // GetValueOrDefault gives 0 for a scoreID with no entry.
            return CActvScoreMulti.Instance.TotalTaskCounts.GetValueOrDefault(scoreID);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // subActivityId is a CActvScoreGroup row id, and its single Reward is returned.
            var row = CActvScoreGroup.I(subActivityId);
            if (row == null)
            {
                return null;
            }

            return new List<int> { row.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var scoreID = GetContentId(activityId);
            if (!CActvScoreMulti.Instance.MultiActvScoreStageInfos.TryGetValue(scoreID, out var stageInfo))
            {
                // Missing stage info or missing activity data counts as finished.
                return true;
            }

            var activityData = Master.GetActivityData(activityId);
            if (activityData == null)
            {
                return true;
            }

            if (activityData.allSubActivityFinished)
            {
                return true;
            }

            var stage = activityData.stage;
            // Any stage below MaxStage is unfinished. For example, with MaxStage 3 and the player
            // on stage 2, this returns false.
            if (stage < stageInfo.MaxStage)
            {
                return false;
            }

            // At the final stage, that stage's ScoreGroup gives its task list. Every task of the
            // current stage must be finished.
            var cfg = CActvScoreMulti.I(stageInfo.Sid2IDs[stage]);
            var tasks = CActvScoreGroup.Instance.ContentIndexIds[cfg.ScoreGroup];
            if (activityData.stageItems[stage].finishSubItems.Count != tasks.Vals.Count)
            {
                return false;
            }

            // Then every finished item in every stage, earlier stages included, must have been
            // received.
            foreach (var kv in activityData.stageItems)
            {
                if (kv.Value.finishSubItems.Any(subItem => !subItem.Value.received))
                {
                    return false;
                }
            }

            return true;
        }

        void ITaskDataProvider.SetTaskProgress(int taskCfgID, long progress, bool isCompleted, bool isInit, long uniqueId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgID, long uniqueId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgID)
        {
            // As in the score pass, the task id is mapped through RealActvScoreTaskID before the
            // CActvScoreTask lookup.
            return CActvScoreTask.I(ActivityUtils.RealActvScoreTaskID(taskCfgID));
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long uniqueId)
        {
            return false;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvKingRoad2);
        }

        public override System.Type GetActivityRankUIType()
        {
            return typeof(UIActvKingRoadRank);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = CActvScoreGroup.I(subActivityId);
            if (cfg == null)
            {
                return string.Empty;
            }

            // A missing config gives an empty string. Otherwise AimScore is formatted with
            // UIHelper.ThreeDigitsCommaSeparated into the "Text_Actv_Aim_Scoe" text.
            return LocalizationMgr.Format("Text_Actv_Aim_Scoe", UIHelper.ThreeDigitsCommaSeparated(cfg.AimScore));
        }

        /// <summary>
        /// For each stage row, the group's distinct reward ids above 0 are added, then that stage's
        /// rank rewards. Rank rewards are appended without deduplication, using RankID 0 when the
        /// row is missing. itemIds is null, and missing stage info returns null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            var rewardIds = new List<int>();
            if (!CActvScoreMulti.Instance.MultiActvScoreStageInfos.TryGetValue(contentId, out var stageInfo))
            {
                return null;
            }

            foreach (var subID in stageInfo.Sid2IDs.Values)
            {
                if (CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(CActvScoreMulti.I(subID)?.ScoreGroup ?? 0,
                        out var idList))
                {
                    foreach (var subActivityId in idList.Vals)
                    {
                        var rewardId = CActvScoreGroup.I(subActivityId)?.Reward ?? 0;
                        if (rewardId > 0 && !rewardIds.Contains(rewardId))
                        {
                            rewardIds.Add(rewardId);
                        }
                    }
                }

                rewardIds.AddRange(ActivityUtils.GetRankReward(CActvScoreMulti.I(subID)?.RankID ?? 0));
            }

            return rewardIds;
        }
    }
}
