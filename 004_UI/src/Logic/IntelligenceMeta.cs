/*
 * Holds the player's intelligence task state on the client and runs the request and response flow
 * with the game server. Request methods check the locally held Data, such as task existence,
 * status, config, gems and troop availability. They send a message only when every check passes,
 * and otherwise return the first failing error code. The [MsgHandler] methods merge server acks
 * and notifications into Data and fire EventMgr events so the UI and red points refresh.
 * Autocomplete keeps its own state (end time, troop and completed config IDs), which the start and
 * stop acks and the info notification maintain.
 */
using System.Collections.Generic;
using System.Linq;
using DataModel;
using Red;
using GARBEZO;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using GameCommon.Msg;
using alteria;
using GameCommon.Mail;
using System;
using GameCommon.Numeric;
using GameEvent;
using Play;

namespace Logic
{
    /// <summary>
    /// 情报系统数据和协议流程处理（含全局推送）
    /// </summary>
    [Name("intelligence")]
    public class IntelligenceMeta : PlayerMetaBase<IntelligenceData>
    {
        public IReadOnlyDictionary<long, IntelligenceTaskData> Tasks => Data.tasks;

        /// <summary>
        /// Builds a new dictionary on every call. It keeps only tasks whose config exists and whose
        /// config Type is not in excludeTypes, so a task with a missing config is dropped rather
        /// than kept. Example: if excludeTypes holds KillPirate, both a KillPirate task and a task
        /// whose cfgID has no config are left out.
        /// </summary>
        public IReadOnlyDictionary<long, IntelligenceTaskData> GetFilteredTasks(IReadOnlyList<IntelligenceTaskType> excludeTypes)
        {
            return Data.tasks
                .Where(t =>
                {
                    CIntelligenceTaskCfg taskCfg = CIntelligenceTask.I(t.Value.cfgID);
                    return taskCfg != null && !excludeTypes.Contains((IntelligenceTaskType)taskCfg.Type);
                })
                .ToDictionary(t => t.Key, t => t.Value);
        }

        public IntelligenceTaskData GetTask(long taskID)
        {
            // Returns null for an unknown ID instead of throwing.
            return Data.tasks.GetValueOrDefault(taskID);
        }

        public int Level => Data.level;

        public int ReceivedNum => Data.receivedNum;

        public int StoreTaskNum => Data.storeTaskNum;

        public long LastCalcStoreTaskNumTime => Data.lastCalcStoreTaskNumTime;

        public long RemainingStoreTaskNumTime => Data.remainingStoreTaskNumTime;

        public int PirateLevel => Data.pirateLevel;

        public IReadOnlyDictionary<int, int> StrongestSoldiers => Data.strongestSoldiers;

        /// <summary>
        /// Autocomplete counts as active only while its end time is strictly later than
        /// GameTime.Time. It therefore turns false at the end time, without the stored autocomplete
        /// data being reset.
        /// </summary>
        public bool IsAutocomplete => Data.autocompleteEndTime > GameTime.Time;
        public long AutocompleteEndTime => Data.autocompleteEndTime;
        public long AutocompleteTroopID => Data.curAutocompleteTroopID;
        public IReadOnlyList<int> AutocompleteTaskCfgIDs => Data.autocompleteTaskCfgIDs;

