/*
 * Tracks the player's gacha state on the client. For each card pool, it works out which draw-card
 * config entry is current from the pool's draw total, its max start count and its server-specific
 * time cycles. It checks free draws and costs before sending a draw request. The server's reply
 * updates the stored GachaInfo and fires events for the UI and red points. The open entries also
 * decide the featured-hero NPC, which is refreshed at init, daily, and when a watched function
 * changes state. GetOpenCardPoolIDs and GetCurrentGachaCfg apply closely related entry-selection
 * rules over the same config lists.
 */
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Red;
using DataModel;
using GARBEZO;
using UI;
using System.Collections.Generic;
using Const = GameCommon.Const;

namespace Logic
{
    /// <summary>
    ///     招募
    /// </summary>
    [Name("gacha")]
    public sealed class GachaMeta : PlayerMetaBase<GachaData>
    {
        // 初始化
        public override void OnPostInit()
        {
            base.OnInit();
            // The listener is registered only while the character function is still locked. If it
            // is already unlocked at init, the refresh below runs directly and no listener is
            // added.
            if(!GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.Character))
            {
                EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            }

            RefreshUpHeroNpc();
        }

        public override void OnDayUpdate(long now)
        {
            // Re-runs the featured-hero selection each day, because open time cycles, and so the
            // open entries, can change between days.
            RefreshUpHeroNpc();
        }
            
        private void OnFunctionStateChange(int functionID, bool isUnlock)
        {
            // Only this function ID triggers a refresh. isUnlock is ignored because
            // RefreshUpHeroNpc checks the unlock state itself.
            if (functionID == 1008)
            {
                RefreshUpHeroNpc();
            }
        }

        private void RefreshUpHeroNpc()
        {
            if (!GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.Character))
            {
                // While the character function is locked, the NPC is neither created nor deleted,
                // so it stays as it was.
                return;   
            }

            var openPoolIDs = GetOpenCardPoolIDs();
            // 找到最近的开放时间
            // 排序
            openPoolIDs.Sort((a, b) =>
            {
                var lastStartA = GetMeta<TimeCycleMeta>().GetStartTime(CDrawCards.I(a).Time, 0);
                var lastStartB = GetMeta<TimeCycleMeta>().GetStartTime(CDrawCards.I(b).Time, 0);
                // Comparing B to A sorts in descending order, so the entry whose time cycle
                // started most recently comes first.
                return lastStartB.CompareTo(lastStartA);
            });
            
