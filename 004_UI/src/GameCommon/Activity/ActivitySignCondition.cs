/*
 * Drives a daily sign-in activity whose sub-activities are CActvLogin rows indexed by content id.
 * RefreshActivities runs both when the condition starts and when activities start. For each open,
 * unfinished activity it counts UTC calendar days since opening. When that count is past the
 * stored stage, it fires a finished event for every row whose StageID falls after the stage and up
 * to the count, then a stage update capped at the row count.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_SIGN)]
    public class ActivitySignCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        /// <summary>
        /// Refreshing here as well as in OnActivityStart brings stages up to the current day as
        /// soon as the condition starts.
        /// </summary>
        protected override void OnStart(long now)
        {
            RefreshActivities(now);
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
            RefreshActivities(now);
        }

        /// <summary>
        /// Day changes are not handled; stages only advance through OnStart and OnActivityStart.
        /// </summary>
        public override void OnDayUpdate(int dayPassed, long now)
        {
        }

        public void RefreshActivities(long now)
        {
            IEventMgr eventMgr = GetEventMgr();
            foreach (var activityId in ActivityIds)
            {
                // Closed activities, and those already fully finished, fire no events.
                if (Master.CheckIsActivityOpen(activityId) && !Master.CheckAllSubActivityFinished(activityId))
                {
                    int contentId = GetContentId(activityId);
                    if (!CActvLogin.Instance.ContentIndexIds.TryGetValue(contentId,
                        out CListInt32InnerMessage cListInt32InnerMessage))
                    {
                        // A content id without indexed rows has no days to mark, so the activity
                        // is skipped.
                        continue;
                    }

                    var activity = Master.GetActivityData(activityId);
                    if (activity != null)
                    {
                        DateTime startTime = GameTime.GetUtcDateTime(activity.openTime);
                        // Counting starts from UTC midnight of the open day. For example, opening
                        // at 20:00 and checking at 01:00 two days later gives 29 hours, or 1.21
                        // days, which rounds up to day 2.
                        startTime = new DateTime(startTime.Year, startTime.Month, startTime.Day, 0, 0, 0, DateTimeKind.Utc);
                        TimeSpan diff = GameTime.GetUtcDateTime() - startTime;
                        int dayPassed = (int)Math.Ceiling(diff.TotalDays);
                        int curDay = activity.stage;
                        // Nothing fires until the day count passes the stored stage, so a repeat
                        // refresh on the same day adds no events.
                        if (dayPassed > curDay)
                        {
                            foreach (var cfgId in cListInt32InnerMessage.Vals)
                            {
                                int day = CActvLogin.I(cfgId).StageID;
                                // Every row in the gap is reported, not just today's: with stage 2
                                // and day count 4, events fire for StageID 3 and 4. The break on a
                                // larger StageID expects the rows sorted by StageID.
                                if (day > curDay && day <= dayPassed)
                                {
                                    eventMgr.FireEvent(TEventType.OnUpdateSubActivityFinished, activityId, cfgId);
                                }
                                else if (day > dayPassed)
                                {
                                    break;
                                }
                            }

                            // Capping at the row count keeps the stage from pointing past the last
                            // row; with seven rows and day count 10, the stage sent is 7.
                            dayPassed = Math.Min(dayPassed, cListInt32InnerMessage.Vals.Count);
                            eventMgr.FireEvent(TEventType.OnUpdateActivityStage, activityId, dayPassed);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the CActvOnline id to its ContentID before counting rows; a missing config or index
        /// entry gives 0.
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
        /// Returns the row's single Reward id in a list, or null for an unknown row id.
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
        /// A content id with no index entry is treated as finished; otherwise the row count is
        /// passed to the base check as the total.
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
            return typeof(UI.UIActvSevenLogin);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Each distinct Reward is listed once, in row order. An unknown content id returns null,
        /// and itemIds is always null.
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
