/*
 * Fires packs when the player reaches the level in their first trigger parameter. At init the
 * current level is read once from BasicMeta, and TriggerExamine packs at or below it are queued
 * for Start. All untriggered packs are indexed by level for the PlayerLevelChanged event.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.Level, GiftTriggerScopeType.ServerOnly)] // 玩家升到特定[等级](isFinished: false)
    public class LevelCondition : GiftTriggerConditionBase
    {
        protected Dictionary<int, HashSet<int>> mTriggerLevels;
        protected override void OnInit()
        {
            mTriggerLevels = new Dictionary<int, HashSet<int>>(TriggerCfgIDs.Count);
            int playerLevel = 0;
            playerLevel = Player.GetMeta<BasicMeta>().Level;

            mStartTriggerCfgIDs.Clear();
            foreach (int packCfgID in TriggerCfgIDs)
            {
                if (Master.CheckAlreadyTriggered(packCfgID)) continue;
                CPackCfg packCfg = CPack.I(packCfgID);
                int triggerLevel = packCfg.TriggerParamVals[0];
                // The >= test means a player already past the level also qualifies at init.
                if (packCfg.TriggerExamine && playerLevel >= triggerLevel)
                {
                    mStartTriggerCfgIDs.Add(packCfgID);
                }
                if (!mTriggerLevels.ContainsKey(triggerLevel))
                {
                    mTriggerLevels[triggerLevel] = new HashSet<int>();
                }
                mTriggerLevels[triggerLevel].Add(packCfgID);
            }
            
            GetEventMgr().RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
        }

        private void OnPlayerLevelChanged(int oldLevel, int newLevel)
        {
            // Only the bucket equal to newLevel is looked up. For example, a change to level 10
            // triggers the packs keyed 10 and none keyed below it.
            if (!mTriggerLevels.TryGetValue(newLevel, out HashSet<int> packCfgIDs))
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
