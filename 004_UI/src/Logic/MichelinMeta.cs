/*
 * Exposes the player's Michelin state: the daily reward claim time, the star level, and how many
 * star item exchanges were used today. The daily exchange limit is JinhaiCoinExchange from
 * NumericMeta. OnPostInit subscribes to StarItemPieceExchange so each exchange adds to the used
 * count, and OnDayUpdate clears that count. Claiming the daily reward is checked locally and sent,
 * and the ack stores the new claim time and fires an event.
 */
using System;
using alteria;
using DataModel;
using GameCommon;
using GameEvent;
using UI;

namespace Logic
{
    [Name("michelin")]
    public class MichelinMeta : PlayerMetaBase<MichelinData>
    {
        /// <summary>
        /// 获取米其林每日领奖时间戳
        /// </summary>
        public long ReceiveDailyRewardTime => Data.receiveDailyRewardTime;

        /// <summary>
        /// 获取锦海证书
        /// </summary>
        public long JinhaiCertificate => GetMeta<NumericMeta>().NumericData.JinhaiCertificate;
        
        /// <summary>
        /// 获取米其林星级等级
        /// </summary>
        public int StarLevel => Data.starLevel;
        
        /// <summary>
        /// Exchanges already counted today; cleared in OnDayUpdate.
        /// </summary>
        public int ExchangeTime => Data.exchangeTime;
        
        public long JinhaiCoinExchange => GetMeta<NumericMeta>().NumericData.JinhaiCoinExchange;
        
        public override void OnPostInit()
        {
            base.OnPostInit();
            // Registered with this meta as owner; each event's count is added to ExchangeTime.
            EventMgr.I.RegisterEvent<int>(TEventType.StarItemPieceExchange, OnStarItemPieceExchange, this);
        }
        
        public override void OnDayUpdate(long now)
        {
            Data.ClearExchangeTime();
        }

        private void OnStarItemPieceExchange(int count)
        {
            Data.AddExchangeTime(count);
        }

        public int GetTodayMaxExchangeCount(int cfgId)
        {
            // Capped by both the items held and the exchanges left; for example, 4 items held with
            // 7 exchanges left gives 4. The long item count is cast to int.
            return Math.Min((int)GetMeta<StorageMeta>().GetItemNum(cfgId), GetTodayExchangeCount());
        }

        public int GetTodayExchangeCount()
        {
            // Remaining exchanges today, never negative: a limit of 10 with 3 used gives 7, and
            // with 12 used gives 0.
            return Math.Max(0, (int) JinhaiCoinExchange - ExchangeTime);
        }
        
        public ErrorCode CheckExchangeStarItem(int cfgId, int count)
        {
            if (count <= 0)
            {
                return ErrCode.ErrCodeHeroExchangePieceCountInvalid;
            }

            // Example: 8 used, limit 10 and count 3 give 11 > 10, which returns
            // ErrCodeExchangeTimeLimit; count 2 passes on to the item check.
            if (count + ExchangeTime > JinhaiCoinExchange)
            {
                return ErrCode.ErrCodeExchangeTimeLimit;
            }
            var err = GetMeta<StorageMeta>().CheckItemEnough(cfgId, count);
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 更新米其林星级
        /// </summary>
        public void UpdateStarLevel(int starLevel)
        {
            Data.UpdateStarLevel(starLevel);
        }
        
        public int GetStar()
        {
            // Only the star component of the parsed StarLevel is returned.
            return GameCommon.Const.BuildingConst.ParseStarInfo(StarLevel).star;
        }
        
        /// <summary>
        /// 检测是否可以领取每日奖励
        /// </summary>
        public ErrorCode CheckHasDailyReward()
        {
            // Claimed-today is checked first, so after a claim this error wins even when the
            // certificate count is also 0.
            if (GameTime.InSameDay(ReceiveDailyRewardTime))
            {
                return ErrCode.ErrCodeHasReceiveMichelinDailyReward;
            }
            // A certificate count of zero or less means there is nothing to claim.
            if (JinhaiCertificate <= 0)
            {
                return ErrCode.ErrCodeHasNoMichelinDailyReward;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求领取米其林每日奖励
        /// </summary>
        public ErrorCode ReqReceiveMichelinDailyRewardReq()
        {
            var err = CheckHasDailyReward();
            if (err != ErrCodeCommon.ErrCodeSuccess)
            {
                return err;
            }
            var req = new ReceiveMichelinDailyRewardReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求领取米其林每日奖励 S->C
        /// </summary>
        [MsgHandler(MsgScopeType.Client)]
        private void OnReceiveMichelinDailyRewardAck(ReceiveMichelinDailyRewardAck ack)
        {
            if ((ErrorCode) ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // The item gain window is hidden before the new time is stored and the event fires.
            WndMgr.Hide<UIJinhaiItemGain>(false);
            Data.UpdateReceiveDailyRewardTime(ack.receiveDailyRewardTime);
            // The event passes the updated timestamp as read back from Data.
            EventMgr.I.FireEvent(TEventType.UpdateReceiveMichelinDailyRewardTime, ReceiveDailyRewardTime);
        }
    }
}
