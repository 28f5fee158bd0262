/*
 * Covers the union purchase merge trigger type, which has no sub-activities, so counts, rewards
 * and completion report 0, null and false. Its reward preview ignores the content id and lists
 * every positive RewardID across all CActvGuildMerge configs, without repeats.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerConditionAttribute((int)EActivityTriggerType.UnionPurchaseMerge)]
    public class ActivityUnionMergeCondition : ActivityTriggerConditionBase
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
            return typeof(UI.UIActvGuildMerge);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            List<int> rewardIds = new List<int>();
            itemIds = null;
            // Every config is scanned regardless of contentId, so each content id previews the
            // same list; RewardIDs 4, 0, 4, 6 give [4, 6].
            foreach (var groupConfig in CActvGuildMerge.Instance.Configs.Values)
            {
                var rewardId = groupConfig.RewardID;
                if (rewardId > 0 && !rewardIds.Contains(rewardId))
                {
                    rewardIds.Add(rewardId);
                }
            }
            return rewardIds;
        }
    }
}