            //最近开放时间 找到第一个英雄池中的英雄
            int targetHeroID = 0;
            int targetPoolID = 0;
            // Takes the first special pool with a hero in that order. For example, if the entries
            // are sorted as X (normal), Y (special, Hero 0), Z (special, Hero 5), then Z wins with
            // hero 5.
            foreach (var poolID in openPoolIDs)
            {
                var poolCfg = CDrawCards.I(poolID);
                if(poolCfg == null)continue;
                if(poolCfg.PoolsType == (int)Const.GachaPoolsType.Special && poolCfg.Hero > 0)
                {
                    targetHeroID = poolCfg.Hero;
                    targetPoolID = poolID;
                    break;
                }
            }
            // A zero hero ID means no open special entry has a hero, so any existing featured-hero
            // NPC is removed.
            if(targetHeroID != 0)
            {
                GetMeta<NPCMeta>().CreateUpHeroNPC(targetHeroID,targetPoolID);
            }
            else
            {
                GetMeta<NPCMeta>().DeleteUpHeroNPC();
            }
        }

        /// <summary>
        /// Returns draw-card entry IDs rather than pool keys, at most one per pool, sorted
        /// ascending. Each key of CardPoolIDs is a pool, and its Vals list holds candidate entries
        /// in config order. Pools without a MaxStartCount are skipped entirely.
        /// </summary>
        public List<int> GetOpenCardPoolIDs()
        {
            var dic = new List<int>();
            foreach (var kv in CDrawCards.Instance.CardPoolIDs)
            {
                if (!CDrawCards.Instance.MaxStartCount.TryGetValue(kv.Key, out var cardPoolMaxStartCount))
                {
                    continue;
                }

                var gachaInfo = GetGachaInfo(kv.Key);
                // Below the max count, the last entry in list order whose StartCount has been
                // reached wins, defaulting to the first. For example, with StartCounts 0, 30, 60,
                // a max of 100 and totalCount 45, the second entry is chosen. List order decides
                // here, not the highest StartCount.
                if (gachaInfo.totalCount < cardPoolMaxStartCount)
                {
                    // First requires Vals to hold at least one entry, otherwise it throws.
                    var curr = kv.Value.Vals.First();
                    foreach (var cardID in kv.Value.Vals)
                    {
                        var cfg = CDrawCards.I(cardID);
                        if (gachaInfo.totalCount >= cfg.StartCount)
                        {
                            curr = cardID;
                        }
                    }

                    dic.Add(curr);
                    continue;
                }

                var serverID = GetMeta<BasicMeta>().ServerID;
                var timeCycleMeta = GetMeta<TimeCycleMeta>();
                // At or above the max count, the first entry whose StartCount is reached and at
                // least the max count, and whose time cycle is open, wins. If none qualifies, the
                // pool adds nothing and is treated as closed.
                foreach (var cardID in kv.Value.Vals)
                {
                    var cfg = CDrawCards.I(cardID);
                    if(cfg == null) continue;
                    // A per-server time cycle overrides the entry's default Time. A time cycle of
                    // 0 means the entry is open at any time.
                    var timeCycle = cfg.ServerTimeCycles.GetValueOrDefault(serverID, cfg.Time);
                    if (cfg.StartCount < cardPoolMaxStartCount || gachaInfo.totalCount < cfg.StartCount || (timeCycle != 0 && !timeCycleMeta.IsTimeCycleOpen(timeCycle)))
                    {
                        continue;
                    }

                    dic.Add(cardID);
                    break;
                }
            }

            // Sorting makes the returned order independent of the dictionary's iteration order.
            dic.Sort();
            return dic;
        }

        /// <summary>
        /// Maps the open entries to their distinct CardPools values, which HaveGachaTicket and
        /// HaveFreeGacha then pass on as gachaID keys. The set collapses duplicates from several
        /// entries, and the order of the returned list is not defined.
        /// </summary>
        public List<int> GetOpenCardPoolTypes()
        {
            var set = new HashSet<int>();            
            foreach (var gachaID in GetOpenCardPoolIDs())
            {
                var cardPoolCfg = CDrawCards.I(gachaID);
                if (cardPoolCfg != null)
                {
                    set.Add(cardPoolCfg.CardPools);
                }
            }

            return set.ToList();
        }


        /// <summary>
        /// 检查是否有免费招募次数
        /// </summary>
        /// <param name="gachaID"></param>
        /// <returns></returns>
        public bool CheckHaveFreeCount(int gachaID)
        {
            CDrawCardsCfg cfg = GetCurrentGachaCfg(gachaID);
            if (cfg == null)
                return false;

            // A TimeFree of 0 means the entry offers no free draw.
            if (cfg.TimeFree == 0)
                return false;

            GachaInfo gachaInfo = Data.GetGachaInfo(gachaID);
            // A free draw becomes available once TimeFree has passed since the last free draw, in
            // the units of GameTime.Time. For example, lastFreeTime 1000 and TimeFree 300 allow a
            // free draw from time 1300 on.
            return gachaInfo.lastFreeTime + cfg.TimeFree <= GameTime.Time;
        }

        /// <summary>
        /// 获取招募信息
        /// </summary>
        /// <param name="gachaID"></param>
        /// <returns></returns>
        public GachaInfo GetGachaInfo(int gachaID)
        {
            return Data.GetGachaInfo(gachaID);
        }

        /// <summary>
        /// 检查是否足够当前招募资源
        /// </summary>
        /// <param name="gachaID"></param>
        /// <param name="isMulti"></param>
        /// <returns></returns>
        public ErrorCode IsGachaResEnough(int gachaID, bool isMulti = false)
        {
            // 检查招募
            CDrawCardsCfg cfg = GetCurrentGachaCfg(gachaID);
            if (cfg == null)
                return ErrCode.ErrCodeGachaCfgNotExist;

            // A multi draw costs ten single draws, so a CostNum of 2 needs 20 of CostType.
            var costCount = isMulti ? cfg.CostNum * 10 : cfg.CostNum;

            var costEnough = GetMeta<StorageMeta>().CheckItemEnough(cfg.CostType, costCount);
            if (costEnough != ErrCodeCommon.ErrCodeSuccess)
                return costEnough;

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode Gacha(int gachaID, bool isMulti = false)
        {
            var gachaCfg = GetCurrentGachaCfg(gachaID);
            if (gachaCfg == null)
                return ErrCode.ErrCodeGachaCfgNotExist;

            bool haveFreeCount = CheckHaveFreeCount(gachaID);
            // The cost check is skipped only for a single draw while a free draw is available. A
            // multi draw is always checked against its full cost.
            if (isMulti || !haveFreeCount)
            {
                var gachaRes = IsGachaResEnough(gachaID, isMulti);
                if (gachaRes != ErrCodeCommon.ErrCodeSuccess)
                    return gachaRes;
            }

            var req = new GachaReq
            {
                gachaID = gachaID,
                isMulti = isMulti,
            };

            // Success here only means the request was sent. The outcome and the updated counts
            // arrive later in OnGachaAck.
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns null when gachaID is not a pool key. Otherwise it starts from the pool's first
        /// entry and returns that entry unchanged if the pool has no MaxStartCount.
        /// </summary>
        public CDrawCardsCfg GetCurrentGachaCfg(int gachaID)
        {
            if (!CDrawCards.Instance.CardPoolIDs.TryGetValue(gachaID, out var list))
            {
                return null;
            }

            var gachaData = Data.GetGachaInfo(gachaID);
            var gachaPoolCfg = CDrawCards.I(list.Vals.First());
            if (CDrawCards.Instance.MaxStartCount.TryGetValue(gachaID, out var maxStartCount))
            {
                // 还没到开启定轨的时候
                if (gachaData.totalCount < maxStartCount)
                {
                    // Uses the same rule as GetOpenCardPoolIDs: the last entry in list order whose
                    // StartCount has been reached.
                    foreach (var cardId in list.Vals)
                    {
                        var gachaCfg = CDrawCards.I(cardId);
                        if (gachaData.totalCount >= gachaCfg.StartCount)
                        {
                            gachaPoolCfg = gachaCfg;
                        }
                    }
                }
                // 到达了定轨的时候
                else
                {
                    var serverID = GetMeta<BasicMeta>().ServerID;
                    var timeCycleMeta = GetMeta<TimeCycleMeta>();
                    int gachaTargetID = 0;
                    int gachaFirstID = 0;
                    // Unlike GetOpenCardPoolIDs, this branch does not require totalCount to reach
                    // the entry's StartCount. It only needs StartCount to be at least the max
                    // count and the time cycle to be open.
                    foreach (var cardId in list.Vals)
                    {
                        var gachaCfg = CDrawCards.I(cardId);
                        if(gachaCfg == null) continue;
                        if (gachaCfg.StartCount < maxStartCount)
                        {
                            continue;
                        }

                        if(gachaFirstID == 0)
                        {
                            gachaFirstID = cardId;
                        }

                        var timeCycle = gachaCfg.ServerTimeCycles.GetValueOrDefault(serverID, gachaCfg.Time);
                        if (timeCycle != 0 && !timeCycleMeta.IsTimeCycleOpen(timeCycle))
                        {
                            continue;
                        }

                        gachaTargetID = cardId;
                        break;
                    }

                    if (gachaTargetID != 0)
                    {
                        gachaPoolCfg = CDrawCards.I(gachaTargetID);
                    }
                    else
                    {
                        // When no entry has an open time cycle, it falls back to the first entry
                        // at or above the max count despite its closed cycle, and logs the miss.
                        if(gachaFirstID != 0)
                        {
                            gachaPoolCfg = CDrawCards.I(gachaFirstID);
                        }
                        D.I?.ErrorFormat("not found match card pool, CardPools={0}", gachaID);
                        // A result of normal pool type is replaced by the default card pool from
                        // CConstCfg, while other types keep the fallback.
                        if (gachaPoolCfg.PoolsType == (int) Const.GachaPoolsType.Normal)
                        {
                            gachaPoolCfg = CDrawCards.I(CConstCfg.Instance.DefaultCardPool);
                        }
                    }
                }
            }

            return gachaPoolCfg;
        }
        

        public long GetGachaTicketCount(int gachaID)
        {
            var gachaCfg = GetCurrentGachaCfg(gachaID);
            if (gachaCfg == null)
                return 0;
            
            // Counts only the white-quality stack of the current entry's cost item.
            return GetMeta<StorageMeta>().GetItemNum(gachaCfg.CostType, ItemQualityType.White);
        }

        #region 消息处理

        [MsgHandler(MsgScopeType.Server)]
        private void OnGachaAck(GachaAck ack)
        {
            // On failure only an error tip is shown, and the stored data and red points stay
            // unchanged.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }

            // The data is stored before the events fire, so listeners that read GetGachaInfo or
            // GetCurrentGachaCfg see the new totalCount, which can move the pool to another entry.
            Data.SetGachaInfo(ack.gachaInfo);
            EventMgr.I.FireEvent(TEventType.OnGacha, ack.gachaInfo.gachaID, ack.rewardIDs, ack.rewardNews);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroGacha);
        }

        #endregion 消息处理

        public bool HaveGachaTicket()
        {
            // Returns true as soon as any open pool type holds at least one of its current cost
            // item.
            foreach (var poolType in GetOpenCardPoolTypes())
            {
                if (GetGachaTicketCount(poolType) > 0)
                {
                    return true;
                }
            }

            return false;
        }


        public bool HaveFreeGacha()
        {
            // Checks free draws across all open pool types, while the overload below checks a
            // single gachaID.
            foreach (var poolType in GetOpenCardPoolTypes())
            {
                if (CheckHaveFreeCount(poolType))
                {
                    return true;
                }
            }

            return false;
        }

        public bool HaveFreeGacha(int gachaID)
        {
            return CheckHaveFreeCount(gachaID);
        }
    }
}
