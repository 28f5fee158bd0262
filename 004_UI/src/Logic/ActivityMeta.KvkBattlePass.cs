/*
 * Client-side logic for the KvK battle pass (its tasks, level rewards and paid pack track), the
 * KvK monument tasks and the KvK season expedition portal. Check methods read the cached activity
 * data and the config tables to validate an action or to drive red points. The matching Req
 * methods run those checks first and send a request only when they pass. The [MsgHandler] methods
 * then write the server's reply into the shared activity data, mostly into kvkBpData, fire UI
 * refresh events and often refresh red points. PrefixKvkBattlePassData must run before the week
 * task group is read, because it derives weekTaskGroupId from elapsed time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using DataModel;
using Game.Extensions;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Pool;
using GameEvent;
using GARBEZO;
using UI;
using UnityEngine;
using Cfg = GameCommon.Cfg;
using Localization = GARBEZO.Localization;

namespace Logic
{
    public sealed partial class ActivityMeta
    {
        /// <summary>
        /// Reports whether any finished but unclaimed task exists in the season task group or in
        /// the current week task group. The week group is read from kvkBpData, so it is only
        /// checked once that data exists.
        /// </summary>
        public bool CheckHasUnReceiveActivityKvkBattlePassTask(long activityId)
        {
            var error = CheckActivityIsValid(activityId, ActivityTypeID.ActivityTypeKVKBattlePass);
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var data = GetActivityData(activityId);
            var cfg = CActvKVKBP.I(GetContentId(activityId));
            if (cfg == null)
            {
                return false;
            }

            // The season group comes straight from config and needs no per-player data, so it is
            // checked before the week group.
            if (CheckHasUnReceiveActivityKvkBattlePassTask(activityId, cfg.SeasonTask))
            {
                return true;
            }

            if (data?.kvkBpData != null && CheckHasUnReceiveActivityKvkBattlePassTask(activityId, data.kvkBpData.weekTaskGroupId))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gathers every task ID in one task group, both the chained group tasks and the standalone
        /// tasks, and returns true on the first one that is finished but not received. An unknown
        /// group type yields false.
        /// </summary>
        public bool CheckHasUnReceiveActivityKvkBattlePassTask(long activityId, int groupType)
        {
            var error = CheckActivityIsValid(activityId, ActivityTypeID.ActivityTypeKVKBattlePass);
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var bpCfg = CActvKVKBP.I(GetContentId(activityId));
            if (bpCfg == null)
            {
                return false;
            }

            if (CActvKVKBPTask.Instance.GroupInfos.TryGetValue(groupType, out var group))
            {
                // The pooled list goes back to the pool when this scope ends, including on the
                // early return inside the loop.
                using var _ = ListPool<int>.Get(out var allTaskIds);
                foreach (var taskId in group.GroupTaskInfos.Values)
                {
                    allTaskIds.AddRange(taskId.Vals);
                }

                allTaskIds.AddRange(group.SingleTaskIDs);
                foreach (var taskID in allTaskIds)
                {
                    var count = CheckSubActivityFinished(activityId, taskID);
                    if (count && !CheckSubActivityReceived(activityId, taskID))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Counts the claimable free-track boxes beyond the normal reward levels. Each extra level
        /// above those already claimed counts as one, and the final big reward adds one more if it
        /// is reached and unclaimed. For example, with max level 50, score level 50, big reward
        /// unclaimed, extraLevel 3 and receivedExtraLevel 1, the result is 2 + 1 = 3.
        /// </summary>
        public int GetUnclaimedActivityKvkBattlePassFreeBoxCount(long activityId)
        {
            var error = CheckActivityIsValid(activityId, ActivityTypeID.ActivityTypeKVKBattlePass);
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                return 0;
            }

            var data = GetActivityData(activityId);
            if (data == null || data.kvkBpData == null)
            {
                return 0;
            }

            var cfg = CActvKVKBP.I(GetContentId(activityId));
            if (cfg == null)
            {
                return 0;
            }

            var level = data.GetKvkBattlePassScoreLevel(out var extraLevel);
            // A reward config with no MaxLevels entry is treated as having a single level.
            var maxLevelOfOneRwd = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(cfg.Reward, 1);
            var bigRewardId = ActivityUtils.NewKvkBattlePassRewardCfgID(cfg.Reward, maxLevelOfOneRwd);
            var addOnce = level >= maxLevelOfOneRwd && !data.kvkBpData.receivedIds.Contains(bigRewardId);
            var count = extraLevel - data.kvkBpData.receivedExtraLevel;
            if (addOnce)
            {
                count++;
            }

            // Clamped so that a received extra level above the current extra level never gives a
            // negative count.
            return Math.Max(count, 0);
        }

        /// <summary>
        /// Same count as the free box count, but for the pack track. If the pack has not been
        /// purchased, every extra level counts as unclaimed, so extraLevel 3 with the big pack
        /// reward reached and unclaimed gives 4.
        /// </summary>
        public int GetUnclaimedActivityKvkBattlePassPackBoxCount(long activityId)
        {
            var error = CheckActivityIsValid(activityId, ActivityTypeID.ActivityTypeKVKBattlePass);
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                return 0;
            }

            var data = GetActivityData(activityId);
            if (data == null || data.kvkBpData == null)
            {
                return 0;
            }

            var cfg = CActvKVKBP.I(GetContentId(activityId));
            if (cfg == null)
            {
                return 0;
            }

            var level = data.GetKvkBattlePassScoreLevel(out var extraLevel);
            var maxLevelOfOneRwd = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(cfg.Reward, 1);
            var bigRewardId = ActivityUtils.NewKvkBattlePassRewardCfgID(cfg.Reward, maxLevelOfOneRwd);
            var addOnce = level >= maxLevelOfOneRwd && !data.kvkBpData.receivedPackIds.Contains(bigRewardId);
            var count = data.kvkBpData.purchased ? extraLevel - data.kvkBpData.receivedExtraPackLevel : extraLevel;
            if (addOnce)
            {
                count++;
            }

            return Math.Max(count, 0);
        }

        /// <summary>
        /// Ensures kvkBpData exists and sets weekTaskGroupId to the week group for the time elapsed
        /// since the activity started. TaskRefresh is divided into whole days, then elapsed days
        /// divided by that period picks the index. For example, TaskRefresh of 604800000 gives 7
        /// days, and 15.5 elapsed days gives index 2.
        /// </summary>
        public ErrorCode PrefixKvkBattlePassData(long activityId)
        {
            var data = GetActivityData(activityId);
            if (data == null)
            {
                return ErrCode.ErrCodeActivityNotExisted;
            }

            // kvkBpData is created before the config checks, so it exists even when this method
            // returns an error.
            data.kvkBpData ??= new ActivityKvkBpData();
            var actCfg = GetActivityCfg(activityId);
            if (actCfg == null)
            {
                D.I?.ErrorFormat("Activity config not found for ID: {0}", activityId);
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            var cfg = CActvKVKBP.I(actCfg.ContentID);
            if (cfg == null)
            {
                D.I?.ErrorFormat("KVK Battle Pass config not found for ContentID: {0}", actCfg.ContentID);
                return ErrCode.ErrCodeActivityKvkBpCfgNotFound;
            }

            var diff = GameTime.GetUtcDateTime() - GameTime.GetUtcDateTime(data.startTime);
            var dayNum = diff.TotalDays;
            var days = cfg.TaskRefresh / 86400000L;
            var cfgIndex = (int)(dayNum / days);
            // Clamping keeps the index inside WeekTask. Once the activity runs past the last
            // period, the last week group stays selected.
            cfgIndex = Math.Clamp(cfgIndex, 0, cfg.WeekTask.Count - 1);
            data.kvkBpData.weekTaskGroupId = cfg.WeekTask[cfgIndex];
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Picks which task of a chained group the UI should show. This is the first task in chain
        /// order that has not been received, or the last task once all have been received. For a
        /// chain [101, 102, 103] where only 101 is received, showID is 102. If the task or its
        /// group is not found, showID stays the passed taskID.
        /// </summary>
        public void GetKvkBattlePassTaskGroupShowID(long activityId, int taskID, out int showID)
        {
            showID = taskID;
            var data = GetActivityData(activityId);
            if (data == null)
            {
                return;
            }

            var taskCfg = CActvKVKBPTask.I(taskID);
            if (taskCfg == null)
            {
                return;
            }

            if (CActvKVKBPTask.Instance.GroupInfos.TryGetValue(taskCfg.Group, out var group) &&
                group.GroupTaskInfos.TryGetValue(taskCfg.GroupTask, out var tasks))
            {
                var count = 0;
                foreach (var taskid in tasks.Vals)
                {
                    if (CheckSubActivityReceived(activityId, taskid))
                    {
                        count++;
                        continue;
                    }

                    var c = CheckSubActivityFinished(activityId, taskid);
                    showID = taskid;
                    break;
                }

                // This runs only if the loop never broke. An empty chain also matches here with
                // count 0, and LastOrDefault then gives 0.
                if (count == tasks.Vals.Count)
                {
                    showID = tasks.Vals.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// Returns a display state code for the task the group currently shows: 3 means received, 1
        /// means finished but not received, and 2 means not finished. Received is tested first, so
        /// a received task reports 3 whatever its finished flag says.
        /// </summary>
        public int GetKvkBattlePassTaskGroupState(long activityId, int taskID)
        {
            GetKvkBattlePassTaskGroupShowID(activityId, taskID, out var id);
            var isFinished = CheckSubActivityFinished(activityId, id);
            var isReceived = CheckSubActivityReceived(activityId, id);
            if (isReceived)
            {
                return 3;
            }

            if (isFinished)
            {
                return 1;
            }

            return 2;
        }

        /// <summary>
        /// Returns when the current week task group ends, as startTime plus TaskRefresh times the
        /// group's position plus one. Group index 2 gives startTime + 3 × TaskRefresh. It returns 0
        /// if any data or config is missing, or if the stored group is not in WeekTask.
        /// </summary>
        public long GetWeekTaskEndTime(long activityId)
        {
            long endTime = 0;
            var data = GetActivityData(activityId);
            if (data == null)
            {
                return endTime;
            }

            var actCfg = GetActivityCfg(activityId);
            if (actCfg == null)
            {
                return endTime;
            }

            var cfg = CActvKVKBP.I(actCfg.ContentID);
            if (cfg == null)
            {
                return endTime;
            }

            if (data.kvkBpData == null)
            {
                return endTime;
            }

            var index = cfg.WeekTask.IndexOf(data.kvkBpData.weekTaskGroupId);
            if (index >= 0)
            {
                endTime = data.startTime + cfg.TaskRefresh * (index + 1);
            }

            return endTime;
        }

        /// <summary>
        /// Validates claiming one level reward on the free or pack track. Pack claims need the pack
        /// to be purchased, and the reward's progress item must exist and be finished.
        /// </summary>
        public ErrorCode CheckCanReceiveActivityKvkBattlePassReward(long activityId, int subActivityId, BattlePassRwdItemType rewardType)
        {
            var pack = rewardType == BattlePassRwdItemType.Pack;
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var actData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (actData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            // A temporary empty kvkBpData is used only for reading, so a missing record behaves as
            // not purchased with nothing received. It is not stored back.
            var kvkBpData = actData.kvkBpData ?? new ActivityKvkBpData();
            if (pack && !kvkBpData.purchased)
            {
                return ErrCode.ErrorCodeGiftNotBuy;
            }

            if (!actData.finishProgressItems.TryGetValue(subActivityId, out var subAct))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            if (!subAct.finished)
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            // The combined subActivityId is split into the reward config key, used for MaxLevels,
            // and the level within it.
            var (rewardId, subActId) = ActivityUtils.ParseKvkBattlePassRewardID(subActivityId);
            var max = CActvKVKBPReward.Instance.MaxLevels.GetValueOrDefault(rewardId, 1);
            var isReceived = pack ? kvkBpData.receivedPackIds.Contains(subActivityId) : kvkBpData.receivedIds.Contains(subActivityId);
            // The level at or above the max is the repeatable top reward. Once it is received, it
            // can still be claimed while the extra level exceeds the extra level already claimed
            // on that track. For example, extraLevel 3 with rcvExtra 2 passes, and extraLevel 2
            // with rcvExtra 2 returns already received.
            if (subActId >= max)
            {
                var lv = actData.GetKvkBattlePassScoreLevel(out var extraLevel);
                if (isReceived)
                {
                    var rcvExtra = pack ? kvkBpData.receivedExtraPackLevel : kvkBpData.receivedExtraLevel;
                    if (extraLevel <= rcvExtra)
                    {
                        return ErrCode.ErrCodeActivityAlreadyGetReward;
                    }
                }
            }
            else
            {
                if (isReceived)
                {
                    return ErrCode.ErrCodeActivityAlreadyGetReward;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Sends the request to buy num extra pass levels without any client-side check.
        /// OnAddKvkBattlePassLevelAck applies the result.
        /// </summary>
        public ErrorCode ReqUpgradeActivityKvkBattlePassLevel(long activityId, int num)
        {
            var msg = new AddKvkBattlePassLevelReq
            {
                activityId = activityId,
                level = num,
            };
            Player.SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqReceiveActivityKvkBattlePassReward(long activityId, int subActivityId, BattlePassRwdItemType rewardType)
        {
            var error = CheckCanReceiveActivityKvkBattlePassReward(activityId, subActivityId, rewardType);
            if (error != ErrCodeCommon.ErrCodeSuccess)
            {
                return error;
            }

            var msg = new ReceiveActivityKvkBattlePassRewardReq
            {
                activityId = activityId,
                subId = subActivityId,
                isPack = rewardType == BattlePassRwdItemType.Pack
            };
            Player.SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Returns success when at least one level reward can be claimed. That is a finished reward
        /// that is unclaimed on the free track, or unclaimed on the pack track once purchased, or
        /// an extra level above receivedExtraLevel. It returns ErrCodeActivityNoReward otherwise.
        /// </summary>
        public ErrorCode CheckHasUnReceiveActivityKvkBattlePassReward(long activityId)
        {
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var actData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (actData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            // Unlike CheckCanReceiveActivityKvkBattlePassReward, this stores the new empty record
            // on the activity data.
            actData.kvkBpData ??= new ActivityKvkBpData();

            var bpCfg = CActvKVKBP.I(cfg.ContentID);
            if (bpCfg != null)
            {
                if (CActvKVKBPReward.Instance.ContentIndexIds.TryGetValue(bpCfg.Reward, out var rwdList))
                {
                    // Reward IDs that have no progress item, or that are not finished, are skipped
                    // rather than ending the scan.
                    foreach (var rwdId in rwdList.Vals)
                    {
                        if (!actData.finishProgressItems.TryGetValue(rwdId, out var progress))
                        {
                            continue;
                        }

                        if (!progress.finished)
                        {
                            continue;
                        }

                        if (!actData.kvkBpData.receivedIds.Contains(rwdId))
                        {
                            return ErrCodeCommon.ErrCodeSuccess;
                        }

                        if (actData.kvkBpData.purchased && !actData.kvkBpData.receivedPackIds.Contains(rwdId))
                        {
                            return ErrCodeCommon.ErrCodeSuccess;
                        }
                    }
                }
            }

            var lv = actData.GetKvkBattlePassScoreLevel(out var extraLevel);
            if (extraLevel > actData.kvkBpData.receivedExtraLevel)
            {
                return ErrCodeCommon.ErrCodeSuccess;
            }

            return ErrCode.ErrCodeActivityNoReward;
        }

        /// <summary>
        /// Sends the claim-all request for level rewards only when
        /// CheckHasUnReceiveActivityKvkBattlePassReward finds something claimable, and passes its
        /// error through otherwise.
        /// </summary>
        public ErrorCode ReqReceiveActivityAllKvkBattlePassReward(long activityId)
        {
            var ec = CheckHasUnReceiveActivityKvkBattlePassReward(activityId);
            if (ec != ErrCodeCommon.ErrCodeSuccess)
            {
                return ec;
            }

            var msg = new ReceiveActivityAllKvkBattlePassRewardReq
            {
                activityId = activityId,
            };
            Player.SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Sends the claim-all request for tasks only if some season or week task is finished and
        /// unclaimed.
        /// </summary>
        public ErrorCode ReqReceiveActivityAllKvkBattlePassTaskReward(long activityId)
        {
            var ec = CheckHasUnReceiveActivityKvkBattlePassTask(activityId);
            if (!ec)
            {
                return ErrCode.ErrCodeActivityNoReward;
            }

            var msg = new ReceiveActivityAllKvkBattlePassTaskRewardReq
            {
                activityId = activityId,
            };
            Player.SendGameMsg(msg);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Applies a single reward claim. The server's received extra levels overwrite the local
        /// ones, and the sub ID is added to the received list of the claimed track.
        /// </summary>
        [MsgHandler]
        private void OnReceiveActivityKvkBattlePassRewardAck(ReceiveActivityKvkBattlePassRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var actData))
            {
                return;
            }

            if (!actData.finishProgressItems.TryGetValue(ack.subId, out var subAct))
            {
                return;
            }

            actData.kvkBpData ??= new ActivityKvkBpData();
            actData.kvkBpData.receivedExtraLevel = ack.receivedExtraLevel;
            actData.kvkBpData.receivedExtraPackLevel = ack.receivedExtraPackLevel;
            // The progress item's received flag is set only for free-track claims. Pack claims are
            // tracked solely through receivedPackIds.
            if (!ack.isPack)
            {
                subAct.received = true;
            }

            (ack.isPack ? actData.kvkBpData.receivedPackIds : actData.kvkBpData.receivedIds).Add(ack.subId);

            var actCfg = GetActivityCfg(activityId);
            if (actCfg == null)
            {
                return;
            }

            // The completion recheck, the UI event and the red point refresh run only when the
            // activity type has a trigger condition. Otherwise the data is still updated but
            // nothing is refreshed.
            if (!mTriggerConditions.ContainsKey(actCfg.ActvType))
            {
                return;
            }

            actData.allSubActivityFinished = mTriggerConditions[actCfg.ActvType].CheckAllSubActivityFinished(activityId);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, ack.subId);
            RefreshRedPoint();
        }

        /// <summary>
        /// Handles the notification that the pack was bought. It marks kvkBpData as purchased and
        /// merges in the pack rewards the server has already granted.
        /// </summary>
        [MsgHandler]
        private void OnUpdateKvkBattlePassReceivedIdsNtf(UpdateKvkBattlePassReceivedIdsNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var actData))
            {
                return;
            }

            // A freshly created record also gets its week task group computed, because
            // PrefixKvkBattlePassData is what fills weekTaskGroupId.
            if (actData.kvkBpData == null)
            {
                actData.kvkBpData = new ActivityKvkBpData();
                PrefixKvkBattlePassData(activityId);
            }

            actData.kvkBpData.purchased = true;
            actData.kvkBpData.receivedExtraPackLevel = ntf.receivedExtraPackLevel;
            // AddRange appends without removing duplicates, so an ID the list already holds is
            // added again.
            actData.kvkBpData.receivedPackIds.AddRange(ntf.receivedPackIds);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
        }

        /// <summary>
        /// Applies a claim-all result for level rewards. Free-track progress items are marked
        /// received, both ID lists and both extra levels take the server's values, and completion,
        /// UI and red points are refreshed.
        /// </summary>
        [MsgHandler]
        private void OnReceiveActivityAllKvkBattlePassRewardAck(ReceiveActivityAllKvkBattlePassRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            var actData = GetActivityData(activityId);
            if (actData == null)
            {
                return;
            }

            var actCfg = GetActivityCfg(activityId);
            if (actCfg == null)
            {
                return;
            }

            // The checks here return before any data is written, so an activity type with no
            // trigger condition leaves the local state as it was.
            if (!mTriggerConditions.ContainsKey(actCfg.ActvType))
            {
                return;
            }

            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }

            actData.kvkBpData ??= new ActivityKvkBpData();
            foreach (var rcvSubId in ack.receivedIds)
            {
                if (actData.finishProgressItems.TryGetValue(rcvSubId, out var subAct))
                {
                    subAct.received = true;
                }
            }

            actData.kvkBpData.receivedExtraLevel = ack.receivedExtraLevel;
            actData.kvkBpData.receivedExtraPackLevel = ack.receivedExtraPackLevel;
            actData.kvkBpData.receivedIds.AddRange(ack.receivedIds);
            actData.kvkBpData.receivedPackIds.AddRange(ack.receivedPackIds);
            actData.allSubActivityFinished = mTriggerConditions[actCfg.ActvType].CheckAllSubActivityFinished(activityId);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            RefreshRedPoint();
        }

        /// <summary>
        /// Applies a claim-all result for tasks by marking every entry in finishSubItems as
        /// received, then refreshes the task UI and red points.
        /// </summary>
        [MsgHandler]
        private void OnReceiveActivityAllKvkBattlePassTaskRewardAck(ReceiveActivityAllKvkBattlePassTaskRewardAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            var actData = GetActivityData(activityId);
            if (actData == null)
            {
                return;
            }

            foreach (var item in actData.finishSubItems)
            {
                item.Value.received = true;
            }

            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityTaskUI, activityId);
            RefreshRedPoint();
        }

        /// <summary>
        /// Applies a level purchase result. Only receivedExtraLevel is overwritten from the ack,
        /// and red points are not refreshed here.
        /// </summary>
        [MsgHandler]
        private void OnAddKvkBattlePassLevelAck(AddKvkBattlePassLevelAck ack)
        {
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            var actData = GetActivityData(activityId);
            if (actData == null)
            {
                return;
            }

            actData.kvkBpData ??= new ActivityKvkBpData();
            actData.kvkBpData.receivedExtraLevel = ack.receivedExtraLevel;
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, ack.activityId, 0);
        }

        public bool CheckCanShowKvkMonumentRedPoint(long activityId)
        {
            return CheckHasUnReceiveKvkMonumentTaskReward(activityId);
        }

        /// <summary>
        /// True when any monument task in finishSubItems is finished but not yet received.
        /// </summary>
        public bool CheckHasUnReceiveKvkMonumentTaskReward(long activityId)
        {
            var actData = GetActivityData(activityId);
            if (actData == null)
            {
                return false;
            }

            foreach (var progItem in actData.finishSubItems)
            {
                if (progItem.Value.finished && !progItem.Value.received)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears the finished and in-progress sub items of every KvK monument activity. Until new
        /// items are added, CheckHasUnReceiveKvkMonumentTaskReward returns false for them. It then
        /// fires KvkMonumentUpdate once for all of them.
        /// </summary>
        private void OnDayUpdateKvkMonument()
        {
            foreach (var activityId in GetActivityIdsByType(ActivityTypeID.ActivityTypeKVKMonument))
            {
                var actData = GetActivityData(activityId);
                if (actData != null)
                {
                    actData.finishSubItems.Clear();
                    actData.progressSubItems.Clear();
                }
            }

            EventMgr.I.FireEvent(TEventType.KvkMonumentUpdate);
        }

        /// <summary>
        /// True only when kvkSeasonData exists and its hasAccessed flag is set. Missing data counts
        /// as no access.
        /// </summary>
        public bool CheckHasKvKSeasonAccess(long activityID)
        {
            var actData = GetActivityData(activityID);
            if (actData == null || actData.kvkSeasonData == null)
            {
                return false;
            }

            return actData.kvkSeasonData.hasAccessed;
        }

        public ErrorCode ReqGetKvkSeasonUnionAccessData(long activityID)
        {
            var ret = CheckCanGetKvkSeasonUnionAccessData(activityID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var req = new GetKvkSeasonUnionAccessDataReq()
            {
                activityID = activityID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqDonateUnionAccessInfluence(long activityID, int itemCount)
        {
            var ret = CheckCanDonateUnionAccessInfluence(activityID, itemCount);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var req = new DonateKvkSeasonUnionAccessInfluenceReq()
            {
                activityID = activityID,
                itemCount = itemCount,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Validates with CheckCanCreateExpdTp using its defaults, so rank, cooldown and union
        /// resources are all checked, and then sends the portal position as a coordinate.
        /// </summary>
        public ErrorCode ReqCreateExpdTp(long activityID, Vector3 pos)
        {
            var ret = CheckCanCreateExpdTp(activityID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var req = new CreateExpdTpReq()
            {
                coord = new Coord()
                {
                    Pos3 = pos,
                },
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only unitID is validated. It must be the union's current portal, and the caller needs
        /// the required union rank.
        /// </summary>
        public ErrorCode ReqRemoveExpdTp(long activityID, long unitID)
        {
            var ret = CheckCanRemoveExpdTp(unitID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            var req = new RemoveExpdTpReq()
            {
                activityID = activityID,
                unitID = unitID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReqResetCreateExpdTpCd(long activityID)
        {
            var ret = CheckCanResetCreateExpdTpCd(activityID);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }
            
            var req = new ResetCreateExpdTpCdReq()
            {
                activityID = activityID,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        private ErrorCode CheckCanGetKvkSeasonUnionAccessData(long activityID)
        {
            return CheckActivityIsValid(activityID, ActivityTypeID.ActivityTypeKVKSeason);
        }
        
        /// <summary>
        /// Validation order: the item count must be positive, the player must be in a union, the
        /// season activity must be valid, the KvK template must be found, and the storage must hold
        /// itemCount of the template's InvestItem.
        /// </summary>
        private ErrorCode CheckCanDonateUnionAccessInfluence(long activityID, int itemCount)
        {
            if (itemCount <= 0)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }
            
            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            var ret = CheckActivityIsValid(activityID, ActivityTypeID.ActivityTypeKVKSeason);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            // A missing activity config falls back to content ID 0. If no template is found for
            // that ID, the method returns a parameter error.
            var kvkCfg = Cfg.CKvkTemplate.I(GetActivityCfg(activityID)?.ContentID ?? 0);
            if (kvkCfg == null)
            {
                return ErrCodeCommon.ErrCodeParamError;
            }

            var storageMeta = GetMeta<StorageMeta>();
            var ec = storageMeta.CheckItemEnough(kvkCfg.InvestItem, itemCount, null);
            if (!ec)
            {
                return ec;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// The red point runs the create check with redPointCheck set and checkRes cleared. That
        /// skips the rank, cooldown and resource checks, so any union member sees it while the
        /// union has access and no portal exists.
        /// </summary>
        public bool CheckCanShowKvkSeasonRedPoint(long activityID)
        {
            if (CheckCanCreateExpdTp(activityID, false, true) == ErrCodeCommon.ErrCodeSuccess)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks whether a portal can be built. The checks are union membership, rank Class4 or
        /// higher, not crossing, season access, no existing portal, the rebuild cooldown since the
        /// last removal, and then the union's metal block cost. checkRes, redPointCheck and
        /// showCdTips each switch parts of this off.
        /// </summary>
        public ErrorCode CheckCanCreateExpdTp(long activityID, bool checkRes = true, bool redPointCheck = false, bool showCdTips = true)
        {
            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (!redPointCheck && unionMeta.ClassID < (int)GameCommon.Const.AllianceClassEnum.Class4)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            var sceneMeta = GetMeta<SceneMeta>();
            if (sceneMeta.IsCrossing)
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }

            if (!CheckHasKvKSeasonAccess(activityID))
            {
                return ErrCode.ErrCodeExpdUnionHasNoAccess;
            }

            if (unionMeta.ExpdTpUnitID != 0)
            {
                return ErrCode.ErrCodeExpdTpAlreadyCreated;
            }

            // The elapsed time since the last removal is compared with ExpdPortalRebuildCD in the
            // same units. If the cooldown is 3600 and 1000 has passed, the tip shows 2600
            // remaining.
            var timeCost = GameTime.Time - unionMeta.ExpdTpRemoveTime;
            if (!redPointCheck && timeCost < Cfg.CConstCfg.Instance.ExpdPortalRebuildCD)
            {
                var remainTime = Cfg.CConstCfg.Instance.ExpdPortalRebuildCD - timeCost;
                var remainTimeStr = Localization.LocalizationMgr.Format("Text_Portal_Build_cd_tip", UIHelper.FormatTimeStr(remainTime));
                if (showCdTips)
                {
                    UIHelper.PopTips(remainTimeStr);
                }

                return ErrCode.ErrCodeExpdTpInCD;
            }

            if (checkRes)
            {
                var resRet = unionMeta.IsUnionResEnough((int)ItemCfgID.ItemCfgIDMetalBlock, Cfg.CConstCfg.Instance.ExpdPortalBuildCoast);
                if (resRet != ErrCodeCommon.ErrCodeSuccess)
                {
                    return resRet;
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode CheckCanRemoveExpdTp(long unitID)
        {
            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }
            
            if (unionMeta.ClassID < (int)GameCommon.Const.AllianceClassEnum.Class4)
            {
                return ErrCode.ErrCodeUnionTrapRemoveAuthorityDenied;
            }

            // The unit ID must match the union's current portal, and 0 means the union has none.
            if (unionMeta.ExpdTpUnitID == 0 || unionMeta.ExpdTpUnitID != unitID)
            {
                return ErrCode.ErrCodeExpdTpNotExisted;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks whether the rebuild cooldown can be paid off. The checks match the create check
        /// up to the existing-portal test. The method then fails with ErrCodeExpdTpNotInCd once
        /// elapsed time exceeds the cooldown, and finally requires ExpdPortalRebuildCDCost metal
        /// blocks from the union.
        /// </summary>
        public ErrorCode CheckCanResetCreateExpdTpCd(long activityID)
        {
            var unionMeta = GetMeta<UnionMeta>();
            if (!unionMeta.HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            if (unionMeta.ClassID < (int)GameCommon.Const.AllianceClassEnum.Class4)
            {
                return ErrCode.ErrCodeUnionAuthorityDenied;
            }

            var sceneMeta = GetMeta<SceneMeta>();
            if (sceneMeta.IsCrossing)
            {
                return ErrCode.ErrCodeForbiddenWhenCrossing;
            }

            if (!CheckHasKvKSeasonAccess(activityID))
            {
                return ErrCode.ErrCodeExpdUnionHasNoAccess;
            }

            if (unionMeta.ExpdTpUnitID != 0)
            {
                return ErrCode.ErrCodeExpdTpAlreadyCreated;
            }
            
            if (GameTime.Time - unionMeta.ExpdTpRemoveTime > Cfg.CConstCfg.Instance.ExpdPortalRebuildCD)
            {
                return ErrCode.ErrCodeExpdTpNotInCd;
            }

            var resEnough = unionMeta.IsUnionResEnough((int)ItemCfgID.ItemCfgIDMetalBlock, Cfg.CConstCfg.Instance.ExpdPortalRebuildCDCost);
            if (resEnough != ErrCodeCommon.ErrCodeSuccess)
            {
                return resEnough;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        #region Msg

        /// <summary>
        /// Applies the season access reply without checking errCode. The error code is only logged.
        /// The hasAccessed flag is stored on the activity, and the union's influence and
        /// accessed-union data are passed to ExpdMeta.
        /// </summary>
        [MsgHandler]
        private void OnGetKvkSeasonUnionAccessDataAck(GetKvkSeasonUnionAccessDataAck ack)
        {
            D.I?.DebugFormat("OnGetKvkSeasonUnionAccessDataAck:{0}", ack.errCode);
            UpdateHasAccessed(ack.activityID, ack.hasAccessed);
            GetMeta<ExpdMeta>()
                .UpdateAccessData(ack.activityID, ack.unionID, ack.influence, ack.hasAccessUnions);
        }

        #endregion
    }
}
