/*
 * Supports the Odyssey trigger type, whose sub-activities are the CActvVoyageOtherReward entries
 * indexed by a voyage config's OtherReward id. Counts and completion resolve that index from the
 * activity's content id. The reward preview is split in two. The return value holds the distinct
 * other-reward ids. itemIds receives the treasure item followed by the first parameter of each
 * type-1 event reachable through the voyage's island group.
 */
using alteria;
using Logic;
using UI;
using System;
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Activity
{
    [ActivityTriggerConditionAttribute((int)EActivityTriggerType.Odyssey)]
    public class ActivityVoyageCondition : ActivityTriggerConditionBase
    {
        protected override void OnInit()
        {

        }

        protected override void OnStart(long now)
        {
        }
        
        public override void OnActivityStart(IList<long> activityIds, long now)
        {
        }
        
        public override int GetTotalSubActivityCount(int cfgId)
        {
            int contentId = CActvOnline.I(cfgId)?.ContentID ?? 0;
            // An unknown cfgId or a content id of 0 gives 0 sub-activities.
            if (contentId == 0) return 0;

            // A missing voyage config falls back to OtherReward 0 before the index lookup.
            int otherRewardId = CActvVoyage.I(contentId)?.OtherReward ?? 0;
            if (!CActvVoyageOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardId, out var matchIds)) return 0;
            return matchIds.Vals.Count;
        }

        public override IReadOnlyList<int> GetReward(long activityId, int subActivityId)
        {
            var cfg = CActvVoyageOtherReward.I(subActivityId);
            if (cfg == null) return null;
            return new List<int>() { cfg.RewardID };
        }

        public override bool CheckAllSubActivityFinished(long activityId)
        {
            int contentId = GetContentId(activityId);
            int otherRewardId = CActvVoyage.I(contentId).OtherReward;
            if (!CActvVoyageOtherReward.Instance.ContentIndexIds.TryGetValue(otherRewardId, out var matchIds))
            {
                // Without other-reward entries there is nothing left to finish, so the activity is
                // treated as complete.
                return true;
            }

            return CheckAllSubActivityFinishedBase(activityId, matchIds.Vals.Count);
        }
        
        public override Type GetActivityUIType()
        {
            return typeof(UI.UIActvVoyage);
        }

        public override void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
        }
        
        public override IReadOnlyList<int> GetPreviewRewardIds(int contentId, out IReadOnlyList<int> itemIds)
        {
            List<int> rewardIds = new List<int>();
            var cfg = CActvVoyage.I(contentId);
            itemIds = null;
            // With no voyage config, both outputs are null.
            if (cfg == null)
            {
                return null;
            }
            // The treasure item always opens the item list, ahead of the event rewards.
            rewardIds.Add(cfg.TreasureItemID);
            List<int> otherRewardIds = new List<int>();
            if (CActvVoyageOtherReward.Instance.ContentIndexIds.TryGetValue(cfg.OtherReward, out var ids))
            {
                foreach (var id in ids.Vals)
                {
                    var tmpCfg = CActvVoyageOtherReward.I(id);
                    // Missing configs and zero RewardIDs are skipped, and repeats are kept once.
                    if (tmpCfg != null && tmpCfg.RewardID != 0 && !otherRewardIds.Contains(tmpCfg.RewardID))
                    {
                        otherRewardIds.Add(tmpCfg.RewardID);
                    }
                }
            }

            // Walks the island group and then each island's event group. Only events with
            // EventType 1 add their EventParameter1 to the item list, so events (type 1, 12),
            // (type 2, 30) and (type 1, 12) add just 12.
            if (CActvVoyageIsland.Instance.Group2Ids.TryGetValue(cfg.IslandGroup, out var islandIds))
            {
                foreach (var id in islandIds.Vals)
                {
                    var tmpCfg = CActvVoyageIsland.I(id);
                    if (tmpCfg != null &&
                        CActvVoyageEvent.Instance.EventGroup2Ids.TryGetValue(tmpCfg.EventGroupID, out var eventIds))
                    {
                        foreach (var eventId in eventIds.Vals)
                        {
                            var tmpCfgEvent = CActvVoyageEvent.I(eventId);
                            if (tmpCfgEvent != null && tmpCfgEvent.EventType == 1 &&
                                !rewardIds.Contains(tmpCfgEvent.EventParameter1))
                            {
                                rewardIds.Add(tmpCfgEvent.EventParameter1);
                            }
                        }
                    }
                }
            }

            // The item list goes out through itemIds, and the other-reward list is the return
            // value.
            itemIds = rewardIds;
            return otherRewardIds;
        }
    }
}
