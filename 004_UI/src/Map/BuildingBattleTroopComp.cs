/*
 * Keeps a building's client-side battle troop record (attacking and defending troop ids, defending
 * union, leader troop, rally capacities) and reacts to server updates of it. InitFromData takes
 * the record from the unit data. The global notification handler then overwrites it in place, and
 * when the defending union changes it forwards that to the type-specific component, re-checks the
 * dispersal storm effect and fires events. Entering the scene shows that storm effect when the
 * defending union is in a disperse storm, and exiting cancels it. The read-only queries pick a
 * sibling component by unit type, and all of them need InitFromData to have run first, since it is
 * the only place the record is assigned.
 */
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Services.Effect;
using System.Collections.Generic;

namespace Map
{
    public sealed class BuildingBattleTroopComp : UnitComp
    {
        /// <summary>
        /// Handle of the single storm effect currently shown; default means none, and
        /// CancelDisappearStormEffect resets it to default after cancelling.
        /// </summary>
        private EffectIdentifier mEffectIdentifier; // 显示消散龙卷风特效
        /// <summary>
        /// Assigned only in InitFromData, then mutated in place by the notification handler, the
        /// DefendLeaderTroopID setter and ClearTroopInfos.
        /// </summary>
        alteria.BattleTroopInfo mBattleTroopInfo;

        [MsgHandler(MsgScopeType.Global)]
        void OnUpdateBuildingBattleTroopInfosNtf(alteria.UpdateBuildingBattleTroopInfosNtf ntf)
        {
            // The lists are refilled in place, so a list obtained earlier from AttackTroopIds or
            // DefendTroopIds shows the new ids.
            mBattleTroopInfo.attackTroopIds.Clear();
            mBattleTroopInfo.attackTroopIds.AddRange(ntf.attackTroopIds);
            mBattleTroopInfo.defendTroopIds.Clear();
            mBattleTroopInfo.defendTroopIds.AddRange(ntf.defendTroopIds);
            mBattleTroopInfo.attackIndex = ntf.attackIndex;
            mBattleTroopInfo.memberCapacity = ntf.memberCapacity;
            mBattleTroopInfo.soldierCapacity = ntf.soldierCapacity;
            // Goes through the property setter, so only a different leader id runs
            // OnDefendLeaderTroopChanged.
            DefendLeaderTroopID = ntf.defendLeaderTroopID;
            var defendUnionId = ntf.defendUnionId;
            // The start time is stored before the union comparison so that OnDefendUnionChanged
            // passes the new start time to the tower and temple components.
            mBattleTroopInfo.defendStartTime = ntf.defendStartTime;
            if (defendUnionId != mBattleTroopInfo.defendUnionId)
            {
                mBattleTroopInfo.defendUnionId = ntf.defendUnionId;
                OnDefendUnionChanged();
                // This event fires only when the union id actually changed, while the troop-ids
                // event below fires on every notification.
                EventMgr.I.FireEvent(TEventType.OnUnitDefendUnionIDChanged, Master.ID, mBattleTroopInfo.defendUnionId);
            }
            EventMgr.I.FireEvent(TEventType.OnUnitDefendTroopIdsChanged, Master.ID);
        }

        /// <summary>
        /// 显示消散龙卷风特效，立即
        /// </summary>
        public void ShowDisappearStormEffectInfo()
        {
            // Cancelling first keeps at most one effect alive across repeated calls, and it leaves
            // none shown when any check below fails.
            CancelDisappearStormEffect();

            // 有防御部队
            long unionId = mBattleTroopInfo.defendUnionId;
            // A union id of 0 means no defending union, so no storm effect is shown.
            if (unionId == 0)
            {
                return;
            }

            // 在消散龙卷风中
            BuffComp buffComp = GetComponent<BuffComp>();
            // A unit without a BuffComp is treated the same as one not in a disperse storm.
            if (buffComp == null || !buffComp.InDisperseStorm(unionId))
            {
                return;
            }

            // 显示龙卷风特效
            string effectPath = CHeroSkillInfo.I(1900)?.SpellEffect;
            if (!string.IsNullOrEmpty(effectPath))
            {
                mEffectIdentifier = GetComponent<DisplayComp>().CreateEffect(effectPath, Master.Position, true);
            }
        }

