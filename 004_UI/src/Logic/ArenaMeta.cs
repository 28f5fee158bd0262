/*
 * Keeps the player's arena state from server data, and checks daily limits and gem costs before
 * sending challenge-list and challenge requests. Server acks write counts, score, combat power and
 * the troop flag back into Data, then fire events for the UI. The rank-list and season-number acks
 * compare season and group with Data and call OnSeasonNumChanged on a mismatch to reset season
 * fields. OnDayUpdate zeroes the daily counters.
 */
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Network;
using UI;
using UnityEngine;
using Scope = GameCommon.MsgScopeType;

namespace Logic
{
[Name("arena")]
public sealed class ArenaMeta : PlayerMetaBase<ArenaData>
{
    #region ArenaData
    
    public int SeasonNum => Data.seasonNum;
    public int DailyChallengeCount => Data.dailyChallengeCount;
    public int DailyMatchRefreshCount => Data.dailyMatchRefreshCount;
    public int ArenaBuffCfgID => ArenaUtils.GetArenaBuffCfgIDBySeason(Data.seasonNum);

    public long Score => Data.score;
    /// <summary>
    /// Rank is only set from the rank-list ack and is not stored in Data.
    /// </summary>
    public int ArenaRank { get; private set; }

    /// <summary>
    /// A non-positive stored end time falls back to BasicMeta's next weekly update timestamp.
    /// </summary>
    public long SeasonEndTime => Data.seasonEndTime <= 0
        ? GetMeta<BasicMeta>().NextWeekUpdateUtcTs
        : Data.seasonEndTime;
    
    public bool HasArenaTroop => Data.hasArenaTroop;

    public bool NeedShowCreateTroop()
    {
        return !Data.hasArenaTroop;
    }

    public long CombatPower => Data.combatPower;
    
    /// <summary>
    /// Zeroing both counters makes the free challenges and refreshes available again; the events
    /// let the counters and the arena red point redraw.
    /// </summary>
    public override void OnDayUpdate(long now)
    {
        Data.dailyChallengeCount = 0;
        Data.dailyMatchRefreshCount = 0;
        EventMgr.I.FireEvent(TEventType.OnRefreshArenaMatchCount);
        EventMgr.I.FireEvent(TEventType.OnRefreshArenaChallengeCount);
        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Arena);
    }
    #endregion

    #region ServerInteraction

    /// <summary>
    /// Soldier entries with a count of zero or less are left out of the request. No local checks
    /// run here, so this method always returns success.
    /// </summary>
    public ErrorCode ReqSetArenaTroop(int shipID, IReadOnlyList<long> heroIDs, IDictionary<int, int> soldiers)
    {
        var request = new SetArenaTroopReq()
        {
            shipID = shipID
        };
        request.heroIDs.AddRange(heroIDs);
        foreach (var kv in soldiers)
        {
            if (kv.Value > 0)
            {
                request.soldiers.Add(kv.Key, kv.Value);
            }
        }
        SendGameMsg(request);
        return ErrCode.ErrCodeSuccess;
    }

    public ErrorCode ReqArenaChallengeList(bool isRefresh = false)
    {
        var errorCode = CheckCanArenaChallengeList(isRefresh);
        if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;

        SendGameMsg(new ArenaChallengeListReq()
        {
            isRefresh = isRefresh
        });
        return ErrCode.ErrCodeSuccess;
    }

    public ErrorCode ReqArenaChallenge(ArenaPlayer player)
    {
        var errorCode = CheckCanArenaChallenge(player);
        if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;

        SendGameMsg(new ArenaChallengeReq()
        {
            player = player
        });
        return ErrCode.ErrCodeSuccess;
    }

    #endregion

    #region ServerMessage
    
    /// <summary>
    /// Only begin &gt; end is rejected; begin equal to end is sent.
    /// </summary>
    public ErrorCode ReqPullArenaRankList(int begin, int end)
    {
        if (begin > end) return ErrCode.ErrCodeRankInvalidRange;
        SendGameMsg(new PullArenaRankListReq()
        {
            begin = begin,
            end = end
        });
        return ErrCode.ErrCodeSuccess;
    }
    
    [MsgHandler(Scope.Server)]
    private void OnPullArenaRankListAck(PullArenaRankListAck ack)
    {
        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
        {
            return;
        }

        // Rank is stored before the season check, so it is kept even when the season then resets.
        ArenaRank = ack.selfRankSlotItemData.rank;
        // A season or group differing from Data resets season state, including the end time from
        // the ack.
        if (Data.seasonNum != ack.seasonNum || Data.groupID != ack.groupID)
        {
           OnSeasonNumChanged(ack.groupID, ack.seasonNum, ack.seasonEndTime);
        }
        EventMgr.I.FireEvent(TEventType.OnPullArenaRankList, ack);
    }
    
    [MsgHandler(Scope.Server)]
    private void OnSetArenaTroopAck(SetArenaTroopAck ack)
    {
        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
        {
            return;
        }
        GetMeta<TroopMeta>().RemoveTroopSnapshotData(-1);
        // Marks the troop as set and stores the server's combat power before the create-troop
        // window is hidden.
        Data.hasArenaTroop = true;
        Data.combatPower = ack.combatPower;
        EventMgr.I.FireEvent(TEventType.OnRefreshArenaCombatPower);
        WndMgr.Hide<UIMapCreateTroop>();
    }

