/*
 * Client-side logic for a union flagship covering three areas: pirate levels and pirate tasks, the
 * soldiers stationed on the ship and their recruitment, and union skills. The Check methods run
 * guards in a fixed order and return the first ErrorCode that fails, or success. The Try and Req
 * methods do the same, and the ones that send a game message send it only after every guard
 * passes. Results arrive later through the MsgHandler methods, which update shared state and then
 * fire events so UI panels and the PirateReward red point refresh. That state is Data's pirate
 * fields, mSoldiers (soldier id to count) and mRecruitInfos (one active recruitment per soldier
 * type).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DataModel;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GameEvent;
using Math = System.Math;
using Red;
using Sirenix.Utilities;
using UI;


namespace Logic
{
    public sealed partial class UnionMeta: PlayerMetaBase<UnionData>
    {
        /// <summary>
        /// Guards for starting pirates. The order decides which error the player sees first:
        /// membership, then rank (Vice or above, by comparing the numeric ClassID against the
        /// enum), then ship existence, ship Standby state, pirates not already open, no union
        /// merge, the time cycle being open, and the ship being on the player's own server.
        /// </summary>
        private ErrorCode CheckCanStartUnionPirate()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (ClassID < (int)alteria.UnionClass.Vice)
            {
                return ErrCode.ErrCodeUnionTrapCreateAuthorityDenied;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            if (ShipState != alteria.UnionShipState.Standby)
            {
                return ErrCode.ErrCodeUnionShipStartPirateDenied;
            }

            if (mShip.isPirateOpened)
            {
                return ErrCode.ErrCodeUnionPirateOpened;
            }

            if (GetMeta<ActivityMeta>().InUnionMerge())
            {
                return ErrCode.ErrCodeForbiddenWhenUnionMerge;
            }
            
            // Only ErrCodeUnionPirateNotOpen is returned when this time cycle check with the given
            // ids reports closed.
            if (!GetMeta<TimeCycleMeta>().IsTimeCycleOpen(50003, 0))
            {
                return ErrCode.ErrCodeUnionPirateNotOpen;
            }
            
            if (! Utils.M.IsSameServer(mShip.serverID, Player.ServerID))
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Only checks membership and that a ship exists. Pulling rewards needs no rank, state or
        /// expiry check.
        /// </summary>
        private ErrorCode CheckCanPullUnionPirateRewards()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        private ErrorCode CheckCanReceiveUnionPirateTaskReward(int taskCfgID)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            if (CUnionPirateTask.I(taskCfgID) == null)
            {
                return ErrCode.ErrCodeUnionPirateTaskNotExisted;
            }

            var taskData = Data.taskPirateDatas.GetValueOrDefault(taskCfgID);
            // A missing entry and an entry in any other state both report "not finished", so the
            // caller cannot tell them apart.
            if (taskData == null || taskData.state != alteria.UnionPirateTaskState.CanClaim)
            {
                return ErrCode.ErrCodeUnionPirateTaskNotFinished;
            }

            // The check uses >=, so a reward whose expiry equals the current time counts as
            // expired.
            if (GameTime.Time >= Data.pirateRewardExpireTime)
            {
                return ErrCode.ErrCodeUnionPirateTaskRewardExpired;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        private ErrorCode CheckCanReceiveUnionPirateReward(int level)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }

            // A lastReceivePirateUnionID of zero means nothing has been received yet, so any union
            // may claim. Once it is set, claims are allowed only while Data.unionID still matches.
            // Example: the player received in union 7 and is now in union 9, so this returns
            // ErrCodeGetPirateRewardInOtherUnion.
            if (Data.lastReceivePirateUnionID != 0 && Data.lastReceivePirateUnionID != Data.unionID)
            {
                return ErrCode.ErrCodeGetPirateRewardInOtherUnion;
            }

            if (CUnionPirate.I(level) == null)
            {
                return ErrCode.ErrCodeUnionPirateLevelNotExisted;
            }

            // The level must be both finished and not yet received. A level that is not finished
            // fails here even if it was somehow marked as received.
            if (!Data.finishPirateLevel.Contains(level))
            {
                return ErrCode.ErrCodeUnionPirateLevelNotFinished;
            }

            if (Data.receivePirateLevel.Contains(level))
            {
                return ErrCode.ErrCodeUnionPirateRewardReceived;
            }

            if (GameTime.Time >= Data.pirateRewardExpireTime)
            {
                return ErrCode.ErrCodeUnionPirateRewardExpired;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        private ErrorCode CheckCanReceiveAllUnionPirateReward()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }
            
            if (Data.lastReceivePirateUnionID != 0 && Data.lastReceivePirateUnionID != Data.unionID)
            {
                return ErrCode.ErrCodeGetPirateRewardInOtherUnion;
            }

            if (GameTime.Time >= Data.pirateRewardExpireTime)
            {
                return ErrCode.ErrCodeUnionPirateRewardExpired;
            }
            
            // Compares counts only, not contents. Example: 3 finished and 3 received gives
            // "already received", while 4 finished and 3 received passes. The handler that
            // receives all rewards adds whatever levels the server returns.
            if (Data.finishPirateLevel.Count <= Data.receivePirateLevel.Count)
            {
                return ErrCode.ErrCodeUnionPirateRewardReceived;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        private ErrorCode CheckCanReceiveAllUnionPirateTaskReward()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (UnionShipId == 0)
            {
                return ErrCode.ErrCodeUnionShipNotExisted;
            }
            
            if (Data.lastReceivePirateUnionID != 0 && Data.lastReceivePirateUnionID != Data.unionID)
            {
                return ErrCode.ErrCodeGetPirateTaskRewardInOtherUnion;
            }

            if (GameTime.Time >= Data.pirateRewardExpireTime)
            {
                return ErrCode.ErrCodeUnionPirateTaskRewardExpired;
            }
            
            // All() returns true on an empty collection, so a player with no stored tasks gets
            // "already received" rather than success.
            if (Data.taskPirateDatas.Values.All(taskData => taskData.state != alteria.UnionPirateTaskState.CanClaim))
            {
                return ErrCode.ErrCodeUnionPirateTaskRewardReceived;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnStartUnionPirateAck(alteria.StartUnionPirateAck ack)
        {
            // On failure the handler returns without any tip and without changing state. Only the
            // success path marks pirates as open.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            mShip.isPirateOpened = true;
            EventMgr.I.FireEvent(TEventType.StartUnionPirate);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnPullUnionPirateRewardsAck(alteria.PullUnionPirateRewardsAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            // Replaces the finished levels and the expiry time with the server's values.
            // receivePirateLevel is left untouched here.
            Data.UpdateUnionPirateInfo(ack.finishLevels, ack.rewardExpireTime);
            EventMgr.I.FireEvent(TEventType.PullUnionPirateRewards);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveUnionPirateRewardAck(alteria.ReceiveUnionPirateRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            Data.receivePirateLevel.Add(ack.level);
            // Records which union the claim happened in. The other-union guards in the Check
            // methods read this value.
            Data.lastReceivePirateUnionID = Data.unionID;

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
            // The event payload is always a list of levels, so listeners handle single claims and
            // claim-all the same way.
            EventMgr.I.FireEvent(TEventType.ReceiveUnionPirateReward, new List<int>{ack.level});
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveUnionPirateAllRewardAck(alteria.ReceiveUnionPirateAllRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            Data.receivePirateLevel.AddRange(ack.levels);
            Data.lastReceivePirateUnionID = Data.unionID;
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
            EventMgr.I.FireEvent(TEventType.ReceiveUnionPirateReward, ack.levels);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveUnionPirateTaskRewardAck(alteria.ReceiveUnionPirateTaskRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Replaces the whole task entry with the server's copy, so its state moves out of
            // CanClaim. That is what keeps CheckCanReceiveUnionPirateTaskReward from allowing the
            // same task twice.
            Data.taskPirateDatas[ack.taskData.taskCfgID] = ack.taskData;
            Data.lastReceivePirateUnionID = Data.unionID;
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
            EventMgr.I.FireEvent(TEventType.ReceiveUnionPirateTaskReward, new List<int>{ack.taskData.taskCfgID});
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveUnionPirateTaskAllRewardAck(alteria.ReceiveUnionPirateTaskAllRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            // Collects the ids of every updated task so one event can carry them all.
            List<int> taskCfgIDs = new List<int>();
            foreach (var taskData in ack.taskDatas)
            {
                Data.taskPirateDatas[taskData.taskCfgID] = taskData;;
                taskCfgIDs.Add(taskData.taskCfgID);
            }
            
            Data.lastReceivePirateUnionID = Data.unionID;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
            EventMgr.I.FireEvent(TEventType.ReceiveUnionPirateTaskReward, taskCfgIDs);
        }
        
        private void UpdateUnionShipInfo()
        {
            // With no ship, this passes null levels and an expiry of 0. The Check methods then
            // treat the expiry as already passed.
            Data.UpdateUnionPirateInfo(mShip?.finishPirateLevel, mShip?.pirateRewardExpireTime ?? 0);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateFinishPirateLevelNtf(alteria.UpdateFinishPirateLevelNtf ntf)
        {
            // Notifications arriving while the player has no union or no ship are dropped. This
            // guard also keeps mShip from being dereferenced with no ship present.
            if (!HaveUnion || UnionShipId == 0)
            {
                return;
            }

            // The notification carries the level just finished, so the current level becomes the
            // next one. Example: finishing level 4 sets pirateLevel to 5 and adds 4 to
            // finishPirateLevel.
            mShip.pirateLevel = ntf.pirateLevel + 1;
            Data.finishPirateLevel.Add(ntf.pirateLevel);
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
            EventMgr.I.FireEvent(TEventType.RefreshUnionPirateLevel);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnionPirateTaskUpdateDataNtf(alteria.UnionPirateTaskUpdateDataNtf ntf)
        {
            // Also drops a notification with null taskData, because its taskCfgID is needed as the
            // key.
            if (!HaveUnion || UnionShipId == 0 || ntf.taskData == null)
            {
                return;
            }

            Data.taskPirateDatas[ntf.taskData.taskCfgID] = ntf.taskData;
            
            EventMgr.I.FireEvent(TEventType.RefreshUnionPirateTask, ntf.taskData.taskCfgID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnUnionPirateTaskClearNtf(alteria.UnionPirateTaskClearNtf ntf)
        {
            // This handler has no union or ship guard, so it always empties the task map.
            Data.taskPirateDatas.Clear();

            EventMgr.I.FireEvent(TEventType.RefreshUnionPirateAllTask);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.PirateReward);
        }
        /// <summary>
        /// Counts stationed soldiers only. Soldiers still being recruited live in mRecruitInfos and
        /// are not included.
        /// </summary>
        public long TotalSoldierCount => mSoldiers.Values.Sum();
        /// <summary>
        /// Recruiting is blocked only in the Die and Repair states. Every other ship state allows
        /// it.
        /// </summary>
        public bool IsShipStateRecruitAvailable => ShipState != alteria.UnionShipState.Die
                                       && ShipState != alteria.UnionShipState.Repair;
        public int GetSoldierCount(int soldierID)
        {
            // Ids with no entry read as 0. SetSoldierCount removes an entry when its count reaches
            // zero.
            return mSoldiers.GetValueOrDefault(soldierID, 0);
        }
        public int GetSoldierProduceMaxLevel()
        {
            return UnlockSoldierLevel;
        }
        public long GetSoldierCapacity()
        {
            return ShipNumericData.FlagShipCapacity;
        }
        /// <summary>
        /// Free capacity is ship capacity minus stationed soldiers minus soldiers still in
        /// recruitment. Example: capacity 1000, 600 stationed and 150 recruiting gives 250. The
        /// long result is narrowed to int.
        /// </summary>
        public int GetSoldierLeftCapacity()
        {
            var sum = mSoldiers.Values.Sum();
            foreach (var recruitInfo in mRecruitInfos.Values)
            {
                sum += recruitInfo.count;
            }

            return (int)(GetSoldierCapacity() - sum);
        }
        public int GetSoldierProduceCapacity()
        {
            return (int)ShipNumericData.GuildSoldierRecruitCap;
        }
        public float GetSoldierProduceSpeedPctAdd()
        {
            return ShipNumericData.GuildSoldierRecruitSpeed;
        }
        public alteria.SoldierRecruitInfo GetSoldierRecruitInfo(int soldierType)
        {
            return mRecruitInfos.GetValueOrDefault(soldierType);
        }
        /// <summary>
        /// Total config recruit time for the batch, divided by the ship's recruit speed value.
        /// Example: RecruitTime 10, count 5 and speed 2.0 gives 25.
        /// </summary>
        public long GetSoldierRecruitTimeCost(int soldierID, int count)
        {
            var soldierCfg = CSoldier.I(soldierID);
            return (long)((soldierCfg.RecruitTime * count) / GetSoldierProduceSpeedPctAdd());
        }
        /// <summary>
        /// An upgrade costs only the difference in recruit time between the target soldier and the
        /// current one, multiplied by the count and divided by the speed value. Example:
        /// RecruitTime 30 versus 10, count 4 and speed 2.0 gives 40.
        /// </summary>
        public long GetSoldierUpgradeTimeCost(int soldierID, int count, int targetSoldierID)
        {
            var soldierCfg = CSoldier.I(soldierID);
            var targetSoldierCfg = CSoldier.I(targetSoldierID);
            return (long)((targetSoldierCfg.RecruitTime - soldierCfg.RecruitTime) * count / GetSoldierProduceSpeedPctAdd());
        }
        /// <summary>
        /// Cost to finish a recruitment at once. Remaining time is treated as milliseconds (divided
        /// by 1000 and by 60), rounded up to whole minutes, then multiplied by the per-minute cost.
        /// Example: 90,500 ms becomes about 1.51 minutes, rounded up to 2, and at 5 per minute
        /// costs 10. No active recruitment costs 0.
        /// </summary>
        public long GetSoldierRecruitFastFinishGemCost(int soldierType)
        {
            var recruitInfo = mRecruitInfos.GetValueOrDefault(soldierType);
            if (recruitInfo == null)
            {
                return 0;
            }

            return (int)(Math.Ceiling((double)Math.Ceiling(recruitInfo.GetLeftTime() / 1000f / 60f) *
                CConstCfg.Instance.FlagShipRecruitPerMinuteCost));
        }
        
        /// <summary>
        /// Cost of one fixed speed-up step: the step length in minutes times the per-minute cost,
        /// rounded up. This matches the once path of TryGemSpeedUpRecruitSoldier.
        /// </summary>
        public long GetSoldierRecruitSpeedUpGemCost()
        {
            return (int)Math.Ceiling(CConstCfg.Instance.FlagShipRecruitPerTime * CConstCfg.Instance.FlagShipRecruitPerMinuteCost);
        }

        /// <summary>
        /// Salaries are summed as doubles and rounded up once at the end, not per soldier. Example:
        /// 3 soldiers at 0.5 plus 2 at 1.2 gives 3.9, which becomes 4.
        /// </summary>
        public long GetCurrentSoldierSalary()
        {
            var salary = 0.0;
            foreach (var (soldierId, count) in mSoldiers)
            {
                var soldierCfg = CSoldier.I(soldierId);
                salary += soldierCfg.Salary * count;
            }

            return (long)Math.Ceiling(salary);
        }

        /// <summary>
        /// Ship state is checked before union membership, so a player whose ship is destroyed sees
        /// the flagship error first. Callers can switch off the rank check or the ship-state check
        /// one at a time.
        /// </summary>
        public ErrorCode CheckRecruitPermission(bool checkClass = true, bool checkShipState = true)
        {
            if (checkShipState && !IsShipStateRecruitAvailable)
            {
                return ErrCode.ErrCodeSoldierRecruitFlagshipDestroyed;
            }

            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (checkClass && ClassID < (int)alteria.UnionClass.Vice)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        public ErrorCode TryStartRecruitSoldier(int soldierID, int count, bool isUpgrade = false, int lowLevelSoldierID = -1)
        {
            var errCode = CheckRecruitPermission();
            // The permission result is tested with the ! operator as its failure check, the same
            // way resErrCode is tested later in this method.
            if (!errCode)
            {
                return errCode;
            }
            if (count <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var soldierCfg = CSoldier.I(soldierID);
            if (soldierCfg == null)
            {
                return ErrCode.ErrCodeSoldierConfigNotExist;
            }

            if (soldierCfg.Level > GetSoldierProduceMaxLevel())
            {
                return ErrCode.ErrCodeSoldierUpgradeLevelError;
            }

            // Only one recruitment can run per soldier type at a time. mRecruitInfos is keyed by
            // soldierCfg.Type here.
            if (mRecruitInfos.GetValueOrDefault(soldierCfg.Type) != null)
            {
                return ErrCode.ErrCodeSoldierRecruiting;
            }

            // Looked up before the branch, so the resource loop below can use it. The default id
            // of -1 is only expected to match a config in the upgrade path.
            var lowLevelSoldierCfg = CSoldier.I(lowLevelSoldierID);
            if (isUpgrade)
            {
                // 获取下级兵信息，计算差价
                if (lowLevelSoldierCfg == null)
                {
                    return ErrCode.ErrCodeSoldierConfigNotExist;
                }
                if (soldierCfg.Type != lowLevelSoldierCfg.Type)
                {
                    return ErrCode.ErrCodeSoldierTypeNotMatch;
                }
                if (soldierCfg.Level <= lowLevelSoldierCfg.Level)
                {
                    return ErrCode.ErrCodeSoldierUpgradeLevelError;
                }

                // An upgrade converts existing lower-level soldiers instead of using free
                // capacity. So it needs enough of the source soldier, while a fresh recruit needs
                // enough left capacity.
                if (GetSoldierCount(lowLevelSoldierID) < count)
                {
                    return ErrCode.ErrCodeSoldierNotEnough;
                }
            }
            else
            {
                if (GetSoldierLeftCapacity() < count)
                {
                    return ErrCode.ErrCodeSoldierCapacityNotEnough;
                }
            }
            
            // Checks each union resource the config needs. RecruitItem and RecruitCount are read
            // by the same index i, so they are paired by position.
            for (int i = 0; i < soldierCfg.RecruitItem.Count; i++)
            {
                var itemId = soldierCfg.RecruitItem[i];
                var itemCount = soldierCfg.RecruitCount[i];
                if (isUpgrade)
                {
                    // In an upgrade, only the extra resource beyond what the lower soldier already
                    // cost is charged. This pairs both soldiers' RecruitCount lists by position.
                    // Example: 100 minus 60 gives 40 per soldier, and 10 soldiers need 400.
                    itemCount -= lowLevelSoldierCfg.RecruitCount[i];
                }
                
                var resErrCode = IsUnionResEnough(itemId, itemCount * count);
                if (!resErrCode)
                {
                    return resErrCode;
                }
            }

            // Success only means the request was sent. The new recruitment appears when
            // OnShipRecruitSoldierInfoChangedNtf arrives.
            SendGameMsg(new alteria.StartShipRecruitSoldierReq
            {
                soldierId = soldierID,
                soldierNum = count,
                isUpgrade = isUpgrade,
                lowLevelSoldierId = lowLevelSoldierID
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode TryCancelRecruitSoldier(int soldierType)
        {
            var errCode = CheckRecruitPermission();
            if (!errCode)
            {
                return errCode;
            }
            var recruitInfo = mRecruitInfos.GetValueOrDefault(soldierType);
            if (recruitInfo == null)
            {
                return ErrCode.ErrCodeSoldierRecruitNotFound;
            }

            // A recruitment whose remaining time is zero or less is treated as not found, so
            // finished batches cannot be cancelled.
            if (recruitInfo.GetLeftTime() <= 0)
            {
                return ErrCode.ErrCodeSoldierRecruitNotFound;
            }
            
            SendGameMsg(new alteria.CancelShipRecruitSoldierReq
            {
                soldierType = soldierType
            });
            
            return ErrCodeCommon.ErrCodeSuccess;
        }
        public ErrorCode TryGemSpeedUpRecruitSoldier(int soldierType, bool once = false)
        {
            // Passing false skips the rank check, so members below Vice may speed up recruitment.
            // Ship state and membership are still checked.
            var errCode = CheckRecruitPermission(false);
            if (!errCode)
            {
                return errCode;
            }
            var recruitInfo = mRecruitInfos.GetValueOrDefault(soldierType);
            if (recruitInfo == null)
            {
                return ErrCode.ErrCodeSoldierRecruitNotFound;
            }

            var leftTime = recruitInfo.GetLeftTime();
            if (leftTime <= 0)
            {
                return ErrCode.ErrCodeSoldierRecruitNotFound;
            }
            
            var speedUpMinute = 0;
            // A once request skips a fixed number of minutes from config. Otherwise the whole
            // remaining time is rounded up to minutes. Example: 61,000 ms remaining becomes 2
            // minutes.
            if (once)
            {
                speedUpMinute = CConstCfg.Instance.FlagShipRecruitPerTime;
            }
            else
            {
                speedUpMinute = (int)Math.Ceiling(leftTime / 1000f / 60f);
            }

            return ReqUnionSpeedUp(alteria.UnionSpeedUpType.RecruitSoldier, soldierType, speedUpMinute, once);
        }
        
        /// <summary>
        /// Rebuilds both maps from a full ship snapshot, clearing them first so entries missing
        /// from the snapshot are dropped. This differs from the sync notification, which merges
        /// counts.
        /// </summary>
        private void UpdateSoldierInfo(alteria.PullUnionShipInfosAck ack)
        {
            mSoldiers.Clear();
            foreach (var (soldierID, soldierCount) in ack.soldiers)
            {
                mSoldiers[soldierID] = soldierCount;
            }
            
            mRecruitInfos.Clear();
            foreach (var (recruitType, recruitInfo) in ack.recruitInfos)
            {
                mRecruitInfos[recruitType] = recruitInfo;
            }
            
            // Listeners receive the snapshot's own soldier map, not the local copy.
            EventMgr.I.FireEvent(TEventType.ShipSoldierCountChanged, (IDictionary<int, int>)ack.soldiers);
            EventMgr.I.FireEvent(TEventType.ShipSoldierRecruitInfoChanged);
        }
        
        private void ClearSoldierInfo()
        {
            mSoldiers.Clear();
            mRecruitInfos.Clear();
        }
        
        /// <summary>
        /// A zero count removes the entry, so sums and iterations over mSoldiers skip it.
        /// </summary>
        private void SetSoldierCount(int soldierID, int count)
        {
            if (count == 0)
            {
                mSoldiers.Remove(soldierID);
                return;
            }
            mSoldiers[soldierID] = count;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnStartShipRecruitSoldierAck(alteria.StartShipRecruitSoldierAck ack)
        {
            // A failed start shows an error tip. On success nothing changes here, because the
            // recruitment state comes from OnShipRecruitSoldierInfoChangedNtf.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnShipRecruitSoldierInfoChangedNtf(alteria.ShipRecruitSoldierInfoChangedNtf ntf)
        {
            foreach (var recruitInfo in ntf.recruitInfos)
            {
                // The first value from ParseSoldierID becomes the key in mRecruitInfos. Other
                // methods read that map by soldier type, so this key must match it. The parsed
                // level is not used.
                var (soldierID, level) = SoldierConst.ParseSoldierID(recruitInfo.id);
                // A count of zero or less means the recruitment is gone, so its entry is removed
                // rather than stored.
                if (recruitInfo.count > 0)
                {
                    mRecruitInfos[soldierID] = recruitInfo;
                }
                else
                {
                    mRecruitInfos.Remove(soldierID);
                }
            }
            
            EventMgr.I.FireEvent(TEventType.ShipSoldierRecruitInfoChanged);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnFinishShipRecruitSoldierNtf(alteria.FinishShipRecruitSoldierNtf ntf)
        {
            var (soldierID, level) = SoldierConst.ParseSoldierID(ntf.soldierId);
            mRecruitInfos.Remove(soldierID);
            
            EventMgr.I.FireEvent(TEventType.ShipSoldierRecruitInfoChanged);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnShipSoldierInfoSyncNtf(alteria.ShipSoldierInfoSyncNtf ntf)
        {
            // Combat power is updated on every sync, even when the soldier list is empty.
            UnionShipCombatPower = ntf.combatPower;
            // Counts are merged one id at a time. Ids missing from the notification keep their old
            // counts, and the change event fires only when at least one count arrived.
            if (ntf.soldiers.Count > 0)
            {
                foreach (var (soldierID, count) in ntf.soldiers)
                {
                    SetSoldierCount(soldierID, count);
                }
                
                EventMgr.I.FireEvent(TEventType.ShipSoldierCountChanged, (IDictionary<int, int>)ntf.soldiers);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnCancelShipRecruitSoldierAck(alteria.CancelShipRecruitSoldierAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                 UIHelper.PopErrCodeTips((ErrorCode)ack.errCode);
                return;
            }
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnCancelShipRecruitSoldierNtf(alteria.CancelShipRecruitSoldierNtf ntf)
        {
            // Removes by soldierType directly, with no parsing, because the notification already
            // carries the key used by mRecruitInfos.
            mRecruitInfos.Remove(ntf.soldierType);
            
            EventMgr.I.FireEvent(TEventType.ShipSoldierRecruitInfoChanged);
        }
        /// <summary>
        /// Returns 0 when the skill has no trigger record. Callers can read this as "no cooldown
        /// end".
        /// </summary>
        public long GetSkillCDEndTime(int skillId)
        {
            if (!SkillTriggerInfos.TryGetValue(skillId, out var triggerData))
            {
                return 0;
            }

            return triggerData.cdEndTime;
        }
        public ErrorCode ReqUseUnionSkill(alteria.EntityUnitMailBox targetMailbox, int skillCfgID, alteria.UnionSkillExtraInfo extraInfo)
        {
            // The request is sent only if every check passes. The result comes back through
            // OnUseUnionSkillAck.
            var errCode = CheckCanUseUnionSkill(targetMailbox, skillCfgID, extraInfo);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var msg = new alteria.UseUnionSkillReq
            {
                targetMailbox = targetMailbox,
                skillCfgID = skillCfgID,
                extraInfo = extraInfo
            };
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        /// <summary>
        /// Only union membership is required to pull the logs. Rank is not checked.
        /// </summary>
        public ErrorCode ReqPullUnionSkillLogs()
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            var msg = new alteria.PullUnionSkillLogsReq();
            SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public bool CheckSkillInCD(int skillId)
        {
            return GameCommon.Troop.TroopUtils.CheckSkillInCD(SkillTriggerInfos, skillId);
        }

        private ErrorCode CheckCanUseUnionSkill(alteria.EntityUnitMailBox targetMailbox, int skillCfgID, alteria.UnionSkillExtraInfo extraInfo)
        {
            if (!HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (ClassID < (int)alteria.UnionClass.Vice)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            // Casting to object compares the reference directly, bypassing any == operator the
            // mailbox type defines.
            if ((object)targetMailbox == null)
            {
                return ErrCodeCommon.ErrCodeInvalidMailbox;
            }
            
            var heroSkillCfg = CHeroSkill.I(skillCfgID);
            if (heroSkillCfg == null)
            {
                return ErrCode.ErrCodeHeroSkillCfgNotFound;
            }

            // The cooldown is checked against heroSkillCfg.SkillId, not skillCfgID. The info
            // config below is looked up by that same id.
            if (CheckSkillInCD(heroSkillCfg.SkillId))
            {
                return ErrCode.ErrCodeHeroSkillInCD;
            }
            
            var skillInfoCfg = CHeroSkillInfo.I(heroSkillCfg.SkillId);
            // Only skills with a positive SkillScene are limited by scene. The battle type from
            // extraInfo (None when extraInfo is null) must be in the config list for that scene,
            // and the player must also be in the scene that InKvkWonderAndThrone checks.
            if (skillInfoCfg.SkillScene > 0)
            {
                var battleType = extraInfo?.battleType ?? alteria.TroopBattleType.None;
                var list = (IReadOnlyList<int>) CBattleValue.Instance.SKillSceneBattleTypes.GetValueOrDefault(skillInfoCfg.SkillScene)?.Vals;
                // A scene id with no configured list rejects every battle type.
                if (list == null || !list.Contains(((int)battleType)))
                {
                    return ErrCode.ErrCodeSkillBattleNotSupported;
                }

                if (!Player.GetMeta<SceneMeta>().InKvkWonderAndThrone())
                {
                    return ErrCode.ErrCodeUnionSkillOnlySupportedExpd;
                }
            }

            // 检查道具是否足够
            if (heroSkillCfg.UseItem > 0 && heroSkillCfg.ItemCostNum > 0)
            {
                var checkErrCode = this.GetMeta<StorageMeta>().CheckItemEnough(heroSkillCfg.UseItem, heroSkillCfg.ItemCostNum);
                if (checkErrCode != ErrCodeCommon.ErrCodeSuccess)
                {
                    return checkErrCode;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnUseUnionSkillAck(alteria.UseUnionSkillAck ack)
        {
            // On failure this returns without firing the event. On success it fires
            // OnUseUnionSkill with the skill config id the server echoed back.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            EventMgr.I.FireEvent(TEventType.OnUseUnionSkill, ack.skillCfgID);
        }
    }
}
