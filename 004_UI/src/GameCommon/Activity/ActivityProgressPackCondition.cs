/*
 * Registers the ProgressPack activity type and names UIActvSchedulePack as its UI. Every other
 * query gives an empty default: null rewards, 0 sub-activities, never finished, no sub-activity
 * data, and null preview reward and item lists.
 */
using System;
using System.Collections.Generic;
using GameCommon.Activity;
using GameCommon.Cfg;
using UI;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ProgressPack)]
    public class ActivityProgressPackCondition : ActivityTriggerConditionBase
    {
        #region Override Functions

        protected override void OnInit()
        {
          
        }

       #endregion

        #region 外部接口

        /// <summary>
        /// 获取奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <returns></returns>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            // There is no reward lookup for this type, so any sub-activity gets null.
            return null;
        }
        #endregion

        /// <summary>
        /// 获取总子任务数量
        /// </summary>
        /// <param name="cfgId"></param>
        /// <returns></returns>
        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UIActvSchedulePack);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
            
        }
        
        #region 唯一接口

        /// <summary>
        /// The item ids come from GetPreviewItemIds, which returns null, so both outputs are null.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            itemIds = GetPreviewItemIds(contentId);
            return null;
        }

        public IReadOnlyList<int> GetPreviewItemIds(int contentId)
        {
            return null;
        }

        #endregion
    }
}
