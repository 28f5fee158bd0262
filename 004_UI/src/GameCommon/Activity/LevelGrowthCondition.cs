/*
 * Handles the level-growth activity, where reaching configured player levels completes
 * sub-activities, and reaching them within a time limit also earns an extra reward. OnStart and
 * OnActivityStart replay the current level through OnPlayerLevelChanged, so levels already reached
 * are counted at once. For each open, unfinished activity that has data, that method keeps a
 * per-activity start time and adds each level reached quickly enough to extraFinishSubIds.
 * GetReward reads that list to add the limited-time reward, and CheckAllSubActivityFinished only
 * counts configs at or above the stored minimum level.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameEvent;
using GARBEZO.Localization;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition((int) ActivityType.LevelGrowth)]
    public class LevelGrowthCondition : ActivityTriggerConditionBase
    {

        protected override void OnStart(long now)
        {
            // The same level is passed as old and new because the handler only reads newLevel.
            int level = Master.GetLevel();
            OnPlayerLevelChanged(level, level);
        }

        public override void OnPlayerLevelChanged(int oldLevel, int newLevel)
        {
            var eventMgr = GetEventMgr();

            long now = GameTime.Time;
            // Skips activities that are closed, already finished, without data, or whose content
            // has no growth configs.
            foreach (var activityId in ActivityIds)
            {
                if (Master.CheckIsActivityOpen(activityId) != ErrCodeCommon.ErrCodeSuccess)
                {
                    continue;
                }

                if (Master.CheckAllSubActivityFinished(activityId))
                {
                    continue;
                }

                var item = Master.GetActivityData(activityId);
                if (item == null)
                {
                    continue;
                }

                int contentId = GetContentId(activityId);
                if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
                {
                    continue;
                }

                var finishSubItems = item.finishSubItems;
                var ids = value.Vals;
                // 冲级计时
                var levelGrowthData = item.levelGrowthData;
                bool isInit = false;
                // On the first visit a timer record is created starting now. isInit then lets the
                // loop below re-check entries even if they are already in finishSubItems.
                if (levelGrowthData == null)
                {
                    levelGrowthData = new ActivityLevelGrowthInfo()
                    {
                        startTime = now
                    };
                    item.levelGrowthData = levelGrowthData;
                    isInit = true;
                }
                var lastedLevelStartTime = levelGrowthData.startTime;
                // Time spent since the last recorded level, in GameTime.Time units.
                long diff = now - lastedLevelStartTime;
                int minLimitLevel = levelGrowthData.minLimitLevel;

                // Entries are walked in config order. The break at the first level above newLevel
                // stops all later entries, so it assumes the list rises by Level.
                foreach (var id in ids)
                {
                    var cfg = CActvGrowth.I(id);
                    if (cfg.Level < minLimitLevel)
                    {
                        continue;
                    }

                    if (newLevel < cfg.Level)
                    {
                        break;
                    }

                    if (!isInit && finishSubItems.ContainsKey(id))
                    {
                        continue;
                    }

                    // 所有到达的等级都满足
                    // 判断限制
                    if (cfg.LimitedTime > 0)
                    {
                        if (diff < cfg.LimitedTime)
                        {
                            if (!levelGrowthData.extraFinishSubIds.Contains(id))
                            {
                                levelGrowthData.extraFinishSubIds.Add(id);
                            }
                        }
                    }

                    // The timer restarts at now for every entry processed, so the next level's
                    // limit is measured from this change.
                    levelGrowthData.startTime = now;
                }
            }
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
            int level = Master.GetLevel();
            OnPlayerLevelChanged(level, level);
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var actvCfg = CActvOnline.I(cfgId);
            int contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
                return 0;
            
            if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return 0;
            }
            return value.Vals.Count;
        }

        /// <summary>
        /// Always includes the base reward, and adds LimitedTimeReward only when the id was reached
        /// within its limit. Returns null when the config is missing.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvGrowth.I(subActivityId);
            if (cfg == null)
                return null;
            var item = Master.GetActivityData(activityId);
            var values = new List<int>() { cfg.Reward };
            if (item?.levelGrowthData?.extraFinishSubIds.Contains(subActivityId) == true)
            {
                values.Add(cfg.LimitedTimeReward);
            }

            return values;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return true;
            }

            // A minimum of 0 counts every config. Example: levels 10, 20 and 30 with minLimitLevel
            // 20 give 2 required sub-activities.
            int minLimitLevel = Master.GetActivityData(activityId)?.levelGrowthData?.minLimitLevel ?? 0;
            if (minLimitLevel == 0)
            {
                return CheckAllSubActivityFinishedBase(activityId, value.Vals.Count);
            }
            int subActivityCount = 0;
            foreach (var id in value.Vals)
            {
                if (CActvGrowth.I(id).Level >= minLimitLevel)
                {
                    subActivityCount++;
                }
            }

            return CheckAllSubActivityFinishedBase(activityId, subActivityCount);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvPlayerLv);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Collects each config's base and limited-time reward ids without repeats; itemIds is
        /// always null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            
            if (!CActvGrowth.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return null;
            }

            var rewards = new List<int>(value.Vals.Count);
            foreach (var id in value.Vals)
            {
                var cfg = CActvGrowth.I(id);
                if (cfg != null)
                {
                    if (!rewards.Contains(cfg.Reward))
                        rewards.Add(cfg.Reward);
                    if (!rewards.Contains(cfg.LimitedTimeReward))
                        rewards.Add(cfg.LimitedTimeReward);
                }
            }
            
            return rewards;
        }
    }
}
