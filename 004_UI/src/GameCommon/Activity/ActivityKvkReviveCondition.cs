using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using UI;
using alteria;

namespace GameCommon.Activity
{
    /// <summary>
    /// Revive event: it has no sub-activities, rewards or completion state, only its UI type.
    /// </summary>
    [ActivityTriggerCondition(ActivityType.Revive)]
    public class ActivityKvkReviveCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            return null;
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override System.Type GetActivityUIType()
        {
            return typeof(UIActvRevive);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }
        
        /// <summary>
        /// Preview items are always an empty list, and the reward ids are null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = GetPreviewItemIds(contentId);
            return null;
        }
        
        public IReadOnlyList<int> GetPreviewItemIds(int contentId)
        {
            return new List<int>();
        }
    }
}
