/*
 * Maps each configured pack to the gift ID in its first trigger parameter, and fires the pack's
 * trigger when that gift is bought. OnInit builds the gift-to-packs index. It also queues, for the
 * base class's Start pass, any pack flagged TriggerExamine whose gift was already bought.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using Logic;
using GARBEZO;

namespace GameCommon.Gift
{
    [GiftTriggerCondition((int)GiftTriggerType.BuyGift, GiftTriggerScopeType.ServerOnly)] // 购买特定礼包
    public class BuyGiftCondition : GiftTriggerConditionBase
    {
        /// <summary>
        /// Keyed by bought gift ID. Each set holds the pack config IDs waiting on that gift, so
        /// several packs can share one gift.
        /// </summary>
        protected Dictionary<int, HashSet<int>> mTriggerBuyGifts;

        protected override void OnInit()
        {
            mStartTriggerCfgIDs.Clear();

            mTriggerBuyGifts = new Dictionary<int, HashSet<int>>(TriggerCfgIDs.Count);
            foreach (int packCfgID in TriggerCfgIDs)
            {
                // Packs already triggered are left out of both the start list and the index.
                if (Master.CheckAlreadyTriggered(packCfgID)) continue;
                CPackCfg packCfg = CPack.I(packCfgID);
                // A pack with no trigger parameters has no gift to wait on, so it is logged and
                // skipped.
                if (packCfg.TriggerParamVals.Count == 0)
                {
                    D.I?.ErrorFormatWithoutStackTrace("BuyGiftCondition cfgID: {0} TriggerParamVals is empty", packCfgID);
                    continue;
                }
                int buyGiftID = packCfg.TriggerParamVals[0];
                if (packCfg.TriggerExamine && Master.CheckAlreadyBuyGift(buyGiftID))
                {
                    mStartTriggerCfgIDs.Add(packCfgID);
                }

                if (!mTriggerBuyGifts.TryGetValue(buyGiftID, out HashSet<int> tmp))
                {
                    tmp = new HashSet<int>();
                    mTriggerBuyGifts[buyGiftID] = tmp;
                }
                tmp.Add(packCfgID);
            }

            GetEventMgr().RegisterEvent<int>(GameEvent.TEventType.OnBuyGift, OnBuyGift, this);
        }

        private void OnBuyGift(int giftID)
        {
            if (!mTriggerBuyGifts.TryGetValue(giftID, out HashSet<int> packCfgIDs))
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
