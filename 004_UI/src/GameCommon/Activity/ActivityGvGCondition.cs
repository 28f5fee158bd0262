/*
 * Registers the guild-versus-guild activity type with UIActvGuildContest. Its only logic builds
 * the data used to open the rank view.
 */
using System;
using System.Collections.Generic;
using alteria;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityType.ActvGvG)]
    public class ActivityGvGCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit() { }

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

        protected override void OnStart(long now) { }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvGuildContest);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas) { }
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
           itemIds = null;
            return null;
        }

        /// <summary>
        /// Returns a null pair when no activity config exists. Otherwise it returns the UIRank type
        /// with rank data whose type list holds the config's single RankID and whose activity type
        /// comes from the config. The extra args are not read.
        /// </summary>
        public override (Type, UI.UIData) GetActivityRank(long activityId, params object[] args)
        {
            var activityCfg = Master.GetActivityCfg(activityId);
            if (activityCfg == null)
                return (null, null);
            var rankIds = new List<int>();
            rankIds.Add(activityCfg.RankID);
            return (typeof(UI.UIRank), new UI.UIRankDataEx()
            {
                ActivityID = activityId,
                RankID = activityId,
                RankTypes = rankIds,
                ActivityType = activityCfg.ActvType
            });
        }
    }
}
