/*
 * Client view of the player's memorial cards, keyed by card id in Data.memorialCards. Read methods
 * derive unlock status, left and right neighbours in ascending id order, and upgrade eligibility
 * from the cost MemorialCardUtils returns for the next level. Upgrade requests are checked locally
 * and then sent. The server's notify and ack handlers write the returned card state into Data and
 * fire events, including a red-point refresh for the affected category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataModel;
using UI;
using Cfg = GameCommon.Cfg;
using alteria;
using GameCommon;
using GameEvent;

namespace Logic
{
    [Name("memorialCard")]
    public sealed class MemorialCardMeta : PlayerMetaBase<MemorialCardData>
    {
        /// <summary>
        /// 检测纪念卡是否是新获得
        /// </summary>
        public bool CheckMemorialCardIsNew(int memorialCardId)
        {
            if (!Data.GetMemorialCard(memorialCardId, out MemorialCard card))
            {
                return false;
            }
            // A card counts as new only at level 1 with number 0; level 1 with number 2 is not
            // new, and an id not held returns false.
            return card.level == 1 && card.number == 0;
        }

        /// <summary>
        /// 检测是否拥有全部纪念卡
        /// </summary>
        public bool CheckHasAllPopMemorialCards()
        {
            // A PropIDs list with no entries makes this return true.
            foreach (var id in Cfg.CMemorialCard.Instance.PropIDs)
            {
                if (!GetMemorialCard(id, out _))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取单个纪念卡
        /// </summary>
        public bool GetMemorialCard(int memorialCardID, out MemorialCard memorialCard)
        {
            return Data.GetMemorialCard(memorialCardID, out memorialCard);
        }

        /// <summary>
        /// 已解锁的纪念卡ID列表
        /// </summary>
        public List<int> GetAllUnLockMemorialCardIds()
        {
            // A fresh list is built on each call, so the neighbour methods can sort it in place; a
            // null Data or dictionary yields an empty list.
            return Data?.memorialCards?.Keys.ToList() ?? new List<int>();
        }

        /// <summary>
        /// 检测左右侧是否有纪念卡
        /// </summary>
        public (bool, bool) CheckHasLeftAndRightMemorialCard(int memorialCardID)
        {
            var ids = GetAllUnLockMemorialCardIds();
            ids.Sort();
            // Example: unlocked ids 9, 3, 7 sort to [3, 7, 9]. For id 7 the index is 1, giving
            // (true, true), and for id 3 it is 0, giving (false, true).
            var index = ids.IndexOf(memorialCardID);
            return (index > 0, index < ids.Count - 1);
        }

        public int GetLeftMemorialCard(int memorialCardID)
        {
            var ids = GetAllUnLockMemorialCardIds();
            ids.Sort();
            var index = ids.IndexOf(memorialCardID);
            // Example with [3, 7, 9]: id 7 gives 3, while id 3 has nothing to its left and returns
            // 3 itself.
            return index <= 0 ? memorialCardID : ids[index - 1];
        }

        public int GetRightMemorialCard(int memorialCardID)
        {
            var ids = GetAllUnLockMemorialCardIds();
            ids.Sort();
            var index = ids.IndexOf(memorialCardID);
            // Example with [3, 7, 9]: id 7 gives 9, and id 9, the last entry, returns 9 itself.
            return index >= ids.Count - 1 ? memorialCardID : ids[index + 1];
        }

        public bool CheckAnyMemorialCanUpgrade()
        {
            return GetAllUnLockMemorialCardIds().Any(memorialCardID => CheckMemorialCanUpgrade(memorialCardID) == ErrCodeCommon.ErrCodeSuccess);
        }

        public ErrorCode CheckMemorialCanUpgrade(int memorialCardID)
        {
            // The card is looked up through the player's MemorialCardMeta, and an id that isn't
            // held returns ErrCodeNoMemorialCardData.
            if (!G.Player.GetMeta<MemorialCardMeta>().GetMemorialCard(memorialCardID, out var memorial))
            {
                return ErrCode.ErrCodeNoMemorialCardData;
            }
            // Cost is for moving from the current level to the next, and a cost of zero or less is
            // read as max level. Example: at level 2 with a next-level cost of 5, number 4 returns
            // ErrCodeNotEnoughMemorialCardNum, while number 5 passes.
            var cost = GameCommon.MemorialCard.MemorialCardUtils.GetMemorialCardLevelUpgradeCost(memorial.id, memorial.level + 1);
            if (cost <= 0)
            {
                return ErrCode.ErrCodeMemorialCardMaxLevel;
            }
            if (memorial.number < cost)
            {
                return ErrCode.ErrCodeNotEnoughMemorialCardNum;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode UpgradeMemorialCardLevel(int memorialCardID)
        {
            var err = CheckMemorialCanUpgrade(memorialCardID);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            UpgradeMemorialCardReq u = new UpgradeMemorialCardReq()
            {
                memorialCardId = memorialCardID,
            };
            // Card level and number change only when OnUpgradeMemorialCardAck arrives.
            SendGameMsg(u);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode UpgradeAllMemorialCardLevel()
        {
            UpgradeAllMemorialCardReq u = new UpgradeAllMemorialCardReq();
            // Only cards passing CheckMemorialCanUpgrade are listed, and the request is sent with
            // success returned even when that list is empty.
            u.memorialCardIds.AddRange(GetAllUnLockMemorialCardIds().Where(memorialCardID => CheckMemorialCanUpgrade(memorialCardID) == ErrCodeCommon.ErrCodeSuccess));
            SendGameMsg(u);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public bool GetNumericData(out Dictionary<long, Dictionary<int, long>> affixInfos, out Dictionary<long, Dictionary<int, long>> attrInfos)
        {
            affixInfos = new Dictionary<long, Dictionary<int, long>>();
            // attrInfos is null as returned on every path of this method.
            attrInfos = null;
            // With no cards the result is false and affixInfos is an empty dictionary, not null.
            if (Data.memorialCards.Count == 0)
            {
                return false;
            }
            bool hasValue = false;
            foreach (var card in Data.memorialCards.Values)
            {
                // Level 0 cards contribute no affixes.
                if (card.level == 0)
                {
                    continue;
                }
                if (GameCommon.MemorialCard.MemorialCardUtils.GetMemorialCardAffixInfos(card, out var infos) && infos.Count > 0)
                {
                    // A new dictionary is built from infos, so the result does not share the
                    // instance MemorialCardUtils returned.
                    affixInfos[card.id] = new Dictionary<int, long>(infos);
                    hasValue = true;
                }
            }
            // True only if at least one card contributed a non-empty affix set.
            return hasValue;
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnGetNewMemorialCardNtf(GetNewMemorialCardNtf ntf)
        {
            var newCards = new List<int>();
            foreach (var card in ntf.memorialCards)
            {
                // Newness must be tested before the assignment below, which would otherwise make
                // every card look already held.
                if (!Data.memorialCards.ContainsKey(card.id))
                {
                    // Sets a per-role preference flag keyed by this card id.
                    GamePlayerPrefs.SetByRole($"new_memorial_card_hint_{card.id}", true);
                    newCards.Add(card.id);
                }
                Data.memorialCards[card.id] = card;
            }
            // Only newly added ids are shown. The event below lists every card in the notify,
            // including already held ones that were just overwritten.
            UIHelper.ShowNewMemorialCardUI(newCards);
            EventMgr.I.FireEvent(TEventType.GetNewMemorialCard, ntf.memorialCards.Select(card => card.id).ToList());
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.MemorialNewCard);
        }

        /// <summary>
        /// 升级纪念卡返回
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        private void OnUpgradeMemorialCardAck(UpgradeMemorialCardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // An ack for an id not in Data is dropped without events.
            if (!Data.memorialCards.TryGetValue(ack.id, out var card))
            {
                return;
            }
            // The stored card object is updated in place with the server's number and level.
            card.number = ack.number;
            card.level = ack.level;
            EventMgr.I.FireEvent(TEventType.UpgradeMemorialCard, ack.id, ack.number, ack.level);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.MemorialCanUpgrade);
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnUpgradeAllMemorialCardAck(UpgradeAllMemorialCardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var upgradeCards = new List<int>();
            foreach (var card in ack.memorialCards)
            {
                // Each returned card replaces the stored entry, or adds it if absent.
                Data.memorialCards[card.id] = card;
                upgradeCards.Add(card.id);
            }
            EventMgr.I.FireEvent(TEventType.UpgradeAllMemorialCard, upgradeCards);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.MemorialCanUpgrade);
        }
    }
}
