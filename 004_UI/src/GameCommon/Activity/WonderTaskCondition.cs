/*
 * Registers the wonder activity type only to name its UI class. Every other member returns an
 * empty answer: no sub-activities, no rewards, never finished, and no preview ids.
 */
using System.Collections.Generic;
using GARBEZO;

namespace GameCommon.Activity
{
    /// <summary>
    /// 世界奇观
    /// </summary>
    [ActivityTriggerCondition(3)]
    public class WonderTaskCondition : ActivityTriggerConditionBase
    {
        #region implements ActivityTriggerConditionBase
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
            // Always false, so this activity is never reported as having all sub-activities
            // finished.
            return false;
        }
        #endregion
        public override System.Type GetActivityUIType()
        {
            return typeof(UI.UIActvWonderMain);
        }

        /// <summary>
        /// Leaves the caller's list untouched, unlike the score conditions, which clear it first.
        /// </summary>
        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            
        }
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId,out IReadOnlyList<int> itemIds)
        {
            itemIds = null;
            return null;
        }
    }

}
