/*
 * Keeps the player's cached activity state in step with server replies for bounty tasks, crafting
 * draws and a cross-server rank pull, and gives UI code the pre-checks to run before sending
 * requests. Each Check method returns an ErrorCode where success means the request may go, Req
 * methods run their check and then call SendGameMsg, and MsgHandler methods update the data from
 * GetActivityData and fire EventMgr events so views and red points refresh. Bounty state lives in
 * bountyData: playerTask keyed by slot index, one accepted unionTaskData, and the shared unionData
 * with its task list and score. finishSubItems and progressSubItems are keyed by task id and track
 * completion. Crafting state lives in craftData, whose record lists are capped and whose pulled
 * flag gates incremental best-record updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using alteria;
using DataModel;
using GameCommon;
using GameEvent;
using GameCommon.Activity;
using GameCommon.Cfg;
using MongoDB.Bson;
using Red;
using UI;


namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        #region Bounty
        

        /// <summary>
        /// Applies the returned union data before checking the error code, so even a failed give-up
        /// refreshes the shared union task list. On success it drops the accepted union task and
        /// its progress entries.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
       private void OnActivityBountyGiveUpUnionTaskAck(ActivityBountyGiveUpUnionTaskAck ack)
        {
            var actv = GetActivityData(ack.activityId);
            UpdateBountyUnionData(actv, ack.unionData, false);
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess) 
                return;
            if (actv.bountyData.unionTaskData == null) 
                return;
            // Progress entries are keyed by task id and must go before unionTaskData is cleared,
            // because the id is read from it.
            actv.finishSubItems.Remove(actv.bountyData.unionTaskData.unionTaskId);
            actv.progressSubItems.Remove(actv.bountyData.unionTaskData.unionTaskId);
            actv.bountyData.unionTaskData = null;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionTaskData, ack.activityId, ack.index);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
        }
        /// <summary>
        /// Only a successful reply marks the slot as accepted. The indexer expects the slot at
        /// ack.index to exist. Once a slot is accepted, both accept checks return
        /// ActivityBountyPlayerHasTask until it is given up or rewarded.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnActivityBountyAcceptPlayerTaskAck(ActivityBountyAcceptPlayerTaskAck ack)
        {
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess) 
                return;
            var actv = GetActivityData(ack.activityId);
            actv.bountyData.playerTask[ack.index].isAccept = true;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyPlayerTaskData, ack.activityId, ack.index);
        }

        [MsgHandler(MsgScopeType.Request)]
        private void OnActivityBountyAcceptUnionTaskAck(ActivityBountyAcceptUnionTaskAck ack)
        {
            // Union data is refreshed first, whatever the error code, so the list read below is
            // the one the server just sent.
            var actv = GetActivityData(ack.activityId);
            UpdateBountyUnionData(actv, ack.unionData, false);
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess) 
                return;
            // The accepted union task is the entry at ack.index in the freshly applied union task
            // list, not a separate copy from the ack.
            actv.bountyData.unionTaskData = actv.bountyData.unionData.taskDatas[ack.index];
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionTaskData, ack.activityId, ack.index);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
        }

        /// <summary>
        /// On a successful claim, clears the slot's progress and then either refills or removes the
        /// slot.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnActivityBountyReceivePlayerTaskRewardAck(ActivityBountyReceivePlayerTaskRewardAck ack)
        {
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess) 
                return;
            UIHelper.PopTips("Text_Bounty_Task_Award");
            var actv = GetActivityData(ack.activityId);
            // These removals read the old task id from the slot, so they must run before the slot
            // is replaced or removed.
            actv.finishSubItems.Remove(actv.bountyData.playerTask[ack.index].taskId);
            actv.progressSubItems.Remove(actv.bountyData.playerTask[ack.index].taskId);
            
            // A positive ack.taskId puts a fresh, unaccepted task into the same slot. Otherwise
            // the slot is removed, and CheckCanRandomBountyPlayerTask then reports
            // ActivityBountyTaskClaimedWaitRefresh for that index.
            if (ack.taskId > 0)
                actv.bountyData.playerTask[ack.index] = new ActivityBountyTaskData{taskId = ack.taskId,isAccept = false};
            else 
                actv.bountyData.playerTask.Remove(ack.index);
            
            UpdateBountyUnionData(actv, ack.unionData, false);
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyPlayerTaskData, ack.activityId, ack.index);
            // The union data refresh and union red point events fire only when the reply carries
            // union data.
            if (ack.unionData != null)
            {
                EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionData, ack.activityId);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
            }
        }

        [MsgHandler(MsgScopeType.Request)]
        private void OnActivityBountyReceiveUnionTaskRewardAck(ActivityBountyReceiveUnionTaskRewardAck ack)
        {
            // Union data is applied before the error check, as in the other union handlers. On
            // success the accepted union task and its progress entries are cleared.
            var actv = GetActivityData(ack.activityId);
            UpdateBountyUnionData(actv, ack.unionData, false);
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess) 
                return;
            UIHelper.PopTips("Text_Bounty_Task_Award");
            actv.finishSubItems.Remove(actv.bountyData.unionTaskData.unionTaskId);
            actv.progressSubItems.Remove(actv.bountyData.unionTaskData.unionTaskId);
            actv.bountyData.unionTaskData = null;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionTaskData, ack.activityId, ack.index);
            if (ack.unionData != null)
            {
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
                EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionData, ack.activityId);
            }
        }

        /// <summary>
        /// Server push that drops the player's accepted union task. It uses index -1 in the refresh
        /// event because no slot index comes with it.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnActivityBountyClearPlayerUnionTaskNtf(ActivityBountyClearPlayerUnionTaskNtf ntf)
        {
            var actv = GetActivityData(ntf.activityId);
            // The null-conditional chain makes a missing activity, missing bountyData or no
            // accepted union task a silent no-op.
            if (actv?.bountyData?.unionTaskData == null)
                return;
            actv.finishSubItems.Remove(actv.bountyData.unionTaskData.unionTaskId);
            actv.progressSubItems.Remove(actv.bountyData.unionTaskData.unionTaskId);
            actv.bountyData.unionTaskData = null;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionTaskData, ntf.activityId, -1);
        }

        /// <summary>
        /// rewardRoundNum counts the union reward rounds claimed. CheckCanReceiveBountyUnionReward
        /// compares it with the rounds the union score has unlocked.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnActivityBountyReceiveUnionRewardAck(ActivityBountyReceiveUnionRewardAck ack)
        {
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess) 
                return;
            var actv = GetActivityData(ack.activityId);
            // bountyData is created on demand so the increment below starts from a fresh object
            // when none was cached.
            actv.bountyData ??= new ActivityBountyData();
            actv.bountyData.rewardRoundNum++;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
        }

        /// <summary>
        /// Checks run in a fixed order: activity validity, union membership, a ClassID threshold,
        /// the index within the union task list, and then whether a player already holds that task
        /// (playerId &gt; 0). Only after all of these does it look at config and item cost.
        /// </summary>
        public ErrorCode CheckCanRandomBountyUnionTask(long activityId, int index)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            if (!GetMeta<UnionMeta>().HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            if (GetMeta<UnionMeta>().ClassID < 4)
                return ErrCode.ErrCodeUnionShipOperationAuthorityDenied;
            var actv = GetActivityData(activityId);
            // A null bountyData, unionData or task list counts as zero tasks, so any index fails
            // with ActivityBountyNoUnionTask.
            if (index < 0 || index >= (actv.bountyData?.unionData?.taskDatas?.Count ?? 0))
                return ErrCode.ActivityBountyNoUnionTask;
            if (actv.bountyData.unionData.taskDatas[index].playerId > 0)
                return ErrCode.ActivityBountyTaskClaimed;
            // Config is resolved in two steps: CActvOnline by the activity's cfgID gives
            // ContentID, which indexes CActvBounty. A missing online config falls back to
            // ContentID 0.
            var cfg = CActvBounty.I(CActvOnline.I(actv.cfgID)?.ContentID ?? 0);
            if (cfg == null) 
                return ErrCode.ErrCodeActivityCfgNotFound;
            //当不是首次刷新时需要消耗物品
            if (index < cfg.UnionTaskGroupNum) 
                return GetMeta<StorageMeta>().CheckItemEnough(1002, CConstCfg.Instance.UnionTaskRefreshCost);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks whether a player task slot can be rerolled. A slot that is accepted or already
        /// finished is refused, and so is a slot that was removed after its reward with no
        /// replacement.
        /// </summary>
        public ErrorCode CheckCanRandomBountyPlayerTask(long activityId, int index)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            var cfg = CActvBounty.I(CActvOnline.I(actv.cfgID)?.ContentID ?? 0);
            if (cfg == null) 
                return ErrCode.ErrCodeActivityCfgNotFound;
            if (index < 0 || index >= cfg.TaskGroupNum)
                return ErrCodeCommon.ErrCodeSuccess;
            // A present slot fails if it is accepted or its task id has a finished progress entry.
            // A missing slot yields ActivityBountyTaskClaimedWaitRefresh.
            if (actv.bountyData.playerTask.TryGetValue(index, out var data))
            {
                if (data.isAccept)
                    return ErrCode.ActivityBountyTaskClaimed;
                if (actv.finishSubItems.TryGetValue(data.taskId, out var finishSubItem) && finishSubItem.finished)
                    return ErrCode.ActivityBountyTaskComplete;
            }
            else return ErrCode.ActivityBountyTaskClaimedWaitRefresh;
            return GetMeta<StorageMeta>().CheckItemEnough(1002, CConstCfg.Instance.UnionTaskRefreshCost);
        } 

        /// <summary>
        /// Giving up a player task requires the slot to exist, be accepted and not be finished. A
        /// finished task must be claimed instead.
        /// </summary>
        public ErrorCode CheckCanGiveUpBountyPlayerTask(long activityId, int index)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            if (!actv.bountyData.playerTask.TryGetValue(index, out var data))
                return ErrCode.ActivityBountyNoTask;
            if (!data.isAccept)
                return ErrCode.ActivityBountyTaskUnClaimed;
            if (actv.finishSubItems.TryGetValue(data.taskId, out var finishSubItem) && finishSubItem.finished)
                return ErrCode.ActivityBountyTaskComplete;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Creates bountyData when it is missing, so the checks that follow need no null guards.
        /// </summary>
        public ErrorCode CheckCanGiveUpBountyUnionTask(long activityId)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            if (actv.bountyData == null)
                actv.bountyData = new ActivityBountyData();
            if (actv.bountyData.unionTaskData == null)
                return ErrCode.ActivityBountyTaskUnClaimed;
            if (actv.finishSubItems.TryGetValue(actv.bountyData.unionTaskData.unionTaskId, out var finishSubItem) && finishSubItem.finished)
                return ErrCode.ActivityBountyTaskComplete;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only one task can be held at a time: any accepted player slot or an accepted union task
        /// blocks a new acceptance. The task-type check then runs on the slot's task id.
        /// </summary>
        public ErrorCode CheckCanAcceptBountyPlayerTask(long activityId, int index)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            if (!actv.bountyData.playerTask.TryGetValue(index, out var data)) 
                return ErrCode.ActivityBountyNoTask;
            // This scans every slot, including the one at index, so re-accepting an already
            // accepted slot also returns ActivityBountyPlayerHasTask.
            if (actv.bountyData.playerTask.Values.Any(data => data.isAccept)) 
                return ErrCode.ActivityBountyPlayerHasTask;
            if (actv.bountyData.unionTaskData != null) 
                return ErrCode.ActivityBountyPlayerHasTask;
            return CheckCanAcceptBountyTask(activityId, data.taskId);
        }
        
        /// <summary>
        /// Mirrors the player accept check for a union task, then also requires the index to be in
        /// range and the task not to be held by another player.
        /// </summary>
        public ErrorCode CheckCanAcceptBountyUnionTask(long activityId, int index)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            if (actv.bountyData == null)
                actv.bountyData = new ActivityBountyData();
            //存在个人任务 || 已经接了联盟任务
            if (actv.bountyData.unionTaskData != null) 
                return ErrCode.ActivityBountyPlayerHasTask;
            if (actv.bountyData.playerTask.Values.Any(data => data.isAccept)) 
                return ErrCode.ActivityBountyPlayerHasTask;
            // For example, with three union tasks, indexes 0 to 2 pass and index 3 or -1 returns
            // ActivityBountyNoTask.
            if (index < 0 || index >= (actv.bountyData.unionData?.taskDatas?.Count ?? 0))
                return ErrCode.ActivityBountyNoTask;
            var unionTask = actv.bountyData.unionData.taskDatas[index];
            if (unionTask.playerId > 0)
                return ErrCode.ActivityBountyTaskClaimed;
            return CheckCanAcceptBountyTask(activityId, unionTask.unionTaskId);    
        }

        /// <summary>
        /// Reward checks call CheckActivityIsValid with a third argument of false, unlike the
        /// accept and refresh checks. The slot must exist, be accepted, and have a finished
        /// progress entry.
        /// </summary>
        public ErrorCode CheckCanReceiveBountyPlayerTaskReward(long activityId, int index)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty, false);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            if (!actv.bountyData.playerTask.TryGetValue(index, out var data))
                return ErrCode.ActivityBountyNoTask;
            if (!data.isAccept)
                return ErrCode.ActivityBountyTaskUnClaimed;
            // A missing progress entry counts the same as an unfinished one.
            if (!actv.finishSubItems.TryGetValue(data.taskId, out var finishSub) || !finishSub.finished)
                return ErrCode.ErrCodeActivityNotFinished;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanReceiveBountyUnionTaskReward(long activityId)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty, false);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            var actv = GetActivityData(activityId);
            if (actv.bountyData == null)
                actv.bountyData = new ActivityBountyData();
            if (actv.bountyData.unionTaskData == null)
                return ErrCode.ActivityBountyTaskUnClaimed;
            // An accepted union task whose endTime is already behind GameTime.Time fails as
            // overtime before its progress is even looked at.
            if (actv.bountyData.unionTaskData.endTime < GameTime.Time)
                return ErrCode.ActivityBountyTaskOvertime;
            if (!actv.finishSubItems.TryGetValue(actv.bountyData.unionTaskData.unionTaskId, out var finishSub) || !finishSub.finished)
                return ErrCode.ErrCodeActivityNotFinished;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Each UnionIntegral points of union score unlock one reward round. No union membership or
        /// no cached unionData both report ErrCodePlayerHasNotJoinedUnion.
        /// </summary>
        public ErrorCode CheckCanReceiveBountyUnionReward(long activityId)
        {
            var result = CheckActivityIsValid(activityId, (int)ActivityType.Bounty, false);
            if (result != ErrCodeCommon.ErrCodeSuccess)
                return result;
            if (!GetMeta<UnionMeta>().HaveUnion)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            var actv = GetActivityData(activityId);
            if (actv.bountyData == null)
                actv.bountyData = new ActivityBountyData();
            if (actv.bountyData.unionData == null)
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            var cfg = CActvBounty.I(CActvOnline.I(actv.cfgID)?.ContentID ?? 0);
            if (cfg == null)
                return ErrCode.ErrCodeActivityCfgNotFound;
            // For example, with score 300 and UnionIntegral 100, three rounds are unlocked. After
            // three claims, rewardRoundNum is 3, which is at least 3, so
            // ActivityBountyUnionRewardLimit is returned.
            if (actv.bountyData.rewardRoundNum >= actv.bountyData.unionData.score / cfg.UnionIntegral)
                return ErrCode.ActivityBountyUnionRewardLimit;
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Blocks accepting a task whose TaskType matches any task the player already holds. A task
        /// id with no config, or a non-positive type, fails as ErrCodeActivityCfgNotFound.
        /// </summary>
        public ErrorCode CheckCanAcceptBountyTask(long activityId, int taskId)
        {
            var type = CActvBountyTask.I(taskId)?.TaskType ?? 0;
            if (type <= 0)
                return ErrCode.ErrCodeActivityCfgNotFound;
            var actv = GetActivityData(activityId);
            foreach (var data in actv.bountyData.playerTask.Values)
            {
                // Unaccepted slots are only offers, so they never conflict.
                if (!data.isAccept) continue;
                if (type == (CActvBountyTask.I(data.taskId)?.TaskType ?? 0))
                    return ErrCode.ActivityBountyCanAcceptSameTaskType;
            }
            // The accepted union task also counts. A missing config for it gives type 0, which
            // never matches because the new type is positive here.
            if (actv.bountyData.unionTaskData != null)
            {
                var cfg = CActvBountyTask.I(actv.bountyData.unionTaskData.unionTaskId);
                if (type == (cfg?.TaskType ?? 0))
                    return ErrCode.ActivityBountyCanAcceptSameTaskType;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        #endregion
        /// <summary>
        /// Validates that the id is an open Community activity before sending the notify message.
        /// It does not wait for any reply.
        /// </summary>
        public ErrorCode ReqActivityCommunityBtnNtf(long activityId)
        {
            var ret = CheckActivityIsValid(activityId, (int)ActivityType.Community);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                return ret;
            SendGameMsg(new CommunityBtnNtf { activityId = activityId });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        #region 微动开发之-微动赏金(猜词)
        
        /// <summary>
        /// Sends the draw request only when the check passes. The result arrives in
        /// OnStartActivityCraftingAck.
        /// </summary>
        public ErrorCode ReqStartActivityCrafting(long activityId, int num)
        {
            var ret = CheckCanStartActivityCrafting(activityId, num);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                return ret;
            SendGameMsg(new StartActivityCraftingReq { activityId = activityId, num = num });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Once the server list has been pulled, later calls fire the refresh event from the cache
        /// instead of sending a request. After that, OnUpdateServerActivityCraftingBestRecordNtf
        /// keeps the cache current.
        /// </summary>
        public ErrorCode ReqPullServerActivityCraftingBestRecords(long activityId)
        {
            var ret = CheckCanPullServerActivityCraftingBestRecords(activityId);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                return ret;
            if (GetActivityData(activityId).craftData?.pulled ?? false)
            {
                EventMgr.I.FireEvent(TEventType.OnPullServerCraftingBestRecords, activityId);
                return ErrCodeCommon.ErrCodeSuccess;
            }

            SendGameMsg(new PullServerActivityCraftingBestRecordsReq { activityId = activityId });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns null when the activity or its crafting data is not cached.
        /// </summary>
        public IReadOnlyList<ServerActivityCraftingBestRecordItem> GetCraftingServerBestRecords(long activityId)
        {
            return GetActivityData(activityId)?.craftData?.serverBestRecords;
        }
        
        /// <summary>
        /// The red point shows when the player holds at least one draw's cost, that is ItemNum of
        /// the Consume item. Each missing piece of config returns false.
        /// </summary>
        public bool CheckCanShowCraftingRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int)ActivityType.Crafting) != ErrCodeCommon.ErrCodeSuccess)
                return false;
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
                return false;
            
            var actvCfg = CActvCrafting.I(cfg.ContentID);
            if (actvCfg == null)
                return false;
            
            return GetMeta<StorageMeta>().CheckItemEnough(actvCfg.Consume, actvCfg.ItemNum, null, false) == ErrCodeCommon.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanStartActivityCrafting(long activityId, int num)
        {
            var ret = CheckActivityIsValid(activityId, (int)ActivityType.Crafting);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                return ret;

            var actvCfg = CActvCrafting.I(GetActivityCfg(activityId).ContentID);
            // The cost scales with the draw count: for example, num 10 with ItemNum 2 needs 20 of
            // the Consume item.
            var cost = num * actvCfg.ItemNum;
            return GetMeta<StorageMeta>().CheckItemEnough(actvCfg.Consume, cost);
        }

        private ErrorCode CheckCanPullServerActivityCraftingBestRecords(long activityId)
        {
            var ret = CheckActivityIsValid(activityId, (int)ActivityType.Crafting);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                return ret;
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        
        /// <summary>
        /// CraftingPlayFinish fires on every path, with an empty list when the request failed or no
        /// activity is cached, so its listeners always get an ending event.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnStartActivityCraftingAck(StartActivityCraftingAck ack)
        {
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess)
            {
                EventMgr.I.FireEvent(TEventType.CraftingPlayFinish, ack.activityId, new List<int>());
                return;
            }

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
            {
                EventMgr.I.FireEvent(TEventType.CraftingPlayFinish, ack.activityId, new List<int>());
                return;
            }

            activityData.craftData ??= new ActivityCraftingData();

            // totalCount is replaced by the server's value rather than added to locally.
            activityData.craftData.totalCount = ack.totalCount;
            var records = activityData.craftData.records;
            foreach (var extarCfgID in ack.extarCfgIds)
            {
                // The local log is capped at ActvRandomRewardLogCount by dropping index 0 before
                // each add. For example, with a cap of 20 and 20 entries, the oldest goes and the
                // count stays at 20.
                if (records.Count >= CConstCfg.Instance.ActvRandomRewardLogCount)
                    records.RemoveAt(0);

                // Reward ids with no CActvCraftingReward entry are skipped for the log but are
                // still passed to CraftingPlayFinish below.
                var extraCfg = CActvCraftingReward.I(extarCfgID);
                if (extraCfg == null)
                    continue;

                records.Add(new ActivityCraftingRecordItem
                {
                    itemCfgId = extraCfg.ItemID,
                    num = extraCfg.ItemNum,
                });
            }
            
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityCraftingUI, ack.activityId);
            EventMgr.I.FireEvent(TEventType.CraftingPlayFinish, ack.activityId, ack.extarCfgIds);
        }

        /// <summary>
        /// A successful pull marks the crafting data as pulled and replaces the whole server
        /// best-record list with the one in the reply.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnUPullServerActivityCraftingBestRecordsAck(PullServerActivityCraftingBestRecordsAck ack)
        {
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess)
                return;

            var activityData = GetActivityData(ack.activityId);
            if (activityData == null)
                return;
            
            activityData.craftData ??= new ActivityCraftingData();

            activityData.craftData.pulled = true;

            // The list is cleared before the reply's records are added, so pulling again does not
            // duplicate entries.
            activityData.craftData.serverBestRecords.Clear();
            activityData.craftData.serverBestRecords.AddRange(ack.records);
            
            EventMgr.I.FireEvent(TEventType.OnPullServerCraftingBestRecords, ack.activityId);
        }

        /// <summary>
        /// Appends one newly pushed best record to the cached server list.
        /// </summary>
        [MsgHandler(MsgScopeType.Request)]
        private void OnUpdateServerActivityCraftingBestRecordNtf(UpdateServerActivityCraftingBestRecordNtf ntf)
        {
            var activityData = GetActivityData(ntf.activityId);
            if (activityData == null)
                return;
            
            if (activityData.craftData == null)
                return;

            // Until a full pull has happened, pushed records are dropped; the list is filled only
            // from the pull reply.
            if (!activityData.craftData.pulled)
                return;

            // The list is capped at ActvSuperRewardLogCount, with the oldest entry at index 0
            // removed first.
            if (activityData.craftData.serverBestRecords.Count >= CConstCfg.Instance.ActvSuperRewardLogCount)
            {
                activityData.craftData.serverBestRecords.RemoveAt(0);
            }
            
            activityData.craftData.serverBestRecords.Add(ntf.record);
            
            EventMgr.I.FireEvent(TEventType.OnPullServerCraftingBestRecords, ntf.activityId);
        }
        
        #endregion
        
        #region 新跨特卖活动
        public ErrorCode ReqPullCrossPrepareServerRank(long activityID)
        {
            var ret = CheckCanPullCrossPrepareServerRank(activityID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
                return ret;
            SendGameMsg(new PullCrossPrepareServerRankReq() { activityID = activityID });
            return ErrCodeCommon.ErrCodeSuccess;   
        }
        
        /// <summary>
        /// Requires cached activity data and a config whose ActvType is CrossPrepareActivity. A
        /// null config makes the lifted comparison unequal, so it reports a type mismatch.
        /// </summary>
        private ErrorCode CheckCanPullCrossPrepareServerRank(long activityID)
        {
            var activityData = GetActivityData(activityID);
            if (activityData == null)
                return ErrCode.ErrCodeActivityNotExisted;
            var actCfg = GetActivityCfg(activityID);
            if (actCfg?.ActvType != (int)ActivityType.CrossPrepareActivity)
                return ErrCode.ErrCodeActivityTypeNotMatch;
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        [MsgHandler(MsgScopeType.Request)]
        private void OnPullCrossPrepareServerRankAck(PullCrossPrepareServerRankAck ack)
        {
            if (ack.errCode != (int) ErrCodeCommon.ErrCodeSuccess)
                return;
            // The whole reply is passed as the event argument. Nothing is cached here, so
            // listeners read the ranking from the ack.
            EventMgr.I.FireEvent(TEventType.PullCrossPrepareServerRank, ack);
        }
        #endregion
        
        /// <summary>
        /// True when any activity created from any recharge-point config id is currently open. It
        /// is recomputed on every read.
        /// </summary>
        public bool IsRechargePointActivityOpen =>
            CActvOnline.Instance.ActvRechargePoints.Any(cfgId =>
                GetActivityIdsByCfgID(cfgId).Any(activityId => CheckIsActivityOpen(activityId)));

        /// <summary>
        /// The trigger condition map is rebuilt empty on each load from data, after the base class
        /// has restored Data.
        /// </summary>
        public override void InitFromData(BsonDocument data)
        {
            base.InitFromData(data);
            mTriggerConditions = new Dictionary<int, IActivityTriggerCondition>();
        }

        /// <summary>
        /// Prefers the cfgID stored with the cached activity. If the activity is not cached or its
        /// cfgID is 0, an id below int.MaxValue is taken as the config id itself; for example,
        /// uncached id 5001 returns 5001. Any larger id returns 0.
        /// </summary>
        public int GetActivityCfgID(long activityId)
        {
            var actvCfgId = Data.activityDict.GetValueOrDefault(activityId, null)?.cfgID;
            if (actvCfgId is not (null or 0))
                return (int)actvCfgId;
            if (activityId < int.MaxValue)
                return (int)activityId;
            return 0;
        }

        /// <summary>
        /// A lazy iterator that yields only the ids for the type that are still present in
        /// activityDict. An unknown type yields nothing.
        /// </summary>
        public IEnumerable<long> GetActivityIdsByType(int actvType)
        {
            if (!mType2ActivityIDs.TryGetValue(actvType, out var ret))
                yield break;
            foreach (var id in ret)
            {
                if (Data.activityDict.ContainsKey(id))
                    yield return id;
            }
        }
        /// <summary>
        /// Returns the stored id collection for the config id, or an empty array when there is
        /// none, never null.
        /// </summary>
        public IReadOnlyCollection<long> GetActivityIdsByCfgID(int cfgID)
        {
            if (mCfgID2ActivityIDs.TryGetValue(cfgID, out var ids))
                return ids;
            return Array.Empty<long>();
        }
    }
}
