/*
 * Holds a wonder unit's state (status, owning union, signed-up unions, phase times, boss and
 * season) in the wonderInfo record of the unit data and updates it from scene notifications.
 * Status changes go to an optional per-instance callback and a global event. A shield effect is
 * shown in every status except Battle. The HUD is shown on scene enter and hidden on exit. Defence
 * and attack troop queries are delegated to BuildingBattleTroopComp on the same unit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Services.Effect;
using UI;
using Utils;

namespace Map
{
    [Order(100)]
    [Name("WonderComp")]
    public sealed class WonderComp : UnitComp
    {
        /// <summary>
        /// The default value means no effect is currently shown.
        /// </summary>
        private EffectIdentifier mEffectIdentifier;
        private WonderUnitInfo mWonderUnitInfo;

        private void CancelEffect()
        {
            if (mEffectIdentifier != default)
            {
                GetComponent<DisplayComp>().CancelEffect(mEffectIdentifier);
                mEffectIdentifier = default;
            }
        }

        /// <summary>
        /// In Battle any shield is cancelled; otherwise it is created once at the unit's position,
        /// with cubic bounds sized by the collide radius, and reused while it exists.
        /// </summary>
        private void ShowEffectInfo()
        {
            if (WonderStatus == WonderState.Battle)
            {
                CancelEffect();
                return;
            }

            if (mEffectIdentifier == default)
            {
                var len = Master.UnitConfig.CollideRadius;
                var bounds_max = new UnityEngine.Vector3(len, len, len);
                mEffectIdentifier = GetComponent<DisplayComp>().CreateEffect("DK_Shield_01", Master.Position, UnityEngine.Quaternion.identity, bounds_max);
            }
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateWonderStatusNtf(UpdateWonderStatusNtf ntf)
        {
            // Each status updates only its own fields: NotOpen keeps the sign-up list; SignUp
            // restarts it with the owner union if there is one; Protected sets the owner, clears
            // sign-ups and troop info and takes the cycle-occupy flag; Battle sets the owner and
            // phase times.
            switch (ntf.wonderStatus)
            {
                case WonderState.NotOpen:
                    mWonderUnitInfo.startTime = ntf.startTime;
                    mWonderUnitInfo.signUpEndTime = ntf.signUpEndTime;
                    mWonderUnitInfo.activityID = 0;
                    break;
                case WonderState.SignUp:
                    mWonderUnitInfo.startTime = ntf.startTime;
                    mWonderUnitInfo.signUpEndTime = ntf.signUpEndTime;
                    mWonderUnitInfo.protectEndTime = ntf.protectEndTime;
                    mWonderUnitInfo.signUpUnionIds.Clear();
                    mWonderUnitInfo.activityID = 0;
                    if (ntf.ownerUnionId != 0)
                    {
                        mWonderUnitInfo.signUpUnionIds.Add(ntf.ownerUnionId);
                    }
                    BossKilled = false;
                    break;
                case WonderState.Protected:
                    mWonderUnitInfo.activityID = 0;
                    mWonderUnitInfo.protectEndTime = ntf.protectEndTime;
                    OwnerUnionId = ntf.ownerUnionId;
                    BossKilled = false;
                    mWonderUnitInfo.signUpUnionIds.Clear();
                    GetComponent<BuildingBattleTroopComp>().ClearTroopInfos();
                    mWonderUnitInfo.isCycleOccupy = ntf.isCycleOccupy;
                    break;
                case WonderState.Battle:
                    OwnerUnionId = ntf.ownerUnionId;
                    mWonderUnitInfo.startTime = ntf.startTime;
                    mWonderUnitInfo.signUpEndTime = ntf.signUpEndTime;
                    break;
            }

            // Status is set after the fields, so status listeners see the new data, and the shield
            // is refreshed for the new status.
            WonderStatus = ntf.wonderStatus;

            ShowEffectInfo();
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateWonderBossKillNtf(UpdateWonderBossKillNtf ntf)
        {
            BossKilled = ntf.bossKilled;
        }

        /// <summary>
        /// Shares the name of the previous handler but handles a different message type, updating
        /// the boss unit id.
        /// </summary>
        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateWonderBossKillNtf(UpdateWonderBossIdNtf ntf)
        {
            BossUnitId = ntf.bossUnitId;
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateWonderSignUnionIdsNtf(UpdateWonderSignUnionIdsNtf ntf)
        {
            mWonderUnitInfo.signUpUnionIds.Clear();
            mWonderUnitInfo.signUpUnionIds.AddRange(ntf.signUpUnionIds);
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnUpdateWonderSeasonNumNtf(UpdateWonderSeasonNumNtf ntf)
        {
            // The season number is applied to every wonder unit known to UnitSystem, including
            // this one, which also resets each one's cycle-occupy flag.
            foreach (var unit in GetSystem<UnitSystem>().GetUnitsByUnitType((int) UnitType.Wonder))
            {
                unit.GetComponent<WonderComp>().OnSeasonNumChanged(ntf.seasonNum);
            }

            EventMgr.I.FireEvent(TEventType.OnWonderSeasonNumChanged, ntf.seasonNum);
        }

        [MsgHandler(MsgScopeType.Scene)]
        private void OnResetWonderOwnerUnionIdNtf(ResetWonderOwnerUnionIdNtf ntf)
        {
            // The union leaves the sign-up list and loses ownership if it held it.
            var unionId = ntf.unionId;
            mWonderUnitInfo.signUpUnionIds.Remove(unionId);
            if (OwnerUnionId == unionId)
            {
                OwnerUnionId = 0;
            }
        }

        public override void InitFromData(UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            // Without wonderInfo in the data, a new default record is used; a season number of 0
            // is raised to 1.
            mWonderUnitInfo = unitInfo.wonderInfo ?? new WonderUnitInfo();
            if (mWonderUnitInfo.newSeasonNum == 0)
            {
                mWonderUnitInfo.newSeasonNum = 1;
            }
        }

        public override void EnterScene()
        {
            base.EnterScene();
            OnEnterScene();
        }

        public override void ExitScene()
        {
            // This component's cleanup runs before the base exit.
            OnExitScene();
            base.ExitScene();
        }

        private void OnEnterScene()
        {
            GetComponent<DisplayComp>().ShowHUD(HudTypes.Wonder);
            ShowEffectInfo();
            
            EventMgr.I.FireEvent(TEventType.OnWonderEnterScene, Master.ID, WonderStatus);
        }

        private void OnExitScene()
        {
            GetComponent<DisplayComp>().HideHUD();
            UIHUDMapWidgets.HideUnit(Master.ID);
            CancelEffect();
            
            EventMgr.I.FireEvent(TEventType.OnWonderLeaveScene, Master.ID);
        }

        public bool IsCycleOccupy => mWonderUnitInfo.isCycleOccupy;
        public long DefendLeaderTroopID => GetComponent<BuildingBattleTroopComp>().DefendLeaderTroopID;

        public IReadOnlyList<long> DefendTroopIds => GetComponent<BuildingBattleTroopComp>().DefendTroopIds;
        public IReadOnlyList<long> AttackTroopIds => GetComponent<BuildingBattleTroopComp>().AttackTroopIds;

        public void OnSeasonNumChanged(int seasonNum)
        {
            mWonderUnitInfo.newSeasonNum = seasonNum;
            mWonderUnitInfo.isCycleOccupy = false;
        }

        /// <summary>
        /// Setting the same status does nothing; a new one triggers the instance callback first,
        /// then the global event.
        /// </summary>
        public WonderState WonderStatus
        {
            get => mWonderUnitInfo.status;
            set
            {
                if (value == mWonderUnitInfo.status)
                {
                    return;
                }

                mWonderUnitInfo.status = value;
                if (OnWonderStatusChanged != null)
                {
                    OnWonderStatusChanged.Invoke(Master.ID, value);
                }

                EventMgr.I.FireEvent(TEventType.OnWonderStatusChanged, Master.ID, value);
            }
        }

        public long OwnerUnionId
        {
            get => mWonderUnitInfo.ownerUnionId;
            set
            {
                if (value == mWonderUnitInfo.ownerUnionId)
                {
                    return;
                }

                mWonderUnitInfo.ownerUnionId = value;
                EventMgr.I.FireEvent(TEventType.OnWonderOwnerUnionIdChanged, Master.ID, value);
            }
        }

        public long StartTime => mWonderUnitInfo.startTime;

        public long SignUpEndTime => mWonderUnitInfo.signUpEndTime;

        public long BattleStartTimeCfg => CUnitConfigWonder.I(Master.TypeID).BattleStartTime;

        /// <summary>
        /// Example: sign-up end 1000 with a configured offset of 300 gives a battle start of 1300;
        /// with TimeBattle 600 the battle ends at 1900.
        /// </summary>
        public long BattleStartTime => mWonderUnitInfo.signUpEndTime + BattleStartTimeCfg;

        public long BattleEndTime => BattleStartTime + UnitConfig.TimeBattle;

        public long ProtectEndTime => mWonderUnitInfo.protectEndTime;

        public long DefendOccupyStartTime => GetComponent<BuildingBattleTroopComp>().DefendOccupyStartTime;

        public long DefendUnionId => GetComponent<BuildingBattleTroopComp>().DefendUnionId;

        public bool IsOwner(long unionId)
        {
            return unionId != 0 && OwnerUnionId == unionId;
        }

        /// <summary>
        /// A signed-up union defends if it is the current defender or if no defender exists yet, so
        /// with no defender every signed-up union counts as defending and none as attacking.
        /// </summary>
        public bool IsDefend(long unionId)
        {
            return IsSignUp(unionId) && (DefendUnionId == unionId || DefendUnionId == 0);
        }

        public bool IsAttack(long unionId)
        {
            return IsSignUp(unionId) && !IsDefend(unionId);
        }

        public bool IsSignUp(long unionId)
        {
            return unionId != 0 && mWonderUnitInfo.signUpUnionIds.Contains(unionId);
        }

        /// <summary>
        /// Elapsed time since the defender began occupying, measured by GameTime.Time, or 0 when
        /// there is no defender.
        /// </summary>
        public long UnionDefendTotalTime {
            get {
                if (DefendUnionId == 0L) {
                    return 0L;
                }
                return GameTime.Time - DefendOccupyStartTime;
            }
        }

        /// <summary>
        /// Remaining occupy time clamped at 0, or the full OccupyTime with no defender. Example:
        /// OccupyTime 3600 and 4000 elapsed give 0.
        /// </summary>
        public long UnionRemainderDefendTime {
            get {
                if (DefendUnionId == 0L) {
                    return UnitConfig.OccupyTime;
                }
                return Math.Max(UnitConfig.OccupyTime - UnionDefendTotalTime, 0L);
            }
        }

        public bool BossKilled
        {
            get => mWonderUnitInfo.bossKilled;
            set
            {
                if (value == mWonderUnitInfo.bossKilled)
                {
                    return;
                }
                mWonderUnitInfo.bossKilled = value;
            }
        }

        public long ActivityID => mWonderUnitInfo.activityID;

        public long BossUnitId
        {
            get => mWonderUnitInfo.bossUnitId;
            set
            {
                if (value == mWonderUnitInfo.bossUnitId)
                {
                    return;
                }
                mWonderUnitInfo.bossUnitId = value;
            }
        }

        public int SeasonNum => mWonderUnitInfo.newSeasonNum;

        /// <summary>
        /// Returns the live list from the record, not a copy.
        /// </summary>
        public List<long> SignUpUnionIds => mWonderUnitInfo.signUpUnionIds;

        public CUnitConfigWonderCfg UnitConfig => CUnitConfigWonder.I(Master.TypeID);

        /// <summary>
        /// Optional callback receiving the unit id and the new status.
        /// </summary>
        public System.Action<long, WonderState> OnWonderStatusChanged;
    }
}
