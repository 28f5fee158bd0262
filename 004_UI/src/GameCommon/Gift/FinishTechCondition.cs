/*
 * Fires the packs whose first trigger parameter is a research technology's config ID when that
 * research finishes. At init, packs not yet triggered are indexed by tech ID, and TriggerExamine
 * packs whose tech is already finished are queued for Start. Later, each
 * FinishResearchTechWithCfgId event looks up its bucket and calls Trigger on every pack in it.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.FinishTech, GiftTriggerScopeType.ServerOnly)] // 研究科技(isFinished: false)
    public class FinishTechCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Tech config ID to the pack config IDs waiting on it.
        /// </summary>
        protected Dictionary<int, HashSet<int>> mTriggerTechs;
        protected override void OnInit()
        {
            mTriggerTechs = new Dictionary<int, HashSet<int>>();
            mStartTriggerCfgIDs.Clear();
            foreach (int packCfgID in TriggerCfgIDs)
            {
                if (Master.CheckAlreadyTriggered(packCfgID)) continue;
                CPackCfg packCfg = CPack.I(packCfgID);
                int techID = packCfg.TriggerParamVals[0];
                if (packCfg.TriggerExamine && Master.CheckFinishTech(techID))
                {
                    mStartTriggerCfgIDs.Add(packCfgID);
                }
                if (!mTriggerTechs.ContainsKey(techID))
                {
                    mTriggerTechs[techID] = new HashSet<int>();
                }
                mTriggerTechs[techID].Add(packCfgID);
            }
            GetEventMgr().RegisterEvent<int>(GameEvent.TEventType.FinishResearchTechWithCfgId, OnFinishResearchTechWithCfgId, this);
        }

        private void OnFinishResearchTechWithCfgId(int techCfgID)
        {
            // Tech IDs that no pack waits on are ignored.
            if (!mTriggerTechs.TryGetValue(techCfgID, out HashSet<int> packCfgIDs))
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
