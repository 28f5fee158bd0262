/*
 * Keeps the client-side state and request logic for union rally invites, the union ship and its
 * pirate event. Rally invite times are stored in a three-level dictionary and read back to enforce
 * a per-player cooldown. The ship properties read a cached ship record (mShip). The pull
 * acknowledgement replaces that record, update and state notifications patch it field by field,
 * and ClearUnionShipInfo drops it; an id of 0 means there is no ship. Each Req method runs its
 * matching CheckCan method and sends its message only when that check returns success. The
 * returned code therefore reflects local validation only; the server's answer arrives later in the
 * message handlers and is passed on as events.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Numeric;
using GameEvent;
using Red;
using UnityEngine;
using Utils;

namespace Logic
{
    public sealed partial class UnionMeta : PlayerMetaBase<DataModel.UnionData>
    {
        #region 联盟集结
        
        /// <summary>
        /// 增加联盟集结邀请
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ID"></param>
        /// <param name="playerID"></param>
        public void AddInviteData(RallyInvitePlayerType type, long ID, long playerID)
        {
            // Builds the nesting lazily: invite type, then the ID being invited to, then the
            // invited player, mapped to the game time of the last invite.
            if (!RallyInviteData.TryGetValue(type, out var inviteData))
            {
                inviteData = new Dictionary<long, Dictionary<long, long>>();
                RallyInviteData.Add(type, inviteData);
            }

            if (!inviteData.TryGetValue(ID, out var playerInviteData))
            {
                playerInviteData = new Dictionary<long, long>();
                inviteData.Add(ID, playerInviteData);
            }
            // Overwrites any earlier time for the same player, so a repeat invite restarts that
            // player's cooldown in IsCanInvite instead of adding a second entry.
            playerInviteData[playerID] = GameTime.Time;
        }

        /// <summary>
        /// Drops the invite times of every player under this ID at once, so all of them can be
        /// invited again right away; an unknown type is ignored.
        /// </summary>
        public void RemoveRallyInvite(RallyInvitePlayerType type, long ID)
        {
            if (!RallyInviteData.TryGetValue(type, out var inviteData))
            {
                return;
            }

            inviteData.Remove(ID);
        }
        
        /// <summary>
        /// 清理邀请数据
        /// </summary>
        public void ClearRallyInviteData()
        {
            // Empties every invite type at once, which lifts every invite cooldown held on this
            // client.
            RallyInviteData.Clear();
        }

        /// <summary>
        /// 通过信息获取集结CD的到时间
        /// </summary>
        /// <param name="type"></param>
        /// <param name="ID"></param>
        /// <param name="playerID"></param>
        /// <returns></returns>
        public bool IsCanInvite(RallyInvitePlayerType type, long ID, long playerID, out long cdEndTime)
        {
            // If there is no recorded invite for the type, the ID or the player, the method allows
            // the invite and leaves cdEndTime at 0.
            cdEndTime = 0;
            if (!RallyInviteData.TryGetValue(type, out var inviteData))
            {
                return true;
            }


            if (!inviteData.TryGetValue(ID, out var playerInviteData))
            {
                return true;
            }
            
            if (playerInviteData.TryGetValue(playerID, out var time))
            {
                // Cooldown is measured from the moment of the last invite, so an invite sent at
                // time 1000 with a cooldown of 300 allows the next one from time 1300 on.
                // cdEndTime is set to the end time of the cooldown.
                var endTime = time + CConstCfg.Instance.RallyInviteCD;
                cdEndTime = endTime;
                return GameTime.Time >= endTime;
            }

            return true;
        }
        
        #endregion
         
        #region 联盟船

        /// <summary>
        /// 获取联盟船的ID
        /// </summary>
        public long UnionShipId
        {
            // An id of 0 means no ship. The checks below test UnionShipId for 0 or above 0 to tell
            // whether the union owns a ship.
            get { return mShip?.id ?? 0; }
        }

        /// <summary>
        /// 联盟船的等级
        /// </summary>
        public int UnionShipLevel
        {
            // Falls back to 1 when there is no ship, so cost lookups such as the build cost in
            // CheckCanCreateUnionShip read the level-1 config row.
            get { return mShip?.level ?? 1; }
        }

        /// <summary>
        /// Also defaults to 1 when there is no ship, so EndPirateLevel still produces a range from
        /// the configured round count.
        /// </summary>
        public int StartPirateLevel
        {
            get { return mShip?.pirateStartLevel ?? 1; }
        }
        
        public int EndPirateLevel
        {
            // Gives the inclusive last pirate level: a start level of 3 with 5 total rounds gives
            // 3 + 5 - 1 = 7, so the range covers levels 3 to 7.
            get { return StartPirateLevel + CConstCfg.Instance.ActvGuildPirateTotalRound - 1; }
        }

        public int PirateLevel
        {
            get { return mShip?.pirateLevel ?? 1; }
        }
        
        public long PirateStartTime
        {
            get { return mShip?.pirateStartTime ?? 0; }
        }

        public long PirateRewardExpireTime
        {
            get { return Data.pirateRewardExpireTime; }
        }

        public int MaxFinishPirateLevel
        {
            // The current pirate level counts as not yet finished, so a pirate level of 4 gives 3;
            // with the fallback level of 1 the result is 0.
            get { return PirateLevel - 1; }
        }

        public long LastReceivePirateUnionID
        {
            get { return Data.lastReceivePirateUnionID; }
        }

        /// <summary>
        /// 获取联盟船完成关卡等级信息
        /// </summary>
        /// <param name="taskCfgId"></param>
        /// <returns></returns>
        public UnionPirateTaskData GetUnionPirateTaskData(int taskCfgId)
        {
            // Returns the default value of UnionPirateTaskData when the id has no entry, so
            // callers have to handle that case.
            return Data.taskPirateDatas.GetValueOrDefault(taskCfgId);
        }

        public bool CheckLastReceivePirateUnionIDIsSame()
        {
            // A stored id of 0 means no pirate reward has been taken yet, and it counts as a
            // match. Any other id must equal the current UnionID.
            return LastReceivePirateUnionID == 0 || LastReceivePirateUnionID == UnionID;
        }

        /// <summary>
        /// 通过level判断海盗是否已经完成
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool IsFinishPirateLevel(int level)
        {
            // Reads membership in the stored set of finished levels; it does not compare the level
            // with MaxFinishPirateLevel.
            return Data.finishPirateLevel.Contains(level);
        }
        
        /// <summary>
        /// 通过 level 判断这个级数的奖励是否已经被领取
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool IsPirateRewardReceived(int level)
        {
            return Data.receivePirateLevel.Contains(level);
        }
        
        /// <summary>
        /// 联盟船海盗是否已经开启
        /// </summary>
        public bool IsPirateOpened => mShip?.isPirateOpened ?? false;
        
        /// <summary>
        /// 联盟船正处于海盗流程中
        /// </summary>
        public bool IsPirateOpening
        {
            get
            {
                // IsPirateOpening and IsPirateFinish split an opened pirate event on
                // pirateEndTime: it is 0 while the event runs and above 0 once it has ended. Both
                // are false when there is no ship or the event is not open.
                if (mShip == null || !mShip.isPirateOpened)
                    return false;
                return mShip.pirateEndTime == 0;
            }
        }

        /// <summary>
        /// 联盟船海盗已经流程已经结束
        /// </summary>
        public bool IsPirateFinish
        {
            get
            {
                if(mShip == null || !mShip.isPirateOpened)
                    return false;
                return mShip.pirateEndTime > 0;
            }
        }

        /// <summary>
        /// 联盟船升级完成时间
        /// </summary>
        public long UnionShipFinishLevelTime
        {
            get { return mShip?.finishLevelTime ?? 0; }
        }

        /// <summary>
        /// 联盟船所在服务器ID
        /// </summary>
        public int UnionShipServerId
        {
            get { return mShip?.serverID ?? 0; }
        }
        
        /// <summary>
        /// 联盟船的唯一ID
        /// </summary>
        public long UnionShipSceneId
        {
            get { return mShip?.sceneID ?? 0; }
        }
        
        /// <summary>
        /// 联盟船战力
        /// </summary>
        public long UnionShipCombatPower { get; private set; }
        
        /// <summary>
        /// 联盟船是否损坏
        /// </summary>
        public bool UnionShipIsInvalid
        {
            get
            {
                // A missing ship counts as invalid. So does any state other than Standby,
                // including Repair, and that blocks the upgrade, move, attack, stop and teleport
                // checks.
                if (mShip == null)
                {
                    return true;
                }

                return mShip.shipState != UnionShipState.Standby;
            }
        }

        /// <summary>
        /// 联盟船修理周期
        /// </summary>
        public long UnionShipRepairFinishTime
        {
            get { return mShip?.repairFinishTime ?? 0; }
        }

        /// <summary>
        /// 获取联盟船状态
        /// </summary>
        public UnionShipState ShipState
        {
            // Unlike UnionShipIsInvalid, this reports Standby when there is no ship, so callers
            // must check UnionShipId first to tell the two cases apart.
            get { return mShip?.shipState ?? UnionShipState.Standby; }
        }

        /// <summary>
        /// 是否达到能造该级别的船
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public bool CheckUnionShipLevelEnough(int level)
        {
            // Requires an existing ship; without this test, the fallback level of 1 would pass any
            // level-1 check even when no ship exists.
            if (UnionShipId == 0)
            {
                return false;
            }

            return UnionShipLevel >= level;
        }


        /// <summary>
        /// 建造联盟船
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public ErrorCode ReqCreateUnionShip(Vector3 pos)
        {
            // Sends only the target position. A local ship record is created only when an update
            // notification arrives carrying the UnitID flag.
            var code = CheckCanCreateUnionShip();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            var msg = new CreateUnionShipReq()
            {
                coord = new Coord()
                {
                    Pos3 = pos,
                }
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 拉取联盟船信息
        /// </summary>
        /// <returns></returns>
        public ErrorCode ReqPullUnionShipInfos()
        {
            // Union membership is the only precondition. The reply replaces the cached ship in
            // OnPullUnionShipInfosAck.
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            var msg = new PullUnionShipInfosReq()
            {
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 提升联盟船等级
        /// </summary>
        /// <returns></returns>
        public ErrorCode ReqUpgradeUnionShipLevel()
        {
            // Reads the id before the checks run; CheckCanUpgradeUnionShipLevel also rejects an id
            // of 0, so a message never carries id 0 from this path.
            var unitId = UnionShipId;
            var code = CheckCanUpgradeUnionShipLevel();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            var msg = new UpgradeUnionShipLevelReq()
            {
                unitID = unitId,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 维修联盟船
        /// </summary>
        /// <returns></returns>
        public ErrorCode ReqRepairUnionShip()
        {
            var unitId = UnionShipId;
            var code = CheckCanRepairUnionShip();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            var msg = new RepairUnionShipReq()
            {
                unitID = unitId,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟船升级请求加速
        /// </summary>
        /// <returns></returns>
        public (ErrorCode, int) ReqSpeedUpUnionShipLevel(bool finished)
        {
            var unitId = UnionShipId;
            var finishTime = UnionShipFinishLevelTime;
            // Remaining upgrade time is the finish time minus now: a finish at 5000 checked at
            // 4400 gives 600. The helper turns that value and the finished flag into a time value
            // and a gem cost.
            var (time, costGem) = UnionUtils.GetUpgradeUnionShipSpeedUpCost(finishTime - GameTime.Time, finished);
            // The first tuple element goes into the check's costGem parameter, and the check
            // rejects 0 as already finished.
            var code = CheckCanSpeedUpUnionShipLevel(unitId, time);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                // The gem cost is returned even on failure, so the caller can show a price whether
                // or not the request was sent.
                return (code, (int)costGem);
            }

            // The finished flag is inverted before it is passed on. The long gem cost is narrowed
            // to int both here and in the returned tuple.
            code = ReqUnionSpeedUp(alteria.UnionSpeedUpType.ShipUpgrade, unitId, (int)costGem, !finished);
            return (code, (int)costGem);
        }

        /// <summary>
        /// 联盟船维修请求加速
        /// </summary>
        /// <returns></returns>
        public (ErrorCode,long) ReqRepairSpeedUpUnionShip(bool finished)
        {
            var unitId = UnionShipId;
            var finishTime = UnionShipRepairFinishTime;
            // Follows the same steps as the upgrade speed-up but uses the repair finish time, and
            // the gem cost stays a long throughout.
            var (time, costGem) = UnionUtils.GetRepairUnionShipSpeedUpCost(finishTime - GameTime.Time, finished);
            var code = CheckCanRepairSpeedUpUnionShip(unitId, time);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return (code, costGem);
            }

            code = ReqUnionSpeedUp(alteria.UnionSpeedUpType.ShipRepair, unitId, costGem, !finished);
            return (code, costGem);
        }

        /// <summary>
        /// 联盟船移动
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        public ErrorCode ReqUnionShipMove(Vector3 pos)
        {
            // Move, attack and stop all share CheckCanOperationUnionShip: the player must be in a
            // union, the ship must exist, the rank must be president or above, and the ship must
            // be in Standby.
            var code = CheckCanOperationUnionShip();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            // A move names our own ship and a destination coordinate, with no target unit.
            var msg = new UnionShipMoveReq()
            {
                ownUnitShipID = UnionShipId,
                coord = new Coord()
                {
                    Pos3 = pos,
                }
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 发起联盟战
        /// </summary>
        /// <param name="targetID"></param>
        /// <param name="targetUnitType"></param>
        /// <returns></returns>
        public ErrorCode ReqAttackOtherUnionShip(long targetID, int targetUnitType)
        {
            var code = CheckCanOperationUnionShip();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }
            // 联盟船作攻城目标只能是其它联盟船（16-联盟船）
            if (targetUnitType != (int)alteria.EMsgUnitType.UnitUnionShip)
            {
                return ErrCode.ErrCodeUnionShipAttackTypeInvalid;
            }

            // An attack reuses the move request and sets a target unit id in place of a
            // coordinate.
            var msg = new UnionShipMoveReq()
            {
                ownUnitShipID = UnionShipId,
                targetUnitID = targetID,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟船停止移动
        /// </summary>
        /// <returns></returns>
        public ErrorCode ReqUnionShipStopMove()
        {
            var code = CheckCanOperationUnionShip();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            var msg = new UnionShipStopMoveReq()
            {
                ownUnitShipID = UnionShipId,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 联盟船拉取联盟驻防
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="unitMailbox"></param>
        /// <returns></returns>
        public ErrorCode ReqPullDefendTroops(int unitType, EntityUnitMailBox unitMailbox)
        {
            // The check accepts either this union's own ship or a building troop type; the type
            // and mailbox are sent to the server unchanged.
            var code = CheckCanPullDefendTroops(unitType, unitMailbox);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            var msg = new PullDefendTroopsReq()
            {
                unitType = unitType,
                mailbox = unitMailbox,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestTeleportShip(Vector3 pos, Vector3 center)
        {
            // Both results are tested through ErrorCode directly instead of being compared with
            // the success code. The teleport requires one teleport item in storage.
            var code = CheckCanTeleportUnionShip();
            if (!code)
            {
                return code;
            }
            // The item check runs after the ship checks, so a ship problem is reported before a
            // missing item.
            code = GetMeta<StorageMeta>().CheckItemEnough(CConstCfg.Instance.FlagShipTeleportItemID, 1);
            if (!code)
            {
                return code;
            }
            var msg = new TeleportShipReq()
            {
                coord = new Coord()
                {
                    Pos3 = pos,
                },
                unitID = UnionShipId,
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        #endregion

        #region 检查方法

        /// <summary>
        /// 联盟船拉取联盟驻防检查
        /// </summary>
        /// <param name="unitType"></param>
        /// <param name="mailbox"></param>
        /// <returns></returns>
        private ErrorCode CheckCanPullDefendTroops(int unitType, EntityUnitMailBox mailbox)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (mailbox == null)
            {
                return ErrCodeCommon.ErrCodeInvalidMailbox;
            }

            // 建筑等级：联盟船
            if (unitType == (int)alteria.EMsgUnitType.UnitUnionShip)
            {
                // For the ship type, the mailbox must point at this union's own ship. Any other
                // type must be one of CUnitType.BuildingTroopTypes.
                if (mailbox.id != UnionShipId)
                {
                    return ErrCode.ErrCodeUnionShipNotExisted;
                }
            }
            // 建筑等级：联盟建筑
            else if (!CUnitType.BuildingTroopTypes.Contains(unitType))
            {
                return ErrCode.ErrCodeUnitTypeNotSupported;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 检查能否建造联盟船
        /// </summary>
        /// <returns></returns>
        public ErrorCode CheckCanCreateUnionShip()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (!IsUnlockUnionEffect((int)alteria.EUnionTechEffectType.UnionTechEffectCreateShip))
            {
                return ErrCode.ErrCodeUnionTechEffectNotUnlock;
            }

            // Union ranks are compared as numbers, so only ClassID values at or above the
            // president's pass. The same test guards upgrade, repair and the ship operations.
            if (ClassID < (int)alteria.EUnionClassID.UCIDPresident)
            {
                return ErrCode.ErrCodeUnionTrapCreateAuthorityDenied;
            }

            // Any id above 0 means the union already has a ship.
            if (UnionShipId > 0)
            {
                return ErrCode.ErrCodeUnionShipAlreadyExist;
            }
            
            // Creation is refused while SceneMeta reports that the player is crossing.
            if (GetMeta<SceneMeta>().IsCrossing)
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }

            // The build cost comes from the current level's row, which is the fallback level 1
            // here because the previous check ensures there is no ship.
            int cost = CUnionShipLevel.I(UnionShipLevel).BuildCost;
            ErrorCode code = IsUnionResEnough(ResID.UNION_SILVER, cost);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查能否升级联盟船
        /// </summary>
        /// <returns></returns>
        public ErrorCode CheckCanUpgradeUnionShipLevel()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (ClassID < (int)alteria.EUnionClassID.UCIDPresident)
            {
                return ErrCode.ErrCodeUnionTrapCreateAuthorityDenied;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            if (UnionShipIsInvalid)
            {
                return ErrCode.ErrCodeUnionShipDestroyed;
            }

            // A finish time above 0 means an upgrade is already running; the time goes back to 0
            // when a Level update arrives.
            if (UnionShipFinishLevelTime > 0)
            {
                return ErrCode.ErrCodeUnionShipLevelUpgrading;
            }

            var maxLevel = CUnionShipLevel.Instance.MaxLevel;
            // Checked before the next-level lookup, so this method never asks CUnionShipLevel.I
            // for a level beyond MaxLevel.
            if (UnionShipLevel >= maxLevel)
            {
                return ErrCode.ErrCodeUnionShipLevelMax;
            }

            // Both the silver cost and the tech score threshold come from the next level's row: a
            // level-4 ship reads the row for level 5.
            var levelCfg = CUnionShipLevel.I(UnionShipLevel + 1);
            ErrorCode code = IsUnionResEnough(ResID.UNION_SILVER, levelCfg.UpgradeCost);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }
            
            if (TotalTechScore < levelCfg.UpgradeCondition)
            {
                return ErrCode.ErrCodeUnionTechScoreNotEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查能否维修联盟船
        /// </summary>
        /// <returns></returns>
        public ErrorCode CheckCanRepairUnionShip()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (ClassID < (int)alteria.EUnionClassID.UCIDPresident)
            {
                return ErrCode.ErrCodeUnionTrapCreateAuthorityDenied;
            }

            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            // Repair is allowed only from a state that is neither Repair nor Standby. The charge
            // reuses the current level's build cost in union silver.
            if (ShipState == UnionShipState.Repair)
            {
                return ErrCode.ErrCodeUnionShipInRepair;
            }

            if (ShipState == UnionShipState.Standby)
            {
                return ErrCode.ErrCodeUnionShipRepairFinish;
            }
            int cost = CUnionShipLevel.I(UnionShipLevel).BuildCost;
            ErrorCode code = IsUnionResEnough(ResID.UNION_SILVER, cost);
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查能否加速联盟船
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="costGem"></param>
        /// <returns></returns>
        private ErrorCode CheckCanSpeedUpUnionShipLevel(long unitId, long costGem)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (unitId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            if (UnionShipIsInvalid)
            {
                return ErrCode.ErrCodeUnionShipDestroyed;
            }
            
            // A speed-up needs a running upgrade, meaning a finish time that is set and still in
            // the future.
            if (UnionShipFinishLevelTime == 0)
            {
                return ErrCode.ErrCodeUnionShipLevelNotUpgrading;
            }

            if (GameTime.Time >= UnionShipFinishLevelTime)
            {
                return ErrCode.ErrCodeUnionShipLevelAlreadyFinished;
            }

            if (costGem == 0)
            {
                return ErrCode.ErrCodeUnionShipLevelAlreadyFinished;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查能否加速维修联盟船
        /// </summary>
        /// <param name="unitId"></param>
        /// <param name="costGem"></param>
        /// <returns></returns>
        private ErrorCode CheckCanRepairSpeedUpUnionShip(long unitId, long costGem)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (unitId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            // Rejects a repair finish time that is not after the current game time. Unlike the
            // upgrade speed-up check, this method makes no rank test and no ship-state test.
            if (GameTime.Time >= UnionShipRepairFinishTime)
            {
                return ErrCode.ErrCodeUnionShipRecycleAlreadyFinished;
            }

            if (costGem == 0)
            {
                return ErrCode.ErrCodeUnionShipRecycleAlreadyFinished;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 能否传送联盟船
        /// </summary>
        /// <returns></returns>
        public ErrorCode CheckCanTeleportUnionShip()
        {
            var code = CheckCanOperationUnionShip();
            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                return code;
            }
            
            if (UnionShipIsInvalid)
            {
                return ErrCode.ErrCodeUnionShipTeleportInDie;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Runs the tests in a fixed order (membership, ship present, rank, then state), so a
        /// member without a ship sees the not-existed code before the authority code.
        /// </summary>
        private ErrorCode CheckCanOperationUnionShip()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }
            if (ClassID < (int)alteria.EUnionClassID.UCIDPresident)
            {
                return ErrCode.ErrCodeUnionShipOperationAuthorityDenied;
            }

            if (UnionShipIsInvalid)
            {
                return ErrCode.ErrCodeUnionShipDestroyed;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion

        #region 消息处理

        [MsgHandler(MsgScopeType.Player)]
        void OnRepairUnionShipAck(RepairUnionShipAck ack)
        {
            
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnCreateUnionShipAck(CreateUnionShipAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnPullUnionShipInfosAck(PullUnionShipInfosAck ack)
        {
            // On an error code the cached ship and its attributes stay as they were.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            UpdateSoldierInfo(ack);
            // Replaces the ship record as a whole and clears the attributes before copying, so
            // keys missing from this reply do not survive.
            mShip = ack.shipData;
            mShipAttrs.Clear();
            foreach (var pair in ack.shipAttrs)
            {
                mShipAttrs[pair.Key] = pair.Value;
            }

            // Rebuilds ShipNumericData from the full attribute map after each change, so it
            // matches mShipAttrs.
            ShipNumericData = new NumericValueDictionary(mShipAttrs);
            
            UnionShipCombatPower = ack.combatPower;
            // Fires the id-updated event before the info event, so listeners of the id update
            // already see the new record.
            EventMgr.I.FireEvent(TEventType.UnionShipIDUpdated);
            EventMgr.I.FireEvent(TEventType.GetUnionShipInfos);
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateUnionShipNtf(UpdateUnionShipNtf ntf)
        {
            // The flag field is a bit set. Each branch below tests one bit, and several bits may
            // apply in one notification, in the order written.
            if ((ntf.flag & UpdateUnionShipDataFlag.UnitID) != 0)
            {
                if (mShip == null)
                {
                    // With no cached ship, a minimal record is built with level and both pirate
                    // levels at 1 and the id from the notification; other fields keep their
                    // defaults.
                    mShip = new UnionShipItemData()
                    {
                        level = 1,
                        id = ntf.unitID,
                        pirateLevel = 1,
                        pirateStartLevel = 1,
                    };
                }
                mShip.finishLevelTime = ntf.finishLevelTime;
                mShip.serverID = ntf.serverID;
                mShip.sceneID = ntf.sceneID;
                // Resets the repair finish time whenever the UnitID flag arrives, whether the
                // record is new or existing.
                mShip.repairFinishTime = 0;
                EventMgr.I.FireEvent(TEventType.UnionShipIDUpdated);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionShipCreate);
                EventMgr.I.FireEvent(TEventType.UpdateUpgradeUnionFinishTime);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionShipUpgrade);
            }

            // With no ship record, either from a pull or from the UnitID branch, every remaining
            // flag is ignored.
            if (mShip == null)
            {
                return;
            }

            if ((ntf.flag & UpdateUnionShipDataFlag.Level) != 0)
            {
                mShip.level = ntf.level;
                // A level change ends the upgrade. If UnitID, Level and UpgradeFinishTime arrive
                // together, finishLevelTime is set, cleared, then set again, and ends at the
                // notification's value.
                mShip.finishLevelTime = 0;
                EventMgr.I.FireEvent(TEventType.UpdateUnionShipLevel);
                EventMgr.I.FireEvent(TEventType.UpdateUpgradeUnionFinishTime);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionShipUpgrade);
            }
            if ((ntf.flag & UpdateUnionShipDataFlag.UpgradeFinishTime) != 0)
            {
                mShip.finishLevelTime = ntf.finishLevelTime;
                EventMgr.I.FireEvent(TEventType.UpdateUpgradeUnionFinishTime);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.UnionShipUpgrade);
            }
            if ((ntf.flag & UpdateUnionShipDataFlag.RepairFinishTime) != 0)
            {
                var lastState = mShip.shipState;
                mShip.repairFinishTime = ntf.repairFinishTime;
                // Any new repair finish time puts the ship into Repair locally. The previous state
                // is sent with the event so listeners see the transition.
                mShip.shipState = UnionShipState.Repair;
                EventMgr.I.FireEvent(TEventType.UnionShipStateChanged, ntf.unitID, lastState, mShip.shipState);
                EventMgr.I.FireEvent(TEventType.UpdateRecycleUnionFinishTime);
            }

            // 海盗船状态更新
            if ((ntf.flag & UpdateUnionShipDataFlag.StartPirateTime) != 0)
            {
                mShip.pirateStartTime = ntf.pirateStartTime;
                mShip.isPirateOpened = ntf.isPirateOpened;
                mShip.pirateEndTime = ntf.pirateEndTime;
                mShip.pirateStartLevel = ntf.pirateStartLevel;
                mShip.pirateLevel = ntf.pirateLevel;
                // The pirate fields are copied as a group, then a rewards pull is requested. Its
                // result code is discarded, so a failed check simply skips that request.
                ReqPullUnionPirateRewards();
                EventMgr.I.FireEvent(TEventType.RefreshUnionPirateStatus);
            }
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnUpgradeUnionShipLevelAck(UpgradeUnionShipLevelAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnUnionShipMoveAck(UnionShipMoveAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnUnionShipStopMoveAck(UnionShipStopMoveAck ack)
        {
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateUnionShipAttrsNtf(UpdateUnionShipAttrsNtf ntf)
        {
            // Unlike the pull reply, this merges: incoming keys overwrite existing ones and all
            // other keys stay.
            UnionShipCombatPower = ntf.combatPower;
            foreach (var pair in ntf.shipAttrs)
            {
                mShipAttrs[pair.Key] = pair.Value;
            }
            ShipNumericData = new NumericValueDictionary(mShipAttrs);
            EventMgr.I.FireEvent(TEventType.UpdateUnionShipAttrs);
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnPullDefendTroopsAck(PullDefendTroopsAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Forwards only successful acknowledgements, passing the whole ack to listeners.
            EventMgr.I.FireEvent(TEventType.OnPullDefendTroopsAck, ack);
        }

        [MsgHandler(MsgScopeType.Player)]
        void OnTeleportShipAck(TeleportShipAck ack)
        {
            // The position falls back to Vector3.zero when no coordinate comes back. The error
            // code is forwarded either way, and listeners decide how to handle success or failure.
            EventMgr.I.FireEvent(TEventType.TeleportShip, ack.coord?.Pos3 ?? Vector3.zero, (ErrorCode)ack.errCode);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnUnionShipStateNtf(UnionShipStateNtf ntf)
        {
            // State notifications are dropped until a ship record exists.
            if (mShip == null)
            {
                return;
            }

            var dataState = mShip.shipState;
            mShip.shipState = ntf.state;
            // Returning to Standby clears the repair finish time, and the new state also makes
            // UnionShipIsInvalid false.
            if (ntf.state == UnionShipState.Standby)
            {
                mShip.repairFinishTime = 0;
                EventMgr.I.FireEvent(TEventType.UpdateRecycleUnionFinishTime);
            }

            EventMgr.I.FireEvent(TEventType.UnionShipStateChanged, ntf.unitID, dataState, ntf.state);
        }

        private void ClearUnionShipInfo()
        {
            // Makes UnionShipId read 0 again; ShipNumericData and UnionShipCombatPower are not
            // touched here.
            mShip = null;
            mShipAttrs.Clear();
        }

        #endregion
        #region 联盟船指挥所

        public bool CanReceivePirateReward()
        {
            if (!HaveUnion)
            {
                return false;
            }

            if (UnionShipId == 0)
            {
                return false;
            }

            // Rewards can be claimed only while the recorded last-receive union is none or the
            // current one.
            if (!CheckLastReceivePirateUnionIDIsSame())
            {
                return false;
            }
            
            // 过期
            if (GameTime.Time >= Data.pirateRewardExpireTime)
            {
                return false;
            }

            if (Data.finishPirateLevel.Count == 0)
                return false;

            // Compares only the counts: 3 finished levels and 2 received gives true, and equal
            // counts give false.
            return Data.finishPirateLevel.Count != Data.receivePirateLevel.Count;
        }

        /// <summary>
        /// 是否可领取联盟船任务奖励
        /// </summary>
        /// <returns></returns>
        public bool CanReceivePirateTaskReward()
        {
            if (!HaveUnion)
            {
                return false;
            }

            if (UnionShipId == 0)
            {
                return false;
            }
            
            // 过期
            if (GameTime.Time >= Data.pirateRewardExpireTime)
            {
                return false;
            }
            
            // Unlike CanReceivePirateReward, this does not check the last-receive union; a single
            // task in CanClaim state is enough.
            return Data.taskPirateDatas.Values.Any(taskData => taskData.state == alteria.UnionPirateTaskState.CanClaim);
        }

        public ErrorCode ReqStartUnionPirate()
        {
            // Like the other pirate requests, this sends only when its check returns success and
            // otherwise returns the check's code.
            var code = CheckCanStartUnionPirate();
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            
            alteria.StartUnionPirateReq req = new StartUnionPirateReq();
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqPullUnionPirateRewards()
        {
            var code = CheckCanPullUnionPirateRewards();
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            alteria.PullUnionPirateRewardsReq req = new PullUnionPirateRewardsReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqReceiveUnionPirateReward(int level)
        {
            var code = CheckCanReceiveUnionPirateReward(level);
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            alteria.ReceiveUnionPirateRewardReq req = new ReceiveUnionPirateRewardReq();
            // The level selects the reward; IsFinishPirateLevel and IsPirateRewardReceived give
            // the local view of that level.
            req.level = level;
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqReceiveUnionPirateTaskReward(int taskCfgID)
        {
            var code = CheckCanReceiveUnionPirateTaskReward(taskCfgID);
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            
            alteria.ReceiveUnionPirateTaskRewardReq req = new alteria.ReceiveUnionPirateTaskRewardReq();
            // Only the task config id is sent; GetUnionPirateTaskData gives the local state of
            // that task.
            req.taskCfgID = taskCfgID;
            SendGameMsg(req);
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        public ErrorCode ReqReceiveAllUnionPirateReward()
        {
            var code = CheckCanReceiveAllUnionPirateReward();
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            
            // The claim-all request carries no fields; the check alone decides whether it is sent.
            alteria.ReceiveUnionPirateAllRewardReq req = new ReceiveUnionPirateAllRewardReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public ErrorCode ReqReceiveAllUnionPirateTaskReward()
        {
            var code = CheckCanReceiveAllUnionPirateTaskReward();
            if (code != ErrCodeCommon.ErrCodeSuccess)
                return code;
            
            // Same as claim-all for levels, but for pirate tasks, with an empty request gated by
            // its own check.
            alteria.ReceiveUnionPirateTaskAllRewardReq req = new ReceiveUnionPirateTaskAllRewardReq();
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #endregion
    }
}
