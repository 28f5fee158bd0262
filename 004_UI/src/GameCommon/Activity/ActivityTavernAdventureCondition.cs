/*
 * Handles a tavern adventure activity. Its only state change is resetting each open activity's
 * tavernAdventureData.dayRefreshCount to 0 on day updates. Rewards come from COpenScoreReward
 * rows, and previews come from the CGlassRewards show group keyed by the content id. The screen is
 * UI.UIActvTavernAdventure, and sub-activity counting and completion answer 0 and false.
 */
using System;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using Logic;
using UI;

namespace GameCommon.Activity
{
    [ActivityTriggerCondition(ActivityConditionType.ACTIVITY_CONDITION_TAVERN_ADVENTURE)]
    public class ActivityTavernAdventureCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {
        }

        public override void OnDayUpdate(int dayPassed, long now)
        {
            // Passing true is what performs the reset; with its default arguments
            // RefreshActivities changes nothing.
            RefreshActivities(true, now);
        }

        protected override void OnStart(long now)
        {
        }

        private void RefreshActivities(bool isDayUpdate = false, long now = 0)
        {
            foreach (var activityId in ActivityIds)
            {
                if (Master.CheckIsActivityOpen(activityId))
                {
                    var activityData = Master.GetActivityData(activityId);
                    // Activities without tavern adventure data are skipped.
                    if (activityData.tavernAdventureData != null)
                    {
                        if (isDayUpdate)
                        {
                            activityData.tavernAdventureData.dayRefreshCount = 0;   
                        }
                    }
                }
            }
        }

        public override int GetTotalSubActivityCount(int cfgId)
        {
            return 0;
        }

        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }

        /// <summary>
        /// subActivityId is a COpenScoreReward row id. Its ScoreRewardID is returned in a one-item
        /// list, or null if the row is missing.
        /// </summary>
        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = COpenScoreReward.I(subActivityId);
            if (cfg != null)
            {
                var rewardIds = new List<int>();
                rewardIds.Add(cfg.ScoreRewardID);
                return rewardIds;
            }

            return null;
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            return false;
        }

        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvTavernAdventure);
        }

        public override void GetSubActivityData(long activityId, ref List<UISubActivityData> allSubActivityDatas)
        {
        }


        /// <summary>
        /// The content id is first checked against CTavernAdventureMain and then used as the
        /// CGlassRewards show-group key. The group's values are taken as reward ids directly, each
        /// kept once if positive. itemIds is an empty list rather than null, and either failed
        /// lookup returns an empty reward list.
        /// </summary>
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            var rewardIds = new List<int>();
            itemIds = new List<int>();
            CTavernAdventureMainCfg mainCfg = CTavernAdventureMain.I(contentId);
            if (mainCfg == null) { return rewardIds; }
            if (!CGlassRewards.Instance.GroupShowRewardIds.TryGetValue(
                contentId,
                out CListInt32InnerMessage cListInt32InnerMessage))
            {
                return rewardIds;
            }
            foreach (var reward in cListInt32InnerMessage.Vals)
            {
                int cfgRewardId = reward;
                if (cfgRewardId > 0 && !rewardIds.Contains(cfgRewardId))
                {
                    rewardIds.Add(cfgRewardId);
                }
            }

            return rewardIds;
        }
    }
}
