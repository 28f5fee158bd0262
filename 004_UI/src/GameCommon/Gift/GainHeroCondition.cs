/*
 * Fires packs when the player gains the hero whose ID is the pack's first trigger parameter.
 * OnInit indexes untriggered packs by hero ID and queues for Start the TriggerExamine packs whose
 * hero Master reports as already obtained. Afterwards, each OnGainHero event triggers the whole
 * bucket for that hero.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.GainHero, GiftTriggerScopeType.ServerOnly)] // 获得英雄(星级确认完成必定得到英雄)
    public class GainHeroCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Hero ID to pack config IDs; a duplicate pack ID in one bucket collapses in the set.
        /// </summary>
        protected Dictionary<int, HashSet<int>> mTriggers;
        protected override void OnInit()
        {
            mTriggers = new Dictionary<int, HashSet<int>>(TriggerCfgIDs.Count);
            mStartTriggerCfgIDs.Clear();
            foreach (int packCfgID in TriggerCfgIDs)
            {
                if (Master.CheckAlreadyTriggered(packCfgID)) continue;
                CPackCfg packCfg = CPack.I(packCfgID);
                int heroID = packCfg.TriggerParamVals[0];
                if (packCfg.TriggerExamine && Master.CheckObtainHero(heroID))
                {
                    mStartTriggerCfgIDs.Add(packCfgID);
                }
                if (!mTriggers.ContainsKey(heroID))
                {
                    mTriggers[heroID] = new HashSet<int>();
                }

                mTriggers[heroID].Add(packCfgID);
            }
            GetEventMgr().RegisterEvent<int>(GameEvent.TEventType.OnGainHero, OnGainHero, this);
        }

        private void OnGainHero(int heroID)
        {
            // Heroes that no configured pack names are ignored.
            if (!mTriggers.TryGetValue(heroID, out HashSet<int> packCfgIDs))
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
