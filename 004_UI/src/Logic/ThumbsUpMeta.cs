/*
 * Client-side logic for two like features: thumbs-up on rank entries and thumbs-up between visited
 * players, plus claiming visit gifts and visited-record rewards. Each public request method first
 * runs a local check against Data and config limits and returns that error code if it fails;
 * otherwise it sends a request message and returns success without waiting for the reply. The
 * matching ack handlers change Data only when the server reports success, then fire UI and
 * red-point events. OnDayUpdate clears the daily counters, so the per-day limits the checks
 * enforce reset each game day.
 */
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using Red;
using GARBEZO.Localization;
using UI;
using UnityEngine;
using Const = GameCommon.Const;

namespace Logic
{
    [Name("thumbsup")]
    public sealed class ThumbsUpMeta : PlayerMetaBase<ThumbsUpData>
    {
        /// <summary>
        /// Totals of likes this player has received, keyed by rank type; OnUpdateBeThumbsUpNtf adds
        /// to them and OnRemoveBeThumbsUpNtf drops them.
        /// </summary>
        public IReadOnlyDictionary<int, int> RankTotalBeThumbsUpCounts => Data.rankTotalBeThumbsUpCounts;

        public override void OnInit()
        {
            base.OnInit();
            // Refreshes the visitor-ID set and the visited-record map held in Data before any
            // handler or check reads them.
            Data.RefreshVisitorPlayerIDs(GameTime.Today.Millisecond);
            Data.RefreshVisitedDataMap();
        }

        public override void OnDayUpdate(long now)
        {
            // Clearing these three maps is what lifts the once-per-day rank limit and the
            // per-visitor gift and normal like caps checked below.
            Data.rankDailyThumbsUpCounts.Clear();
            Data.visitorGiftThumbsUpCounts.Clear();
            Data.visitorNormalThumbsUpCounts.Clear();
        }

