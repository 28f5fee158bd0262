/*
 * Runs the idle activity, which is registered under ActvFinishing. An activity's config ID leads
 * through its content ID to an idle config, whose GroupLevel selects a group of idle levels. The
 * group's server-reward levels are the sub-activities. Their group-relative level numbers are
 * turned into CIdleLevel IDs with FishingConst.NewCfgID, and GetReward, GetSubActivityDesc and the
 * player's activity meta all key on that combined ID. Per-level finished and received flags come
 * from ActivityMeta. The progress shown is one score for the whole activity, measured against each
 * level's Number.
 */
using System;
using System.Collections.Generic;
using GameCommon.Const;
using alteria;

namespace GameCommon.Activity
{
    /// <summary>
    /// 闲置活动
    /// </summary>
    [ActivityTriggerCondition(ActivityType.ActvFinishing)]
    public sealed class ActivityFishingCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit() { }

        /// <summary>
        /// Progress IDs are rows of CActvIdleLvReward. A missing row gives null.
        /// </summary>
        public override IReadOnlyList<int> GetProgressReward(int progressId)
        {
            var cfg = Cfg.CActvIdleLvReward.I(progressId);
            if (cfg == null)
                return null;
            return new List<int>{cfg.Reward};
        }

        /// <summary>
        /// Counts the server-reward levels listed for the activity's level group. An unknown group
        /// gives 0.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            var groupLevel = GetActvIdleGroupID(cfgId);
            if (!Cfg.CIdleLevel.Instance.GroupServerRewardLevels.TryGetValue(groupLevel,
                    out var originalLevels))
                return 0;
            return originalLevels.Vals.Count;
        }

        /// <summary>
        /// Returns the level's SeverReward only when the row exists and the reward is positive, and
        /// null otherwise. For a missing row the null-conditional comparison is false.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = Cfg.CIdleLevel.I(subActivityId);
            if (cfg?.SeverReward > 0)
                return new List<int> { cfg.SeverReward };
            return null;
        }

        /// <summary>
        /// If the group has no server-reward levels, the activity counts as finished. Otherwise the
        /// base check compares against the number of those levels.
        /// </summary>
        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var groupLevel = GetActvIdleGroupID(Master.GetActivityCfgID(activityId));
            if (!Cfg.CIdleLevel.Instance.GroupServerRewardLevels.TryGetValue(groupLevel,
                    out var originalLevels))
                return true;
            return CheckAllSubActivityFinishedBase(activityId, originalLevels.Vals.Count);
        }

        public static int GetActvIdleContentID(int cfgID)
        {
            var cfg = Cfg.CActvOnline.I(cfgID);
            if (cfg == null)
                return 0;
            return cfg.ContentID;
        }

        /// <summary>
        /// Chains config ID to content ID to the idle config's GroupLevel, falling back to 0 at any
        /// missing link.
        /// </summary>
        public static int GetActvIdleGroupID(int activityCfgID)
        {
            var contentID = GetActvIdleContentID(activityCfgID);
            return Cfg.CActvIdle.I(contentID)?.GroupLevel ?? 0;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvIdle);
        }

        /// <summary>
        /// Rebuilds the caller's list from scratch, with one entry per server-reward level whose
        /// CIdleLevel row exists. Received is looked up only for finished levels, so unfinished
        /// levels always report false.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            allSubActivityDatas.Clear();

            var groupLevel = GetActvIdleGroupID(Master.GetActivityCfgID(activityId));
            if (!Cfg.CIdleLevel.Instance.GroupServerRewardLevels.TryGetValue(groupLevel,
                    out var originalLevels))
                return;
            using var scope = Pool.ListPool<UI.UISubActivityData>.Get(out var allSubActivityData);

            var actvMeta = Logic.G.Player.GetMeta<Logic.ActivityMeta>();
            foreach (var originalLevel in originalLevels.Vals)
            {
                // Original levels are relative to the group, so they are combined with the group
                // before being used as config and meta keys.
                var level = FishingConst.NewCfgID(groupLevel, originalLevel);
                var completed = actvMeta.CheckSubActivityFinished(activityId, level);
                var rewarded = false;
                if (completed)
                    rewarded = actvMeta.CheckSubActivityReceived(activityId, level);
                // Progress is the activity-wide score and is the same for every level.
                // TotalProgress is the level's own target Number.
                var progress = actvMeta.GetActivityProgressScore(activityId);
                var cfg = Cfg.CIdleLevel.I(level);
                if (cfg != null)
                {
                    var subActivityData = new UI.UISubActivityData
                    {
                        ActivityId = activityId,
                        SubActivityId = level,
                        Finished = completed,
                        Received = rewarded,
                        Rewards = new List<int> { cfg.SeverReward },
                        Progress = progress,
                        TotalProgress = cfg.Number
                    };
                    allSubActivityDatas.Add(subActivityData);
                }
            }
        }

        /// <summary>
        /// Formats the level's target score with thousands separators and places it into the
        /// localized goal text. An unknown level gives an empty string.
        /// </summary>
        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = Cfg.CIdleLevel.I(subActivityId);
            if (cfg == null)
                return string.Empty;

            return GARBEZO.Localization.LocalizationMgr.Format("Text_Actv_Aim_Scoe",
                UI.UIHelper.ThreeDigitsCommaSeparated(cfg.Number));
        }
        
        /// <summary>
        /// Scans every level from the group's minimum to its maximum, inclusive. For each level it
        /// adds the server reward and then the completion reward, skipping zero or missing values
        /// and duplicates. Example: levels 1–2 with rewards (5, 6) and (5, 7) yield [5, 6, 7].
        /// itemIds stays null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            var groupLevel = Cfg.CActvIdle.I(contentId)?.GroupLevel??0;
            var minLevel = Cfg.CIdleLevel.Instance.GroupMinLevel[groupLevel];
            var maxLevel = Cfg.CIdleLevel.Instance.GroupMaxLevel[groupLevel];
            var result = new List<int>();
            for (var originalLevel = minLevel; originalLevel <= maxLevel; originalLevel++)
            {
                var level = FishingConst.NewCfgID(groupLevel, originalLevel);
                var sseverReward = Cfg.CIdleLevel.I(level)?.SeverReward??0;
                if (sseverReward > 0 && !result.Contains(sseverReward))
                {
                    result.Add(sseverReward);
                }
                var completeReward = Cfg.CIdleLevel.I(level)?.CompleteReward??0;
                if (completeReward > 0 && !result.Contains(completeReward))
                {
                    result.Add(completeReward);
                }
            }
            return result;
        }
    }
}
