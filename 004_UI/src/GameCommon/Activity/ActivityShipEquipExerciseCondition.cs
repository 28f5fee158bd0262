/*
 * Supplies the UIActvWoodpile screen for its condition type and a reward preview with at most one
 * entry. Every other query gives a fixed empty answer: 0, null, false, or no sub-activity data.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_SHIP_EQUIP_EXCHANGE)]
    public class ActivityShipEquipExerciseCondition : ActivityTriggerConditionBase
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
            return typeof(UIActvWoodpile);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }

        /// <summary>
        /// Follows contentId to CActvShipEquipSell's PackId and then to CPack's Content. A break
        /// anywhere in that chain, or a Content that is not positive, gives an empty list rather
        /// than null; itemIds is always null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            CActvShipEquipSellCfg e = CActvShipEquipSell.I(contentId);
            int packId = e?.PackId ?? 0;
            var rewardIds = new List<int>();
            CPackCfg cfg = CPack.I(packId);
            int cfgRewardId = cfg?.Content ?? 0;
            if (cfgRewardId > 0 && !rewardIds.Contains(cfgRewardId))
            {
                rewardIds.Add(cfgRewardId);
            }

            return rewardIds;
        }
    }
}