        /// <summary>
        /// 检查当前是否可以领取任务奖励
        /// </summary>
        public ErrorCode CheckReceiveTaskReward(long taskID)
        {
            // Runs the same existence and Finished-status checks as RequestReceiveTaskReward but
            // sends nothing, so callers can test whether a reward is claimable.
            if(!Data.tasks.TryGetValue(taskID, out IntelligenceTaskData taskData))
            {
                return ErrCode.ErrCodeIntelligenceTaskNotExists;
            }
            if(taskData.status != IntelligenceTaskStatus.Finished)
            {
                return ErrCode.ErrCodeIntelligenceTaskStatusNotMatch;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取当前可领取的任务数量
        /// </summary>
        public int CanReceiveTaskNum()
        {
            // IntelligenceTaskData.status == IntelligenceTaskStatus.Finished时，即为可领取任务
            int receiveTaskNum = GetFilteredTasks(IntelligenceUtils.ExcludeFilterTaskTypes).Values.Count(t => t.status == IntelligenceTaskStatus.Finished);
            // Each entry in the completed autocomplete list counts as one claimable reward, and
            // duplicate entries are each counted. The total is finished non-excluded tasks plus
            // that list's length, e.g. 2 finished tasks and 3 completed entries give 5.
            int receiveAutocompleteTaskNum = Data.autocompleteTaskCfgIDs.Count;
            return receiveTaskNum + receiveAutocompleteTaskNum;
        }

        /// <summary>
        /// 获取可购买的任务数量下限和上限
        /// </summary>
        public void GetBuyStoreTaskNumLimit(out int minNum, out int maxNum)
        {
            minNum = 1;
            (int canFetchNum, _, _) = IntelligenceUtils.CalcStoreTaskInfo(Data.level, Data.storeTaskNum, Data.lastCalcStoreTaskNumTime, Data.remainingStoreTaskNumTime);
            // 情报任务数量每天固定，因此最大购买的数量需要保证购买数量后总数不超过上限
            maxNum = Math.Min(CConstCfg.Instance.IntelligenceTaskNumBuyMax, int.MaxValue - canFetchNum);
        }

        /// <summary>
        /// 计算购买指定数量的任务花费
        /// </summary>
        public long CalcBuyStoreTaskNumCost(int num)
        {
            // The price depends on boughtStoreTaskNum, which only OnUpdateIntelligenceNtf
            // refreshes, so the cost after a purchase follows that notification.
            return IntelligenceUtils.CalcBuyStoreTaskNumCost(Data.boughtStoreTaskNum, num);
        }

        /// <summary>
        /// 根据任务类型查找任务
        /// </summary>
        public bool GetTaskDataByCfgID(int cfgID, out IntelligenceTaskData taskData)
        {
            // Returns the first match in dictionary enumeration order; if several tasks share a
            // cfgID, this code does not define which one comes back.
            taskData = Data.tasks.Values.FirstOrDefault(t => t.cfgID == cfgID);
            return taskData != null;
        }

        // 根据唯一ID查询
        public bool GetTaskDataByActvID(long actvID, out IntelligenceTaskData taskData)
        {
            // Passing 0 matches any task whose actvID is 0, a value DestroyHeroVerifyTasks skips
            // as having no activity.
            taskData = Data.tasks.Values.FirstOrDefault(t => t.actvID == actvID);
            return taskData != null;
        }

        /// <summary>
        /// 判断怪ID是否是流寇任务怪
        /// </summary>
        public bool IsPirateTaskMonster(long monsterUnitID)
        {
            bool isPirateTask = false;
            // The monster unit ID is used directly as the task dictionary key, so the result is
            // true only when a task is stored under that ID.
            if (Data.tasks.TryGetValue(monsterUnitID, out IntelligenceTaskData taskData))
            {
                CIntelligenceTaskCfg cfg = CIntelligenceTask.I(taskData.cfgID);
                // A missing config gives false rather than an error.
                isPirateTask = (cfg != null && cfg.Type == (int)IntelligenceTaskType.KillPirate);
            }
            return isPirateTask;
        }

        /// <summary>
        /// 检查是否有英雄验证任务
        /// </summary>
        public bool CheckHaveHeroVerifyTask(long taskID)
        {
            if (!Data.tasks.TryGetValue(taskID, out IntelligenceTaskData taskData))
            {
                return false;
            }
            // True means only that the task exists and its destroyTime is still in the future;
            // neither its type nor its status is checked.
            return taskData.destroyTime > GameTime.Time;
        }

        /// <summary>
        /// 请求开始任务
        /// </summary>
        public ErrorCode RequestStartTask(long taskID)
        {
            if (!Data.tasks.TryGetValue(taskID, out IntelligenceTaskData taskData))
            {
                return ErrCode.ErrCodeIntelligenceTaskNotExists;
            }
            // Starting is allowed only from NotStarted. Finishing requires Started and claiming
            // requires Finished, so the client checks the order NotStarted, then Started, then
            // Finished.
            if (taskData.status != IntelligenceTaskStatus.NotStarted)
            {
                return ErrCode.ErrCodeIntelligenceTaskStatusNotMatch;
            }
            StartIntelligenceTaskReq request = new StartIntelligenceTaskReq
            {
                id = taskID
            };
            // Success here means only that the request was sent. Local data is left unchanged, and
            // the server's outcome comes back through OnStartIntelligenceTaskAck.
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求完成任务
        /// </summary>
        public ErrorCode RequestFinishTask(long taskID)
        {
            if (!Data.tasks.TryGetValue(taskID, out IntelligenceTaskData taskData))
            {
                return ErrCode.ErrCodeIntelligenceTaskNotExists;
            }
            // Finishing is allowed only from Started; the result comes back through
            // OnFinishIntelligenceTaskAck.
            if (taskData.status != IntelligenceTaskStatus.Started)
            {
                return ErrCode.ErrCodeIntelligenceTaskStatusNotMatch;
            }
            FinishIntelligenceTaskReq request = new FinishIntelligenceTaskReq
            {
                id = taskID
            };
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求领取任务奖励
        /// </summary>
        public ErrorCode RequestReceiveTaskReward(long taskID)
        {
            if (!Data.tasks.TryGetValue(taskID, out IntelligenceTaskData taskData))
            {
                return ErrCode.ErrCodeIntelligenceTaskNotExists;
            }
            // Claiming is allowed only from Finished; the result comes back through
            // OnReceiveIntelligenceTaskRewardAck.
            if (taskData.status != IntelligenceTaskStatus.Finished)
            {
                return ErrCode.ErrCodeIntelligenceTaskStatusNotMatch;
            }
            ReceiveIntelligenceTaskRewardReq request = new ReceiveIntelligenceTaskRewardReq
            {
                id = taskID
            };
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求设置任务位置
        /// </summary>
        public ErrorCode RequestSetTaskPos(long taskID, UnityEngine.Vector3 pos)
        {
            if (!Data.tasks.TryGetValue(taskID, out IntelligenceTaskData taskData))
            {
                return ErrCode.ErrCodeIntelligenceTaskNotExists;
            }
            CIntelligenceTaskCfg taskCfg = CIntelligenceTask.I(taskData.cfgID);
            if (taskCfg == null)
            {
                return ErrCode.ErrCodeIntelligenceTaskCfgNotExists;
            }
            // HeroVerifyMonster tasks may be moved in any status; every other type may be moved
            // only before it starts.
            if (taskCfg.Type != (int)IntelligenceTaskType.HeroVerifyMonster && taskData.status != IntelligenceTaskStatus.NotStarted)
            {
                return ErrCode.ErrCodeIntelligenceTaskStatusNotMatch;
            }            
            // 客户端先行改变任务位置，直接修改数据
            taskData.pos ??= new Coord();
            // The local position changes and the event fires before the request is sent, so the UI
            // moves immediately. OnSetIntelligenceTaskPosAck writes the server's position back
            // only when the server reports success.
            taskData.pos.Pos3 = pos;
            EventMgr.I.FireEvent(TEventType.IntelligenceTaskPosChanged, taskData); // 有数据刷新必须显示广播
            SetIntelligenceTaskPosReq request = new SetIntelligenceTaskPosReq
            {
                id = taskID,
                pos = new Coord { Pos3 = pos },
            };
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求购买任务存储数量
        /// </summary>
        public ErrorCode RequestBuyStoreTaskNum(int num)
        {
            // num must lie in 1..IntelligenceTaskNumBuyMax; the tighter bound near int.MaxValue
            // from GetBuyStoreTaskNumLimit is not applied here.
            if (num <= 0)
            {
                return ErrCode.ErrCodeIntelligenceBuyStoreNumParamError;
            }
            if (num > CConstCfg.Instance.IntelligenceTaskNumBuyMax)
            {
                return ErrCode.ErrCodeIntelligenceBuyStoreNumOverLimit;
            }
            long cost = IntelligenceUtils.CalcBuyStoreTaskNumCost(Data.boughtStoreTaskNum, num);
            // The cost is checked against gems using the current bought count. ErrorCode is used
            // directly in a boolean test, and a failing code is returned unchanged to the caller.
            ErrorCode errorCode = GetMeta<ResMeta>().IsResEnough(ResID.GEM, cost);
            if (!errorCode)
            {
                return errorCode;
            }
            BuyIntelligenceStoreNumReq request = new BuyIntelligenceStoreNumReq()
            {
                num = num
            };
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks run in this order: not already running, privilege granted, and at least one
        /// NotStarted WolfFleet task present. The first failure is returned.
        /// </summary>
        public ErrorCode CheckCanStartAutoComplete()
        {
            if (IsAutocomplete)
            {
                return ErrCode.ErrCodeIntelligenceAutoCompleteStatusNotMatch;
            }
            if (!GetMeta<PrivilegeMeta>().CheckPrivilege(PrivilegeType.UseAutoComplete))
            {
                return ErrCode.ErrCodeIntelligenceAutoCompletePrivilegeNotOpen;
            }
            IntelligenceTaskData taskData = FindCanAutocompleteTask();
            if (taskData == null)
            {
                return ErrCode.ErrCodeIntelligenceAutocompleteNotHaveTask;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestStartAutocomplete(int shipID, IReadOnlyList<long> heroIDs, IReadOnlyDictionary<int, int> soldiers)
        {
            // The autocomplete preconditions are checked first, then the ship, heroes and
            // soldiers, each returning its own error code at the first failure.
            ErrorCode errorCode = CheckCanStartAutoComplete();
            if (!errorCode)
            {
                return errorCode;
            }
            TroopMeta troopMeta = GetMeta<TroopMeta>();
            if (troopMeta.ShipIsInTroop(shipID))
            {
                return ErrCode.ErrCodeTroopShipAlreadySent;
            }
            // The ship's hero capacity must be at least the number of heroes requested; an empty
            // hero list passes this check.
            if (GetMeta<ShipMeta>().GetHeroNum(shipID) < heroIDs.Count)
            {
                return ErrCode.ErrCodeTroopHeroCountLimit;
            }
            HeroMeta heroMeta = GetMeta<HeroMeta>();
            foreach (long heroID in heroIDs)
            {
                if (heroMeta.GetHeroWithID(heroID) == null)
                {
                    return ErrCode.ErrCodeHeroNotExist;
                }
                if (troopMeta.IsInTroop(heroID))
                {
                    return ErrCode.ErrCodeHeroInTroop;
                }
            }
            // An empty soldier map is rejected. Entries with a zero count still pass validation
            // and are filtered out when the request is built.
            if (soldiers.Count == 0)
            {
                return ErrCode.ErrCodeTroopSoldierIsEmpty;
            }
            // The capacity check runs with no numeric effect and no recommend scene, and with both
            // flags false.
            errorCode = troopMeta.CheckTroopCapacity(heroIDs, shipID, soldiers, false, NumericEffectType.NONE, HeroRecommendSceneType.None, false);
            if (errorCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errorCode;
            }
            SoldierMeta soldierMeta = GetMeta<SoldierMeta>();
            foreach (var (id, num) in soldiers)
            {
                if (!SoldierConst.IsSoldierIDValid(id))
                {
                    return ErrCode.ErrCodeSoldierDataError;
                }
                // Each listed soldier type must have at least the requested count in stock.
                if (soldierMeta.GetSoldierCount(id) < num)
                {
                    return ErrCode.ErrCodeSoldierNotEnough;
                }
            }
            var request = new StartIntelligenceAutocompleteReq { shipID = shipID };
            request.heroIDs.AddRange(heroIDs);
            // Non-positive counts are left out of the request, so {101:50, 102:0} sends only
            // 101:50.
            foreach (var (id, num) in soldiers)
            {
                if (num > 0)
                {
                    request.soldiers.Add(id, num);
                }
            }
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestStopAutocomplete()
        {
            // Stopping is refused locally once the end time has passed, because IsAutocomplete is
            // then false.
            if (!IsAutocomplete)
            {
                return ErrCode.ErrCodeIntelligenceAutoCompleteStatusNotMatch;
            }
            var request = new StopIntelligenceAutocompleteReq();
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode RequestReceiveAutocompleteReward()
        {
            // Claiming requires at least one completed config ID; the list is cleared only by a
            // successful ack.
            if (Data.autocompleteTaskCfgIDs.Count == 0)
            {
                return ErrCode.ErrCodeIntelligenceAutocompleteRewardEmpty;
            }
            var request = new ReceiveIntelligenceAutocompleteTaskRewardReq();
            SendGameMsg(request);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns the first NotStarted task with a WolfFleet config in enumeration order, or null.
        /// CheckCanStartAutoComplete uses it only as an existence test.
        /// </summary>
        private IntelligenceTaskData FindCanAutocompleteTask()
        {
            IntelligenceTaskData taskData = null;
            foreach (var (_, td) in Data.tasks)
            {
                if (td.status == IntelligenceTaskStatus.NotStarted)
                {
                    var taskCfg = CIntelligenceTask.I(td.cfgID);
                    if (taskCfg != null && taskCfg.Type == (int)IntelligenceTaskType.WolfFleet)
                    {
                        taskData = td;
                        break;
                    }
                }
            }
            return taskData;
        }

        #region handlers
        /// <summary>
        /// 注意：定时器未完成时的倒计时由客户端自行在本地维护
        /// 通知情报任务更新
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateIntelligenceNtf(UpdateIntelligenceNtf ntf)
        {
            // This must run before the removal loop, because it looks deleted IDs up in Data.tasks
            // to read their actvID, which would be gone after Remove.
            DestroyHeroVerifyTasks(ntf.delTaskIDs);
            // 数据合并
            foreach (var deletedTaskID in ntf.delTaskIDs)
            {
                Data.tasks.Remove(deletedTaskID);
            }
            bool hasNewFinishedTask = false;
            foreach (IntelligenceTaskData taskData in ntf.updateTasks)
            {
                // The old entry is read before being overwritten, so a task counts as newly
                // finished only when it moves into Finished. A task that is re-sent while already
                // Finished does not refresh the red point.
                IntelligenceTaskData oldData = Data.tasks.GetValueOrDefault(taskData.id);
                // The incoming object replaces the stored one entirely, so references held to the
                // old object no longer reflect Data.
                Data.tasks[taskData.id] = taskData;
                if ((oldData == null || oldData.status != IntelligenceTaskStatus.Finished) && taskData.status == IntelligenceTaskStatus.Finished)
                {
                    hasNewFinishedTask = true;
                }
            }
            bool hasBasicInfoChanged = false;
            if (Data.level != ntf.level)
            {
                hasBasicInfoChanged = true;
                int oldLevel = Data.level;
                Data.level = ntf.level;
                // IntelligenceLevelUp carries the old and new level and fires before the
                // basic-info event.
                EventMgr.I.FireEvent(TEventType.IntelligenceLevelUp, oldLevel, ntf.level);
            }
            if (Data.receivedNum != ntf.receivedNum)
            {
                hasBasicInfoChanged = true;
                Data.receivedNum = ntf.receivedNum;
            }
            // The server's canRefreshTaskNum is stored as storeTaskNum.
            if (Data.storeTaskNum != ntf.canRefreshTaskNum)
            {
                hasBasicInfoChanged = true;
                Data.storeTaskNum = ntf.canRefreshTaskNum;
            }
            // Timers and the bought count are always overwritten but do not set
            // hasBasicInfoChanged, so a change to them alone fires no event.
            Data.lastCalcStoreTaskNumTime = ntf.lastCalcStoreTaskNumTime;
            Data.remainingStoreTaskNumTime = ntf.remainingStoreTaskNumTime;
            Data.boughtStoreTaskNum = ntf.boughtStoreTaskNum;
            if (Data.pirateLevel != ntf.pirateLevel)
            {
                hasBasicInfoChanged = true;
                Data.pirateLevel = ntf.pirateLevel;
            }
            if (hasBasicInfoChanged)
            {
                EventMgr.I.FireEvent(TEventType.IntelligenceBasicInfoChanged); // 有数据刷新必须显示广播
            }

            if (ntf.delTaskIDs.Count > 0 || ntf.updateTasks.Count > 0)
            {
                // The casts hand listeners read-only views of the notification's lists.
                EventMgr.I.FireEvent(TEventType.IntelligenceUpdateTask, (IReadOnlyList<long>)ntf.delTaskIDs, (IReadOnlyList<IntelligenceTaskData>)ntf.updateTasks);
            }
            if (hasNewFinishedTask)
            {
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Intelligence);
            }
        }

        // 销毁英雄验证任务
        private void DestroyHeroVerifyTasks(IReadOnlyList<long> delTaskIDs)
        {
            foreach (long delTaskID in delTaskIDs)
            {
                if (!Data.tasks.TryGetValue(delTaskID, out IntelligenceTaskData task))
                {
                    continue;
                }
                // An actvID of 0 is skipped, so no activity destroy call is made for it.
                if (task.actvID == 0)
                {
                    continue;
                }
                GetMeta<ActivityMeta>().DestroyHeroVerifyTask(task.actvID);
            }
        }

        /// <summary>
        /// 通知设置情报任务位置的响应
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnSetIntelligenceTaskPosAck(SetIntelligenceTaskPosAck ack)
        {
            // Failed acks are ignored, so the position set locally by RequestSetTaskPos stays as
            // it was.
            if (ack.errCode == (int)ErrCodeCommon.ErrCodeSuccess)
            {
                // The task may already have been deleted by an update notification; in that case
                // the ack is dropped.
                if (Data.tasks.TryGetValue(ack.id, out var taskData))
                {
                    taskData.pos ??= new Coord();
                    taskData.pos.Pos3 = ack.pos.Pos3;
                }
            }
        }

        /// <summary>
        /// 通知购买情报任务数量的响应
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnBuyIntelligenceStoreNumAck(BuyIntelligenceStoreNumAck ack)
        {
            // 更新响应数据后，推送的通知会导致相同的更新事件再触发一遍，因此不做任何处理
        }

        /// <summary>
        /// 通知开始情报任务的响应
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnStartIntelligenceTaskAck(StartIntelligenceTaskAck ack)
        {
            // These acks leave Data untouched; listeners receive the task id and the server's
            // error code.
            EventMgr.I.FireEvent(TEventType.IntelligenceStartTask, ack.id, (ErrorCode)ack.errCode);
        }

        /// <summary>
        /// 通知完成情报任务的响应
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnFinishIntelligenceTaskAck(FinishIntelligenceTaskAck ack)
        {
            EventMgr.I.FireEvent(TEventType.IntelligenceFinishTask, ack.id, (ErrorCode)ack.errCode);
        }

        /// <summary>
        /// 通知领取情报任务奖励的响应
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveIntelligenceTaskRewardAck(ReceiveIntelligenceTaskRewardAck ack)
        {
            // All three events fire whatever errCode the server returned, so the red points
            // refresh even after a failed claim.
            EventMgr.I.FireEvent(TEventType.IntelligenceReceiveTaskReward, ack.id, ack.taskCfgID, (ErrorCode)ack.errCode);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Intelligence);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityUnderpants);
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnIntelligenceStrongestTroopNtf(IntelligenceStrongestTroopNtf ntf)
        {
            Data.strongestPower = ntf.power;
            // The lists are cleared before refilling, so heroes and soldiers missing from the
            // notification do not remain from the previous troop.
            Data.strongestHeroIds.Clear();
            Data.strongestHeroIds.AddRange(ntf.heroIDs);
            Data.strongestSoldiers.Clear();
            foreach (var (id, num) in ntf.soldiers)
            {
                Data.strongestSoldiers[id] = num;
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnStartIntelligenceAutocompleteAck(StartIntelligenceAutocompleteAck ack)
        {
            if (ack.errCode == (int)ErrCodeCommon.ErrCodeSuccess)
            {
                // Only a successful ack stores the end time and troop and fires the state event; a
                // failed start changes nothing locally.
                Data.autocompleteEndTime = ack.endTime;
                Data.SetAutocompleteTroop(ack.shipID, ack.heroIDs, ack.soldiers);
                EventMgr.I.FireEvent(TEventType.IntelligenceAutocompleteStateChanged);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnStopIntelligenceAutocompleteAck(StopIntelligenceAutocompleteAck ack)
        {
            if (ack.errCode == (int)ErrCodeCommon.ErrCodeSuccess)
            {
                Data.ResetAutocompleteData();
                EventMgr.I.FireEvent(TEventType.IntelligenceAutocompleteStateChanged);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveIntelligenceAutocompleteTaskRewardAck(ReceiveIntelligenceAutocompleteTaskRewardAck ack)
        {
            if (ack.errCode == (int)ErrCodeCommon.ErrCodeSuccess)
            {
                // The client clears its list only after the server confirms the claim.
                Data.autocompleteTaskCfgIDs.Clear();
                EventMgr.I.FireEvent(TEventType.IntelligenceAutocompleteTaskChanged);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.IntelligenceAutocompleteRewards);
            }
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnIntelligenceAutocompleteInfoNtf(IntelligenceAutocompleteInfoNtf ntf)
        {
            if (ntf.stop)
            {
                // The stop reset is applied first, then any non-zero fields in the same
                // notification, so one notification can both stop autocomplete and report a
                // completed task. A zero field leaves the previous value in place.
                Data.ResetAutocompleteData();
                EventMgr.I.FireEvent(TEventType.IntelligenceAutocompleteStateChanged);
            }
            if (ntf.curTaskID != 0)
            {
                Data.curAutocompleteTaskID = ntf.curTaskID;
            }
            if (ntf.curTroopID != 0)
            {
                Data.curAutocompleteTroopID = ntf.curTroopID;
            }
            if (ntf.completedTaskCfgID != 0)
            {
                // The ID is appended even if already present, and CanReceiveTaskNum counts every
                // entry.
                Data.autocompleteTaskCfgIDs.Add(ntf.completedTaskCfgID);
                EventMgr.I.FireEvent(TEventType.IntelligenceAutocompleteTaskChanged);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.IntelligenceAutocompleteRewards);
            }
        }
        #endregion
    }
}