    [MsgHandler(Scope.Server)]
    private void OnArenaChallengeListAck(ArenaChallengeListAck ack)
    {
        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
        {
            return;
        }
        EventMgr.I.FireEvent(TEventType.OnGetArenaChallengeList, ack.challengeList);

        // The server's refresh count replaces the local one, and the event fires only when the
        // value actually changed.
        if (Data.dailyMatchRefreshCount != ack.dailyMatchRefreshCount)
        {
            Data.dailyMatchRefreshCount = ack.dailyMatchRefreshCount;
            EventMgr.I.FireEvent(TEventType.OnRefreshArenaMatchCount);
        }
    }

    [MsgHandler(Scope.Server)]
    private void OnArenaChallengeAck(ArenaChallengeAck ack)
    {
        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
        {
            return;
        }

        // The daily count comes from the server, while the season total is incremented locally.
        Data.dailyChallengeCount = ack.dailyChallengeCount;
        Data.seasonTotalChallengeCount++;
        // The replay window opens only when the ack has replay infos with at least one fight. A
        // null replayInfos makes the comparison false.
        if (ack.replayInfos?.fightInfos.Count > 0)
        {
            WndMgr.Show<UIBattleReplay>(new UIBattleReplayData()
                {
                    replayInfos = ack.replayInfos,
                    isArena = true,
                    showBackBtn = false,
                    showSkip = true,
                    replayType = UIBattleReplayData.ReplayType.Fighting
                });
        }
        
        WndMgr.Hide<UIArenaEnemy>();
        EventMgr.I.FireEvent(TEventType.OnRefreshArenaChallengeCount);
        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Arena);
    }
    
    [MsgHandler(Scope.Server)]
    private void OnUpdateArenaScoreNtf(UpdateArenaScoreNtf ntf)
    {
        // Score notifications update Data without firing an event.
        Data.score = ntf.score;
    }

    [MsgHandler(Scope.Server)]
    private void OnGetArenaSeasonNumAck(GetArenaSeasonNumAck ack)
    {
        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
        {
            return;
        }

        if (Data.seasonNum != ack.seasonNum || Data.groupID != ack.groupID)
        {
            OnSeasonNumChanged(ack.groupID, ack.seasonNum, ack.seasonEndTime);
        }
    }

    #endregion

    #region CheckLogic

    /// <summary>
    /// Plain list requests pass with no checks; only refreshes face the cap and the cost.
    /// </summary>
    private ErrorCode CheckCanArenaChallengeList(bool isRefresh, bool showObtain = true)
    {
        if (isRefresh)
        {
            if (Data.dailyMatchRefreshCount >= ArenaUtils.MaxRefreshCount)
            {
                return ErrCode.ErrCodeArenaMatchRefreshCountLimit;
            }

            // The first ArenaMatchRefreshNum refreshes are free. Later ones index the gem cost
            // table by the number of paid refreshes already done. With 2 free and a count of 3,
            // index 1 is charged in resource 1002.
            if (Data.dailyMatchRefreshCount >= CConstCfg.Instance.ArenaMatchRefreshNum)
            {
                int spendIndex = Data.dailyMatchRefreshCount - CConstCfg.Instance.ArenaMatchRefreshNum;
                int costGemNum = CConstCfg.Instance.ArenaMatchRefreshGemsNum[spendIndex];
                ErrorCode errorCode = GetMeta<ResMeta>().IsResEnough(1002, costGemNum, showObtain);
                if (errorCode != ErrCode.ErrCodeSuccess)
                {
                    return errorCode;
                }
            }
        }
        return ErrCode.ErrCodeSuccess;
    }

    /// <summary>
    /// Requires an arena troop, then the hard daily cap, then the gem cost. With
    /// ArenaDailyChallengeNum 5 and 5 challenges done, the cost is
    /// ArenaDailyAdditionalChallengeNumSpend[0].
    /// </summary>
    public ErrorCode CheckCanArenaChallenge(ArenaPlayer player, bool showObtain = true)
    {
        if (!Data.hasArenaTroop)
        {
            return ErrCode.ErrCodeArenaNotHasTroop;
        }
        if (Data.dailyChallengeCount >= ArenaUtils.MaxChallengeCount)
        {
            return ErrCode.ErrCodeArenaChallengeCountLimit;
        }

        if (Data.dailyChallengeCount >= CConstCfg.Instance.ArenaDailyChallengeNum)
        {
            var spendIndex = Data.dailyChallengeCount - CConstCfg.Instance.ArenaDailyChallengeNum;
            var costGemNum = CConstCfg.Instance.ArenaDailyAdditionalChallengeNumSpend[spendIndex];
            var errorCode = GetMeta<ResMeta>().IsResEnough(1002, costGemNum, showObtain);
            if (errorCode != ErrCode.ErrCodeSuccess)
            {
                return errorCode;
            }
        }

        return ErrCode.ErrCodeSuccess;
    }

    #endregion

    #region PrivateMethod
    
    /// <summary>
    /// A season change clears the troop flag, so NeedShowCreateTroop turns true. Score goes back to
    /// the configured initial value, and combat power and the season challenge total go to zero.
    /// </summary>
    private void OnSeasonNumChanged(long groupID, int seasonNum, long seasonEndTime)
    {
        Data.hasArenaTroop = false;
        Data.seasonTotalChallengeCount = 0;
        Data.seasonNum = seasonNum;
        Data.seasonEndTime = seasonEndTime;
        Data.score = CConstCfg.Instance.ArenaPlayerRankInitialValue;
        Data.combatPower = 0;
        Data.groupID = groupID;
        EventMgr.I.FireEvent(TEventType.OnArenaSeasonNumChanged);
    }

    #endregion
}

}
