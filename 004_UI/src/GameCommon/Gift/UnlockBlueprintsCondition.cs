/*
 * Fires gift packs tied to blueprint unlocks. OnInit maps each blueprint ID to the pack config IDs
 * waiting on it. When a pack asks for the check and its blueprint is already unlocked, OnInit
 * queues it to start. It then subscribes to the unlock event, whose handler triggers every pack
 * mapped to the unlocked blueprint.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Gift
{
    /// <summary>
    /// 解锁蓝图
    /// </summary>
    [GiftTriggerCondition(GiftTriggerConditionType.UNLOCK_BLUEPRINTS, GiftTriggerScopeType.ServerOnly)]
    public class UnlockBlueprintsCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Several packs can wait on one blueprint, hence a set per key; packs already triggered at
        /// init are left out.
        /// </summary>
        protected Dictionary<int, HashSet<int>> mTriggerUnlockedBlueprints;

        protected override void OnInit()
        {
            mTriggerUnlockedBlueprints = new Dictionary<int, HashSet<int>>(TriggerCfgIDs.Count);

            // Cleared first so that a repeated init keeps no earlier entries.
            mStartTriggerCfgIDs.Clear();
            foreach (var cfgID in TriggerCfgIDs)
            {
                if (Master.CheckAlreadyTriggered(cfgID))
                    continue;
                var cfgPack = CPack.I(cfgID);
                // The pack's first trigger parameter holds the blueprint ID.
                int blueprintID = cfgPack.TriggerParamVals[0];
                if (cfgPack.TriggerExamine &&
                    Master.CheckUnlockBlueprint(blueprintID))
                {
                    mStartTriggerCfgIDs.Add(cfgID);
                }

                if (!mTriggerUnlockedBlueprints.ContainsKey(blueprintID))
                    mTriggerUnlockedBlueprints[blueprintID] = new HashSet<int>();
                mTriggerUnlockedBlueprints[blueprintID].Add(cfgID);
            }

            GetEventMgr().RegisterEvent<int>(GameEvent.TEventType.BlueprintUnlocked, OnBlueprintUnlocked, this);
        }

        private void OnBlueprintUnlocked(int blueprintID)
        {
            // Unlocks of blueprints that no pack waits on are ignored.
            if (!mTriggerUnlockedBlueprints.TryGetValue(blueprintID, out var unlockedBlueprints))
                return;

            foreach (var cfgID in unlockedBlueprints)
            {
                Trigger(cfgID);
            }
        }
    }
}
