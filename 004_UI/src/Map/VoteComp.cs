/*
 * Stores, per vote hour, the set of unions that voted for that hour on this unit, together with
 * the vote end and battle start times, all inside the voteInfo record of the unit data (created
 * there if absent). Scene notifications replace one union's hours or set the two times. Hour
 * updates also raise change events for expedition monuments and thrones. InitFromData must run
 * before any other member, since each one reads that record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Pool;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = System.Object;
using GameCommon.Cfg;
using Utils;

namespace Map
{
    public sealed class VoteComp : UnitComp
    {
        private VoteUnitInfo mVoteUnitInfo;
        
        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateUnitVoteNtf(UpdateUnitVoteNtf ntf)
        {
            //ntf.unionID  公会ID
            //ntf.voteHours 需要设置的时间点集合  比如[3, 5, 6]  表示设置3， 5 6点

            UpdateVote(ntf.unionID, ntf.voteHours);

            // Events fire after UpdateVote, so listeners read the new hours.
            switch (Master.UnitType)
            {
                case GameCommon.Const.CUnitType.EXPD_MONUMENT:
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdMonumentInfoChanged, Master.ID);
                    break;
                }
                case GameCommon.Const.CUnitType.EXPD_THRONE:
                {
                    GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.OnExpdThroneInfoChanged, Master.ID);
                    break;
                } 
            }
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateVoteStartEndTimeNtf(UpdateVoteStartEndTimeNtf ntf)
        {
            SetVoteEndAndBattleStartUtcTime(ntf.voteEndTime, ntf.battleStartUtc);
        }

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            unitInfo.voteInfo ??= new VoteUnitInfo();
            mVoteUnitInfo = unitInfo.voteInfo;
        }

        public override void EnterScene()
        {
            base.EnterScene();
            
        }

        public override void ExitScene()
        {
            base.ExitScene();
        }

        /// <summary>
        /// Keys are hours of the day, as in the notification example; values hold the unions that
        /// chose that hour.
        /// </summary>
        public IReadOnlyDictionary<int, VoteUnions> VoteUnions => mVoteUnitInfo.voteUnions;

        //在所有时间点删除指定公会
        public void RemoveVoteUnion(long unionID)
        {
            // Union id 0 means no union, so nothing is removed; hour entries left empty stay in
            // the dictionary.
            if (unionID == 0) return;

            foreach (var unions in mVoteUnitInfo.voteUnions)
            {
                unions.Value.unionIDs.Remove(unionID);
            }
        }
        
        /// <summary>
        /// Keeps only the hours that list the given union and strips every other union from them.
        /// Example: {3:{A,B}, 5:{B}} with A gives {3:{A}}. Id 0 clears everything.
        /// </summary>
        public void RemoveVotesExceptUnionID(long unionID)
        {
            //直接清空
            if (unionID == 0)
            {
                mVoteUnitInfo.voteUnions.Clear();
                return;
            }

            // Hours are collected and removed after the loop because the dictionary cannot change
            // while enumerated; the pooled list goes back to the pool when the using scope ends.
            using var _ = ListPool<int>.Get(out var removeVotes);

            foreach (var unions in mVoteUnitInfo.voteUnions)
            {
                var union = unions.Value;
                if (union.unionIDs.Contains(unionID))
                {
                    //找到， 清空其他单位
                    union.unionIDs.Clear();
                    union.unionIDs.Add(unionID);
                }
                else
                {
                    // 添加到待删除列表
                    removeVotes.Add(unions.Key);
                }
            }

            foreach (var removeVote in removeVotes)
            {
                mVoteUnitInfo.voteUnions.Remove(removeVote);
            }
        }

        public void ClearVotes()
        {
            mVoteUnitInfo.voteUnions.Clear();
        }
        
        public long BattleStartUtc => mVoteUnitInfo.battleStartUtc;

        public long VoteEndTime => mVoteUnitInfo.voteEndTime;
        
        /// <summary>
        /// Only expedition monuments and thrones have an owning union here; every other unit type
        /// reports 0.
        /// </summary>
        public long UnionID
        {
            get
            {
                return Master.UnitType switch
                {
                    GameCommon.Const.CUnitType.EXPD_MONUMENT => GetComponent<ExpdMonumentComp>().UnionID,
                    GameCommon.Const.CUnitType.EXPD_THRONE => GetComponent<ExpdThroneComp>().UnionID,
                    _ => 0
                };
            }
        }

        public int VoteInterval => UnionUtils.GetUnitVoteInterval(Master.UnitType);

        public void SetVoteEndAndBattleStartUtcTime(long voteEndTime, long battleStartUtc)
        {
            Logger.InfoFormat("SetVoteEndAndBattleStartUtcTime battleStartUtc:{0}, endTime:{1}",battleStartUtc,voteEndTime);
            // The call is logged even when both values are unchanged.
            if (mVoteUnitInfo.battleStartUtc == battleStartUtc && mVoteUnitInfo.voteEndTime == voteEndTime)
            {
                return;
            }
            mVoteUnitInfo.battleStartUtc = battleStartUtc;
            mVoteUnitInfo.voteEndTime = voteEndTime;
        }

        /// <summary>
        /// The caller's list is cleared first, then filled in the dictionary's enumeration order;
        /// id 0 leaves it empty.
        /// </summary>
        public void GetUnionVoteHours(long unionID, ref List<int> outVoteHours)
        {
            outVoteHours.Clear();

            if (unionID == 0) return;

            foreach (var unions in mVoteUnitInfo.voteUnions)
            {
                var hour = unions.Key;
                var union = unions.Value;
                if (union.unionIDs.Contains(unionID))
                {
                    outVoteHours.Add(hour);
                }
            }
        }

        /// <summary>
        /// Removes the union from every hour, then adds it to each listed hour, creating missing
        /// hour entries. An empty list therefore just clears that union's votes. Unlike
        /// RemoveVoteUnion, id 0 is not filtered here.
        /// </summary>
        public void UpdateVote(long unionID, List<int> voteHours)
        {
            // 清掉原有设置
            foreach (var unions in mVoteUnitInfo.voteUnions)
            {
                unions.Value.unionIDs.Remove(unionID);
            }

            foreach (var voteHour in voteHours)
            {
                if (!mVoteUnitInfo.voteUnions.TryGetValue(voteHour, out var unions))
                {
                    unions = new VoteUnions();
                    mVoteUnitInfo.voteUnions[voteHour] = unions;
                }

                unions.unionIDs.Add(unionID);
            }
        }

    }
}