        /// <summary>
        /// 取消消散龙卷风特效
        /// </summary>
        private void CancelDisappearStormEffect()
        {
            // Resetting to default after cancelling makes a second call a no-op.
            if (mEffectIdentifier != default)
            {
                GetComponent<DisplayComp>().CancelEffect(mEffectIdentifier);
                mEffectIdentifier = default;
            }
        }

        public override void InitFromData(alteria.UnitInfo unitInfo)
        {
            base.InitFromData(unitInfo);
            // Unit data without a battle troop record gets an empty one, so later code can
            // dereference mBattleTroopInfo itself.
            mBattleTroopInfo = unitInfo.battleTroopInfo ?? new ();
        }

        public override void EnterScene()
        {
            base.EnterScene();

            OnEnterScene();
        }

        public override void ExitScene()
        {
            // Own teardown runs before base.ExitScene, the reverse of EnterScene where base runs
            // first.
            OnExitScene();

            base.ExitScene();
        }

        private void OnEnterScene()
        {
            ShowDisappearStormEffectInfo();
        }

        private void OnExitScene()
        {
            CancelDisappearStormEffect();
        }

        /// <summary>
        /// 进攻联盟更新或者防御联盟更新 => 清除当前进度和进度时间
        /// </summary>
        private void OnDefendUnionChanged()
        {
            // Tower and temple components receive the union id and the start time, the three
            // expedition components receive only the union id, and Wonder or any other type gets
            // no call; the storm effect is re-checked in every case.
            switch (Master.UnitType)
            {
                case (int)alteria.SceneUnitType.KvkTower:
                    GetComponent<KvkTowerComp>().OnDefendUnionChanged(mBattleTroopInfo.defendUnionId, mBattleTroopInfo.defendStartTime);
                    break;
                case (int)alteria.SceneUnitType.KvkTemple:
                    GetComponent<KvkTempleComp>().OnDefendUnionChanged(mBattleTroopInfo.defendUnionId, mBattleTroopInfo.defendStartTime);
                    break;
                case (int)alteria.SceneUnitType.ExpeditionTile:
                    GetComponent<ExpdTileComp>().OnDefendUnionChanged(mBattleTroopInfo.defendUnionId);
                    break;
                case (int)alteria.SceneUnitType.ExpeditionMonument:
                    GetComponent<ExpdMonumentComp>().OnDefendUnionChanged(mBattleTroopInfo.defendUnionId);
                    break;
                case (int)alteria.SceneUnitType.ExpeditionThrone:
                    GetComponent<ExpdThroneComp>().OnDefendUnionChanged(mBattleTroopInfo.defendUnionId);
                    break;
                case (int)SceneUnitType.Wonder:
                    break;
            }
            ShowDisappearStormEffectInfo();
        }

        private void OnDefendLeaderTroopChanged(long oldLeaderTroopId, long newLeaderTroopId)
        {
            // The expedition tile is told about every leader change, including changes to or from
            // 0, before the zero check below.
            if (Master.UnitType == (int)alteria.SceneUnitType.ExpeditionTile)
            {
                GetComponent<ExpdTileComp>().OnDefendLeaderTroopChanged(oldLeaderTroopId, newLeaderTroopId);
            }
            // The event fires only when one leader replaces another: 0→55 sends nothing, while
            // 55→77 sends it if a defending troop belongs to the player id held in Logic.G.
            if (oldLeaderTroopId == 0 || newLeaderTroopId == 0)
            {
                return;
            }
            // 不在队伍里的不发送
            foreach (var troopId in DefendTroopIds)
            {
                // A missing unit or TroopComp counts as owner 0, and the event fires at most once,
                // on the first matching troop.
                if ((GetSystem<UnitSystem>().GetUnit(troopId)?.GetComponent<TroopComp>()?.PlayerID ?? 0) == Logic.G.PlayerID)
                {
                    EventMgr.I.FireEvent(TEventType.OnDefendLeaderTroopChanged, oldLeaderTroopId, newLeaderTroopId);
                    return;
                }
            }
        }

        public long DefendOccupyStartTime => mBattleTroopInfo.defendStartTime;

