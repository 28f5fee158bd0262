/*
 * Runs the PaySign activity type. At startup and at activity start it computes the current day of
 * each open, unfinished activity. It fires a finished event for every reward day newly reached
 * since the stored stage, then a stage event with the new day. Sub-activities are
 * CActvLoginRewardGroup rows, found through the content's CActvLoginPurchase Group, and each row
 * carries a Day and one Reward. GetSubActivityIds is the shared lookup used by refresh, counting
 * and previews. Day updates do nothing.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using UI;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.PaySign)]
    public class ActivityPaySignCondition : ActivityTriggerConditionBase
    {
        #region Override Functions

        protected override void OnInit()
        {
          
        }

        protected override void OnStart(long now)
        {
            // Startup and activity start share one refresh, and OnDayUpdate is empty.
            RefreshActivities(now);
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
            RefreshActivities(now);
            
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
            
        }

        /// <summary>
        /// 每日刷新活动
        /// </summary>
        public void RefreshActivities(long now)
        {
            var eventMgr = GetEventMgr();
            foreach (var activityId in ActivityIds)
            {
                // Closed or fully finished activities are skipped, as are ones without stored data
                // or without a reward group.
                var isOpen = Master.CheckIsActivityOpen(activityId)&& !Master.CheckAllSubActivityFinished(activityId);
                if (!isOpen)
                {
                    continue;
                }

                var actv = Master.GetActivityData(activityId);
                if (actv == null)
                {
                    continue;
                }

                var contentId = GetContentId(activityId);
            
                var subActivityIds = GetSubActivityIds(contentId);
                if (subActivityIds is null)
                {
                    continue;
                }

                // Days count from midnight UTC of startTime and are rounded up. Example: started
                // at 15:00 and now 09:00 two calendar days later is 2.375 days from that midnight,
                // so actvDay is 3.
                var startUtc = GameTime.GetUtcDateTime(actv.startTime);
                var startDayTotalMs = new DateTime(startUtc.Year, startUtc.Month, startUtc.Day, 0, 0, 0, DateTimeKind.Utc);
                var nowUtc = GameTime.GetUtcDateTime();

                var totalDays = (nowUtc - startDayTotalMs).TotalDays;

                var actvDay = (int)Math.Ceiling(totalDays);

                var curStage = actv.stage;
                if (actvDay <= curStage)
                {
                    continue;
                }
                
                //开启新的活动，刷新时间
                foreach (var subActivityId in subActivityIds)
                {
                    // Each row whose Day lies in (curStage, actvDay] fires a finished event. The
                    // loop stops at the first row whose Day is beyond actvDay, so rows listed
                    // after it are not checked. Example: stage 2, actvDay 4 and days 1 to 7 in
                    // order fire for days 3 and 4 and stop at 5.
                    var day = CActvLoginRewardGroup.I(subActivityId).Day;
                    if (day> curStage && day <= actvDay)
                    {
                        eventMgr.FireEvent(TEventType.OnUpdateSubActivityFinished, activityId, subActivityId);
                        continue;
                    }

                    if (day > actvDay)
                    {
                        break;
                    }
                }
                
                // After the per-day events, this event moves the stage to actvDay.
                eventMgr.FireEvent(TEventType.OnUpdateActivityStage, activityId, actvDay);
            }
        }
        #endregion
        
        /// <summary>
        /// Resolves the content id to the purchase config's Group, then to that group's row ids. It
        /// returns null when either is missing, and callers treat null as having no sub-activities.
        /// </summary>
        public IReadOnlyList<int> GetSubActivityIds(int contentId)
        {
            var groupId = CActvLoginPurchase.I(contentId)?.Group ?? 0;
            if (groupId == 0)
            {
                return null;
            }

            return CActvLoginRewardGroup.Instance.ContentIndexIds
                .GetValueOrDefault(groupId)?.Vals;
        }
        
        /// <summary>
        /// 获取总子任务数量
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            // The content id comes from GetContentId with the id passed in. The count is 0 when no
            // group is found.
            var contentId = GetContentId(cfgId);
            return GetSubActivityIds(contentId)?.Count ?? 0;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvLoginRewardGroup.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            return new List<int> { cfg.Reward };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            // A missing group id or group entry counts as finished. Otherwise the base check runs
            // against the group size.
            var groupId = CActvLoginPurchase.I(GetContentId(activityId))?.Group ?? 0;
            if (groupId == 0)
            {
                return true;
            }
            var subIds = CActvLoginRewardGroup.Instance.ContentIndexIds
                .GetValueOrDefault(groupId)?.Vals;
            if (subIds is null)
            {
                return true;
            }
            return CheckAllSubActivityFinishedBase(activityId, subIds.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvLogin);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
           
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            var subActivityIds = GetSubActivityIds(contentId);
            if (subActivityIds is null)
            {
                return null;
            }

            // Each row's Reward is added once, in group order, skipping missing rows. itemIds is
            // always null, and a missing group returns null.
            var rewardIdList = new List<int>(subActivityIds.Count);
            foreach (var id in subActivityIds)
            {
                var cfg = CActvLoginRewardGroup.I(id);
                if (cfg == null)
                {
                    continue;
                }

                if (!rewardIdList.Contains(cfg.Reward))
                {
                    rewardIdList.Add(cfg.Reward);
                }
            }

            return rewardIdList;
        }

        #region 唯一接口
        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            return string.Empty;
        }

        #endregion
    }
}
