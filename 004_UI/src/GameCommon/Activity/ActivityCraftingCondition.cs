/*
 * Serves crafting activities. The CActvCrafting row for a content id carries two groups.
 * OtherRewardGroup keys CActvCraftingOtherReward, whose rows are the sub-activities and supply
 * RewardID. RewardGroup keys CActvCraftingReward, whose ItemIDs become the preview items.
 * Completion is handed to the base CheckAllSubActivityFinishedBase with the OtherReward group
 * size, and GetActivityRank builds the rank screen data, choosing UIRankDataEx when the rank UI
 * type is exactly UIRank.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using Logic;
using GARBEZO.Localization;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.Crafting)]
    public class ActivityCraftingCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        protected override void OnStart(long now)
        {
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            var crafingID = CActvOnline.I(cfgId)?.ContentID ?? 0;
            if (crafingID == 0)
            {
                return 0;
            }

            // A nonzero crafting id is looked up in CActvCrafting, and its OtherRewardGroup keys
            // the sub-activity list.
            var otherRewardGroup = CActvCrafting.I(crafingID).OtherRewardGroup;
            if (!CActvCraftingOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup,
                    out var subActivityIds))
            {
                return 0;
            }

            return subActivityIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var row = CActvCraftingOtherReward.I(subActivityId);
            if (row == null)
            {
                return null;
            }

            return new List<int> { row.RewardID };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            var crafingID = GetContentId(activityId);
            var otherRewardGroup = CActvCrafting.I(crafingID).OtherRewardGroup;
            if (!CActvCraftingOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup,
                    out var subActivityIds))
            {
                // A missing group counts as finished.
                return true;
            }

            // The group size and 0 are passed to the shared base check, which decides completion
            // from the stored activity data.
            return CheckAllSubActivityFinishedBase(activityId, subActivityIds.Vals.Count, 0);
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIActvCrafting);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }

        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var cfg = CActvCrafting.I(contentId);

            var rewardIds = new List<int>();
            // When cfg is null, cfg?.ServerRank > 0 is false, so cfg is non-null inside the block.
            // Rank rewards go in first and are not deduplicated among themselves.
            if (cfg?.ServerRank > 0)
            {
                rewardIds.AddRange(ActivityUtils.GetRankReward(cfg!.ServerRank));
            }

            var otherRewardGroup = CActvCrafting.I(contentId)?.OtherRewardGroup ?? 0;
            // itemIds is filled before the group check, so it is set even on the null return
            // below.
            itemIds = GetPreviewItemIds(contentId);
            if (!CActvCraftingOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup,
                    out var subActivityIds))
            {
                // This returns null even if rank rewards were collected above.
                return null;
            }

            foreach (var subActivityId in subActivityIds.Vals)
            {
                var row = CActvCraftingOtherReward.I(subActivityId);
                if (row != null)
                {
                    // Only the OtherReward group ids are checked against what is already in the
                    // list, rank rewards included.
                    if (!rewardIds.Contains(row.RewardID))
                    {
                        rewardIds.Add(row.RewardID);
                    }
                }
            }

            return rewardIds;
        }

        /// <summary>
        /// The variable named otherRewardGroup holds the row's RewardGroup, which keys
        /// CActvCraftingReward. The method collects distinct ItemIDs in first-seen order and
        /// returns null when the group is missing.
        /// </summary>
        public IReadOnlyList<int> GetPreviewItemIds(int contentId)
        {
            var otherRewardGroup = CActvCrafting.I(contentId)?.RewardGroup ?? 0;
            var rewardIds = new List<int>();
            if (!CActvCraftingReward.Instance.ContentIndexIds.TryGetValue(otherRewardGroup, out var subActivityIds))
            {
                return null;
            }

            foreach (var subActivityId in subActivityIds.Vals)
            {
                var row = CActvCraftingReward.I(subActivityId);
                if (row != null)
                {
                    if (!rewardIds.Contains(row.ItemID))
                    {
                        rewardIds.Add(row.ItemID);
                    }
                }
            }

            return rewardIds;
        }

        /// <summary>
        /// The rank type defaults to the activity config's RankID. When exactly one argument is
        /// passed, it replaces the rank type and must be a boxed int for the cast to succeed. For
        /// example, args = { 5 } gives RankType 5. Any other argument count is ignored.
        /// </summary>
        public override (System.Type, UI.UIData) GetActivityRank(long activityId, params object[] args)
        {
            var activityCfg = Master.GetActivityCfg(activityId);
            if (activityCfg == null)
            {
                return (null, null);
            }

            var rankId = activityCfg.RankID;
            // The UI type comes from the overridable GetActivityRankUIType, so a subclass can
            // change which payload is built.
            var uiType = GetActivityRankUIType();

            if (args != null && args.Length == 1)
            {
                rankId = (int)args[0];
            }

            // This is an exact type comparison, so any other type, derived ones included, gets the
            // plain UIRankData. Both payloads use activityId for RankID and for ActivityID.
            if (uiType == typeof(UI.UIRank))
            {
                return (uiType, new UI.UIRankDataEx
                {
                    RankType = rankId,
                    RankID = activityId,
                    ActivityID = activityId,
                    ActivityType = activityCfg.ActvType
                });
            }

            return (uiType, new UI.UIRankData
            {
                RankType = rankId,
                RankID = activityId,
                ActivityID = activityId,
                ActivityType = activityCfg.ActvType
            });
        }
    }
}