        public int BattleTypeID
        {
            get
            {
                // KvkTower, ExpeditionTile and any other unlisted type log an error and return 0.
                switch (Master.UnitType)
                {
                    // 建筑类型即占领点类型
                    case (int)SceneUnitType.KvkTemple:
                    case (int)SceneUnitType.Wonder:
                        return Master.TypeID;
                    case (int)SceneUnitType.ExpeditionMonument:
                        return GetComponent<ExpdMonumentComp>().WonderCfgID;
                    case (int)SceneUnitType.ExpeditionThrone:
                        return GetComponent<ExpdThroneComp>().WonderCfgID;
                    default:
                        Logger.ErrorFormat("BuildingBattleTroopComp BattleTypeID error UnitType:{0}", Master.UnitType);
                        return 0;
                }
            }
        }

        /// <summary>
        /// Derived by UnitHelper from the unit type and type id alone, not from the battle record.
        /// </summary>
        public long OccupyTime => UnitHelper.GetUnitOccupyTime(Master.UnitType, Master.TypeID);

        public long UnionRemainderDefendTime
        {
            get
            {
                // Temple and throne return 0 without logging; unlisted types log an error and also
                // return 0.
                switch (Master.UnitType)
                {
                    // 联盟没得时候开始自动倒计时
                    case (int)SceneUnitType.ExpeditionMonument:
                        return GetComponent<ExpdMonumentComp>().UnionRemainderDefendTime;
                    case (int)SceneUnitType.Wonder:
                        return GetComponent<WonderComp>().UnionRemainderDefendTime;
                    case (int)SceneUnitType.KvkTemple:
                    case (int)SceneUnitType.ExpeditionThrone:
                        return 0;
                    default:
                        Logger.ErrorFormat("BuildingBattleTroopComp BattleTypeID error UnitType:{0}", Master.UnitType);
                        return 0;
                }
            }
        }

        public long BattleEndTime
        {
            get
            {
                switch (Master.UnitType)
                {
                    case (int)SceneUnitType.ExpeditionMonument:
                        return GetComponent<ExpdMonumentComp>().BattleEndTime;
                    case (int)SceneUnitType.ExpeditionThrone:
                        return GetComponent<ExpdThroneComp>().BattleEndTime;
                    case (int)SceneUnitType.Wonder:
                        return GetComponent<WonderComp>().BattleEndTime;
                    case (int)SceneUnitType.KvkTemple:
                        // The temple's end time comes from KvkActivityComp, not KvkTempleComp.
                        return GetComponent<KvkActivityComp>().BattleEndTime;
                    default:
                        Logger.ErrorFormat("BuildingBattleTroopComp BattleEndTime error UnitType:{0}", Master.UnitType);
                        return 0;
                }
            }
        }

        public long DefendUnionId => mBattleTroopInfo.defendUnionId;
        public long RallySoldierCapacity => mBattleTroopInfo.soldierCapacity;
        public int RallyMemberCapacity => mBattleTroopInfo.memberCapacity;
        /// <summary>
        /// These return the live lists without copying, so their contents change when notifications
        /// arrive or ClearTroopInfos runs.
        /// </summary>
        public IReadOnlyList<long> DefendTroopIds => mBattleTroopInfo.defendTroopIds;
        public IReadOnlyList<long> AttackTroopIds => mBattleTroopInfo.attackTroopIds;

        /// <summary>
        /// 总防御兵力
        /// </summary>
        public long GetDefendSoldierCount()
        {
            var system = GetSystem<UnitSystem>();
            // Missing units or troop components add 0: troops of 1200, missing and 300 soldiers
            // give 1500.
            int teamTotalSoldierCount = 0;
            foreach (var troopId in mBattleTroopInfo.defendTroopIds)
            {
                teamTotalSoldierCount += system.GetUnit(troopId)?.GetComponent<TroopComp>()?.SoldierCount ?? 0;
            }
            return teamTotalSoldierCount;
        }

        public HashSet<long> GetDefendTroopPlayerIDs()
        {
            // The set merges several troops owned by one player into one id, and units with
            // PlayerID 0 are skipped.
            var dic = new HashSet<long>();
            var system = GetSystem<UnitSystem>();
            foreach (var troopId in DefendTroopIds)
            {
                var unit = system.GetUnit(troopId);
                if (unit != null && unit.PlayerID != 0)
                {
                    dic.Add(unit.PlayerID);
                }
            }
            return dic;
        }

