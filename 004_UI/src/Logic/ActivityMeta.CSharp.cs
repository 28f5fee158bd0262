/*
 * Keeps the client's copy of activity state in step with the server. Each request method first
 * runs its matching CheckCan… validation and returns a failing code without sending anything. On
 * success it sends a request message and reports success at once; local state changes only when
 * the matching [MsgHandler] ack arrives. The handlers write server results into the ActivityItem
 * entries of Data.activityDict: finishSubItems, progressSubItems, finishProgressItems and
 * stageItems. Most of them then ask the per-type object in mTriggerConditions, keyed by the
 * config's ActvType, to recompute allSubActivityFinished, fire EventMgr events for the UI and
 * refresh red points. OnUpdateActivityStateNtf also keeps the mType2ActivityIDs and
 * mCfgID2ActivityIDs indexes in line with the dictionary.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using Framework;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using UI;
using UnityEngine;
using UnityEngine.Assertions;
using Object = UnityEngine.Object;

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<DataModel.ActivityData>
    {
        /// <summary>
        /// 请求复苏战领取回流礼包
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="guideRewardId"></param>
        /// <returns></returns>
        public ErrorCode ReceiveActivityGuideReward(long activityId, int guideRewardId)
        {
            // A failing check goes straight back to the caller and nothing is sent. A success code
            // only means the request was queued; the guide reward is recorded locally in
            // OnReviveGuideRewardAck.
            var result = CheckCanReceiveActivityGuildReward(activityId, guideRewardId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ReviveGuideRewardReq
            {
                activityId = activityId,
                guideRewardId = guideRewardId,
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取战令后置活动-一键领取
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReceiveActivityAllBattlePassRewardReq(long activityId)
        {
            // Same validate-then-send pattern. Received flags and battle pass ids change later in
            // OnReceiveAllBattlePassActivityRewardAck, which also opens the item receive window.
            var result = CheckCanReceiveAllActivityBattlePassRewards(activityId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ReceiveAllBattlePassActivityRewardReq
            {
                activityId = activityId,
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求补签活动
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityResign(long activityId, int subActivityId)
        {
            // On success the server's ack reaches OnActivityResignAck, which writes the sub item
            // as both finished and received.
            var result = CheckCanActivityResign(activityId, subActivityId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ActivityResignReq
            {
                activityId = activityId,
                subId = subActivityId
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        public ErrorCode ReceiveStageActivityReward(long activityId, int stageId, int subActivityId)
        {
            // The stage reward is marked received in OnReceiveActivityStageRewardAck, inside the
            // finishSubItems of the stage named by stageId.
            var result = CheckCanReceiveActivityStageReward(activityId, stageId, subActivityId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ReceiveActivityStageRewardReq
            {
                activityId = activityId,
                stageId = stageId,
                subId = subActivityId
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取累计进度活动一键领取
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReceiveActivityAllProgressReward(long activityId)
        {
            // The one-click result is applied in OnReceiveActivityAllProgressRewardAck, which
            // flips only entries that are finished and not yet received.
            var result = CheckCanReceiveActivityAllProgressReward(activityId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ReceiveActivityAllProgressRewardReq
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取累计进度活动
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="progressId"></param>
        /// <returns></returns>
        public ErrorCode ReceiveActivityProgressReward(long activityId, int progressId)
        {
            // The single progress reward is marked received in OnReceiveActivityProgressRewardAck,
            // and only if that progressId already exists in finishProgressItems.
            var result = CheckCanReceiveActivityProgressReward(activityId, progressId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ReceiveActivityProgressRewardReq
            {
                activityId = activityId,
                progressId = progressId
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 领取活动每日免费奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqReceiveActivityDailyFreeReward(long activityId)
        {
            // After a successful ack, OnReceiveActivityDailyFreeRewardAck sets
            // receivedDailyFreeReward on the activity.
            var result = CheckCanReceiveActivityDailyFreeReward(activityId);
            if (result != ErrCodeCommon.ErrCodeSuccess)
            {
                return result;
            }

            var req = new ReceiveActivityDailyFreeRewardReq
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 获取活动UI的类型
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public Type GetActivityUIType(long activityId, bool checkActvEndShowTime = false)
        {
            // For an unknown id TryGetValue leaves activityItem null, and the null-conditional
            // passes 0 to CActvOnline.I. A null config then ends the lookup with null.
            Data.activityDict.TryGetValue(activityId, out var activityItem);
            var cfg = CActvOnline.I(activityItem?.cfgID ?? 0);
            if (cfg == null)
            {
                return null;
            }

            // mTriggerConditions maps an activity type to the object that supplies its UI types
            // and sub-activity logic. A type with no entry yields null here, as it does in the
            // other lookups below.
            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return null;
            }

            // The end-show UI applies only to configs with RankID > 0, and only when the caller
            // asks for it. The time must fall in the window (endTime, actvEndShowTime]. Example:
            // endTime 1000, actvEndShowTime 1600: time 1200 gives the end UI, while 1000 or 1700
            // gives the normal UI.
            if (cfg.RankID > 0)
            {
                var time = GameTime.Time;
                if (checkActvEndShowTime && time > activityItem.endTime && time <= activityItem.actvEndShowTime)
                {
                    return mTriggerConditions[cfg.ActvType].GetEndActivityUIType();
                }
            }

            return mTriggerConditions[cfg.ActvType].GetActivityUIType();
        }

        /// <summary>
        /// 获取活动结束后可显示的UI类型
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public Type GetActivityEndUIType(long activityId)
        {
            // Unlike GetActivityUIType, this checks no time window. It returns the end UI type
            // whenever both the config and the type handler exist.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return null;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return null;
            }

            return mTriggerConditions[cfg.ActvType].GetEndActivityUIType();
        }

        /// <summary>
        /// 获取对应的活动的子活动数据
        /// 主要是UI层小界面需要显示什么东西
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="allSubActivityDatas"></param>
        public void GetSubActivityData(long activityId, ref List<UI.UISubActivityData> allSubActivityDatas)
        {
            // The type handler appends to or fills the caller's list. With no config or no
            // handler, the list is left exactly as passed in.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            mTriggerConditions[cfg.ActvType].GetSubActivityData(activityId, ref allSubActivityDatas);
        }

        /// <summary>
        /// 获取活动子活动额外说明文字
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <returns></returns>
        public string GetSubActivityDesc(long activityId, int subActivityId)
        {
            // A missing config or handler gives an empty string, so callers cannot tell it apart
            // from a sub-activity that has no extra text.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return string.Empty;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return string.Empty;
            }

            return mTriggerConditions[cfg.ActvType].GetSubActivityDesc(activityId, subActivityId);
        }

        /// <summary>
        /// 子活动是否领取
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <returns></returns>
        public bool GetSubActivityReceived(long activityId, int subActivityId)
        {
            // False covers three cases alike: unknown activity, sub id missing from
            // finishSubItems, or an entry that exists but is not received.
            var activityItem = GetActivityData(activityId);
            if (activityItem == null)
            {
                return false;
            }

            if (!activityItem.finishSubItems.TryGetValue(subActivityId, out var subItem))
            {
                return false;
            }

            return subItem.received;
        }

        public IEnumerable<ActivityItem> EnumerateActivityInfos(bool checkActvEndShowTime = false)
        {
            // This is a lazy iterator. Items are checked against CheckIsActivityOpen as
            // enumeration proceeds, with checkActvEndShowTime passed through. Data.activityDict
            // must not be changed by a handler while a caller is still iterating, because
            // Dictionary enumeration throws after modification.
            foreach (var item in Data.activityDict.Values)
            {
                if (CheckIsActivityOpen(item.activityId, checkActvEndShowTime) != ErrCodeCommon.ErrCodeSuccess)
                {
                    continue;
                }

                yield return item;
            }
        }

        public IEnumerable<ActivityItem> EnumerateArkActivityInfos()
        {
            foreach (var item in Data.activityDict.Values)
            {
                // A null item or null arkData makes the comparison null > 0, which is false, so
                // such entries are skipped rather than throwing.
                if (item?.arkData?.arkActivityId > 0)
                {
                    yield return item;
                }
            }
        }

        public long GetActivityProgressScore(long activityId)
        {
            // Unknown ids return 0, which cannot be told apart from a real score of 0.
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return 0;
            }

            return item.progressScore;
        }

        public long GetActivityEndTime(long activityId)
        {
            // Unknown ids return 0, so callers that compare against the current time see such an
            // activity as long ended.
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return 0;
            }

            return item.endTime;
        }

        public long GetActivityEndShowTime(long activityId)
        {
            // Unknown ids return 0 here too, matching GetActivityEndTime.
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return 0;
            }

            return item.actvEndShowTime;
        }

        [MsgHandler]
        void OnGetUnionTaskAck(GetUnionTaskAck ack)
        {
            // A failed ack is dropped without firing any event, so the UI keeps its previous
            // state.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var unionTaskItem = GetActivityData(ack.activityId);
            if (unionTaskItem == null)
            {
                return;
            }

            // For each entry, a progressSubItems record is created if missing, then its progress
            // and finished are overwritten. Finished entries are also mirrored into
            // finishSubItems, creating an ActivitySubItem when needed. Unfinished entries leave
            // any existing finishSubItems record untouched, and received is never changed here.
            foreach (var progress in ack.progressItems.Values)
            {
                if (!unionTaskItem.progressSubItems.TryGetValue(progress.progressId, out var subActivityProgressItem))
                {
                    subActivityProgressItem = new ActivitySubProgressItem()
                    {
                        subId = progress.progressId,
                    };
                    unionTaskItem.progressSubItems[progress.progressId] = subActivityProgressItem;
                }

                subActivityProgressItem.progress = progress.progress;
                subActivityProgressItem.finished = progress.finished;

                if (progress.finished)
                {
                    if (!unionTaskItem.finishSubItems.TryGetValue(progress.progressId, out var subActivityItem))
                    {
                        subActivityItem = new ActivitySubItem()
                        {
                            subId = progress.progressId,
                        };
                        unionTaskItem.finishSubItems[progress.progressId] = subActivityItem;
                    }

                    subActivityItem.finished = progress.finished;
                }
            }

            // Both refresh events carry sub id 0, because several sub items may have changed at
            // once.
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, ack.activityId, 0);
            EventMgr.I.FireEvent(TEventType.OnRefreshProgressActivityUI, ack.activityId, 0);
        }

        [MsgHandler]
        void OnReviveGuideRewardAck(ReviveGuideRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var item = GetActivityData(ack.activityId);
            if (item == null)
            {
                return;
            }

            // The reward id is stored on the item first, so listeners of the refresh event and the
            // red point pass see it as already received.
            item.AddReviveGuideReward(ack.guideRewardId);
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityGuildRewardUI, ack.activityId, ack.guideRewardId);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateActivityDatasNtf(UpdateActivityDatasNtf ntf)
        {
            // Only activities already in the dictionary are replaced; unknown ids are ignored,
            // since adding activities is left to OnUpdateActivityStateNtf. Each replacement swaps
            // the whole ActivityItem object, so any reference still held to the old object no
            // longer sees updates.
            foreach (var item in ntf.activities)
            {
                if (Data.activityDict.ContainsKey(item.activityId))
                {
                    Data.activityDict[item.activityId] = item;
                    Event.FireEvent(TEventType.OnRefreshActivityData, item.activityId);
                }
            }
        }

        [MsgHandler]
        void OnReceiveActivityDailyFreeRewardAck(ReceiveActivityDailyFreeRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityId = ack.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // The flag is set before the red point refresh so the daily reward is no longer
            // counted.
            item.receivedDailyFreeReward = true;
            RefreshRedPoint();
            Event.FireEvent(TEventType.RefreshActivityDailyFreeReward, activityId);
        }

        [MsgHandler]
        void OnReceiveActivityAllRewardAck(ReceiveActivityAllRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // Every entry in finishSubItems and finishProgressItems is marked received, whether or
            // not it is finished.
            foreach (var finishSubIem in item.finishSubItems)
            {
                finishSubIem.Value.received = true;
            }

            foreach (var finishSubItem in item.finishProgressItems)
            {
                finishSubItem.Value.received = true;
            }

            // The received flags are already set at this point. A missing config or handler only
            // skips the recompute, the event and the red point refresh.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            Data.activityDict[ack.activityId].allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);

            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnReceiveActivityRewardAck(ReceiveActivityRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            Data.activityDict.TryGetValue(activityId, out var activityItem);
            if(activityItem == null)
            {
                return;
            }

            // Only an existing finishSubItems entry is updated. If the ack names a sub id the
            // client has not recorded, nothing changes and no event fires.
            var subActivityId = ack.subId;
            if(!activityItem.finishSubItems.TryGetValue(subActivityId, out var item))
            {
                return;
            }

            item.received = true;
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            activityItem.allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);

            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, ack.subId);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnReceiveAllBattlePassActivityRewardAck(ReceiveAllBattlePassActivityRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityId = ack.activityId;
            Data.activityDict.TryGetValue(activityId, out var activityItem);
            if (activityItem == null)
            {
                return;
            }

            // Sub ids from the ack that are missing from finishSubItems are skipped, not created.
            foreach (var subId in ack.subIds)
            {
                if (activityItem.finishSubItems.TryGetValue(subId, out var activityItemItem))
                {
                    activityItemItem.received = true;
                }
            }

            // With no battlePassData the null-conditional skips AddRange entirely. AddRange does
            // not filter ids that are already in receivedIds.
            activityItem.battlePassData?.receivedIds.AddRange(ack.battlePassSubIds);
            // Shows the rewards returned by the server in the item receive window, with source
            // Endow. This runs before the refresh event.
            WndMgr.Push<UIItemReceive>(new UIItemReceiveData
            {
                source = UIItemReceiveData.Source.Endow,
                items = ack.rewards,
            });
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnActivityResignAck(ActivityResignAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // Any existing entry is replaced by a new object marked both finished and received, so
            // other fields of the old record are not kept.
            item.finishSubItems[ack.subId] = new ActivitySubItem()
            {
                subId = ack.subId,
                finished = true,
                received = true
            };
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnReceiveActivityStageRewardAck(ReceiveActivityStageRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }

            // An unknown stage ends the handler with no change and no event.
            if (!Data.activityDict[ack.activityId].stageItems.TryGetValue(ack.stageId, out var stageItem))
            {
                return;
            }

            // The indexer reads the stage's finishSubItems directly; unlike the other handlers,
            // there is no TryGetValue on ack.subId.
            stageItem.finishSubItems[ack.subId].received = true;
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            Data.activityDict[ack.activityId].allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, ack.subId);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateActivityStateNtf(UpdateActivityStateNtf ntf)
        {
            // Collects the ActvType of every removed and opened activity. A set is used so each
            // type appears once in ActivityTypeStateChanged.
            var activityNeedRefresh = new HashSet<int>();
            // Removals run before opens, so an id that appears in both lists ends up stored with
            // its new open data and re-added to both indexes.
            foreach (var removeActivityId in ntf.removeActivityIds)
            {
                // Dictionary.Remove(key, out value) takes the entry out and returns it. Index
                // cleanup runs only when the entry existed and its cfgID is non-zero.
                if (Data.activityDict.Remove(removeActivityId, out var item))
                {
                    if (item.cfgID != 0)
                    {
                        var cfg = CActvOnline.I(item.cfgID);
                        if (cfg != null)
                        {
                            // An emptied index set is removed, so a type or config id with no live
                            // activities has no key at all.
                            if (mType2ActivityIDs.TryGetValue(cfg.ActvType, out var activityIDs))
                            {
                                activityIDs.Remove(removeActivityId);
                                if (activityIDs.Count == 0)
                                {
                                    mType2ActivityIDs.Remove(cfg.ActvType);
                                }
                            }

                            // Type 30 activities also clear data held by ExpdMeta when removed.
                            // The open path below hands their data to ExpdMeta instead.
                            if (cfg.ActvType == 30)
                            {
                                GetMeta<ExpdMeta>().ClearExpdData();
                            }

                            activityNeedRefresh.Add(cfg.ActvType);
                        }

                        if (mCfgID2ActivityIDs.TryGetValue(item.cfgID, out var activityIDs2))
                        {
                            activityIDs2.Remove(removeActivityId);
                            if (mCfgID2ActivityIDs[item.cfgID].Count == 0)
                            {
                                mCfgID2ActivityIDs.Remove(item.cfgID);
                            }
                        }
                    }
                }

                // These three calls run for every id in the remove list, even ids that were not in
                // the dictionary.
                HandlePreviewActivity(removeActivityId);
                ResetActivityRedPoint(removeActivityId, -1);
                RemoveEndShowActivityId(removeActivityId);
            }

            // Opened activities whose config cannot be found are skipped completely: they are not
            // stored, indexed or counted for refresh.
            foreach (var openData in ntf.openActivities)
            {
                var activityId = openData.activityId;
                var cfgId = openData.cfgID;
                var cfg = CActvOnline.I(cfgId);
                if (cfg != null)
                {
                    // Any existing entry for the id is overwritten. Because HashSet.Add ignores
                    // duplicates, reopening the same id does not duplicate it in the indexes.
                    Data.activityDict[activityId] = openData;
                    ActivityRefreshNotification(openData.cfgID);
                    HandlePreviewActivity(activityId);
                    AddEndShowActivityData(openData);
                    SetActivityFirstShowRedPoint(activityId);
                    activityNeedRefresh.Add(cfg.ActvType);

                    if (mCfgID2ActivityIDs.TryGetValue(cfgId, out var activityIDs))
                    {
                        activityIDs.Add(activityId);
                    }
                    else
                    {
                        mCfgID2ActivityIDs[cfgId] = new HashSet<long>() { activityId };
                    }

                    if (mType2ActivityIDs.TryGetValue(cfg.ActvType, out var activityIDs2))
                    {
                        activityIDs2.Add(activityId);
                    }
                    else
                    {
                        mType2ActivityIDs[cfg.ActvType] = new HashSet<long>() { activityId };
                    }

                    if (cfg.ActvType == 30)
                    {
                        GetMeta<ExpdMeta>().SetKvkSeasonActivityData(openData);
                    }
                }
            }

            // ActivityTypeStateChanged fires only when some type was collected.
            // OnRefreshActivityUI and the red point refresh run even for an empty notification.
            if (activityNeedRefresh.Count > 0)
            {
                EventMgr.I.FireEvent(TEventType.ActivityTypeStateChanged, activityNeedRefresh);
            }

            EventMgr.I.FireEvent(TEventType.OnRefreshActivityUI);
            RefreshRedPoint();
        }

        [MsgHandler]
        private void OnGetActivityProgressScoresAck(GetActivityProgressScoresAck ack)
        {
            // Only known activities are updated, and the event fires only when the value actually
            // changes. Example: stored 50, ack 80 fires OnUpdateActivityScore(id, cfgID, 80, 50);
            // an ack of 50 does nothing.
            foreach (var item in ack.scores)
            {
                if (Data.activityDict.TryGetValue(item.Key, out var activityItem))
                {
                    var newScore = item.Value;
                    if (activityItem.progressScore != newScore)
                    {
                        var oldScore = activityItem.progressScore;
                        activityItem.progressScore = newScore;
                        EventMgr.I.FireEvent(TEventType.OnUpdateActivityScore, item.Key,
                            activityItem.cfgID, newScore, oldScore);
                    }
                }
            }
        }

        [MsgHandler]
        void OnUpdateSubActivityInfoNtf(UpdateSubActivityInfoNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            // After the loop this holds the last sub id in the list, or 0 when the list is empty.
            // The final refresh event carries that value.
            var subActivityId = 0;
            foreach (var subActivityItem in ntf.subItemInfos)
            {
                // Each received sub item replaces the stored object for its subId.
                item.finishSubItems[subActivityItem.subId] = subActivityItem;
                subActivityId = subActivityItem.subId;

                // For type 2, the elapsed time is GameTime.Time minus levelGrowthData.startTime.
                // The sub id is recorded once in extraFinishSubIds when its CActvGrowth
                // LimitedTime is positive and elapsed < LimitedTime. Example: start 1000, now
                // 1300, LimitedTime 600 gives 300 < 600, so it is added; at now 1700 it is not;
                // LimitedTime 0 never adds.
                if (cfg.ActvType == 2)
                {
                    // 将活动子项添加到额外完成列表中
                    var levelGrowthInfo = item.levelGrowthData;
                    var actStartTime = item.levelGrowthData.startTime;
                    var actPassTime = GameTime.Time - actStartTime;
                    var actCfg = CActvGrowth.I(subActivityId);
                    if (actCfg.LimitedTime > 0 && actPassTime < actCfg.LimitedTime)
                    {
                        if (!levelGrowthInfo.extraFinishSubIds.Contains(subActivityId))
                        {
                            levelGrowthInfo.extraFinishSubIds.Add(subActivityId);
                        }
                    }
                }
            }

            // The sub items are already stored at this point. Without a type handler, the
            // recompute, the event and the red point refresh are all skipped.
            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            item.allSubActivityFinished = mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);
            
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, subActivityId);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateStageSubActivityProgressNtf(UpdateStageSubActivityProgressNtf ntf)
        {
            var activityId = ntf.activityId;
            var stageId = ntf.stage;
            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }

            // A stage the client has not seen is created with only its id. Progress is then
            // overwritten, and finished items replace entries by subId.
            if (!Data.activityDict[activityId].stageItems.TryGetValue(stageId, out var stageItem))
            {
                stageItem = new ActivityStageItem
                {
                    stageID = stageId
                };
                Data.activityDict[activityId].stageItems[stageId] = stageItem;
            }

            stageItem.progress = ntf.progress;
            foreach (var subActivityItem in ntf.finishItems)
            {
                stageItem.finishSubItems[subActivityItem.subId] = subActivityItem;
            }

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            Data.activityDict[activityId].allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            RefreshRedPoint();
        }

        /// <summary>
        /// 奇迹倒计时
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler]
        void OnGetActivityWonderInfoAck(GetActivityWonderInfoAck ack)
        {
            // No state is stored; listeners receive the whole ack along with the activity id.
            if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            EventMgr.I.FireEvent(TEventType.OnGetActivityWonderInfoAck, ack.activityId, ack);
        }

        [MsgHandler]
        void OnUpdateSubActivityProgressNtf(UpdateSubActivityProgressNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // cfg may be null here. The loop still updates progress, and only the type 52 branch
            // needs cfg. The refresh event fires once per progress item, while the red point
            // refresh runs once after the loop.
            var cfg = GetActivityCfg(activityId);
            foreach (var progressItem in ntf.subProgressInfos)
            {
                if (!item.progressSubItems.TryGetValue(progressItem.subId, out var subActivityProgressItem))
                {
                    subActivityProgressItem = new ActivitySubProgressItem()
                    {
                        subId = progressItem.subId,
                    };
                    item.progressSubItems[progressItem.subId] = subActivityProgressItem;
                }

                subActivityProgressItem.progress = progressItem.progress;
                subActivityProgressItem.finished = progressItem.finished;

                // When a progress entry finishes in a type 52 activity, dwarfData is created if
                // absent and its dwarfID is reset to 0.
                if (progressItem.finished && cfg != null && cfg.ActvType == 52)
                {
                    item.dwarfData ??= new ActivityDwarfData();
                    item.dwarfData.dwarfID = 0;
                }

                EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, progressItem.subId);
            }

            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateActivityStageNtf(UpdateActivityStageNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // The stage number is always updated, but the stage item is replaced only when the
            // notification carries one. Unlike the stage progress handler, this one does not
            // refresh red points.
            item.stage = ntf.stage;
            if (ntf.stageItem != null)
            {
                Data.activityDict[activityId].stageItems[ntf.stage] = ntf.stageItem;
            }

            EventMgr.I.FireEvent(TEventType.OnUpdateActivityStage, activityId, ntf.stage);
        }

        [MsgHandler]
        void OnUpdateActivityStageProgressNtf(UpdateActivityStageProgressNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // Either creates the stage with the given progress or overwrites the progress of the
            // existing stage.
            if (!item.stageItems.TryGetValue(ntf.stage, out var stageItem))
            {
                stageItem = new ActivityStageItem
                {
                    stageID = ntf.stage,
                    progress = ntf.progress
                };
                item.stageItems[ntf.stage] = stageItem;
            }
            else
            {
                stageItem.progress = ntf.progress;
            }

            EventMgr.I.FireEvent(TEventType.OnUpdateActivityStage, activityId, ntf.stage);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateActivityProgressScoreNtf(UpdateActivityProgressScoreNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // The old value is saved before overwriting, so the events can report both scores.
            var oldProgressScore = item.progressScore;
            var newProgressScore = ntf.progressScore;
            item.progressScore = ntf.progressScore;

            // A missing config gives type 0, which is checked against the two ActivityConst sets
            // like any other type.
            var activityType = GetActivityCfg(activityId)?.ActvType ?? 0;
            // A drop in score resets completion unless the type is in ResetScoreActivitySkipTypes.
            // In the skip-received types, received items keep finished; otherwise every item is
            // cleared. Example: 300 to 0 with A received and B only finished: skip-received clears
            // just B, otherwise both. Equal or higher scores change no flags.
            if (newProgressScore < oldProgressScore &&
                !ActivityConst.ResetScoreActivitySkipTypes.Contains(activityType))
            {
                item.allSubActivityFinished = false;
                bool skipReceived = ActivityConst.ResetScoreActivitySkipReceivedTypes.Contains(activityType);
                foreach (var subItem in item.finishSubItems.Values)
                {
                    if (!skipReceived || !subItem.received)
                    {
                        subItem.finished = false;
                    }
                }
            }

            // Both events fire whether or not any flags were reset.
            EventMgr.I.FireEvent(TEventType.OnUpdateActivityProgressScore, activityId, newProgressScore,
                oldProgressScore);

            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);

            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateActivityFinishProgressNtf(UpdateActivityFinishProgressNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }

            // Each entry replaces the stored object for its progressId; existing entries not in
            // the notification stay as they were.
            foreach (var progressItem in ntf.progressItemInfos)
            {
                item.finishProgressItems[progressItem.progressId] = progressItem;
            }

            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            EventMgr.I.FireEvent(TEventType.OnRefreshProgressActivityUI, activityId, 0);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnReceiveActivityProgressRewardAck(ReceiveActivityProgressRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }

            // A progressId the client has not recorded ends the handler with no change and no
            // event.
            if (!Data.activityDict[ack.activityId].finishProgressItems.ContainsKey(ack.progressId))
            {
                return;
            }

            Data.activityDict[activityId].finishProgressItems[ack.progressId].received = true;
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            Data.activityDict[ack.activityId].allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            EventMgr.I.FireEvent(TEventType.OnRefreshProgressActivityUI, activityId, ack.progressId);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnReceiveActivityAllProgressRewardAck(ReceiveActivityAllProgressRewardAck ack)
        {
            if (ack.errCode != (int)ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var activityId = ack.activityId;
            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }

            // Only entries that are finished and not yet received are flipped. Unlike
            // OnReceiveActivityAllRewardAck, unfinished entries keep received false.
            foreach (var kv in Data.activityDict[ack.activityId].finishProgressItems.Values)
            {
                if (kv.finished && !kv.received)
                {
                    kv.received = true;
                }
            }

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }

            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }

            // The recompute runs after the flags change, so the handler sees the newly received
            // entries.
            Data.activityDict[ack.activityId].allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);

            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            EventMgr.I.FireEvent(TEventType.OnRefreshProgressActivityUI, activityId, 0);
            RefreshRedPoint();
        }

    }
}
