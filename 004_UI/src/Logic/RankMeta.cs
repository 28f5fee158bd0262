/*
 * Tracks the player's own rank per rank type and rank id, sends rank queries, and keeps glory-rank
 * top-1 thumbs-up flags in role-scoped player prefs. Request methods check their arguments against
 * rank config and rank-type sets and return an error code without sending on failure; otherwise
 * they send the message and return success. Ack handlers update mSelfRanks or the hidden-name set
 * in Data, then fire a matching event. When glory rank is unlocked, any missing top-1 flag
 * triggers a GetRankTop1Req, and its ack writes the flags and refreshes the red point.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Red;
using GARBEZO;
using Const = GameCommon.Const;

namespace Logic
{
    [Name("rank")]
    public sealed class RankMeta : PlayerMetaBase<DataModel.RankData>
    {
        private bool mPullGloryRankList = false;
        private IReadOnlyList<int> mGloryRankList = null;
        
        public override void OnPostInit()
        {
            base.OnPostInit();
            
            // These handlers are registered on the global EventMgr.I rather than the player's
            // event manager, which is why OnDestroy unregisters from it separately before calling
            // the base.
            EventMgr.I.RegisterEvent<int,bool>(TEventType.FunctionStateChange, OnFunctionStateChange,this);
            EventMgr.I.RegisterEvent<long,int>(TEventType.OnClearKvkSeasonData, OnClearKvkSeasonData,this);
            // If glory rank is already unlocked at this point, the handler runs now, so the flag
            // check does not depend on a later unlock event.
            if (GetMeta<FunctionUnlockMeta>().IsUnlock(Const.FunctionType.GloryRank))
            {
                OnFunctionStateChange((int)Const.FunctionType.GloryRank, true);
            }
        }

        public override void OnDestroy()
        {
            EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public HashSet<int> HideNameRankTypes => Data.hideNameRankTypes;
        public bool GetSelfRank(int rankType, long rankId, out int rank)
        {
            // An unknown rank type returns false with -1. A known type with an unknown rank id
            // returns false with rank set to 0 by TryGetValue.
            rank = -1;
            if (!mSelfRanks.TryGetValue(rankType, out var rankIdToRank))
            {
                return false;
            }
            return rankIdToRank.TryGetValue(rankId, out rank);
        }
        
        /// <summary>
        /// The hidden-name set changes only when the server acknowledges a show-name change.
        /// </summary>
        public bool IsNeedHideName(int rankType) => Data.hideNameRankTypes.Contains(rankType);

        public override void OnDayUpdate(long now)
        {
            // Only the entry for rank id 0 is reset; entries under other rank ids of the same type
            // are kept.
            foreach (var rankType in Const.RankType.DailyRankTypes)
            {
                //没有排行榜排名时，设置为-1,避免取值时为0
                HandleSelfRank(rankType, 0, -1);
            }
        }

        public override void OnWeekUpdate(long now)
        {
            foreach (var rankType in Const.RankType.WeeklyRankTypes)
            {
                HandleSelfRank(rankType, 0, -1);
            }
        }
        
        private void OnFunctionStateChange(int type, bool state)
        {
            // The state argument is ignored, so both locking and unlocking glory rank re-evaluate
            // the flags.
            if (type != (int)Const.FunctionType.GloryRank)
            {
                return;
            }

            mPullGloryRankList = false;
            
            var expdSeasonCfgID = G.Player.GetMeta<ExpdMeta>().ExpdSeasonCfgID;
            foreach (var rankType in Const.RankType.GetGloryRankList(expdSeasonCfgID))
            {
                var rankCfg = CRankCfg.I(rankType);
                // Only types whose config enables Upvate have a thumbs-up flag.
                if (rankCfg == null || !rankCfg.Upvate)
                {
                    continue;
                }
                
                // A stored 0 means no top-1 holder is recorded for this type, and one such type is
                // enough to request top-1 data for the whole glory list.
                if (GamePlayerPrefs.GetIntByRole("RankTop1_" + rankType.ToString()) == 0)
                {
                    mPullGloryRankList = true;
                    break;
                }
            }

            if (mPullGloryRankList)
            {
                ReqGetGloryRankTop1(expdSeasonCfgID);
            }
        }
        
        public ErrorCode ReqPullRankList(int rankType, long rankId, int begin, int end, int seasonNun = 0, int reqServerID = 0)
        {
            if (!CRankCfg.ContainsKey(rankType))
            {
                return ErrCode.ErrCodeRankInvalidType;
            }

            if (begin > end)
            {
                return ErrCode.ErrCodeRankInvalidRange;
            }
            
            // Positions may be at most 20 apart: begin 1 and end 21 passes, while begin 0 and end
            // 21 is rejected.
            if (end - begin > 20)
            {
                return ErrCode.ErrCodeRankRangeExceeded;
            }

            // Season rank types need a positive season number.
            if (Const.RankType.SeasonRankTypes.Contains(rankType) && seasonNun <= 0)
            {
                return ErrCode.ErrCodeRankInvalidSeasonNum;
            }
            
            // rankId is sent as the key ID, and the acks store the returned self rank under that
            // same ID.
            var rankKey = new alteria.RankKey
            {
                rankType = rankType,
                ID = rankId
            };
            
            var req = new alteria.PullRankListReq
            {
                key = rankKey, 
                begin = begin,
                end = end,
                seasonNum = seasonNun
            };
            //允许请求跨服数据
            req.reqServerID = reqServerID;
            
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqGetGloryRankTop1(int expdSeasonCfgID)
        {
            var req = new  alteria.GetRankTop1Req();
            var expdActivityID = G.Player.GetMeta<ExpdMeta>().ExpdActivityID;
            
            // mGloryRankList keeps the type list of the most recent top-1 request.
            mGloryRankList = Const.RankType.GetGloryRankList(expdSeasonCfgID);
            foreach (var rankType in mGloryRankList)
            {
                var rankKey = new alteria.RankKey();
                // Types in GloryRankHashSet use ID 0; every other glory type is keyed by
                // ExpdMeta's ExpdActivityID.
                var actID = Const.RankType.GloryRankHashSet.Contains(rankType) ? 0 : expdActivityID;
                rankKey.rankType = rankType;
                rankKey.ID = actID;
                req.rankKeys.Add(rankKey);
            }
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Does not touch Data; the hidden-name set changes only in OnChangeRankTypeShowNameAck.
        /// </summary>
        public ErrorCode ReqChangeRankTypeShowName(int rankType, bool isShow)
        {
            var req = new alteria.ChangeRankTypeShowNameReq
            {
                rankType = rankType, 
                isShow = isShow
            };
            
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqGetRankSlotExtraData(int rankType, long id, long rankId = 0, int reqServerID = 0)
        {
            // Only types in IncludeExtraDataRankTypes support extra data; id names the entry
            // queried, while rankId fills the key.
            if (!Const.RankType.IncludeExtraDataRankTypes.Contains(rankType))
            {
                return ErrCode.ErrCodeRankTypeNotSupportedExtraData;
            }
            
            var rankKey = new alteria.RankKey
            {
                rankType = rankType,
                ID = rankId
            };
            var req = new alteria.GetRankSlotExtraDataReq()
            {
                key = rankKey,
                id = id,
                reqServerID = reqServerID
            };
            
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqGetSelfRankSlot(int rankType, long rankId, int seasonNum = 0, int reqServerID = 0)
        {
            if (!CRankCfg.ContainsKey(rankType))
            {
                return ErrCode.ErrCodeRankInvalidType;
            }

            if (Const.RankType.SeasonRankTypes.Contains(rankType) && seasonNum <= 0)
            {
                return ErrCode.ErrCodeRankInvalidSeasonNum;
            }

            var rankKey = new alteria.RankKey
            {
                rankType = rankType,
                ID = rankId
            };
            
            var req = new alteria.GetSelfRankSlotReq
            {
                key = rankKey, 
                seasonNum = seasonNum
            };
            
            req.reqServerID = reqServerID;
            
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnPullRankListAck(alteria.PullRankListAck msg)
        {
            // Self rank is recorded only when reqServerID is 0 or equals BasicMeta.ServerID, and
            // only when updateSelf is set. Lists from other servers fire the event without
            // touching mSelfRanks.
            var needHandleSelfRank = msg.reqServerID == 0 || msg.reqServerID == GetMeta<BasicMeta>().ServerID;
            // 更新自己的排名
            if (msg.key != null && needHandleSelfRank && msg.updateSelf)
            {
                // A missing self slot is stored as -1, meaning unranked.
                var rank = msg.selfRankSlotItemData?.rank ?? -1;
                HandleSelfRank(msg.key.rankType, msg.key.ID, rank);
            }
            
            EventMgr.I.FireEvent(TEventType.OnPullRankList, msg);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetRankTop1Ack(alteria.GetRankTop1Ack msg)
        {
            foreach (var top1 in msg.top1Ranklist)
            {
                var rankType = top1.Key;
                var rankCfg = CRankCfg.I(rankType);
                if (rankCfg == null || !rankCfg.Upvate)
                {
                    continue;
                }
                
                var rankData = top1.Value;
                var oldThumbsUp = GamePlayerPrefs.GetIntByRole("RankTop1_" + rankType.ToString());
                var thumbsUp = 0;
                // The flag is 1 only when the top-1 entry has both a positive rank and a positive
                // id.
                if (rankData.rank > 0 && rankData.id > 0)
                {
                    thumbsUp = 1;
                }
                
                // Prefs are written and the red point refreshed only when the flag actually
                // changes.
                if (oldThumbsUp != thumbsUp)
                {
                    GamePlayerPrefs.SetByRole("RankTop1_" + rankType.ToString(), thumbsUp);
                    EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.GloryRankThumbsUp);
                }
            }
            EventMgr.I.FireEvent(TEventType.OnGetRankTop1, msg);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetSelfRankSlotAck(alteria.GetSelfRankSlotAck msg)
        {
            // Unlike the pull ack, no server check is made here, so any reply with a key
            // overwrites the stored self rank.
            if (msg.key is not null)
            {
                var rank = msg.selfRankSlotItemData?.rank ?? -1;
                HandleSelfRank(msg.key.rankType, msg.key.ID, rank);
            }
            
            EventMgr.I.FireEvent(TEventType.OnGetSelfRankSlot, msg);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetRankSlotExtraDataAck(alteria.GetRankSlotExtraDataAck ack)
        {
            EventMgr.I.FireEvent(TEventType.OnGetRankSlotItemExtraData, ack.key.rankType, ack.id, ack.extraData);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnChangeRankTypeShowNameAck(alteria.ChangeRankTypeShowNameAck ack)
        {
            if (ack.isShow)
            {
                // The local set follows the server's confirmed state: showing removes the type,
                // hiding adds it.
                Data.hideNameRankTypes.Remove(ack.rankType);
            }
            else
            {
                Data.hideNameRankTypes.Add(ack.rankType);
            }
            
            EventMgr.I.FireEvent(TEventType.OnChangeRankTypeShowName, ack.rankType);
        }
        
        private void OnClearKvkSeasonData(long activityID, int seasonCfgID)
        {
            // Only refreshes the glory-rank thumbs-up red point.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.GloryRankThumbsUp);
        }
        
        /// <summary>
        /// Creates the per-type map on first use and overwrites any earlier rank for the same rank
        /// id.
        /// </summary>
        private void HandleSelfRank(int rankType, long rankId, int rank)
        {
            if (!mSelfRanks.TryGetValue(rankType, out var rankIdToRank))
            {
                rankIdToRank = new Dictionary<long, int>();
                mSelfRanks[rankType] = rankIdToRank;
            }
            
            rankIdToRank[rankId] = rank;
        }

        /// <summary>
        /// Maps rank type to rank id to rank, with -1 meaning no rank; it is kept only in memory,
        /// not in Data.
        /// </summary>
        private Dictionary<int, Dictionary<long, int>> mSelfRanks = new ();
    }
}
