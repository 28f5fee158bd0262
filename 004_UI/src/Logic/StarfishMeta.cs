/*
 * Client-side state and requests for starfish trading between the player, a fisherman NPC who
 * sells starfish and an acquirer NPC who buys them. The request methods check their conditions
 * locally in a fixed order, send a message, and return success once it is sent. The server answers
 * with acks, which are rebroadcast as events, and with notifications, which overwrite Data.
 * Whether an NPC is present depends on the StarFish function being unlocked and on its time cycle
 * being open.
 */
using System;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using System.Collections.Generic;
using alteria;
using DataModel;
using GameEvent;
using GARBEZO;
using Random = UnityEngine.Random;

namespace Logic
{
    [Name("starfish")]
    public class StarfishMeta : PlayerMetaBase<StarfishData>
    {
        public StarfishMeta()
        {
        }

        public override void OnPostInit()
        {
            base.OnPostInit();
            // The listener is only needed while the function is still locked; if it is already
            // unlocked at startup, no state-change event is registered.
            if (!GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.StarFish))
            {
                EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            }
        }

        public override void OnDestroy()
        { 
            // Removes every event registered with this as the listener.
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        /// <summary>
        /// NPC渔夫是否在出摊
        /// </summary>
        public bool ExistsFisherman
        {
            get
            {
                if (!GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.StarFish))
                {
                    return false;
                }
                return GetMeta<TimeCycleMeta>().IsTimeCycleOpen((int) TimeCycleType.StarfishFisherman);
            }
        }

