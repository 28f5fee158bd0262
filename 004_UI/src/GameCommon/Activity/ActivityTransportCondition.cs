/*
 * Handles the transport activity trigger type. At each day rollover it zeroes the escort and
 * plunder counters of every open transport activity, and for previews it gathers reward ids from
 * the ship group linked to a content id. OnDayUpdate and OnStart both go through
 * RefreshActivities, but only the day-update path clears counters. Sub-activity counts, rewards
 * and completion checks report 0, null and false, and the UI type is the transport screen.
 */
using GameCommon.Cfg;
using Logic;
using UI;
using System;
using System.Collections.Generic;

namespace GameCommon.Activity
{
     [ActivityTriggerConditionAttribute((int)EActivityTriggerType.TransportAddition)]
    public class ActivityTransportCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {

        }

        /// <summary>
        /// Called on day change; it passes isDayUpdate so the escort and plunder counts restart
        /// from zero for the new day.
        /// </summary>
        public override void OnDayUpdate(int dayPassed, long now)
        {
            RefreshActivities(isDayUpdate: true, now: now);
        }

        protected override void OnStart(long now)
        {
            // On start the same walk runs without isDayUpdate, so the counters are left unchanged.
            RefreshActivities(now: now);
        }
        
        private void RefreshActivities(bool isDayUpdate = false, long now = 0)
        {
            foreach (var activityId in ActivityIds)
            {
                if (Master.CheckIsActivityOpen(activityId))
                {
                    var alteriaAcy = Master.GetActivityData(activityId);
                    // Activities without transport data are skipped, so the reset below never
                    // touches a null object.
                    if (alteriaAcy.transportData == null) continue;
                    if (isDayUpdate)
                    {
                        alteriaAcy.transportData.escortNum = 0;
                        alteriaAcy.transportData.plunderNum = 0;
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
            return typeof(UI.UIExpdTransport);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            List<int> rewardIds = new List<int>();
            itemIds = null;
            // A missing transport config gives group 0, which matches only if the ship table has a
            // group 0 entry; otherwise an empty list is returned.
            var groupId = CActvTransport.I(contentId)?.TransportShip ?? 0;
            if (!CActvTransportShip.Instance.GroupInfos.TryGetValue(groupId, out var groupInfo))
            {
                return rewardIds;
            }

            // Each ship in the group may add its escort, plunder, second plunder and system reward
            // ids. Zero ids are dropped and repeats are kept once in first-seen order, so ship A
            // (escort 5, plunder 7) and ship B (escort 5, system 9) give [5, 7, 9].
            foreach (var id in groupInfo.IDs)
            {
                var escortRewardId = CActvTransportShip.I(id)?.EscortReward ?? 0;
                if (escortRewardId > 0 && !rewardIds.Contains(escortRewardId))
                {
                    rewardIds.Add(escortRewardId);
                }
                var plunderRewardId = CActvTransportShip.I(id)?.PlunderReward ?? 0;
                if (plunderRewardId > 0 && !rewardIds.Contains(plunderRewardId))
                {
                    rewardIds.Add(plunderRewardId);
                }
                var plunderRewardId2 = CActvTransportShip.I(id)?.PlunderReward2 ?? 0;
                if (plunderRewardId2 > 0 && !rewardIds.Contains(plunderRewardId2))
                {
                    rewardIds.Add(plunderRewardId2);
                }
                var systemRewardId = CActvTransportShip.I(id)?.SystemReward ?? 0;
                if (systemRewardId > 0 && !rewardIds.Contains(systemRewardId))
                {
                    rewardIds.Add(systemRewardId);
                }
            }
            
            return rewardIds;
        }
    }
}
