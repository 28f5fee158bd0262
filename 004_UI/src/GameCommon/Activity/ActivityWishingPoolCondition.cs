/*
 * Serves the wishing pool trigger type. At each day rollover it resets the gift purchase counts
 * kept in GiftMeta for every open activity that has data. It has no tracked sub-activities, so
 * counts, rewards and completion report 0, null and false. The preview lists pool prizes as item
 * ids rather than reward ids.
 */
using alteria;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Task;
using Logic;
using GameCommon.Pool;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerConditionAttribute((int)EActivityTriggerType.WishingPool)]
    public class ActivityWishingPoolCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
            // The meta is fetched once and reused for every activity in the loop.
            var giftMeta = this.GetMeta<GiftMeta>();
            foreach (var activityId in ActivityIds)
            {
                // Only open activities with data are reset; closed ones and ones without data keep
                // their counts.
                if (Master.CheckIsActivityOpen(activityId) && Master.GetActivityData(activityId) != null)
                {
                    giftMeta.ResetGiftPurchaseNum(activityId);
                }
            }
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            return null;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvWishingPool);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            List<int> rewardIds = new List<int>();
            // A missing pool config or reward group returns null and leaves itemIds null.
            var poolCfg = CActvWishingPool.I(contentId);
            if (poolCfg == null)
            {
                return null;
            }
            var rewardGroupId = poolCfg.RewardGroup;
            if (!CActvWishingPoolReward.Instance.Group2IDs.TryGetValue(rewardGroupId, out var matchIds))
            {
                return null;
            }
            // Positive ItemIDs are collected once each, so 11, 11, 0, 14 give [11, 14].
            foreach (var subActivityId in matchIds.Vals)
            {
                var rewardCfg = CActvWishingPoolReward.I(subActivityId);
                if (rewardCfg.ItemID > 0 && !rewardIds.Contains(rewardCfg.ItemID))
                {
                    rewardIds.Add(rewardCfg.ItemID);
                }
            }
            // Prizes are passed out through itemIds, and every path returns null, so callers read
            // only the item list.
            itemIds = rewardIds;
            return null;
        }
    }
}
