/*
 * Runs the hero champion road activity. Once per day it grants each open activity its configured
 * action time, and it exposes stage-progress rows as rewards. Day updates and activity start both
 * go through RefreshActivities, but only the day-update call changes data. Each grant is stamped
 * with the time it was made, and an event tells listeners that the activity info changed.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvHeroChampionRoad)]
    public class ActivityHeroChampionRoadCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
            RefreshActivities(now, true);
        }

        /// <summary>
        /// For each owned activity that is open and has data, nothing happens unless this is a day
        /// update. It also skips activities that already received action time today, so repeated
        /// day updates on the same day grant nothing extra. Otherwise the content config's
        /// ActionTime is added to todayActionTime, keeping the earlier value rather than replacing
        /// it. The grant time is then recorded and OnActvHeroChampionRoadInfoUpdate is fired with
        /// the activity ID.
        /// </summary>
        private void RefreshActivities(long now, bool isDayUpdate)
        {
            foreach (var actvId in ActivityIds)
            {
                if (!Master.CheckIsActivityOpen(actvId))
                    continue;
                var activityItem = Master.GetActivityData(actvId);
                if (activityItem == null)
                    continue;
                if(!isDayUpdate)
                    continue;
                if (GameTime.InSameDay(activityItem.heroChampionRoadData.addActionTime))
                    continue;
                
                var cfg = Cfg.CActvHeroChampionRoad.I(GetContentId(actvId));
                activityItem.heroChampionRoadData.todayActionTime += cfg.ActionTime;
                activityItem.heroChampionRoadData.addActionTime = GameTime.Time;
                GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnActvHeroChampionRoadInfoUpdate, actvId);
            }
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Passes isDayUpdate as false, so starting an activity grants no action time. The first
        /// grant waits for a day update.
        /// </summary>
        public override void OnActivityStart(IList<long> activityIds, long now)
        {
            RefreshActivities(now, false);
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        /// <summary>
        /// Sub-activity IDs are CStageProgress rows. A missing row gives null.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CStageProgress.I(subActivityId);
            if (cfg == null)
                return null;
            return new List<int> { cfg.RewardID };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvHeroChampionRoad);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Resolves the content's stage-progress group and adds each row's positive RewardID once,
        /// in group order. A missing group returns null rather than an empty list.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var stageProgressGroup = Cfg.CActvHeroChampionRoad.I(contentId)?.StageProgressGroupID ?? 0;
            itemIds = null;
            if (!Cfg.CStageProgress.Instance.Group2Ids.TryGetValue(stageProgressGroup, out var stageProgressGroups))
                return null;
            var result = new List<int>(stageProgressGroups.Vals.Count);
            foreach (var id in stageProgressGroups.Vals)
            {
                var cfg = Cfg.CStageProgress.I(id);
                if (cfg == null)
                    continue;
                var rewardID = cfg.RewardID;
                if (rewardID <= 0 || result.Contains(rewardID))
                    continue;
                result.Add(rewardID);
            }
            return result;
        }
    }
}
