/*
 * Fires packs when a hero of a configured hero group reaches an exact star step and star level.
 * Each pack's trigger parameters are group, step and level. Packs are indexed by group only, and
 * the event handler matches step and level pack by pack. At init, TriggerExamine packs that Master
 * already reports as satisfied are queued for Start.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;


namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.HeroStarUp, GiftTriggerScopeType.ServerOnly)] // 提升英雄任意/特定星级(isFinished: false)
    public class HeroStarUpCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Hero group ID to the pack config IDs for every star stage in that group.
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
                int heroGroupID = packCfg.TriggerParamVals[0];
                int starStep = packCfg.TriggerParamVals[1];
                int starLevel = packCfg.TriggerParamVals[2];
                if (packCfg.TriggerExamine && Master.CheckHeroStarUp(heroGroupID, starStep, starLevel))
                {
                    mStartTriggerCfgIDs.Add(packCfgID);
                }
                if (!mTriggers.ContainsKey(heroGroupID))
                {
                    mTriggers[heroGroupID] = new HashSet<int>();
                }
                mTriggers[heroGroupID].Add(packCfgID);
            }
            GetEventMgr().RegisterEvent<int, int, int>(GameEvent.TEventType.ServerHeroStarUp, OnServerHeroStarUp, this);
        }
        private void OnServerHeroStarUp(int heroID, int starStep, int starLevel)
        {
            // The event carries a hero ID, which is turned into its group through the hero config;
            // unknown heroes are ignored.
            var heroCfg = CHero.I(heroID);
            if (heroCfg == null)
            {
                return;
            }
            
            if (!mTriggers.TryGetValue(heroCfg.HeroGroup, out HashSet<int> packCfgIDs))
            {
                return;
            }

            foreach (var cfgID in packCfgIDs)
            {
                CPackCfg packCfg = CPack.I(cfgID);
                // Example: a pack with parameters [5, 2, 3] fires only when a hero of group 5
                // reaches step 2 level 3. Step 2 level 4 does not match.
                if (packCfg.TriggerParamVals[1] == starStep && packCfg.TriggerParamVals[2] == starLevel)
                {
                    Trigger(cfgID);
                }
            }
        }
    }
}
