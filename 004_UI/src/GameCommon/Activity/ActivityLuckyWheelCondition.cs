/*
 * Handles the LuckyWheel activity type. On a day change it resets the daily counters of each open
 * wheel. It also resolves counts, rewards, preview lists and rank UI data from the wheel configs.
 * A content id picks a CActvLuckyWheel row with three links: OtherRewardGroup indexes the
 * CActvLuckyWheelOtherReward entries that serve as sub-activities, RewardGroup indexes the
 * CActvLuckyWheelReward items, and ServerRank selects the rank rewards. Per-activity state is read
 * through Master, and the UI is told to redraw by an event; no per-sub-activity UI list is
 * produced.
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
    [ActivityTriggerCondition(ActivityType.LuckyWheel)]
    public class ActivityLuckyWheelCondition : ActivityTriggerConditionBase
    {
        #region Override Functions

        protected override void OnInit()
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
            // dayPassed and now are ignored, so the reset happens once per call however many days
            // passed.
            RefreshActivities();
        }

        /// <summary>
        /// 每日刷新活动
        /// </summary>
        private void RefreshActivities()
        {
            // Closed activities and ones without luckyWheelData are skipped, so only running
            // wheels get reset.
            foreach (var activityId in ActivityIds)
            {
                var isOpen = Master.CheckIsActivityOpen(activityId);
                if (!isOpen)
                {
                    continue;
                }

                var activityData = Master.GetActivityData(activityId);
                if (activityData?.luckyWheelData == null)
                {
                    continue;
                }

                // Both daily counters go back to 0 before the event fires. Listeners of
                // OnRefreshLuckyWheelUI for that activity id therefore read the reset counts.
                activityData.luckyWheelData.dailyUsedFreeCount = 0;
                activityData.luckyWheelData.dailyUsedCount = 0;
                GetEventMgr().FireEvent<long>(TEventType.OnRefreshLuckyWheelUI, activityId);
            }
        }

        #endregion

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var actvCfg = CActvOnline.I(cfgId);
            var contentId = actvCfg?.ContentID ?? 0;
            if (contentId == 0)
            {
                return 0;
            }

            // The sub-activities are the other-reward entries grouped under the wheel's
            // OtherRewardGroup. If that group is missing, the count is 0.
            var otherRewardGroup = CActvLuckyWheel.I(contentId).OtherRewardGroup;
            if (!CActvLuckyWheelOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup,
                    out var subActivityIds))
            {
                return 0;
            }

            return subActivityIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvLuckyWheelOtherReward.I(subActivityId);
            if (cfg == null)
            {
                return null;
            }

            // Sub-activity ids are CActvLuckyWheelOtherReward rows, each giving one RewardID.
            return new List<int> { cfg.RewardID };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var contentId = GetContentId(activityId);
            var cfg = CActvLuckyWheel.I(contentId);

            var otherRewardGroup = cfg.OtherRewardGroup;
            // If the wheel has no other-reward group there is nothing to finish, so the activity
            // counts as finished. Otherwise the shared base check compares progress against the
            // group size.
            if (!CActvLuckyWheelOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup,
                    out var subActivityIds))
            {
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, subActivityIds.Vals.Count);
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvLuckyWheel);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }
        
        #region 唯一接口

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> allItemIds)
        {
            //初始奖励
            var otherRewardGroup = CActvLuckyWheel.I(contentId)?.OtherRewardGroup ?? 0;
            var allAtlases = new List<int>();
            // The returned list starts with each distinct RewardID of the other-reward group, in
            // group order, skipping missing rows.
            if (CActvLuckyWheelOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup,
                    out var wheelIds))
            {
                foreach (var id in wheelIds.Vals)
                {
                    var cfg = CActvLuckyWheelOtherReward.I(id);
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (!allAtlases.Contains(cfg.RewardID))
                    {
                        allAtlases.Add(cfg.RewardID);
                    }
                }
            }

            //排名奖励
            var actvCfg = CActvLuckyWheel.I(contentId);
            // Rank rewards are appended only when ServerRank is above 0. They are added as one
            // block, without the per-id duplicate check used above.
            if ((actvCfg?.ServerRank ?? 0) > 0)
            {
                allAtlases.AddRange(ActivityUtils.GetRankReward(actvCfg.ServerRank));
            }

            // Item ids come separately from the wheel's RewardGroup, are deduplicated, and are
            // returned through allItemIds. A missing group gives an empty list, not null.
            var allItemIdList = new List<int>();
            var itemGroup = actvCfg?.RewardGroup ?? 0;
            if (CActvLuckyWheelReward.Instance.ContentIndexIds.TryGetValue(itemGroup,
                    out var itemIds))
            {
                foreach (var id in itemIds.Vals)
                {
                    var cfg = CActvLuckyWheelReward.I(id);
                    if (cfg == null)
                    {
                        continue;
                    }

                    if (!allItemIdList.Contains(cfg.ItemID))
                    {
                        allItemIdList.Add(cfg.ItemID);
                    }
                }
            }

            allItemIds = allItemIdList;

            return allAtlases;
        }

        public override (Type, UIData) GetActivityRank(long activityId, params object[] args)
        {
            var actvCfg = Master.GetActivityCfg(activityId);
            if (actvCfg == null)
            {
                return (null, null);
            }

            // The rank type defaults to the activity config's RankID. Exactly one extra argument
            // overrides it; that argument must be a boxed int, or the cast throws
            // InvalidCastException.
            var rankType = actvCfg.RankID;
            var type = GetActivityRankUIType();
            if (args != null && args.Length == 1)
            {
                rankType = (int)args[0];
            }

            // A UIRank screen gets the extended UIRankDataEx, and any other rank UI type gets
            // plain UIRankData with the same fields. Both use the activity id as the rank id.
            if (type == typeof(UIRank))
            {
                return (type, new UIRankDataEx
                {
                    RankType = rankType,
                    RankID = activityId,
                    ActivityID = activityId,
                    ActivityType = actvCfg.ActvType
                });
            }

            return (type, new UIRankData
            {
                RankType = rankType,
                RankID = activityId,
                ActivityID = activityId,
                ActivityType = actvCfg.ActvType
            });
        }
        #endregion
    }
}
