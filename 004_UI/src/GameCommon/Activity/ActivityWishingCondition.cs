/*
 * Backs the AllFreeGift trigger type with no tracked sub-activities, so counts, rewards and
 * completion report 0, null and false, and the UI type is the wish screen. Its reward preview
 * reads the reward ids listed under a content id in CActvWishing's Content2Rewards map.
 */
using alteria;
using Logic;
using UI;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Task;

namespace GameCommon.Activity
{
    [ActivityTriggerConditionAttribute((int)EActivityTriggerType.AllFreeGift)]
    public class ActivityWishingCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {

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
            return typeof(UIActvWish);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            // An unknown content id yields null rather than an empty list.
            if (!CActvWishing.Instance.Content2Rewards.TryGetValue(contentId, out var matchIds))
            {
                return null;
            }
            // The capacity matches the source count, which is the most the deduplicated result can
            // hold.
            List<int> rewardIds = new List<int>(matchIds.Vals.Count);
            // Non-positive ids are skipped and repeats are kept once, so 3, 0, 3, 5 gives [3, 5].
            foreach (var rewardId in matchIds.Vals)
            {
                if (rewardId <= 0)
                {
                    continue;
                }
                if (!rewardIds.Contains(rewardId))
                {
                    rewardIds.Add(rewardId);
                }
            }
            return rewardIds;
        }
    }
}
