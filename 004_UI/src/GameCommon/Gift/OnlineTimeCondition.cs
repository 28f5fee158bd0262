/*
 * Fires packs when the player's continuous online time within one day reaches a configured stage,
 * given as each pack's first trigger parameter. OnInit groups packs by stage and registers each
 * stage with Master. DailyOnlineTime events then trigger the group for the exact stage reported.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.OnlineTime, GiftTriggerScopeType.ServerOnly)] // 单日内连续登录时间达成[分钟阶段]
    public class OnlineTimeCondition : GiftTriggerConditionBase
    {
        // DailyOnlineTime -> PackCfgIDs
        protected Dictionary<int, HashSet<int>> mDailyOnlineTimes;
        protected override void OnInit()
        {
            mDailyOnlineTimes = new Dictionary<int, HashSet<int>>(TriggerCfgIDs.Count);
            foreach (int packCfgID in TriggerCfgIDs)
            {
                CPackCfg packCfg = CPack.I(packCfgID);
                int dailyOnlineTime = packCfg.TriggerParamVals[0];
                if (!mDailyOnlineTimes.ContainsKey(dailyOnlineTime))
                {
                    mDailyOnlineTimes[dailyOnlineTime] = new HashSet<int>();
                }
                mDailyOnlineTimes[dailyOnlineTime].Add(packCfgID);
                // Called once per pack, so a stage shared by two packs is registered twice.
                Master.RegisterDailyOnlineTimeEvent(dailyOnlineTime);
            }
            GetEventMgr().RegisterEvent<int>(GameEvent.TEventType.DailyOnlineTime, OnDailyOnlineTime, this);
        }

        private void OnDailyOnlineTime(int dailyOnlineTime)
        {
            // Stages with no packs are ignored.
            if (!mDailyOnlineTimes.TryGetValue(dailyOnlineTime, out HashSet<int> packCfgIDs))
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
