/*
 * Implements the wonder-score activity part of the activity meta: local checks before sending
 * task-refresh and donation requests, and server handlers that update the cached activity data.
 * Each request method runs its check chain and sends only when the check succeeds.
 * CheckCanRandomWonderScorePlayerTask and CheckCanWonderScoreDonate both start with
 * CheckActivityWonderScoreUnionSignUp. The handlers write server results into the activity's
 * wonderScoreData and its progress maps, fetched through GetActivityData. They then fire data and
 * red-point events so listeners re-read the updated state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Spine;
using Spine.Unity;
using GARBEZO;
using UI;
using JetBrains.Annotations;
using UnityEngine;
using AnimationState = Spine.AnimationState;
using Scope = GameCommon.MsgScopeType;
using Action = System.Action;
using Network;
using Vector2 = UnityEngine.Vector2;
#nullable enable

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<DataModel.ActivityData>
    {
        #region ActivityDataMeta
        
        /// <summary>
        /// Lookup from a config ID to the set of activity IDs; the HashSet keeps each activity ID
        /// at most once per key.
        /// </summary>
        private Dictionary<int, HashSet<long>> mCfgID2ActivityIDs = new();
        private Dictionary<int, HashSet<long>> mType2ActivityIDs = new();
        
        #endregion
        
        #region ActivityGBattleRecord
        
        /// <summary>
        /// Two-level lookup from a long key, then an int key, to a list of mail briefs.
        /// </summary>
        private readonly Dictionary<long, Dictionary<int, List<TGS.MailBriefEx>>> mGvGRecords = new();

        #endregion

        #region ActivityPreview
        
        /// <summary>
        /// Preview end and start times, each keyed by a long ID.
        /// </summary>
        private readonly Dictionary<long, long> mPreviewEndTimes = new();
        private readonly Dictionary<long, long> mPreviewStartTimes = new();
        private readonly Dictionary<int, IReadOnlyList<EndowItemData>> mPreviewEndowItems = new();
        private readonly Dictionary<int, int> mNotificationIDs = new();

        #endregion

        #region ActivityWonderScore

        [MsgHandler(Scope.Server)]
        private void OnReceiveWonderWinnerPlayerRewardAck(ReceiveWonderWinnerPlayerRewardAck ack)
        {
            // Failed acks are ignored, so the cached data keeps its previous values.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;

            var basicData = GetActivityData(ack.activityId);
            if (basicData == null) return;
            // The flag is set before the event fires, so listeners that read wonderData see the
            // reward as received.
            basicData.wonderData.received = true;
            
            Event.FireEvent(TEventType.ReceiveWinnerPlayerReward);
        }

        [MsgHandler(Scope.Server)]
        private void OnChangeServerNameAck(ChangeServerNameAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;

            var basicData = GetActivityData(ack.activityId);
            if (basicData == null) return;
            
            // Both rename fields are copied straight from the ack, and no event is fired for this
            // change.
            basicData.wonderData.changeNameCount = ack.changeNameCount;
            basicData.wonderData.lastChangeNameTs = ack.lastChangeNameTs;
        }
        
        /// <summary>
        /// Scans activities of type 59 and returns the first whose wonder basic data has the given
        /// wonder unit ID, or 0 when none matches. The null-conditional chain treats activities
        /// without wonder-score data as non-matches.
        /// </summary>
        public long GetWonderScoreActivity(long wonderUnitId)
        {
            var activityIds = GetActivityIdsByType(59);
            foreach (var activityId in activityIds)
            {
                var activity = GetActivityData(activityId);
                if (activity.wonderScoreData?.basicData?.wonderUnitID == wonderUnitId)
                {
                    return activityId;
                }
            }

            return 0;
        }
        
        /// <summary>
        /// The returned code reflects only the local checks; the server's outcome is handled in
        /// OnActivityWonderRandomPlayerTaskAck.
        /// </summary>
        public ErrorCode ReqActivityWonderRandomPlayerTask(long activityId)
        {
            var errorCode = CheckCanRandomWonderScorePlayerTask(activityId);
            if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;

            SendGameMsg(new ActivityWonderRandomPlayerTaskReq {activityId = activityId});

            return ErrCode.ErrCodeSuccess;
        }
        
        /// <summary>
        /// A success return only means the request was sent; the server's reply is handled in
        /// OnActivityWonderScoreDonateAck, which just shows a tip.
        /// </summary>
        public ErrorCode ActivityWonderScoreDonateReq(long activityId, int taskId, int itemCfgId, int num)
        {
            var errorCode = CheckCanWonderScoreDonate(activityId, taskId, itemCfgId, num);
            if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;
            
            SendGameMsg(new ActivityWonderScoreDonateReq
            {
                activityId = activityId,
                taskId = taskId,
                itemId = itemCfgId,
                itemNum = num
            });
            
            return ErrCode.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks run in order: union membership, then activity validity for type 59, then the
        /// per-match-type sign-up rule. For example, a player with UnionID 0 gets
        /// ErrCodePlayerHasNotJoinedUnion before the activity is looked at.
        /// </summary>
        public ErrorCode CheckActivityWonderScoreUnionSignUp(long activityId)
        {
            var playerUnionID = GetMeta<UnionMeta>().UnionID;
            if (playerUnionID <= 0) return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            
            var errorCode = CheckActivityIsValid(activityId, 59, false);
            if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;
            
            var activityData = GetActivityData(activityId);
            if (activityData.wonderScoreData == null) return ErrCode.ErrCodeActivityCfgNotFound;
            var basicData = activityData.wonderScoreData.basicData;
            var cfgOnline = CActvOnline.I(activityData.cfgID);
            var cfgWonder = CActvWonder.I(cfgOnline?.ContentID ?? 0);
            // Type 1 requires the player's union in signUpUnionIds. Type 2 requires the linked KVK
            // activity's data, plus season access when KVKTemple is positive. Any other value is
            // logged and lets the check pass.
            switch (cfgWonder.MatchUnitType)
            {
                case 1:
                    if (!basicData.signUpUnionIds.Contains(playerUnionID))
                        return ErrCode.ErrCodeActivityWonderScoreUnionNotSignUp;
                    break;
                case 2: // KVK
                    // The linked KVK activity is reached through relationActivityID in the wonder
                    // basic data.
                    var kvkActivityId = basicData.relationActivityID;
                    var kvkActivityData = GetActivityData(kvkActivityId);
                    if (kvkActivityData == null)
                        return ErrCode.ErrCodeActivityWonderScoreUnionNotSignUp;
                    var kvkActivityCfg = GetActivityCfg(kvkActivityId);
                    var kvkCfg = CActvKvk.I(kvkActivityCfg.ContentID);
                    // Season access is only required when the KVK config's KVKTemple is above
                    // zero.
                    if (kvkCfg.KVKTemple > 0 && !GetMeta<ExpdMeta>().CheckHasKvKSeasonAccess())
                        return ErrCode.ErrCodeActivityWonderScoreUnionNotSignUp;
                    break;
                default:
                    D.I?.Error($"Unknown MatchUnitType {cfgWonder.MatchUnitType} in ActivityWonderScoreUnionSignUp check");
                    return ErrCode.ErrCodeSuccess;
            }

            return ErrCode.ErrCodeSuccess;
        }

        public ErrorCode CheckCanRandomWonderScorePlayerTask(long activityId)
        {
            var errorCode = CheckActivityWonderScoreUnionSignUp(activityId);
            if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;
            
            var activityData = GetActivityData(activityId);
            if (activityData.wonderScoreData == null) return ErrCode.ErrCodeActivityCfgNotFound;
            
            var cfgOnline = CActvOnline.I(activityData.cfgID);
            var cfgWonder = CActvWonder.I(cfgOnline?.ContentID ?? 0);
            if (cfgWonder == null) return ErrCode.ErrCodeActivityCfgNotFound;
            
            // playerRewardRefreshTime counts refreshes already used, and
            // OnActivityWonderRandomPlayerTaskAck increments it. With a limit of 3 and a count of
            // 3, the refresh is refused.
            if (activityData.wonderScoreData.playerRewardRefreshTime >= CConstCfg.Instance.ActvWonderRefreshCount)
                return ErrCode.ErrCodeActivityWonderScorePlayerTaskRefreshLimit;

            // The refresh cost config is read as a pair: element 0 is the item ID and element 1 is
            // the amount.
            var costItemId = CConstCfg.Instance.ActvWonderRefreshCost[0];
            var costItemNum = CConstCfg.Instance.ActvWonderRefreshCost[1];
            return GetMeta<StorageMeta>().CheckItemEnough(costItemId, costItemNum, null, true);
        }
        
        public ErrorCode CheckCanWonderScoreDonate(long activityId, int taskId, int itemCfgId , int num)
        {
            var errorCode = CheckActivityWonderScoreUnionSignUp(activityId);
            if (errorCode != ErrCode.ErrCodeSuccess) return errorCode;
            
            var activityData = GetActivityData(activityId);
            if (activityData.wonderScoreData == null) return ErrCode.ErrCodeActivityCfgNotFound;
            var cfgOnline = CActvOnline.I(activityData.cfgID);
            var cfgWonder = CActvWonder.I(cfgOnline?.ContentID ?? 0);
            if (cfgWonder == null) return ErrCode.ErrCodeActivityCfgNotFound;
            var cfgWonderTask = CActvWonderTask.I(taskId);
            if (cfgWonderTask == null) return ErrCode.ErrCodeActivityCfgNotFound;

            // The task's Parameter1 must name the item being donated.
            if (cfgWonderTask.Parameter1 != itemCfgId) return ErrCode.ErrCodeActivityWonderScoreDonateItemMismatch;
            // The task must be one of the player's current tasks; a null task list counts as not
            // containing it.
            var hasTaskId = activityData.wonderScoreData.taskIds != null
                && activityData.wonderScoreData.taskIds.Contains(taskId);
            if (!hasTaskId) return ErrCode.ErrCodeActivityWonderScoreDonateTaskNotExist;
            
            var currentProgress = GetSubActivityProgress(activityId, taskId);
            var targetProgress = cfgWonderTask.Count;
            // A donation may not push progress past the task's Count. With progress 7 and Count
            // 10, num 3 passes but num 4 gives 11 and is rejected with the same code as a wrong
            // item.
            if (currentProgress + num > targetProgress)
                return ErrCode.ErrCodeActivityWonderScoreDonateItemMismatch;
            
            return GetMeta<StorageMeta>().CheckItemEnough(itemCfgId, num, null, true);
        }
        
        [MsgHandler(Scope.Server)]
        private void OnActivityWonderRandomPlayerTaskAck(ActivityWonderRandomPlayerTaskAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;
            
            UIHelper.PopTips("Text_Bounty_Task_Refresh");

            // On a refresh, old task IDs are removed from all three progress maps before the list
            // is replaced. The loop reads the old list, so it has to run before Clear.
            var activityData = GetActivityData(ack.activityId);
            // 清除旧的进度数据
            foreach (var oldTaskId in activityData.wonderScoreData.taskIds)
            {
                activityData.finishProgressItems.Remove(oldTaskId);
                activityData.progressSubItems.Remove(oldTaskId);
                activityData.finishSubItems.Remove(oldTaskId);
            }
            // The existing list is cleared and refilled rather than reassigned.
            activityData.wonderScoreData.taskIds.Clear();
            activityData.wonderScoreData.taskIds.AddRange(ack.taskIds);
            activityData.wonderScoreData.scoreMulti = ack.scoreMulti;
            // The local refresh count is bumped, so the next CheckCanRandomWonderScorePlayerTask
            // call sees the used refresh.
            activityData.wonderScoreData.playerRewardRefreshTime++;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityWonderPlayerTaskData, ack.activityId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }
        
        [MsgHandler(Scope.Server)]
        private void OnActivityWonderScoreDonateAck(ActivityWonderScoreDonateAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess) return;
            
            UIHelper.PopTips("Text_Donate_Success");
        }

        [MsgHandler(Scope.Server)]
        private void OnActivityWonderScoreTaskReceiveNtf(ActivityWonderScoreTaskReceiveNtf ntf)
        {
            var activityData = GetActivityData(ntf.activityId);
            if (activityData.wonderScoreData == null) return;
            
            var taskId = ntf.taskId;
            // Creates the entry when it is missing or null, so the flag assignments below always
            // have an object to write to.
            if (!activityData.finishSubItems.TryGetValue(taskId, out var subItem) || subItem == null)
                activityData.finishSubItems[taskId] = new ActivitySubItem();
            activityData.finishSubItems[taskId].subId = taskId;
            activityData.finishSubItems[taskId].finished = true;
            activityData.finishSubItems[taskId].received = true;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityWonderPlayerTaskData, ntf.activityId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        /// <summary>
        /// Applies the same old-task cleanup and list replacement as the refresh ack, but without a
        /// tip or a change to the refresh count.
        /// </summary>
        [MsgHandler(Scope.Server)]
        private void OnActivityWonderScoreTaskUpdateNtf(ActivityWonderScoreTaskUpdateNtf ntf)
        {
            var activityData = GetActivityData(ntf.activityId);
            if (activityData.wonderScoreData == null) return;
            
            // 清除旧的进度数据
            foreach (var oldTaskId in activityData.wonderScoreData.taskIds)
            {
                activityData.finishProgressItems.Remove(oldTaskId);
                activityData.progressSubItems.Remove(oldTaskId);
                activityData.finishSubItems.Remove(oldTaskId);
            }

            activityData.wonderScoreData.taskIds.Clear();
            activityData.wonderScoreData.taskIds.AddRange(ntf.taskIds);
            activityData.wonderScoreData.scoreMulti = ntf.scoreMulti;
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityWonderPlayerTaskData, ntf.activityId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }
        
        #endregion
    }
}
