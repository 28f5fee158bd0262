/*
 * Handles the power score rank activity. Its sub-activities are the entries of a score group,
 * found in two steps: the activity config's ContentID selects a CActvScore config, and that
 * config's ScoreGroup selects the group. The lifecycle hooks are empty, and progress is read from
 * ActivityMeta on demand. GetSubActivityData builds the UI list with unclaimed goals first and
 * claimed goals last, and orders each part by rising aim score.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using GARBEZO.Localization;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition((int) ActivityType.PwCapActv)]
    public class PowerCapRankCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnPlayerLevelChanged(int last, int now)
        {
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        /// <summary>
        /// Returns 0 when either step of the lookup fails, since a missing config gives group id 0.
        /// </summary>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            int contentId = GetActvScoreSubActivityGroupID(cfgId);
            if (!CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return 0;
            }

            return value.Vals.Count;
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
            int contentId = GetActvScoreSubActivityGroupID(Master.GetActivityCfgID(activityId));
            if (!CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return true;
            }
            
            return CheckAllSubActivityFinishedBase(activityId, value.Vals.Count);
        }

        /// <summary>
        /// Step one: the activity config id maps to its ContentID, or 0 when the config is missing.
        /// </summary>
        public static int GetActvScoreSingleGroupID(int cfgID)
        {
            var cfg = CActvOnline.I(cfgID);
            return cfg?.ContentID ?? 0;
        }

        /// <summary>
        /// Step two: the ContentID maps to a CActvScore config, whose ScoreGroup is the
        /// sub-activity group, or 0.
        /// </summary>
        public static int GetActvScoreSubActivityGroupID(int activityCfgID)
        {
            var cfg = CActvScore.I(GetActvScoreSingleGroupID(activityCfgID));
            return cfg?.ScoreGroup ?? 0;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvScoreTemplate);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            // The caller's list is cleared first, so it holds only this activity's entries
            // afterwards.
            allSubActivityDatas.Clear();

            int contentId = GetActvScoreSubActivityGroupID(Master.GetActivityCfgID(activityId));
            if (!CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(contentId, out var value))
            {
                return;
            }

            var player = G.Player.GetMeta<ActivityMeta>();
            // Received entries are gathered in a pooled list, which is returned to the pool when
            // this method exits.
            using var pooledSubActivityDatas = ListPool<UISubActivityData>.Get(out var receiveSubActivityDatas);
            foreach (var subActivityId in value.Vals)
            {
                var finished = player.CheckSubActivityFinished(activityId, subActivityId);
                var received = false;
                // The received flag is only checked for finished sub-activities and stays false
                // otherwise.
                if (finished)
                {
                    received = player.CheckSubActivityReceived(activityId, subActivityId);
                }

                // Every entry shows the same activity-wide score as its progress, measured against
                // its own AimScore.
                var activityProgressScore = player.GetActivityProgressScore(activityId);
                var cfg = CActvScoreGroup.I(subActivityId);
                var subActivityData = new UISubActivityData()
                {
                    ActivityId = activityId,
                    SubActivityId = subActivityId,
                    Finished = finished,
                    Received = received,
                    Rewards = new List<int>() { cfg.Reward },
                    Progress = activityProgressScore,
                    TotalProgress = cfg.AimScore
                };
                if (received)
                {
                    receiveSubActivityDatas.Add(subActivityData);
                }
                else
                {
                    allSubActivityDatas.Add(subActivityData);
                }
            }

            // Example: aims 100, 500 and 1000, with the 500 goal received, come out in the order
            // 100, 1000, 500.
            allSubActivityDatas.Sort((a, b) => CActvScoreGroup.I(a.SubActivityId).AimScore
                .CompareTo(CActvScoreGroup.I(b.SubActivityId).AimScore));
            receiveSubActivityDatas.Sort((a, b) => CActvScoreGroup.I(a.SubActivityId).AimScore
                .CompareTo(CActvScoreGroup.I(b.SubActivityId).AimScore));

            allSubActivityDatas.AddRange(receiveSubActivityDatas);
        }

        public override string GetSubActivityDesc(long activityId, int subActivityId)
        {
            var cfg = CActvScoreGroup.I(subActivityId);
            if (cfg == null)
            {
                return string.Empty;
            }

            return LocalizationMgr.Format("Text_Actv_Aim_Scoe", UIHelper.ThreeDigitsCommaSeparated(cfg.AimScore));
        }

        /// <summary>
        /// Here contentId is a CActvScore id, and its ScoreGroup gives the rewards. Positive ids
        /// are kept once each.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = null;
            if (!CActvScoreGroup.Instance.ContentIndexIds.TryGetValue(CActvScore.I(contentId)?.ScoreGroup ?? 0, out var value))
            {
                return null;
            }
            foreach (var id in value.Vals)
            {
                int rewardId = CActvScoreGroup.I(id)?.Reward ?? 0;
                if (rewardId > 0 && !rewardIds.Contains(rewardId))
                    rewardIds.Add(rewardId);
            }
            return rewardIds;
        }
    }
}
