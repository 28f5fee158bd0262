/*
 * Handles the multi-stage score rank activity, which is shown with the King Road UI and its rank
 * view. Most lifecycle hooks and the task-provider progress methods are empty or return defaults;
 * GetTaskCfg maps a task id through ActivityUtils.RealActvScoreTaskID before looking up the
 * config. Completion needs the player to reach the last stage, finish every score goal of that
 * stage's score group, and have all finished entries received. Preview rewards combine each
 * stage's score-group rewards with its rank rewards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameCommon.Task;
using GameEvent;
using GARBEZO.Localization;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition((int) ActivityType.MultStActv)]
    public class MultiStageScoreRankCondition : ActivityTriggerConditionBase, ITaskDataProvider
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
            var actvCfg = CActvOnline.I(cfgId);
            int contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
                return 0;
            
            // The total comes from a per-content table, and GetValueOrDefault gives 0 for a
            // content with no entry.
            return CActvScoreMulti.Instance.TotalTaskCounts.GetValueOrDefault(contentId);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvScoreGroup.I(subActivityId);
            if (cfg == null)
                return null;
            return new List<int>() { cfg.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            if (!CActvScoreMulti.Instance.MultiActvScoreStageInfos.TryGetValue(contentId, out var stageInfo))
            {
                return true;
            }

            var item = Master.GetActivityData(activityId);
            if (item == null)
            {
                return true;
            }

            if (item.allSubActivityFinished)
            {
                return true;
            }
            
            // A stage below MaxStage is unfinished, whatever has been received so far.
            var stage = item.stage;
            if (stage < stageInfo.MaxStage)
            {
                return false;
            }

            // The last stage's config is found through Sid2IDs, and its score group gives the
            // number of goals. That stage's own finishSubItems must contain exactly that many
            // entries.
            var activityCfg = CActvScoreMulti.I(stageInfo.Sid2IDs[stage]);
            var scoreGroup = CActvScoreGroup.Instance.ContentIndexIds[activityCfg.ScoreGroup];

            if (item.stageItems[stage].finishSubItems.Count != scoreGroup.Vals.Count)
            {
                return false;
            }
            
            // The received check reads the item-level finishSubItems, not those of the stage.
            if (item.finishSubItems.Any(subItem => !subItem.Value.received))
            {
                return false;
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
            // Task ids are converted by ActivityUtils.RealActvScoreTaskID before the config
            // lookup.
            return CActvScoreTask.I(ActivityUtils.RealActvScoreTaskID(taskCfgID));
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgID, long uniqueId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvKingRoad);
        }
        
        /// <summary>
        /// With this type the base GetActivityRank builds UIActvKingRoadRankData and reads an
        /// optional group id argument.
        /// </summary>
        public override Type GetActivityRankUIType()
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
            // The aim score is shown with thousands separators inside the localized text.
            return LocalizationMgr.Format("Text_Actv_Aim_Scoe", UIHelper.ThreeDigitsCommaSeparated(cfg.AimScore));
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = null;
            
            if (!CActvScoreMulti.Instance.MultiActvScoreStageInfos.TryGetValue(contentId, out var stageInfo))
            {
                return null;
            }

            // For each stage config, the score-group rewards are added without repeats and only
            // when positive. The stage's rank rewards are then appended as returned, without that
            // check.
            foreach (var activityCfgId in stageInfo.Sid2IDs.Values)
            {
                if (CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(CActvScoreMulti.I(activityCfgId)?.ScoreGroup ?? 0, out var value))
                {
                    foreach (var value1 in value.Vals)
                    {
                        int rewardId = CActvScoreGroup.I(value1)?.Reward ?? 0;
                        if (rewardId > 0 && !rewardIds.Contains(rewardId))
                            rewardIds.Add(rewardId);
                    }
                }
                var rankCfg = CActvScoreMulti.I(activityCfgId);
                rewardIds.AddRange(ActivityUtils.GetRankReward(rankCfg?.RankID ?? 0));
            }
            
            return rewardIds;
        }
    }
}
