/*
 * Keeps the client copy of the player's soldier-enhance level, experience and free attempts, and
 * decides locally whether another enhancement may be requested. Enhance runs CheckCanEnhance and
 * only sends the request; Data changes when the server's ack or notify message arrives. Both
 * handlers fire change and red-point events. The daily reset restores one free attempt.
 * GetNumericData turns the current level's config affixes into a map keyed by
 * SOLDIER_ENHANCE_SOURCE_ID.
 */
using System.Collections.Generic;
using alteria;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using DataModel;
using Logic;
using Red;
using UI;

namespace Entity.Player
{
    [Name("soldierEnhance")]
    public class SoldierEnhanceMeta : PlayerMetaBase<SoldierEnhanceData>
    {
        /// <summary>
        /// Key under which GetNumericData reports all of this meta's affix values in the outer
        /// dictionary.
        /// </summary>
        public const int SOLDIER_ENHANCE_SOURCE_ID = 1;

        public int Level => Data.level;
        public int Exp => Data.exp;
        public int FreeTimes => Data.freeTimes;

        public override void OnDayUpdate(long now)
        {
            // The count is set, not added to, so unused free attempts do not pile up: after any
            // number of idle days there is still exactly one.
            Data.freeTimes = 1;

            EventMgr.I.FireEvent(TEventType.SoldierEnhanceFreeTimesChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierEnhance);
        }

        public bool GetNumericData(out Dictionary<long, Dictionary<int, long>> affixInfos,
            out Dictionary<long, Dictionary<int, long>> attrInfos)
        {
            affixInfos = new Dictionary<long, Dictionary<int, long>>();
            attrInfos = null;

            // The source entry is created before the level check, so at level 0 the caller still
            // gets an empty map under key 1, attrInfos stays null, and false is returned.
            affixInfos[SOLDIER_ENHANCE_SOURCE_ID] = new Dictionary<int, long>();

            if (Data.level <= 0)
            {
                return false;
            }

            var sourceInfo = affixInfos[SOLDIER_ENHANCE_SOURCE_ID];
            // Only the current level's config is read, and its TotalAffixInfos are copied as they
            // are, each value cast to long. A missing config still returns true, with an empty
            // map.
            var cfg = CSoldierEnhance.I(Data.level);
            if (cfg != null)
            {
                foreach (var pair in cfg.TotalAffixInfos)
                {
                    sourceInfo[pair.Key] = (long)pair.Value;
                }
            }

            return true;
        }

        public ErrorCode CheckCanEnhance(bool showObtain = false)
        {
            // The checks run in a fixed order (max level, next-level config, player level, item
            // cost), and the first one that fails decides the returned code.
            if (Data.level >= CSoldierEnhance.Instance.MaxLevel)
            {
                return ErrCode.ErrCodeSoldierEnhanceMaxLevel;
            }

            var cfg = CSoldierEnhance.I(Data.level + 1);
            if (cfg == null)
            {
                return ErrCode.ErrCodeSoldierEnhanceCfgNotFound;
            }

            if (GetMeta<BasicMeta>().Level < cfg.PlayerLv)
            {
                return ErrCode.ErrCodeSoldierEnhancePlayerLevel;
            }

            // A free attempt skips the item check entirely. Only when freeTimes is 0 must storage
            // hold PerDrillCost of ItemID, and showObtain is passed on to that check.
            if (Data.freeTimes <= 0)
            {
                var res = GetMeta<StorageMeta>().CheckItemEnough(cfg.ItemID, cfg.PerDrillCost, showObtain: showObtain);
                // The storage check's own error code is returned unchanged, not replaced by a
                // soldier-enhance code.
                if (!res) return res;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Success here only means the request was sent. Level, exp and freeTimes stay the same
        /// until OnSoldierEnhanceAck applies the server's values.
        /// </summary>
        public ErrorCode Enhance(bool showObtain = false)
        {
            var res = CheckCanEnhance(showObtain);
            if (!res)
            {
                return res;
            }

            var req = new SoldierEnhanceReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnSoldierEnhanceAck(SoldierEnhanceAck ack)
        {
            // On a failed ack only a tip is shown, and Data, including freeTimes, is left as it
            // was.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            // The old values are kept so SoldierEnhanceExpChanged listeners get both states, for
            // example level 3 exp 40 becoming level 4 exp 5.
            var oldLevel = Data.level;
            var oldExp = Data.exp;

            var newLevel = ack.level;
            var newExp = ack.exp;

            Data.level = newLevel;
            Data.exp = newExp;
            // A remaining free attempt is used up on each successful ack, and the guard keeps the
            // count from going below zero.
            if (Data.freeTimes > 0)
            {
                Data.freeTimes--;
            }

            EventMgr.I.FireEvent(TEventType.SoldierEnhanceExpChanged, oldLevel, oldExp, newLevel, newExp);
            EventMgr.I.FireEvent(TEventType.SoldierEnhanceChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierEnhance);
        }

        [MsgHandler(MsgScopeType.Player, false)]
        void OnSoldierEnhanceNtf(SoldierEnhanceNtf ntf)
        {
            // Unlike the ack, this pushed update leaves freeTimes alone and fires no exp-changed
            // event.
            var newLevel = ntf.level;
            var newExp = ntf.exp;

            Data.level = newLevel;
            Data.exp = newExp;

            EventMgr.I.FireEvent(TEventType.SoldierEnhanceChanged);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierEnhance);
        }
    }
}
