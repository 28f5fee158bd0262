/*
 * Exchanges universal pieces for a specific hero's pieces. CheckExchangeHeroPiece validates the
 * hero config and finds the universal piece id for its quality, ExchangeHeroPiece sends the
 * request when that passes, and the ack only fires an event.
 */
namespace Logic
{
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameCommon.Const;
    using GameEvent;

    public sealed partial class HeroMeta
    {
        #region 检查
        /// <summary>
        /// 检查是否可以兑换将领碎片
        /// </summary>
        /// <param name="heroCfgID">兑换目标英雄ID</param>
        /// <param name="count">确保兑换碎片数量足够时输入，返回是否可兑换</param>
        public ErrorCode CheckExchangeHeroPiece(int heroCfgID, int? count)
        {
            // The property pattern is false for null, so a null count passes here and also skips
            // the storage check below; zero or negative counts fail.
            if (count is <= 0)
                return ErrCode.ErrCodeHeroExchangePieceCountInvalid;

            CHeroCfg cfg = CHero.I(heroCfgID);
            if (cfg == null)
                return ErrCode.ErrCodeHeroConfigNotFound;

            if (!cfg.IsExchange)
                return ErrCode.ErrCodeHeroExchangePieceNotSupported;

            // The universal piece id is picked by the hero config's Quality; a quality without an
            // entry cannot be exchanged.
            if (!HeroConst.UniversalPieceIDs.TryGetValue((ItemQualityType)cfg.Quality, out int uniPieceID))
                return ErrCode.ErrCodeUniversalPieceIDNotFound;

            if (count != null)
            {
                var checkItem = this.GetMeta<StorageMeta>().CheckItemEnough(uniPieceID, count.Value);
                if (!checkItem)
                    return checkItem;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 请求
        public ErrorCode ExchangeHeroPiece(int heroCfgID, int count)
        {
            var checkResult = CheckExchangeHeroPiece(heroCfgID, count);
            // ErrorCode's bool conversion gates the send; the same code is returned either way.
            if (checkResult)
            {
                HeroPieceExchangeReq req = new()
                {
                    heroCfgID = heroCfgID,
                    count = count,
                };
                SendGameMsg(req);
            }
            return checkResult;
        }
        #endregion

        #region 回应
        [GameCommon.MsgHandler(MsgScopeType.Player)]
        private void OnHeroPieceExchangeAck(HeroPieceExchangeAck msg)
        {
            if ((ErrorCode)msg.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;

            EventMgr.I.FireEvent(TEventType.HeroPieceExchange);
        }
        #endregion
    }
}
