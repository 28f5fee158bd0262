/*
 * Keeps the client-side state of the player's union and its trap building, and caches other
 * unions' summaries fetched by ID. Trap requests check the local state, send a message and return
 * success at once; the server's acks and notifications update the properties and fire events for
 * the UI and red dots. Every ack handler returns without changes when the ack has a non-success
 * errCode. Union summary lookups are batched: uncached or stale IDs are sent in one request, each
 * caller waits on a completion source, and the ack handler completes every waiter whose IDs have
 * all been answered. Entries are evicted by age once the cache holds more than 500 unions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using UI;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using alteria;
using Cysharp.Threading.Tasks;
using Logic;
using UnityEngine;

namespace Logic
{
    /// 公会信息, 注意有缓存
    [Order(100)]
    [Name("union")]
    public sealed partial class UnionMeta : PlayerMetaBase<DataModel.UnionData>
    {
        #region -- 公会缓存

        /// <summary>
        /// Counter that keys each waiting cache lookup in mUnionCacheTasks; it is incremented
        /// before use, so the first key is 1.
        /// </summary>
        private int mReqId;
        private alteria.UnionInfo? mUnionInfo;
        /// 公会TAG
        private string? mUnionTag;

        /// 公会申请红点
        private bool mShowUnionApplyGuildRedPoint;
        /// 成员申请红点
        private bool mShowUnionApplyMemberRedPoint;
        /// 公会邀请
        private bool mShowUnionInviteRedPoint;
        /// 联盟邀请
        private bool mShowUnionInviteGuildRedPoint;

        /// 是否查看过弹劾红点
        private bool mIsReadImpeachRedPoint;

        private bool mOldUnionJoined;

        private alteria.UnionExpdInfo? mExpdInfo;
        private alteria.UnionPlayerGiftChestInfo mChestInfo = null!;
        private bool mPulledUnionWar;
        private alteria.UnionShipItemData? mShip;
        private int mNotificationID;
        private int mTotalTechScore;
        private int mUnlockSoldierLevel;

        /// <summary>
        /// Last trap level and experience from the server; null until a trap info ack or
        /// notification arrives, which is why TrapLv and TrapExp fall back to 0.
        /// </summary>
        public alteria.UnionTrapInfo TrapInfo { get; private set; }
        public int TrapLv => TrapInfo?.trapLv ?? 0;
        public int TrapExp => TrapInfo?.trapExp ?? 0;
        public bool UnlockedTrap { get; private set; }
        public long TrapBattleStartTime { get; private set; }
        public long TrapLastRemoveTime { get; private set; }
        public long TrapUnitID { get; private set; }
        public long PlayerTrapDamage { get; private set; }
        public long TotalTrapDamage { get; private set; }
        public long TrapBossUnitID { get; private set; }
        /// <summary>
        /// A unit ID above 0 means the trap exists on the map; removal acks reset it to 0.
        /// </summary>
        public bool IsTrapBuilt => TrapUnitID > 0;
        public bool IsTrapMaxLevel => TrapLv >= CUnionTrap.Instance.MaxLevel;
        /// <summary>
        /// True from the battle start until GuildTrapOpenDuration has passed, inclusive of the
        /// exact end moment. For example, start 1000 and duration 300 gives true up to time 1300.
        /// </summary>
        public bool IsTrapOpened => TrapBattleStartTime > 0 && (GameTime.Time - TrapBattleStartTime) <= CConstCfg.Instance.GuildTrapOpenDuration;
        /// <summary>
        /// True when a battle started today and its open window has already run out, meaning the
        /// battle is over for the day.
        /// </summary>
        public bool IsAlreadyTrapOpened => TrapBattleStartTime > 0 && GameTime.InSameDay(TrapBattleStartTime) && (GameTime.Time - TrapBattleStartTime) > CConstCfg.Instance.GuildTrapOpenDuration;
        /// <summary>
        /// Only the start of time cycle 5001 matters here; it resets both damage totals so earlier
        /// damage no longer counts toward rewards, then refreshes trap views and the reward red
        /// dot.
        /// </summary>
        public void OnTimeCycleStartBuilding(int seaArea, int cfgID, long startTime, long endTime)
        {
            if (cfgID == 5001)
            {
                TotalTrapDamage = 0;
                PlayerTrapDamage = 0;
                EventMgr.I.FireEvent(TEventType.UpdateUnionTrapInfo);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTrapReward);
            }
        }
        /// <summary>
        /// Cooldown left before a new trap can be built after the last removal, clamped at 0. For
        /// example, removed at 1000 with a CD of 600: at time 1400 it returns 200, and at 1700 the
        /// raw -100 becomes 0.
        /// </summary>
        public long GetTrapBuildCd()
        {
            var buildCd = TrapLastRemoveTime + CConstCfg.Instance.GuildTrapBuildingCD - GameTime.Time;
            if (buildCd < 0)
            {
                buildCd = 0;
            }
            return buildCd;
        }
        public bool IsInTrapBuildCd()
        {
            return GetTrapBuildCd() > 0;
        }
        /// <summary>
        /// Same clamping as the build cooldown, but measured from the battle start. IsInTrapBattle
        /// treats only a positive remainder as an ongoing battle.
        /// </summary>
        public long GetTrapBattleRemainTime()
        {
            var remainTime = TrapBattleStartTime + CConstCfg.Instance.GuildTrapOpenDuration - GameTime.Time;
            if (remainTime < 0)
            {
                remainTime = 0;
            }
            return remainTime;
        }
        public bool IsInTrapBattle()
        {
            return GetTrapBattleRemainTime() > 0;
        }
        /// <summary>
        /// Time until a new trap battle may be started, tied to time cycle 5001. If the cycle is
        /// closed, the wait runs to its next start. If the cycle is open, there is a wait only when
        /// a battle has already ended within the current cycle.
        /// </summary>
        public long GetTrapOpenCd()
        {
            var openCd = 0L;
            var timeCycleMeta = this.GetMeta<TimeCycleMeta>();
            var now = GameTime.Time;
            if (timeCycleMeta.IsTimeCycleOpen(5001))
            {
                if (TrapBattleStartTime != 0)
                {
                    var endTime = TrapBattleStartTime + CConstCfg.Instance.GuildTrapOpenDuration;
                    var startTime = timeCycleMeta.GetStartTime(5001);
                    // Example: battle start 1000 and duration 300 give endTime 1300; with cycle
                    // start 1200 and now 1500, the battle ended inside this cycle, so the player
                    // waits for the next cycle start.
                    if (endTime > startTime && endTime < now)
                    {
                        openCd = timeCycleMeta.GetNextFireStartTime(5001) - now;
                    }
                }
            }
            else
            {
                // With the cycle closed, the cooldown is always the time until its next start,
                // whether or not a battle ever ran.
                openCd = timeCycleMeta.GetNextFireStartTime(5001) - now;
            }
            if (openCd < 0)
            {
                openCd = 0;
            }
            return openCd;
        }
        public bool IsInTrapOpenCd()
        {
            return GetTrapOpenCd() > 0;
        }
        /// <summary>
        /// Shared by the damage notification. It replaces the info and both damage values together
        /// and fires an update event, but does not touch the red dot.
        /// </summary>
        public void UpdateUnionTrapInfo(alteria.UnionTrapInfo trapInfo, long totalTrapDamage, long playerTrapDamage)
        {
            TrapInfo = trapInfo;
            TotalTrapDamage = totalTrapDamage;
            PlayerTrapDamage = playerTrapDamage;
            EventMgr.I.FireEvent(TEventType.UpdateUnionTrapInfo);
        }
        /// <summary>
        /// The result arrives in OnGetUnionTrapInfoAck. A success return here only means the
        /// request was sent.
        /// </summary>
        public ErrorCode ReqGetUnionTrapInfo()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            var req = new alteria.GetUnionTrapInfoReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// donateCount is checked against the player's stock of GuildTrapEnhanceItem before
        /// sending; the new trap info and the tips come back in OnUnionTrapStrengthenAck.
        /// </summary>
        public ErrorCode UnionTrapStrengthen(int donateCount)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            var errCode = this.GetMeta<StorageMeta>().CheckItemEnough(CConstCfg.Instance.GuildTrapEnhanceItem, donateCount);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.UnionTrapStrengthenReq()
            {
                donateCount = donateCount,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// All build rules live in CheckCanCreateUnionTrap so the UI can test them without sending.
        /// The new unit ID is stored by OnCreateUnionTrapAck.
        /// </summary>
        public ErrorCode ReqCreateUnionTrap(Vector3 pos)
        {
            var errCode = CheckCanCreateUnionTrap();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.CreateUnionTrapReq()
            {
                coord = new alteria.Coord()
                {
                    Pos3 = pos
                }
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        public ErrorCode ReqRemoveUnionBuilding(long unitID)
        {
            var errCode = CheckCanRemoveUnionBuilding(unitID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.RemoveUnionBuildingReq()
            {
                unitID = unitID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Uses the trap that is currently stored. When none is built the ID is 0, which the check
        /// rejects as not existing.
        /// </summary>
        public ErrorCode ReqUnionTrapStartBattle()
        {
            var unitID = TrapUnitID;
            var errCode = CheckCanUnionTrapStartBattle(unitID);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.UnionTrapStartBattleReq()
            {
                unitID = unitID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// The claim limit is enforced locally through Data.nextTrapDamageRewardTime, which the ack
        /// moves forward.
        /// </summary>
        public ErrorCode ReqUnionTrapDamageReward()
        {
            var errCode = CheckCanClaimTrapDamageReward();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.UnionTrapDamageRewardReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Full trap snapshot from the server. It overwrites every trap field and then fires
        /// PullUnionTrapInfo for views to reload.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetUnionTrapInfoAck(alteria.GetUnionTrapInfoAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            TrapUnitID = ack.unitID;
            UnlockedTrap = ack.unlockedTrap;
            // The battle-start event fires only when the start time differs from the stored one,
            // so repeated pulls do not announce the same battle again.
            if (ack.trapBattleStartTime != TrapBattleStartTime)
            {
                TrapBattleStartTime = ack.trapBattleStartTime;
                EventMgr.I.FireEvent(TEventType.UnionTrapStartBattle, UnionID);
            }
            TrapLastRemoveTime = ack.trapLastRemoveTime;
            PlayerTrapDamage = ack.playerTrapDamage;
            TotalTrapDamage = ack.totalTrapDamage;
            TrapInfo = ack.trapInfo;
            TrapBossUnitID = ack.bossUnitID;
            EventMgr.I.FireEvent(TEventType.PullUnionTrapInfo);
        }
        /// <summary>
        /// Shows the donation tips and a resource fly-in. The amount flown is donateCount times
        /// GuildTrapEnhancePerContribution, for example 3 donations at 10 each fly 30.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnionTrapStrengthenAck(alteria.UnionTrapStrengthenAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            TrapInfo = ack.trapInfo;
            UIHelper.PopTips(LocalizationMgr.Format("Text_Guild_Trap_Donate_Success", ack.donateCount));
            UIResourceFly.Fly(1009, ack.donateCount * CConstCfg.Instance.GuildTrapEnhancePerContribution);
            EventMgr.I.FireEvent(TEventType.UnionTrapStrengthen);
        }
        /// <summary>
        /// Pushed damage and level updates take the same path as local updates through
        /// UpdateUnionTrapInfo.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateUnionTrapInfoNtf(alteria.UpdateUnionTrapInfoNtf ntf)
        {
            UpdateUnionTrapInfo(ntf.trapInfo, ntf.totalTrapDamage, ntf.playerTrapDamage);
        }
        /// <summary>
        /// Only the unit ID changes on creation; the union trap red dot is refreshed because the
        /// rule for no trap and high rank may no longer hold.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnCreateUnionTrapAck(alteria.CreateUnionTrapAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            TrapUnitID = ack.unitID;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTrap);
        }
        /// <summary>
        /// Clearing the unit ID and recording the removal time starts the build cooldown that
        /// GetTrapBuildCd measures.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnRemoveUnionBuildingAck(alteria.RemoveUnionBuildingAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            TrapUnitID = 0;
            TrapLastRemoveTime = ack.removeTime;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTrap);
        }
        /// <summary>
        /// After a successful start, the camera target is the boss unit from the ack, and listeners
        /// are told the battle for this union has begun.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnionTrapStartBattleAck(alteria.UnionTrapStartBattleAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            TrapBattleStartTime = ack.trapBattleStartTime;
            TrapBossUnitID = ack.bossUnitID;
            EventMgr.I.FireEvent(TEventType.GoToAndSelectUnit, TrapBossUnitID);
            EventMgr.I.FireEvent(TEventType.UnionTrapStartBattle, UnionID);
        }
        /// <summary>
        /// Partial update: flag bits choose which fields are overwritten, and fields whose bit is
        /// clear keep their values. The pull and red-dot events fire whatever bits are set.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateUnionBuildingNtf(alteria.UpdateUnionBuildingNtf ntf)
        {
            if ((ntf.flag & alteria.UpdateUnionBuildDataFlag.UnitID) != 0)
            {
                TrapUnitID = ntf.unitID;
            }
            if ((ntf.flag & alteria.UpdateUnionBuildDataFlag.BattleTime) != 0)
            {
                TrapBattleStartTime = ntf.trapBattleStartTime;
                // Unlike the full info ack, a BattleTime bit always fires the start event, even if
                // the time is unchanged.
                EventMgr.I.FireEvent(TEventType.UnionTrapStartBattle, UnionID);
            }
            if ((ntf.flag & alteria.UpdateUnionBuildDataFlag.RemoveTime) != 0)
            {
                TrapLastRemoveTime = ntf.trapLastRemoveTime;
            }
            if ((ntf.flag & alteria.UpdateUnionBuildDataFlag.UnlockedTrap) != 0)
            {
                UnlockedTrap = ntf.unlockedTrap;
            }
            EventMgr.I.FireEvent(TEventType.PullUnionTrapInfo);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTrap);
        }
        /// <summary>
        /// On success the next claim is blocked until cycle 5001 next starts;
        /// CheckCanClaimTrapDamageReward compares GameTime.Time with that stored value.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnionTrapDamageRewardAck(alteria.UnionTrapDamageRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var timeCycleMeta = this.GetMeta<TimeCycleMeta>();
            Data.nextTrapDamageRewardTime = timeCycleMeta.GetNextFireStartTime(5001);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTrapReward);
            EventMgr.I.FireEvent(TEventType.UnionTrapDamageRewardClaimed);
        }
        /// <summary>
        /// Checks run in order: union, unlock, then the damage-reward check, then the trap tests.
        /// The reward check comes before the built-trap test, so a claimable reward can light the
        /// dot while a trap exists. Otherwise the dot shows only when no trap exists and the class
        /// ID is at least 4, the same threshold the create check uses.
        /// </summary>
        public bool CheckCanShowUnionTrapRedPoint()
        {
            if (!HaveUnion)
            {
                return false;
            }
            if (!UnlockedTrap)
            {
                return false;
            }
            if (CheckCanClaimTrapDamageReward())
            {
                return true;
            }
            if (TrapUnitID > 0)
            {
                return false;
            }
            if (ClassID < 4)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the first failing rule, so the UI shows one error: union, class ID at least 4,
        /// not crossing, unlocked, no trap yet, then the build cooldown.
        /// </summary>
        public ErrorCode CheckCanCreateUnionTrap()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (ClassID < 4)
            {
                return ErrCode.ErrCodeUnionTrapCreateAuthorityDenied;
            }
            if (this.GetMeta<SceneMeta>().IsCrossing)
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }
            if (!UnlockedTrap)
            {
                return ErrCode.ErrCodeUnionTrapNotUnlocked;
            }
            if (TrapUnitID != 0)
            {
                return ErrCode.ErrCodeUnionTrapAlreadyExist;
            }
            if (IsInTrapBuildCd())
            {
                return ErrCode.ErrCodeUnionTrapCreateInCD;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// unitID must match the stored trap. A 0 or a different unit is reported as not existing.
        /// </summary>
        public ErrorCode CheckCanRemoveUnionBuilding(long unitID)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (ClassID < 4)
            {
                return ErrCode.ErrCodeUnionTrapRemoveAuthorityDenied;
            }
            if (TrapUnitID == 0 || TrapUnitID != unitID)
            {
                return ErrCode.ErrCodeUnionTrapNotExisted;
            }
            // Removal is refused while the battle window is open, which uses the inclusive
            // IsTrapOpened test.
            if (IsTrapOpened)
            {
                return ErrCode.ErrCodeUnionTrapRemoveBattleOpened;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Order matters for the reported error: a running battle is reported before the open
        /// cooldown, and the crossing and union-merge states come last.
        /// </summary>
        public ErrorCode CheckCanUnionTrapStartBattle(long unitID)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (ClassID < 4)
            {
                return ErrCode.ErrCodeUnionTrapOpenAuthorityDenied;
            }
            if (unitID == 0)
            {
                return ErrCode.ErrCodeUnionTrapNotExisted;
            }
            if (IsInTrapBattle())
            {
                return ErrCode.ErrCodeUnionTrapBattleOpened;
            }
            if (IsInTrapOpenCd())
            {
                return ErrCode.ErrCodeUnionTrapInCD;
            }
            if (this.GetMeta<SceneMeta>().IsCrossing)
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }
            if (this.GetMeta<ActivityMeta>().InUnionMerge())
            {
                return ErrCode.ErrCodeForbiddenWhenUnionMerge;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// A reward must exist first, then no battle may be running, then the per-cycle claim time
        /// must have passed.
        /// </summary>
        public ErrorCode CheckCanClaimTrapDamageReward()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (!CheckHaveTrapDamageReward())
            {
                return ErrCode.ErrCodeUnionTrapNoDamage;
            }
            if (IsInTrapBattle())
            {
                return ErrCode.ErrCodeUnionTrapDamageRewardClaimInBattle;
            }
            if (GameTime.Time < Data.nextTrapDamageRewardTime)
            {
                return ErrCode.ErrCodeUnionTrapTotalDamageRewardClaimLimited;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Damage counts only outside a battle. The total can reach GuildTrapExtraRewardGoal, or
        /// the player needs any damage of their own, so 0 total and 1 personal damage still
        /// qualifies.
        /// </summary>
        public bool CheckHaveTrapDamageReward()
        {
            return !IsInTrapBattle() && (TotalTrapDamage >= CConstCfg.Instance.GuildTrapExtraRewardGoal || PlayerTrapDamage > 0);
        }
        /// <summary>
        /// Bulk apply of trap fields from a combined payload. TrapInfo and the removal time are
        /// left as they were, and the start event fires only on a changed start time.
        /// </summary>
        private void UpdateUnionTrap(bool unlockedTrap, long trapUnitID, long trapBattleStartTime, long totalTrapDamage, long playerTrapDamage)
        {
            UnlockedTrap = unlockedTrap;
            TrapUnitID = trapUnitID;
            TotalTrapDamage = totalTrapDamage;
            PlayerTrapDamage = playerTrapDamage;
            if (TrapBattleStartTime != trapBattleStartTime)
            {
                TrapBattleStartTime = trapBattleStartTime;
                EventMgr.I.FireEvent(TEventType.UnionTrapStartBattle, UnionID);
            }
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionTrap);
        }
        /// <summary>
        /// Creates non-null defaults for the member settings and chest info so readers never see
        /// null before server data arrives.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            UnionMemberSetting = new alteria.MemberSetting();
            mChestInfo = new alteria.UnionPlayerGiftChestInfo();
        }

        /// <summary>
        /// Completes every waiting lookup with a null result so awaiting callers resume instead of
        /// hanging, then drops them. Cached entries themselves are kept.
        /// </summary>
        private void ClearUnionCaches()
        {
            foreach (var task in mUnionCacheTasks)
            {
                task.Value.task.TrySetResult(null);
            }
            mUnionCacheTasks.Clear();
        }
        /// <summary>
        /// Reads only the local cache and never sends a request. It returns null for an unknown ID.
        /// </summary>
        public UnionCacheInfo? GetLocalUnionCache(long unionId)
        {
            return mUnionCaches.GetValueOrDefault(unionId);
        }
        /// <summary>
        /// Single-ID wrapper over the batch lookup. A null batch result, as produced by
        /// ClearUnionCaches, becomes null here too.
        /// </summary>
        public async UniTask<UnionCacheInfo?> GetUnionCacheAsync(long unionId, bool skipCheckSeaArea = false, CancellationToken cancellationToken = default)
        {
            var unionIds = new HashSet<long> { unionId };
            var result = await GetUnionCachesAsync(unionIds, skipCheckSeaArea, cancellationToken);
            return result?.FirstOrDefault();
        }
        /// <summary>
        /// Each ID is either already in flight, so the caller just waits for it, or missing or
        /// stale, so it is requested, or fresh, so it is served from the cache. Only when nothing
        /// must be requested or awaited does the method return immediately. Otherwise it sends one
        /// batch and parks the caller until OnGetUnionCacheAck covers all of its IDs.
        /// </summary>
        public async UniTask<IReadOnlyList<alteria.UnionCacheInfo>?> GetUnionCachesAsync(HashSet<long> unionIds, bool skipCheckSeaArea = false, CancellationToken cancellationToken = default)
        {
            // Eviction runs first so the freshness checks below see the pruned cache.
            ClearExpireCaches();

            var reqUnionIds = new HashSet<long>();
            var waitUnionIds = new HashSet<long>();

            foreach (var unionId in unionIds)
            {
                // IDs already requested by an earlier call are not sent again; this caller waits
                // for the same ack.
                if (mReqUnionIds.Contains(unionId))
                {
                    waitUnionIds.Add(unionId);
                    continue;
                }
                if (!mUnionCaches.ContainsKey(unionId))
                {
                    reqUnionIds.Add(unionId);
                }
                else
                {
                    var updateTime = mCacheUpdateTimes.GetValueOrDefault(unionId, 0);
                    // Entries older than 29700 are refreshed. That is just below the 30000
                    // eviction age, so an entry is refetched before it can be dropped.
                    if (GameTime.Time - updateTime > 29700)
                    {
                        reqUnionIds.Add(unionId);
                    }
                }
            }
            // Returns only the IDs found in the cache, so the list can be shorter than the ID set.
            if (reqUnionIds.Count == 0 && waitUnionIds.Count == 0)
            {
                var cacheInfos = new List<UnionCacheInfo>(unionIds.Count);
                foreach (var unionId in unionIds)
                {
                    if (mUnionCaches.TryGetValue(unionId, out var cacheInfo))
                    {
                        cacheInfos.Add(cacheInfo);
                    }
                }
                return cacheInfos;
            }

            if (reqUnionIds.Count > 0)
            {
                // At most 100 IDs go into one request, and an error is logged when more are asked
                // for.
                if (reqUnionIds.Count > 100)
                {
                    D.I?.Error($"GetUnionCachesAsync {reqUnionIds.Count} > {100}");
                    reqUnionIds = reqUnionIds.Take(100).ToHashSet();
                }
                var req = new GetUnionCacheReq
                {
                    skipCheckSeaArea = skipCheckSeaArea
                };
                req.unionIDs.AddRange(reqUnionIds);
                // Marks these IDs in flight so concurrent callers wait rather than request them
                // again; the ack removes each ID it answers.
                mReqUnionIds.UnionWith(reqUnionIds);
                SendGameMsg(req);
            }

            // The waiter keeps the caller's full ID set, not just the requested part, so it
            // completes only when all of them are known.
            mReqId++;
            var task = new UnionCacheTask
            {
                task = new UniTaskCompletionSource<IReadOnlyList<UnionCacheInfo>>(),
                unionIds = unionIds
            };
            mUnionCacheTasks[mReqId] = task;
            // With a token, cancelling stops this await only. The completion source stays
            // registered until an ack or ClearUnionCaches resolves it.
            if (cancellationToken != default)
            {
                return await task.task.Task.AttachExternalCancellation(cancellationToken);
            }
            return await task.task.Task;
        }
        /// <summary>
        /// Age-based eviction that only runs when more than 500 unions are cached. It drops every
        /// entry last updated more than 30000 before now.
        /// </summary>
        private void ClearExpireCaches()
        {
            if (mUnionCaches.Count == 0 || mUnionCaches.Count <= 500)
            {
                return;
            }
            // Keys are collected first and removed from mCacheUpdateTimes afterwards, because that
            // dictionary is being enumerated.
            var expireTime = GameTime.Time - 30000;
            using var _ = HashSetPool<long>.Get(out var cleanUnionIds);
            foreach (var key in mCacheUpdateTimes.Keys)
            {
                if (mCacheUpdateTimes[key] >= expireTime)
                {
                    continue;
                }
                cleanUnionIds.Add(key);
                mUnionCaches.Remove(key);
            }
            foreach (var unionId in cleanUnionIds)
            {
                mCacheUpdateTimes.Remove(unionId);
            }
        }
        /// <summary>
        /// Stores returned summaries, clears their in-flight marks, then resolves waiters whose IDs
        /// are now all accounted for.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetUnionCacheAck(GetUnionCacheAck ack)
        {
            var cacheInfos = ack.cacheInfos;
            using var _ = HashSetPool<long>.Get(out var unionIds);
            unionIds.UnionWith(mUnionCaches.Keys);
            foreach (var cacheInfo in cacheInfos)
            {
                var unionId = cacheInfo.unionId;
                // A serverId of 0 is not cached. The ID still counts as answered below, so a
                // waiter can complete with a null entry for it.
                if (cacheInfo.serverId != 0)
                {
                    mUnionCaches[unionId] = cacheInfo;
                    mCacheUpdateTimes[unionId] = GameTime.Time;
                }
                // The answered set starts with every cached key plus the IDs in this ack, so a
                // waiter that needs several acks completes on the last one.
                unionIds.Add(unionId);
                mReqUnionIds.Remove(unionId);
            }
            if (cacheInfos.Count == 0)
            {
                D.I?.Error($"触发查询公会缓存, 但是没有拿到公会数据 unionIds={string.Join(",", unionIds)}");
            }
            // Task keys are copied first because completed waiters are removed from
            // mUnionCacheTasks inside the loop.
            using var __ = ListPool<int>.Get(out var waitTaskIds);
            waitTaskIds.AddRange(mUnionCacheTasks.Keys);
            foreach (var task in waitTaskIds)
            {
                var reqTask = mUnionCacheTasks.GetValueOrDefault(task);
                if (reqTask != null && reqTask.unionIds.IsSubsetOf(unionIds))
                {
                    var caches = new List<UnionCacheInfo>(reqTask.unionIds.Count);
                    foreach (var unionId in reqTask.unionIds)
                    {
                        // Results follow the waiter's ID order and may contain nulls for IDs that
                        // were answered but not cached.
                        caches.Add(mUnionCaches.GetValueOrDefault(unionId));
                    }
                    reqTask.task.TrySetResult(caches);
                    mUnionCacheTasks.Remove(task);
                }
            }
            // Eviction runs again because this ack may have pushed the cache past 500 entries.
            ClearExpireCaches();
        }
        #endregion

        #region -- 基本信息 --
        /// 公会ID, 用于正常逻辑判断
        public long UnionID
        {
            // Assigning the first non-zero ID also sets the joined flag, which stays true after
            // leaving. OnUnionChanged fires only when the value actually changes.
            get => Data.unionID;
            set
            {
                if (!Data.unionJoined && Data.unionID == 0 && value != 0)
                {
                    Data.unionJoined = true;
                }
                if (Data.unionID == value)
                {
                    return;
                }
                Data.unionID = value;
                EventMgr.I.FireEvent(TEventType.OnUnionChanged, value);
            }
        }
        /// 入过公会
        public bool UnionJoined => Data.unionJoined;
        /// <summary>
        /// Any ID above 0 counts as membership; 0 means no union.
        /// </summary>
        public bool HaveUnion => Data.unionID > 0;

        /// 处于对战阶段
        /// <summary>
        /// 联盟对战进行状态
        /// 值为-1时表示联盟战后结算阶段
        /// 为0时没有进行
        /// 为其它情况显示
        /// </summary>
        public int GvGStarCount { get; private set; } = -1;
        /// 获得联盟名称
        public string UnionName => Data.unionInfo?.unionName ?? "";

        public string UnionNickName => Data.unionInfo?.unionNickName ?? "";
        public string ShowUnionName => !HaveUnion ? "" : $"[{Data.unionInfo.unionNickName}]{Data.unionInfo.unionName}";
        /// 联盟的旗帜
        public int UnionFlag => Data.unionInfo?.unionFlag ?? 0;

        public int UnionNationFlag => Data.unionInfo?.unionNationFlag ?? 0;

        /// 当前职位
        public int ClassID => Data.unionInfo?.memberClassId ?? 0;
        /// 联盟领袖ID
        public long UnionLeaderID => Data.unionInfo?.unionLeaderId ?? 0;
        /// 可加入行军数量
        public int CanJoinRallyCount => !HaveUnion ? 0 : Data.canJoinRallyCount;
        /// 公会领袖的城市ID
        public long UnionLeaderCityID => Data.unionInfo?.unionLeaderCityId ?? 0;

        /// 公会成员信息
        public UnionInfo? UnionInfo => mUnionInfo;
        /// 获得弹劾信息
        public ImpeachInfo? ImpeachInfo => Data.impeachInfo;
        /// 弹劾者ID, 为0表示不在进行弹劾
        public long ImpeachPlayerID => ImpeachInfo?.impeachPlayerID ?? 0;
        /// 是否在进行弹劾
        public bool IsImpeaching => ImpeachPlayerID != 0;

        /// 邀请加入的公会ID, key = 公会ID, value = 邀请信息
        public Dictionary<long, InviteUnionInfo> InviteUnionInfos => Data.GetInviteUnionInfos();

        /// 联盟邀请 key联盟势力ID value = InviteUnionInfo
        public Dictionary<int, InviteUnionInfo> SpecialInviteUnionInfos => Data.GetSpecialInviteUnionId();

        /// 显示公会申请红点
        public bool ShowUnionApplyRedPoint => mShowRedTips.Contains(1);

        /// 显示公会申请红点
        public bool ShowUnionApplyGuildRedPoint => mShowUnionApplyGuildRedPoint;

        /// 显示成员申请红点
        public bool ShowUnionApplyMemberRedPoint => mShowUnionApplyMemberRedPoint;
        /// 显示公会邀请红点
        public bool ShowUnionInviteRedPoint => mShowUnionInviteRedPoint;
        /// 显示公会邀请红点
        public bool ShowUnionInviteGuildRedPoint => mShowUnionInviteGuildRedPoint;

        /// 是否读取弹劾红点
        public bool IsReadImpeachRedPoint => mIsReadImpeachRedPoint;

        /// 今天的最大价格倍率
        public int TodayMaxPriceRate => !HaveUnion ? 0
            : Data.todayMaxPriceRate;

        /// 公会成员
        public Dictionary<long, UnionPlayer> UnionMembers => mUnionInfo?.members ??
                                                             new Dictionary<long, UnionPlayer>();

        /// <summary>
        /// Returns null for non-members or when no member list is loaded.
        /// </summary>
        public UnionPlayer? GetMember(long playerId)
        {
            return UnionMembers.GetValueOrDefault(playerId);
        }
        /// <summary>
        /// Set to a default instance in Initialize; the private setter keeps the replacement inside
        /// this class.
        /// </summary>
        public MemberSetting UnionMemberSetting
        {
            get;
            private set;
        } = null!;
        #endregion


        /// 自己是领袖
        public bool IsOwnLeader
        {
            get
            {
                if (!HaveUnion)
                {
                    return false;
                }
                // Leadership comes from comparing the stored leader ID with G.PlayerID. With no
                // union info loaded, the null comparison yields false.
                var ownPlayerID = G.PlayerID;
                return Data.unionInfo?.unionLeaderId == ownPlayerID;
            }
        }

        /// <summary>
        /// Runs the data model's own init after the base, then subscribes to season clears with
        /// this meta as the registration owner.
        /// </summary>
        public override void OnInit()
        {
            base.OnInit();
            Data.OnInit();

            Event.RegisterEvent<long, int>(TEventType.OnClearKvkSeasonData, OnClearKvkSeasonData, this);      
        }
    }
}