        public ErrorCode ReqRankThumbsUp(int rankType, long targetID, int targetServerID, int count = 1)
        {
            var checkRet = CheckCanRankThumbsUp(rankType, targetID, count);
            if (checkRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRet;
            }

            var req = new RankThumbsUpReq
            {
                rankType = rankType,
                targetID = targetID,
                count = count,
                targetServerID = targetServerID,
            };
            // Success here only means the request was sent; Data changes later in
            // OnRankThumbsUpAck.
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanRankThumbsUp(int rankType, long targetID, int count, bool checkType = false)
        {
            CRankCfgCfg rankCfg = CRankCfg.I(rankType);
            if (rankCfg == null)
            {
                return ErrCode.ErrCodeRankTypeNotExisted;
            }

            if (targetID <= 0)
            {
                return ErrCode.ErrCodeRankThumbsUpInvalidTargetID;
            }

            // Only rank types whose config has Upvate set accept likes.
            if (!rankCfg.Upvate)
            {
                return ErrCode.ErrCodeRankTypeNotSupportedThumbsUp;
            }

            // When checkType is set and the per-role pref "RankTop1_" plus the rank type is unset
            // or zero (the default is 0), glory rank types reject the like as an invalid target.
            if (checkType &&
                GamePlayerPrefs.GetIntByRole("RankTop1_" + rankType, 0) == 0)
            {
                if (Const.RankType.GloryRankHashSet.Contains(rankType))
                {
                    return ErrCode.ErrCodeRankThumbsUpInvalidTargetID;
                }
            }

            // Any entry for this rank type means a like was already given today, whatever the
            // count, so one like per rank type per day is allowed until OnDayUpdate clears the
            // map.
            if (Data.rankDailyThumbsUpCounts.ContainsKey(rankType))
            {
                return ErrCode.ErrCodeRankThumbsUpCountExceeded;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnRankThumbsUpAck(RankThumbsUpAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            int rankType = ack.rankType;
            long targetID = ack.targetID;
            int count = ack.count;
            // Records today's like for this rank type, which blocks further likes in
            // CheckCanRankThumbsUp.
            Data.rankDailyThumbsUpCounts[rankType] = count;
            // Player rank types update the cached player entry; every other rank type is treated
            // as a union rank. The null-conditional call skips the update when the target is not
            // cached locally.
            if (Const.RankType.PlayerRankTypes.Contains(rankType))
            {
                G.Player.GetMeta<PlayerCacheMeta>().GetLocalPlayerCache(targetID)?.AddRankTotalBeThumbsUpCounts(rankType, count);
            }
            else
            {
                G.Player.GetMeta<UnionMeta>().GetLocalUnionCache(targetID)?.AddRankTotalBeThumbsUpCounts(rankType, count);
            }
            UIHelper.PopTips(LocalizationMgr.Format("Text_Rank_upvote_tips", CConstCfg.Instance.RankUpvoteRewardCoins));
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.GloryRankThumbsUp);
            EventMgr.I.FireEvent(TEventType.OnRankThumbsUp, ack.rankType, ack.targetID, ack.count);
        }

        /// <summary>
        /// 更新被点赞数量
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateBeThumbsUpNtf(UpdateBeThumbsUpNtf ntf)
        {
            int rankType = ntf.rankType;
            // Adds to any existing total; a missing key counts as 0, so a total of 3 plus a
            // notified count of 2 becomes 5.
            Data.rankTotalBeThumbsUpCounts[rankType] =
                Data.rankTotalBeThumbsUpCounts.GetValueOrDefault(rankType) + ntf.count;
        }
        
        /// <summary>
        /// 移除被点赞数量
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        void OnRemoveBeThumbsUpNtf(RemoveBeThumbsUpNtf ntf)
        {
            int rankType = ntf.rankType;
            // Removes the whole entry for the rank type rather than subtracting a count.
            Data.rankTotalBeThumbsUpCounts.Remove(rankType);
        }


        public ErrorCode OnReqVisitorThumbsUp(long visitedPlayerID, int giftThumbsUp, int normalThumbsUp)
        {
            var checkRet = CheckCanVisitorThumbsUp(visitedPlayerID, giftThumbsUp, normalThumbsUp);
            if (checkRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRet;
            }
            var req = new VisitorThumbsUpReq
            {
                visitedPlayerID = visitedPlayerID,
                giftThumbsUpCounts = giftThumbsUp,
                normalThumbsUpCounts = normalThumbsUp,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        ErrorCode CheckCanVisitorThumbsUp(long visitedPlayerId, int giftThumbsUp, int normalThumbsUp)
        {
            // At least one of the two counts must be positive.
            if (giftThumbsUp <= 0 && normalThumbsUp <= 0)
            {
                return ErrCode.ErrCodeThumbsUpInvalidCount;
            }
            if (giftThumbsUp > 0)
            {
                if (Data.visitorGiftThumbsUpCounts.TryGetValue(visitedPlayerId, out int count))
                {
                    if (count + giftThumbsUp > CConstCfg.Instance.LikeVisitGiftNumMax)
                    {
                        return ErrCode.ErrCodeThumbsUpNotGetVisitorGift;
                    }
                }
                else
                {
                    return ErrCode.ErrCodeThumbsUpVisitorGiftCountExceeded;
                }
            }
            // The requested normal count is added to the amount already given to this player today
            // and compared against LikeVisitNumMax; with 3 given, 2 requested and a max of 4, 5
            // exceeds it and the request is rejected. A player with no entry yet passes this
            // check.
            if (Data.visitorNormalThumbsUpCounts.TryGetValue(visitedPlayerId, out int normalCount))
            {
                if (normalCount + normalThumbsUp > CConstCfg.Instance.LikeVisitNumMax)
                {
                    return ErrCode.ErrCodeRankThumbsUpVisitorNormalCountExceeded;
                }
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        [MsgHandler(MsgScopeType.Player)]
        void OnVisitorThumbsUpAck(VisitorThumbsUpAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            long visitedPlayerID = ack.visitedPlayerID;
            // Gift counts are stored only for players whose gift has been received; normal counts
            // below are always written.
            if (Data.IsReceivedGift(visitedPlayerID))
            {
                Data.visitorGiftThumbsUpCounts[visitedPlayerID] = ack.giftThumbsUpCounts;
            }
            // Replaces the stored count with the value from the ack rather than adding to it.
            Data.visitorNormalThumbsUpCounts[visitedPlayerID] = ack.normalThumbsUpCounts;
        }

        /// <summary>
        /// 访问通知
        /// </summary>
        [MsgHandler(MsgScopeType.Union)]
        void OnVisitorThumbsUpNtf(VisitorThumbsUpNtf ntf)
        {
            var visitorInfos = Data.GetVisitorPlayerIDs();
            // A new visitor is ignored once the visitor list holds LikeEveryDayPeopleMax players;
            // a visitor already in the list is always accepted.
            if (!visitorInfos.Contains(ntf.data.visitorPlayerID))
            {
                if (visitorInfos.Count >= CConstCfg.Instance.LikeEveryDayPeopleMax)
                {
                    return;
                }
            }

            // Keeps the record list within LikeInformationNumMax by making room before the new
            // record is added.
            if (Data.VisitedDatas.Count >= CConstCfg.Instance.LikeInformationNumMax)
            {
                //访问一定数量时，自动移除一条或挑最先一条查看
                Data.RemoveOldOrReceiveVisitedData();
            }
            
            Data.AddVisitedData(ntf.data);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.VisitedThumbsUp);
        }

        public ErrorCode OnVisitorGiftReq(long visitedPlayerID)
        {
            var checkRet = CheckCanVisitorGift(visitedPlayerID);
            if (checkRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRet;
            }
            var req = new VisitorGiftReq()
            {
                visitedPlayerID = visitedPlayerID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanVisitorGift(long visitedPlayerId)
        {
            // A gift can be taken once per visited player, and the number of players with gift
            // entries is capped by LikeGiftNumMax.
            if (Data.visitorGiftThumbsUpCounts.ContainsKey(visitedPlayerId))
            {
                return ErrCode.ErrCodeVisitGiftAlreadyGet;
            }
            if (Data.visitorGiftThumbsUpCounts.Count >= CConstCfg.Instance.LikeGiftNumMax)
            {
                return ErrCode.ErrCodeVisitGiftCountExceeded;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnVisitorGiftAck(VisitorGiftAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Marks the gift as received locally; the event carries the visited player and the
            // item data from the ack for the UI.
            Data.ReceiveGiftThumbUp(ack.visitedPlayerID);
            EventMgr.I.FireEvent(TEventType.OnVisitItemGiftReceive, ack.visitedPlayerID, ack.endowItemData);
        }

        public ErrorCode OnVisitedRewardReceiveReq(long recordID)
        {
            var checkRet = CheckCanVisitedRewardReceive(recordID);
            if (checkRet != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRet;
            }
            var req = new VisitedRewardReceiveReq
            {
                recordID = recordID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        ErrorCode CheckCanVisitedRewardReceive(long recordID)
        {
            if (!Data.VisitedDatasMap.TryGetValue(recordID, out var data))
            {
                return ErrCode.ErrCodeInvalidVisitedRecordID;
            }

            if (data.isReward)
            {
                return ErrCode.ErrCodeVisitedEnergyRewardAlreadyGet;
            }
            
            // A record expires once its timestamp plus LikeInformationValidityPeriod falls before
            // the current game time: with timeStamp 1000, period 500 and time 1600, 1500 is
            // earlier than 1600 so the reward is rejected.
            if (data.timeStamp + CConstCfg.Instance.LikeInformationValidityPeriod < GameTime.Time)
            {
                return ErrCode.ErrCodeVisitedEnergyRewardExpired;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnVisitedRewardReceiveAck(VisitedRewardReceiveAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // The record flag is set only if the record is still held locally; the events fire
            // either way.
            if (Data.VisitedDatasMap.TryGetValue(ack.recordID, out var data))
            {
                data.isReward = true;
            }
            EventMgr.I.FireEvent(TEventType.OnVisitedRewardReceive, ack.recordID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.VisitedThumbsUp);
        }
        public int NormalThumbsUpCount(long playerID) => Data.GetNormalThumbUp(playerID);
        public int GiftThumbsUpCount(long playerID) => Data.GetGiftThumbUp(playerID);
        /// <summary>
        /// Mirrors CheckCanVisitorGift: false once the gift cap is reached or this player's gift
        /// was already received.
        /// </summary>
        public bool CanReceiveVisitGift(long playerID)
        {
            if (Data.visitorGiftThumbsUpCounts.Count >= CConstCfg.Instance.LikeGiftNumMax)
            {
                return false;
            }
            return !Data.IsReceivedGift(playerID);
        }

        public List<VisitorThumbsUpData> VisitedRecords => Data.VisitedDatas;

        public int VisitorBeThumbUpCount => Data.visitorBeThumbsUpCounts;

        public int VisitorGiftThumbsUpCounts => Data.visitorGiftThumbsUpCounts.Count;
        public bool IsReceivedGift(long playerID) => Data.IsReceivedGift(playerID);

        /// <summary>
        /// True if any record is unclaimed and newer than the validity window: with time 1600 and
        /// period 500, a record stamped 1200 qualifies and one stamped 1000 does not. Returns false
        /// for an empty list.
        /// </summary>
        public bool CanReceiveVisitedReward()
        {
            long expire = GameTime.Time - CConstCfg.Instance.LikeInformationValidityPeriod;
            foreach (var data in Data.VisitedDatas)
            {
                if (!data.isReward && data.timeStamp > expire)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
