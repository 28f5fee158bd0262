/*
 * Implements the WonderScore trigger type, whose rewards are progress milestones: the Reward field
 * of a content id's CActvWonder config names a group in CActvWonderReward. GetSubActivityData
 * lists that group's milestones and marks each one finished or received from the activity's
 * finishProgressItems. Ranking follows the activity's wonderScoreData: a related activity id hands
 * the request to that activity, and otherwise a union rank type and a player rank type are passed
 * to the wonder rank screen. As an ITaskDataProvider it resolves configs from CActvWonderTask and
 * reports 0 progress and not completed.
 */
using alteria;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Task;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition((int)EActivityTriggerType.WonderScore)]
    public class ActivityWonderScoreCondition : ActivityTriggerConditionBase, ITaskDataProvider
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
            return 0;
        }

        /// <summary>
        /// Progress ids map straight to CActvWonderReward entries, and an unknown id returns null.
        /// </summary>
        public override IReadOnlyList<int> GetProgressReward(int progressId)
        {
            var cfg = CActvWonderReward.I(progressId);
            if (cfg == null) return null;
            return new List<int>() { cfg.Reward };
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

        void ITaskDataProvider.SetTaskProgress(int taskCfgId, long progress, bool isCompleted, bool isInit, long activityId)
        {
        }

        long ITaskDataProvider.GetTaskProgress(int taskCfgId, long activityId)
        {
            return 0;
        }

        ITaskCfg ITaskDataProvider.GetTaskCfg(int taskCfgId)
        {
            return CActvWonderTask.I(taskCfgId);
        }

        bool ITaskDataProvider.IsCompleted(int taskCfgId, long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvWonderScore);
        }

        public override Type GetActivityRankUIType()
        {
            return typeof(UIRank);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is emptied first, so any early return leaves it empty.
            allSubActivityDatas.Clear();
            // A missing wonder config gives group 0, which matches only if such a group exists.
            var rewardGroupId = CActvWonder.I(GetContentId(activityId))?.Reward ?? 0;
            if (!CActvWonderReward.Instance.GroupInfo.TryGetValue(rewardGroupId, out var matchIds))
            {
                return ;
            }
            // Without the player's activity data no rows are built, even when the reward group
            // exists.
            var activity = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
            if (activity == null)
            {
                return ;
            }
            foreach (var subActivityId in matchIds.IDs)
            {
                var subData = new UI.UISubActivityData()
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId
                };
                // Rows are added before their state is filled in; milestones absent from
                // finishProgressItems keep the default Finished and Received values.
                allSubActivityDatas.Add(subData);
                if (activity.finishProgressItems.TryGetValue(subActivityId, out var item))
                {
                    subData.Finished = item.finished;
                    subData.Received = item.received;
                }
            }
        }
        public override (Type, UIData) GetActivityRank(long activityId, params object[] args)
        {
            var activityCfg = Master.GetActivityCfg(activityId);
            if (activityCfg == null) return default;

            var alteriaActivity = Master.GetActivityData(activityId);
            // A missing config, activity data, wonder data or basic data each return the default
            // pair, with a null type and null data.
            if (alteriaActivity?.wonderScoreData?.basicData == null) return default;
            var basicData = alteriaActivity.wonderScoreData.basicData;
            
            // A positive relationActivityID hands the request to the related activity, so the rank
            // UI returned is the one built for that activity.
            if (basicData.relationActivityID > 0)
            {
                return Master.GetActivityRank(basicData.relationActivityID, args);
            }
            
            // The union rank comes first and the player rank second in the list given to the rank
            // screen.
            var rankTypes = new List<int>() { basicData.unionRankType, basicData.playerRankType };

            return (typeof(UIActvWonderRank), new UIActvWonderRankData()
            {
                ActivityID = activityId,
                RankIds = rankTypes,
            });
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            List<int> rewardIds = new List<int>();
            // itemIds is set to an empty list here rather than null, and it stays empty.
            itemIds = new List<int>();
            var rewardGroupId = CActvWonder.I(contentId)?.Reward ?? 0;
            if (!CActvWonderReward.Instance.GroupInfo.TryGetValue(rewardGroupId, out var matchIds))
            {
                return rewardIds;
            }
            // Positive milestone rewards are listed once each, in group order.
            foreach (var subActivityId in matchIds.IDs)
            {
                var rewardId = CActvWonderReward.I(subActivityId)?.Reward ?? 0;
                if (rewardId > 0 && !rewardIds.Contains(rewardId))
                {
                    rewardIds.Add(rewardId);
                }
            }
            return rewardIds;
        }
    }
}