        public long DefendLeaderTroopID
        { 
            get => mBattleTroopInfo.defendLeaderTroopID; 
            set 
            {
                // The equality check keeps the leader-change callbacks from running when the id is
                // unchanged.
                if (value == mBattleTroopInfo.defendLeaderTroopID)
                {
                    return;
                }
                // The old id is kept so the handler receives both the old and the new leader.
                var oldLeaderTroopId = mBattleTroopInfo.defendLeaderTroopID;
                mBattleTroopInfo.defendLeaderTroopID = value;
                OnDefendLeaderTroopChanged(oldLeaderTroopId, value);
            }
        }

        /// <summary>
        /// 数值发生了变化
        /// </summary>
        public void OnTroopNumericChanged(long troopID)
        {
            // Changes to any troop other than the defending leader are ignored.
            if (mBattleTroopInfo.defendLeaderTroopID != troopID)
            {
                return;
            }
            if (Master.UnitType == (int)alteria.SceneUnitType.ExpeditionTile)
            {
                GetComponent<ExpdTileComp>().OnExpdInfluenceNumericChanged();
            }
        }

        /// <summary>
        /// 攻守方判定，防止防守联盟得到其他信息
        /// 无主无人防守就为防守方
        /// </summary>
        public bool IsDefend(long unionId) => mBattleTroopInfo.defendUnionId == unionId || mBattleTroopInfo.defendUnionId == 0;

        public bool IsAttack(long unionId) => !IsDefend(unionId);

        public alteria.SpecialUnionWarRallyInfo GetSpecialUnionWarRallyInfo()
        {
            // With no defending troops or no unit found for the leader, the info is returned with
            // only these fields and the target set.
            var info = new alteria.SpecialUnionWarRallyInfo()
            {
                target = new (),
                rallyCapacity = RallySoldierCapacity,
                memberCapacity = RallyMemberCapacity,
                isExpd = Master.BelongScene.SceneMode == SceneMode.Expd,
                targetName = Master.Name,
            };
            UnitHelper.UnitToTargetInfo(Master, info.target);

            if (DefendTroopIds.Count == 0)
            {
                return info;
            }

            var leaderTroopUnit = GetSystem<UnitSystem>().GetUnit(DefendLeaderTroopID);
            if (leaderTroopUnit == null)
            {
                return info;
            }

            info.leaderPlayerID = leaderTroopUnit.PlayerID;
            var leaderNumericData = leaderTroopUnit.GetComponent<NumericComp>().NumericData;
            var system = GetSystem<UnitSystem>();
            foreach (var troopId in DefendTroopIds)
            {
                var troopUnit = system.GetUnit(troopId);
                if (troopUnit != null)
                {
                    // Members are keyed by PlayerID, so a later troop of the same player
                    // overwrites an earlier one, and each member is built against the leader's
                    // numeric data.
                    info.members[troopUnit.PlayerID] = troopUnit.GetComponent<TroopComp>().GetUnionWarRallyMember(leaderNumericData, null);
                }
            }

            return info;
        }

        /// <summary>
        /// 领导者部队加成
        /// </summary>
        public GameCommon.Numeric.NumericValueDictionary GetLeaderNumericData()
        {
            var leaderTroopUnit = GetSystem<UnitSystem>().GetUnit(DefendLeaderTroopID);
            if (leaderTroopUnit == null)
            {
                // Null when no unit is found for DefendLeaderTroopID, including when it is 0.
                return null;
            }
            return leaderTroopUnit.GetComponent<NumericComp>().NumericData;
        }

        /// <summary>
        /// 战斗结束的时候
        /// </summary>
        public void ClearTroopInfos()
        {
            mBattleTroopInfo.attackTroopIds.Clear();
            mBattleTroopInfo.attackIndex = 0;
            mBattleTroopInfo.defendTroopIds.Clear();
            // Through the setter, a nonzero leader triggers the change callback with new id 0: the
            // expedition tile is notified but no event fires. The capacities are left unchanged.
            DefendLeaderTroopID = 0;
            // Written directly, so neither OnDefendUnionChanged nor the storm effect check runs.
            mBattleTroopInfo.defendUnionId = 0;
            mBattleTroopInfo.defendStartTime = 0;
        }
    }
}
