/*
 * Drives a login-reward activity whose sub-activities are CActvLogin rows grouped by content id.
 * When activities start, RefreshActivities counts how many UTC calendar days have passed since
 * each open, unfinished activity opened. If that count is past the stored stage, it fires a
 * finished event for the row whose StageID equals the count, then a stage update capped at the row
 * count. The reward, count, completion and preview queries all resolve the content id through the
 * same CActvLogin.Instance.ContentIndexIds lookup.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_RESIGN_ACTIVITY)]
    public class ActivityResignCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        /// <summary>
        /// This is the only place that calls RefreshActivities; OnDayUpdate is empty, so stages
        /// move only when activities start.
        /// </summary>
        public override void OnActivityStart(IList<long> activityIds, long now)
        {
            RefreshActivities(now);
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        public void RefreshActivities(long now)
        {
            IEventMgr eventMgr = GetEventMgr();
            foreach (var activityId in ActivityIds)
            {
                // Closed activities, and those whose sub-activities are all finished, are skipped,
                // so no events fire for them.
                if (Master.CheckIsActivityOpen(activityId) && !Master.CheckAllSubActivityFinished(activityId))
                {
                    int contentId = GetContentId(activityId);
                    if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId,
                        out CListInt32InnerMessage cListInt32InnerMessage))
                    {
                        // A content id with no indexed rows has nothing to mark, so this activity
                        // is left as it is.
                        continue;
                    }

                    var activity = Master.GetActivityData(activityId);
                    if (activity != null)
                    {
                        DateTime startTime = GameTime.GetUtcDateTime(activity.openTime);
                        // Truncating the open time to UTC midnight makes the count calendar days,
                        // not 24-hour spans. For example, opening at 15:00 and checking at 10:00
                        // the next day gives 34 hours, or 1.42 days, which rounds up to day 2.
                        startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, 0, 0, 0, DateTimeKind.Utc);
                        TimeSpan diff = GameTime.GetUtcDateTime() - startTime;
                        int dayPassed = (int)Math.Ceiling(diff.TotalDays);
                        int curDay = activity.stage;
                        // Only a day count beyond the stored stage does anything, so a second
                        // refresh on the same day fires nothing new.
                        if (dayPassed > curDay)
                        {
                            // Only the row whose StageID equals the day count is reported
                            // finished. The early break on a larger StageID expects the list to be
                            // in ascending StageID order.
                            foreach (var cfgId in cListInt32InnerMessage.Vals)
                            {
                                int day = CActvLogin.I(cfgId).StageID;
                                if (day == dayPassed)
                                {
                                    eventMgr.FireEvent(TEventType.OnUpdateSubActivityFinished, activityId, cfgId);
                                    break;
                                }
                                else if (day > dayPassed)
                                {
                                    break;
                                }
                            }

                            // The stage is capped at the row count: with seven rows and a day
                            // count of 9, the stage sent is 7.
                            dayPassed = Math.Min(dayPassed, cListInt32InnerMessage.Vals.Count);
                            eventMgr.FireEvent(TEventType.OnUpdateActivityStage, activityId, dayPassed);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the row's single Reward id in a list; null means the id has no CActvLogin row.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            CActvLoginCfg cfg = CActvLogin.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            var rewardIds = new List<int>();
            rewardIds.Add(cfg.Reward);
            return rewardIds;
        }

        /// <summary>
        /// cfgId is a CActvOnline id, not a content id, so it is mapped through ContentID first. A
        /// missing row, a zero ContentID or a missing index entry all give 0.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var onlineCfg = CActvOnline.I(cfgId);
            int contentId = onlineCfg?.ContentID ?? 0;
            if (contentId == 0)
            {
                return 0;
            }

            if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return 0;
            }

            return cListInt32InnerMessage.Vals.Count;
        }

        /// <summary>
        /// A content id with no index entry counts as finished. Otherwise the base check is given
        /// the row count as the total.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, cListInt32InnerMessage.Vals.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvResignLogin);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }


        /// <summary>
        /// Collects each row's Reward once, in list order. itemIds is always null, and an unknown
        /// content id yields null rather than an empty list.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return null;
            }

            var rewardIds = new List<int>(cListInt32InnerMessage.Vals.Count);
            foreach (var cfgId in cListInt32InnerMessage.Vals)
            {
                var cfg = CActvLogin.I(cfgId);
                if (cfg != null && !rewardIds.Contains(cfg.Reward))
                {
                    rewardIds.Add(cfg.Reward);
                }
            }

            return rewardIds;
        }
    }
}