        /// <summary>
        /// NPC商人是否在出摊
        /// </summary>
        public bool ExistsAcquirer
        {
            get
            {
                if (!GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.StarFish))
                {
                    return false;
                }
                return GetMeta<TimeCycleMeta>().IsTimeCycleOpen((int) TimeCycleType.StarfishAcquirer);
            }
        }

        /// <summary>
        /// NPC商人海星出售单价倍率，-1代表不在出摊
        /// </summary>
        public int StarfishSellPriceMultiple => Data.sellPriceMultiple;

        /// <summary>
        /// 本次刷新时间已购买次数
        /// </summary>
        public int BuyCountInCycle => Data.buyCountInCycle;

        /// <summary>
        /// 本次刷新时间已花费金币
        /// </summary>
        public long CostGoldsInCycle => Data.costGoldsInCycle;

        public int GetSellToAcquirerCount(long playerID)
        {
            return Data.todaySellCounts.GetValueOrDefault(playerID);
        }

        public int GetRemainingSellToAcquirerCount(long playerID)
        {
            // A player with no entry counts as 0 sold: a maximum of 10 with 3 sold leaves 7.
            var sellCount = Data.todaySellCounts.GetValueOrDefault(playerID);
            return CConstCfg.Instance.StarfishSellNumMax - sellCount;
        }

        public ErrorCode RequestBuyStarfish(int count)
        {
            if (count <= 0)
            {
                return ErrCode.ErrCodeStarfishBuyCountError;
            }
            
            if (!ExistsFisherman)
            {
                return ErrCode.ErrCodeStarfishFishermanNotOpen;
            }

            // The requested count is checked against minLimit, while maxLimit feeds the price
            // calculation.
            StarfishUtil.GetBuyStarfishLimit(Data.buyCountInCycle, out var minLimit, out var maxLimit);
            if (count > minLimit)
            {
                return ErrCode.ErrCodeStarfishBuyCountLimit;
            }

            var totalCost = StarfishUtil.CalcSundayStarfishBuyPriceTotal(maxLimit, count);
            var errorCode = GetMeta<ResMeta>().IsResEnough(ResID.GOLD, totalCost);
            // A failing ErrorCode from the gold check is returned unchanged.
            if (!errorCode)
            {
                return errorCode;
            }

            var req = new BuyStarfishReq { count = count };
            SendGameMsg(req);
            
            // Success here only means the request was sent; the real outcome arrives in
            // OnBuyStarfishAck.
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestSellStarfish(long playerID, int count)
        {
            // 检查剩余上限
            var remainingCount = GetRemainingSellToAcquirerCount(playerID);
            // The checks run in this order: remaining quota, requested count, starfish in storage,
            // then the acquirer and player checks. The first failure is returned.
            if (remainingCount <= 0)
            {
                return ErrCode.ErrCodeStarfishSellCountLimit;
            }
            
            // 检查出售数量
            if (count <= 0 || count > remainingCount)
            {
                // The count must be between 1 and the remaining quota: with 7 left, both 0 and 8
                // are rejected.
                return ErrCode.ErrCodeStarfishSellCountError;
            }
            
            // 检查物品够不够
            var errCode = GetMeta<StorageMeta>().CheckItemEnough((int) ItemID.Starfish, count);
            if (!errCode)
            {
                return errCode;
            }
            
            // 检查其他
            errCode = CheckCanSellStarfish(playerID);
            if (!errCode)
            {
                return errCode;
            }

            var req = new SellStarfishReq {playerID = playerID, count = count};
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        // 检查能否向该玩家出售，并非所有情况都需要检查（比如本分会的分会长批量出售需要一并染灰不能点）
        public ErrorCode CheckCanSellStarfish(long playerID)
        {
            // 商人是否在出摊中
            if (!ExistsAcquirer)
            {
                return ErrCode.ErrCodeStarfishAcquirerNotOpen;
            }
            
            // 是不是自己
            if (playerID == Player.ID)
            {
                // 自己肯定是合法的
                return ErrCodeCommon.ErrCodeSuccess;
            }
            
            // 自己有没有该玩家的缓存数据
            var cacheInfo = GetMeta<PlayerCacheMeta>().GetLocalPlayerCache(playerID);
            if (cacheInfo == null)
            {
                return ErrCode.ErrCodeStarfishGetOtherPlayerInfoFailed;
            }
            
            // 根据出售玩家的缓存信息，判断对方是不是今天的海盗商人
            if (!GameTime.InSameDay(cacheInfo.StarfishInfo.acquirerRefreshTime))
            {
                return ErrCode.ErrCodeStarfishAcquirerNotOpen;
            }
            
            // 对方是不是本分会的玩家
            if (!cacheInfo.HaveUnion || cacheInfo.UnionInfo.unionID != GetMeta<UnionMeta>().UnionID)
            {
                return ErrCode.ErrCodeStarfishSellToOtherPlayerNotSameUnion;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        private void OnFunctionStateChange(int functionID, bool isUnlock)
        {
            // Fires on both locking and unlocking of StarFish, so listeners refresh NPC info
            // either way.
            if (functionID == (int) GameCommon.Const.FunctionType.StarFish)
            {
                EventMgr.I.FireEvent(TEventType.StarfishNpcInfoChanged);
            }
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnBuyStarfishAck(BuyStarfishAck ack)
        {
            // Ack results are rebroadcast as events, with the raw error code cast to ErrorCode for
            // listeners.
            EventMgr.I.FireEvent(TEventType.StarfishBuy, ack.count, (ErrorCode)ack.errCode);
        }
        
        [MsgHandler(MsgScopeType.Client)]
        private void OnSellStarfishAck(SellStarfishAck ack)
        {
            EventMgr.I.FireEvent(TEventType.StarfishSell, ack.playerID, ack.count, (ErrorCode)ack.errCode);
        }
        
        [MsgHandler(MsgScopeType.Client)]
        private void OnUpdateStarfishBuyCountNtf(UpdateStarfishBuyInfoNtf ntf)
        {
            Data.buyCountInCycle = ntf.buyCountInCycle;
            Data.costGoldsInCycle = ntf.costGoldsInCycle;
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnUpdateStarfishSellCountNtf(UpdateStarfishSellCountNtf ntf)
        {
            // A clear flag wipes every player's count; otherwise only the named player's count is
            // overwritten.
            if (ntf.clear)
            {
                Data.todaySellCounts.Clear();
            }
            else
            {
                Data.todaySellCounts[ntf.playerID] = ntf.todaySellCount;
            }
        }

        [MsgHandler(MsgScopeType.Client)]
        private void OnUpdateStarfishNpcInfoNtf(UpdateStarfishNpcInfoNtf ntf)
        {
            Data.acquirerRefreshTime = ntf.acquirerRefreshTime;
            Data.sellPriceMultiple = ntf.sellPriceMultiple;
            Data.fishermanRefreshTime = ntf.fishermanRefreshTime;
            // Listeners are told only after all three fields are updated.
            EventMgr.I.FireEvent(TEventType.StarfishNpcInfoChanged);
        }
    }
}
