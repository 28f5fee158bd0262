/*
 * Fires packs when the function named by their first trigger parameter unlocks. Init indexes
 * untriggered packs by function ID and queues TriggerExamine packs whose function is already
 * unlocked, so Start can fire them. After that, the FunctionStateChange event drives later
 * triggers.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.FunctionUnlock, GiftTriggerScopeType.ServerOnly)] // 功能解锁
    public class FunctionUnlockCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Function ID to the pack config IDs waiting for it; a duplicate pack ID in one bucket
        /// collapses in the set.
        /// </summary>
        protected Dictionary<int, HashSet<int>> mTriggers;

        protected override void OnInit()
        {
            mTriggers = new Dictionary<int, HashSet<int>>();
            mStartTriggerCfgIDs.Clear();

            foreach (int packCfgID in TriggerCfgIDs)
            {
                if (Master.CheckAlreadyTriggered(packCfgID)) continue;
                CPackCfg packCfg = CPack.I(packCfgID);
                int functionID = packCfg.TriggerParamVals[0];
                if (packCfg.TriggerExamine && Master.CheckFunctionUnlock(functionID))
                {
                    mStartTriggerCfgIDs.Add(packCfgID);
                }

                if (!mTriggers.TryGetValue(functionID, out HashSet<int> tmp))
                {
                    tmp = new HashSet<int>();
                    mTriggers[functionID] = tmp;
                }
                tmp.Add(packCfgID);
            }
            GetEventMgr().RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
        }

        private void OnFunctionStateChange(int functionID, bool unlock)
        {
            // The event also reports a function changing to locked. Only an unlock, with unlock
            // true, can trigger packs.
            if (!unlock)
            {
                return;
            }
            
            // Functions that no configured pack names are ignored.
            if (!mTriggers.TryGetValue(functionID, out HashSet<int> packCfgIDs))
            {
                return;
            }
            
            foreach (var packCfgID in packCfgIDs)
            {
                Trigger(packCfgID);
            }
        }
    }
}
