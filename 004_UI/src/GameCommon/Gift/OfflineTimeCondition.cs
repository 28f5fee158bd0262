/*
 * Fires packs once the player's offline time reaches a configured number of days. Packs are
 * grouped in a sorted map by the day count in their first trigger parameter. Each OfflineDayEvent
 * triggers only the group with the largest day count not above the reported days.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.OfflineTime, GiftTriggerScopeType.ServerOnly)] // 累计登录时间达到[天数](isFinished: false)
    public class OfflineTimeCondition : GiftTriggerConditionBase
    {
        // OfflineTime -> PackCfgIDs
        protected SortedDictionary<long, HashSet<int>> mOfflineTimes;
        protected override void OnInit()
        {
            // A sorted map is needed because OnOfflineDayEvent relies on ascending key order to
            // stop early.
            mOfflineTimes = new SortedDictionary<long, HashSet<int>>();
            foreach (int packCfgID in TriggerCfgIDs)
            {
                CPackCfg packCfg = CPack.I(packCfgID);
                int offlineTimeDay = packCfg.TriggerParamVals[0];
                if (!mOfflineTimes.ContainsKey(offlineTimeDay))
                {
                    mOfflineTimes[offlineTimeDay] = new HashSet<int>();
                }
                mOfflineTimes[offlineTimeDay].Add(packCfgID);
            }
            GetEventMgr().RegisterEvent<int>(GameEvent.TEventType.OfflineDayEvent, OnOfflineDayEvent, this);
        }

        private void OnOfflineDayEvent(int offlineDay)
        {
            // Both sides of the comparison are scaled by GameTime.ONE_DAY, so it is effectively
            // made in days.
            var offlineTime = offlineDay * GameTime.ONE_DAY;
            // Starts empty so that, when every key exceeds the reported time, the count check
            // below returns without triggering. Example: keys 1, 3 and 7 with offlineDay 4 select
            // the packs keyed 3, while offlineDay 0 selects none.
            HashSet<int> packCfgIDs = new HashSet<int>();
            // 注意，字典插入的Key值都是递增了的，每次取下一个区间时只需在当前区间遍历所有packID确认是否可以Add
            foreach (var cfgIDs in mOfflineTimes)
            {
                // The keys are sorted ascending, so the loop ends holding the bucket with the
                // largest key whose day count in milliseconds is not above offlineTime.
                if (offlineTime < cfgIDs.Key * GameTime.ONE_DAY)
                {
                    break;
                }
                packCfgIDs = cfgIDs.Value;
            }

            if (packCfgIDs.Count == 0)
            {
                return;
            }
            
            foreach (var cfgID in packCfgIDs)
            {
                Trigger(cfgID);
            }
        }
    }
}
