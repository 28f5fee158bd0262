/*
 * Drives the day-by-day GameMail activity. At startup and when activities start, it works out how
 * many days each open, unfinished activity has run. If that passes the stored stage, it fires
 * events carrying the new day. In CActvMail, ContentDay2MailID maps a content id to mail ids per
 * day, and ContentDay2ID gives the set of sub-activities that is counted. Preview reward ids come
 * from each mail's CMailTemplate. Day updates do nothing, so the refresh runs only from the two
 * start hooks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using UI;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.GameMail)]
    public class ActivityMailCondition : ActivityTriggerConditionBase
    {
        #region Override Functions

        protected override void OnInit()
        {
          
        }

        /// <summary>
        /// Startup and activity start run the same refresh. OnDayUpdate is empty, so a day change
        /// alone does not advance the stage.
        /// </summary>
        protected override void OnStart(long now)
        {RefreshActivities(now);
            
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
                // Activities that are closed or already fully finished are skipped.
                var isOpen = Master.CheckIsActivityOpen(activityId)&& !Master.CheckAllSubActivityFinished(activityId);
                if (!isOpen)
                {
                    continue;
                }

                var contentId = GetContentId(activityId);

                // Content without a per-day mail table is skipped, as are activities with no
                // stored data.
                if (!CActvMail.Instance.ContentDay2MailID.TryGetValue(contentId, out var day2MailIds))
                {
                    continue;
                }

                var actv = Master.GetActivityData(activityId);
                if (actv == null)
                {
                    continue;
                }

                // The day count runs from midnight UTC of the open day, not from the open moment,
                // and is rounded up. Example: opened at 10:00 and now 08:00 the next day is 1.33
                // days, so actvDay is 2; at 00:30 on the open day it is 1.
                var startUtc = GameTime.GetUtcDateTime(actv.openTime);
                var startDayTotalMs = new DateTime(startUtc.Year, startUtc.Month, startUtc.Day, 0, 0, 0, DateTimeKind.Utc);
                var nowUtc = GameTime.GetUtcDateTime();
            
                var totalDays = (nowUtc - startDayTotalMs).TotalDays;
            
                var actvDay = (int)Math.Ceiling(totalDays);
            
                var curStage = actv.stage;
                // Nothing fires unless the computed day is past the stored stage.
                if (actvDay <= curStage)
                {
                    continue;
                }
                
                //加载新的邮件，刷新时间
                eventMgr.FireEvent(TEventType.OnUpdateSubActivityFinishedReceiveReward, activityId, actvDay);
                // Both events carry the activity id and the new day, and the stage event is fired
                // after the reward event.
                eventMgr.FireEvent(TEventType.OnUpdateActivityStage, activityId, actvDay);
            }
        }

       #endregion
        /// <summary>
        /// 获取总子任务数量
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var actvCfg = CActvOnline.I(cfgId);
            var contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
            {
                return 0;
            }

            // The count uses ContentDay2ID, a different table from the ContentDay2MailID used for
            // rewards and for the refresh.
            if (!CActvMail.Instance.ContentDay2ID.TryGetValue(contentId, out var subActivityIds))
            {
                return 0;
            }

            return subActivityIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var contentId = GetContentId(activityId);
            if (!CActvMail.Instance.ContentDay2MailID.TryGetValue(contentId, out var awardGroupIds))
            {
                return null;
            }

            // The sub-activity id is a key into that content's day-to-mail map, and a missing key
            // yields 0. Any non-positive id returns null, and the returned list holds the mail id
            // itself.
            var mailId = awardGroupIds.Vals.GetValueOrDefault(subActivityId);
            if (mailId <= 0)
            {
                return null;
            }

            return new List<int> { mailId };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var activity = Master.GetActivityData(activityId);
          
            // No stored data counts as finished.
            if (activity == null)
            {
                return true;
            }
            
            
            var contentId = GetContentId(activityId);

            // A content id absent from ContentDay2ID counts as not finished, even before the
            // stored flag is checked.
            if (!CActvMail.Instance.ContentDay2ID.TryGetValue(contentId, out var subActivityIds))
            {
                return false;
            }
            if (activity.allSubActivityFinished)
            {
                return true;
            }

            // Without the flag, every configured sub-activity needs a finish entry and every entry
            // must be received. Example: 7 configured days with 6 entries gives false; 7 entries
            // all received gives true.
            if (activity.finishSubItems.Count != subActivityIds.Vals.Count)
            {
                return false;
            }
            
            return activity.finishSubItems.All(subItem => subItem.Value.received);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvMail);
        }


        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
           
        }
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            if (!CActvMail.Instance.ContentDay2MailID.TryGetValue(contentId, out var ids))
            {
                return null;
            }

            // Each day's mail id resolves to its template's RewardID. Zero or missing rewards are
            // skipped and repeats are kept once. itemIds is always null, and a content id with no
            // mail table returns null.
            var rewardIdList = new List<int>(ids.Vals.Count);
            foreach (var id in ids.Vals)
            {
                var rewardId = CMailTemplate.I(id.Value)?.RewardID ?? 0;
                if (rewardId != 0 && !rewardIdList.Contains(rewardId))
                {
                    rewardIdList.Add(rewardId);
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
