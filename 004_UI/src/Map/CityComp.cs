/*
 * Keeps the client-side state of a city unit on the world map and answers the server replies and
 * notices aimed at it. Handlers store incoming values in the shared city record, then raise game
 * events or show tips so the UI can react. The go-to-unit handler finishes a camera move that a
 * request method in this class started; it uses the pending target, callback and smooth flag kept
 * in fields. The property setters here skip equal values and raise a change event only when a
 * value actually changes. FindCityByCfgId searches nearby cities, and the rally reward counter
 * resets itself once per day.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon;
using Cfg = GameCommon.Cfg;
using Const = GameCommon.Const;
using GameEvent;
using Services.Effect;
using UI;
using UnityEngine;

namespace Map
{
    /// <summary> 本地城市模块. </summary>
    [Order(-490)]
    [Name("CityComp")]
    public sealed partial class CityComp : UnitComp, ICityComp
    {
        #region MsgHandler

        /// <summary>
        /// Finishes a go-to-unit request. Any error shows the tip, but pending state is cleared
        /// only when the error is for the target still awaited. A success for an older target is
        /// ignored, since a newer request has already replaced the pending fields.
        /// </summary>
        [MsgHandler(MsgScopeType.Local)]
        private void OnGoToWorldByUnitIDAck(GoToWorldByUnitIDAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                if (ack.unitID == mGoToUnitID)
                    ResetGoToWorldPos();
                
                UI.UIHelper.PopTips("Text_Teleport_DifferentSea");
                
                return;
            }

            if (ack.unitID != mGoToUnitID)
                return;

            var us = this.GetSystem<Map.UnitSystem>();
            var wc = this.GetSystem<WorldCameraSystem>();
            // The server knows the target but it is not loaded here yet. The camera moves now, and
            // the callback runs later, either when the camera arrives or when the unit enters the
            // scene, whichever happens first.
            if (!us.HasUnit(mGoToUnitID))
            {
                us.RegisterWaitingUnitID(mGoToUnitID);
                // The lambda reads mGoToUnitID and mGoToWorldPosAction when the camera arrives,
                // not when it was created, so it acts on whatever target is pending at that
                // moment.
                wc?.MoveToLookTargetCurHeight(ack.worldPos.V3, mSmooth, () =>
                {
                    if (us.HasUnit(mGoToUnitID))
                    {
                        us.UnregisterWaitingUnitID(mGoToUnitID);
                        mGoToWorldPosAction?.Invoke();
                        ResetGoToWorldPos();
                    }
                });
            }
            else
            {
                // mGoToWorldPosAction is read as an argument before ResetGoToWorldPos clears the
                // field, so the camera system still gets the callback.
                wc?.MoveToLookTargetCurHeight(ack.worldPos.V3, mSmooth, mGoToWorldPosAction);
                ResetGoToWorldPos();
            }
        }
        [MsgHandler(MsgScopeType.Local)]
        private void OnPullWonderOccupyRecordsAck(PullWonderOccupyRecordsAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
                return;
            EventMgr.I.FireEvent(TEventType.OnPullWonderOccupyRecords, ack.unitId, ack.records);
        }

        /// <summary>
        /// HomeCityHp clamps the value and raises its own event. ShowEffectInfo then adds or
        /// removes the fire effect to match the new HP. The repair effect plays only when the
        /// server asks for it.
        /// </summary>
        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateHomeCityHpNtf(UpdateHomeCityHpNtf ntf)
        {
            HomeCityHp = ntf.homeCithHp;
            mCityUnitInfo.homeCityHPRecoveTime = ntf.homeCityHPRecoveTime;
            mCityUnitInfo.startRecoverHpTime = ntf.startRecoverTime;
            ShowEffectInfo(false);

            if (ntf.needPlayEffect)
            {
                this.GetComponent<DisplayComp>().CreateMountPointEffect("DK_FX_CityRepair", "EffectRoot", true);
            }
        }
        
        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateRallyAssistancePlayerTroopIdsNtf(UpdateRallyAssistancePlayerTroopIdsNtf ntf)
        {
            // The server sends the whole assistance list, so it is cleared first and rebuilt.
            // Players missing from the notice drop out of the map.
            mCityUnitInfo.rallyAssistancePlayerTroopIds.Clear();

            foreach (var assistancePlayerTroopIDPair in ntf.assistancePlayerTroopIds)
            {
                mCityUnitInfo.rallyAssistancePlayerTroopIds[assistancePlayerTroopIDPair.Key] = assistancePlayerTroopIDPair.Value;
            }
            
            EventMgr.I.FireEvent(TEventType.OnRallyAssistanceListChanged, PlayerID);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateHomeCityInBattleNtf(UpdateHomeCityInBattleNtf ntf)
        {
            mCityUnitInfo.homeCityHPRecoveTime = ntf.homeCityHPRecoveTime;
            mCityUnitInfo.startRecoverHpTime = ntf.startRecoverTime;
            // The InBattle setter raises OnHomeInBattleChanged only when the flag flips. The
            // recovery times above are stored either way.
            this.InBattle = ntf.inBattle;
            ShowEffectInfo(false);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnFindGatheringUnitAck(FindGatheringUnitAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            ;
            EventMgr.I.FireEvent(TEventType.OnFindGatheringUnitAck, ack);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnFindRallyMonsterAck(FindRallyMonsterUnitAck ack)
        {
            // An empty result still raises the event with the empty list, so listeners can clear
            // their display after the tip.
            if (ack.units.Count == 0)
            {
                UI.UIHelper.PopTips("Text_Rally_Not_Found");
            }
            EventMgr.I.FireEvent(TEventType.OnFindRallyMonsterAck, ack.units);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnGetMeshPathsAck(GetMeshPathsAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            EventMgr.I.FireEvent(TEventType.OnGetMeshPathsAck, ack);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnPullMiniMapUnitInfosAck(PullMiniMapUnitInfosAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            ;
            EventMgr.I.FireEvent<IReadOnlyList<MiniMapUnitInfo>, long>(TEventType.OnPullMiniMapUnitInfos, ack.units, ack.unionLeaderUnitID);
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnUpdateRallyMonsterRewardNtf(UpdateRallyMonsterRewardNtf ntf)
        {
            mCityUnitInfo.rallyMonsterReceiveRewardTimes = ntf.rallyMonsterReceiveRewardTimes;
            mCityUnitInfo.rallyMonsterFirstRewardTime = ntf.rallyMonsterFirstRewardTime;
            
            // If the stored first-reward time is zero or falls on an earlier day, this sets the
            // count back to zero for the current day.
            CheckAndAddRewardCount();
        }
        #endregion

        
        /// <summary> 找到附近的其他城市，优先返回非同盟城市. </summary>
        public Unit FindCityByCfgId(Vector3 startPos, SeaAreaFlag seaAreaFlag)
        {
            // Holds the best candidate found so far: a same-union city that stays as a fallback
            // while the search continues.
            Unit findCity = null;
            
            var us = this.GetSystem<UnitSystem>();
            var locationSystem = this.GetSystem<LocationSystem>();
            
            // 搜索保护
            var loop = 100;
            
            // Zero when this city has no union. In that case no candidate matches the ally branch,
            // and the first valid city is returned.
            var toCityUnionID = UnionID;
            foreach (var occupant in locationSystem.EnumerateSurroundingOccupants(2, startPos,
                    1000
                ))
            {
                // An occupant whose owner is not loaded in the unit system is skipped.
                var unit = us.GetUnit(occupant.OwnerID);
                if (unit is null)
                    continue;

                if (unit.UnitType != 2)
                    continue;

                if (!Const.SeaAreaConst.IsMatched(seaAreaFlag, unit.OriginSeaArea))
                    continue;

                // 搜索目标 排除自己
                if (unit.ID == Master.ID)
                    continue;
                
                var cityComp = unit.GetComponent<CityComp>();
                // A city in the same non-zero union is kept only as a fallback. A city from any
                // other union, or any city when we have none, ends the search at once. Example:
                // the order ally, ally, enemy returns the enemy; ally, ally alone returns the
                // second ally.
                if (toCityUnionID > 0 && toCityUnionID == cityComp.UnionID)
                {
                    findCity = unit;
                    loop--;
                    if (loop <= 0)
                        break;
                }
                else
                {
                    findCity = unit;
                    break;
                }
            }
            // Null when no occupant passed the filters.
            return findCity;
        }

        
        #region 领域接口 ICityComp

        /// <summary> 玩家Id. </summary>
        public long PlayerID => mCityUnitInfo.playerID;

        /// <summary> 联盟Id. </summary>
        public long UnionID => mCityUnitInfo.unionInfo?.unionID ?? 0;

        /// <summary> 盟主的玩家id </summary>
        public long UnionLeaderPlayerID => mCityUnitInfo.unionInfo?.unionLeaderId ?? 0;

        /// <summary> 是否为联盟成员. </summary>
        public bool HaveUnion => UnionID > 0;

        /// <summary> 皮肤Id. </summary>
        public int SkinID => mCityUnitInfo.citySkinId;
        
        /// <summary> 联盟名. </summary>>
        public string UnionName => mCityUnitInfo.unionInfo?.unionName ?? string.Empty;
        
        /// <summary> 盟称. </summary>
        public string UnionNickName => mCityUnitInfo.unionInfo?.unionNickName ?? string.Empty;
        /// <summary> 旗帜 </summary>>
        public int UnionFlag => mCityUnitInfo.unionInfo?.unionFlag ?? 0;
        /// <summary> 国家 </summary>>
        public int UnionNationFlag => mCityUnitInfo.unionInfo?.unionNationFlag ?? 0; 

        /// <summary> 联盟长ID. </summary>>
        public long UnionLeaderID => mCityUnitInfo.unionInfo?.unionLeaderId ?? 0;

        /// <summary> 集结士兵上限. </summary>
        public long RallySoldierCapacity => mCityUnitInfo.rallySoldierCapacity;
        /// <summary> 集结驻扎人数上限. </summary>
        public int RallyMemberCapacity => mCityUnitInfo.rallyMemberCapacity;

        /// <summary> 集结野怪次数 </summary>
        public int RallyMonsterReceiveRewardTimes
        {
            get
            {
                // Reading the count first runs the daily reset, so a count left over from an
                // earlier day reads as zero.
                CheckAndAddRewardCount();
                return mCityUnitInfo.rallyMonsterReceiveRewardTimes;
            }
        }

        /// <summary>
        /// Resets the counter when the day changes and reports whether another reward fits under
        /// RallyRewardLimit. Example: with a limit of 3, a count of 2 returns true and a count of 3
        /// returns false. A reset always returns true, unless the limit is zero or below.
        /// </summary>
        private bool CheckAndAddRewardCount()
        {
            // Even a read with no reward stamps the current time as the day's start, which marks
            // the day for later InSameDay checks.
            if (mCityUnitInfo.rallyMonsterFirstRewardTime == 0 || !GameTime.InSameDay(mCityUnitInfo.rallyMonsterFirstRewardTime))
            {
                mCityUnitInfo.rallyMonsterReceiveRewardTimes = 0;
                mCityUnitInfo.rallyMonsterFirstRewardTime = GameTime.Time;
            }
            return mCityUnitInfo.rallyMonsterReceiveRewardTimes < Cfg.CConstCfg.Instance.RallyRewardLimit;
        }

        /// <summary>
        /// Adds one only when the daily check allows it, so the count never goes past the limit
        /// through this method. A false result means the limit is already reached for today.
        /// </summary>
        public bool AddRallyMonsterRewardCount()
        {
            if (!CheckAndAddRewardCount())
                return false;
            mCityUnitInfo.rallyMonsterReceiveRewardTimes++;
            return true;
        }

        /// <summary> 防守兵力 </summary>
        public long GetDefendSoldierCount()
        {
            // Adds up SoldierCount for each assistance troop that is loaded in the unit system.
            // Troops not present here add nothing, so the total can be lower than the real
            // garrison.
            var usSystem = this.GetSystem<Map.UnitSystem>();
            int count = 0;
            foreach (long rallyAssistanceTroopID in mCityUnitInfo.rallyAssistancePlayerTroopIds.Values)
            {
                Unit troop = usSystem.GetUnit(rallyAssistanceTroopID);
                if (troop != null)
                {
                    count += troop.GetComponent<TroopComp>().SoldierCount;
                }
            }

            return count;
        }
        
        
        /// <summary> 更新医院剩余容量 </summary>
        public void UpdateHospitalLeftCapacity(int hospitalLeftCapacity)
        {
        
        }
        
        /// <summary> 更新编队驻扎人数上限 </summary>
        public void UpdateRallyMemberCapacity(int memberCapacity)
        {
            mCityUnitInfo.rallyMemberCapacity = memberCapacity;
        }
        
        /// <summary> 更新编队兵力上限 </summary>
        public void UpdateRallySoldierCapacity(int soldierCapacity)
        {
            // Equal values are ignored. Neither capacity setter raises an event.
            if (mCityUnitInfo.rallySoldierCapacity == soldierCapacity)
                return;
            mCityUnitInfo.rallySoldierCapacity = soldierCapacity;
        }

        /// <summary> 城等级. </summary>
        public int PlayerLevel
        {
            get => mCityUnitInfo.playerLevel;
            set
            {
                // Setting the same level is a no-op, so OnCityLevelChanged fires only on a real
                // change.
                if (mCityUnitInfo.playerLevel == value)
                    return;

                mCityUnitInfo.playerLevel = value;
                EventMgr.I.FireEvent(TEventType.OnCityLevelChanged, Master.ID, value);
            }
        }
        
        /// <summary> 两个玩家或联盟是否友好. </summary>
        public bool IsFriendly(long playerID, long unionID)
        {
            // The same player is always friendly. Otherwise the union ids must match and be
            // non-zero. Example: two unionless players (0, 0) are not friendly, because zero never
            // counts as a shared union.
            if (playerID == this.PlayerID)
            {
                return true;
            }

            if (unionID == this.UnionID && unionID != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary> 某玩家是否在支援列表中. </summary>
        public bool InRallyAssistance(long playerID)
        {
            return mCityUnitInfo.rallyAssistancePlayerTroopIds.ContainsKey(playerID);
        }

        /// <summary>
        /// Gives a read-only view of the live map, so its contents change when the next assistance
        /// notice rebuilds it.
        /// </summary>
        public IReadOnlyDictionary<long, long> RallyAssistancePlayerTroopIds => mCityUnitInfo.rallyAssistancePlayerTroopIds;

        /// <summary> 获取某玩家部队id. </summary>
        public long GetRallyAssistanceTroopID(long playerID)
        {
            // Returns 0 when the player has no troop in the list.
            return mCityUnitInfo.rallyAssistancePlayerTroopIds.GetValueOrDefault(playerID);
        }

        /// <summary> 获取支援列表中部队个数. </summary>
        public int AssistancePlayerCount => mCityUnitInfo.rallyAssistancePlayerTroopIds.Count;

        /// <summary> 获取部队中战力最高的id. </summary>
        public long GetRallyAssistanceLeaderTroopID(List<long> rallyTroopIDs)
        {
            // An empty list returns 0. Otherwise the caller's list is sorted in place, highest
            // PowerCap first, and the first id is returned. Troops that are not loaded sort as 0
            // power, so they fall behind loaded ones.
            if (rallyTroopIDs.Count == 0)
                return 0;

            var us = this.GetSystem<UnitSystem>();
            rallyTroopIDs.Sort((a, b) => (us?.GetUnit(b)?.GetComponent<NumericComp>().PowerCap ?? 0)
                .CompareTo(us?.GetUnit(a)?.GetComponent<NumericComp>().PowerCap ?? 0));
            return rallyTroopIDs[0];
        }
        
        /// <summary> 两个玩家或联盟是否敌对. </summary>
        public bool IsHostile(long playerID, long unionID)
        {
            // The exact opposite of IsFriendly, so a unionless stranger is always hostile.
            return !IsFriendly(playerID, unionID);
        }

        /// <summary> 是否处于保护期. </summary>
        public bool InProtectStage
        {
            get
            {
                // The three shield properties read ShieldComp on the same unit, which must be
                // present.
                return this.GetComponent<ShieldComp>().InProtectStage;
            }
        }

        /// <summary> 保护结束时间. </summary>
        public long ProtectStageFinishTime
        {
            get
            {
                return this.GetComponent<ShieldComp>().ProtectStageFinishTime;
            }
        }

        /// <summary> 是否是新玩家碰到盾. </summary>
        public bool IsNewPlayerShieldActive
        {
            get
            {
                return this.GetComponent<ShieldComp>().IsNew;
            }
        }

        /// <summary> 归属地城镇耐久. </summary>
        public int HomeCityHp
        {
            get { return mCityUnitInfo.homeCityHP; }
            set
            {
                // Clamps the value into [0, HomecityHP]. Example: with a maximum of 1000, -5
                // becomes 0 and 1200 becomes 1000. The equality check then compares the clamped
                // value.
                value = System.Math.Min(System.Math.Max(value, 0), Cfg.CConstCfg.Instance.HomecityHP);
                if (mCityUnitInfo.homeCityHP == value)
                    return;
                
                mCityUnitInfo.homeCityHP = value;
                EventMgr.I.FireEvent(TEventType.OnHomeCityHPChanged, Master.ID, value);
            }
        }

        /// <summary> 主城自动回复时间 </summary>
        public long HomeCityHPRecoveTime
        {
            get
            {
                // A non-zero start time means recovery is running, so the time passed since the
                // start is added to the stored value. Example: stored 30, start 100, now 160 gives
                // 30 + 160 - 100 = 90. A zero start time returns the stored value unchanged.
                if (mCityUnitInfo.startRecoverHpTime != 0)
                    return mCityUnitInfo.homeCityHPRecoveTime + GameCommon.GameTime.Time - mCityUnitInfo.startRecoverHpTime;
                return mCityUnitInfo.homeCityHPRecoveTime;
            }
        }

        /// <summary> 是否交战中 pvp. </summary>
        public bool InBattle
        {
            get { return mCityUnitInfo.inBattle; }
            set
            {
                if (mCityUnitInfo.inBattle == value)
                    return;
                
                mCityUnitInfo.inBattle = value;
                EventMgr.I.FireEvent(TEventType.OnHomeInBattleChanged, Master.ID, value);
            }
        }

        // 在部队协防列表，取联盟+城名  没联盟直接城名
        public string ShowMailName
        {
            get
            {
                // With no union nickname only the city name is bracketed. Otherwise it reads
                // [nickname][name].
                if (string.IsNullOrEmpty(UnionNickName))
                {
                    return "[" + Master.Name + "]";
                }
                return "[" + UnionNickName + "][" + Master.Name + "]";
            }
        }

        public ErrorCode ReqSpecialRallyInvite(TargetInfoData targetInfoData, long targetPlayerID, int rallySoldierCount)
        {
            // Only the union check happens here. A success return means the request was sent, not
            // that the server accepted the invite.
            if (!this.HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            Master.SendUnitMsgToServer(new alteria.SpecialRallyInviteReq()
            {
                target = targetInfoData, targetPlayerID = targetPlayerID, rallySoldierCount = rallySoldierCount
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqGetRallyTroopInfos(long rallyTroopID)
        {
            // The reply comes back in OnGetRallyTroopInfosAck, which passes the whole ack on as an
            // event.
            Master.SendUnitMsgToServer(new alteria.GetRallyTroopInfosReq()
            {
                troopID = rallyTroopID
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Local)]
        private void OnSpecialRallyInviteAck(SpecialRallyInviteAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Local)]
        private void OnGetRallyTroopInfosAck(GetRallyTroopInfosAck ack)
        {
            EventMgr.I.FireEvent(TEventType.OnGetRallyTroopInfosAck, ack);
        }
        #endregion
    }

}
