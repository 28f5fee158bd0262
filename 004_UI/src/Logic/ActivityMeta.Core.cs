/*
 * Tracks the player's activities on the client and answers questions about them: whether each can
 * be shown, is unlocked or open, and has rewards to claim. It also sends reward and progress
 * requests to the server. Per-activity server data in Data.activityDict is combined with static
 * config tables and with other player metas (level, payment, function unlock, gifts). OnInit
 * builds lookup indexes and one trigger condition per activity type. OnPostInit then registers
 * event handlers and processes preview and end-show activities, and OnDestroy tears these down.
 * Most queries chain through CheckIsActivityOpen, which itself relies on CheckActivityIsUnlock, so
 * the unlock rules apply to nearly every red point and reward check.
 */
namespace Logic
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Cysharp.Threading.Tasks;
    using ErrorCode = GameCommon.ErrorCode;
    using ActivityError = GameCommon.ErrCode;
    using CommonError = GameCommon.ErrCodeCommon;

    public sealed partial class ActivityMeta : PlayerMetaBase<DataModel.ActivityData>
    {
        /// <summary>
        /// Lazily yields (activityId, startTime) for each activity of the configured cross-server
        /// chat types that has data and passes CheckActivityIsValid. Because it is an iterator,
        /// nothing is evaluated until the caller enumerates it, and it reads live state at that
        /// moment. An activity id listed under more than one of those types could be yielded more
        /// than once.
        /// </summary>
        public IEnumerable<(long activityId, long startTime)> GetCrossActivityChatRoomIds()
        {
            foreach (int actvType in GameCommon.Const.ActivityConst.GlobalServerNewActivityRefreshChatActivityTypes)
            {
                // Ids come from the type index that OnInit builds, so activities whose config was
                // missing at init never appear here.
                var idEnum = this.GetActivityIdsByType(actvType);
                foreach (long activityId in idEnum)
                {
                    var activity = this.GetActivityData(activityId);
                    if (activity == null)
                        continue;
                    // The false argument is passed as given; its effect is decided inside
                    // CheckActivityIsValid.
                    if (!this.CheckActivityIsValid(activityId, actvType, false))
                        continue;
                    if (actvType == GameCommon.Const.ActivityConst.Kvk)
                    {
                        var cfg = GameCommon.Cfg.CActvOnline.I(activity.cfgID);
                        if (cfg == null)
                            continue;
                        var kvkCfg = GameCommon.Cfg.CActvKvk.I(cfg.ContentID);
                        if (kvkCfg.KVKTemple > 0)
                            continue;
                        var status = activity.kvkData.basicData.status;
                        // Only Kvk activities whose battle has started and not yet finished
                        // yield a chat room; temple-type Kvk configs are skipped entirely.
                        if (status >= alteria.KvkBattleState.Finish || status < alteria.KvkBattleState.Battle)
                            continue;
                    }
                    // Non-Kvk types need no extra check, so every valid one produces an entry.
                    yield return (activity.activityId, activity.startTime);
                }
            }
        }
        // sea
        public bool IsTimeCycleSeaAreaOpenActivity(int cfgId)
        {
            // Returns true in either of two cases: the activity type is in the sea-area type set,
            // or its time-cycle config has trigger type 4. A missing online config gives false.
            var cfg = GameCommon.Cfg.CActvOnline.I(cfgId);
            if (cfg == null)
                return false;
            if (GameCommon.Const.ActivityConst.SeaAreaActivityTypes.Contains(cfg.ActvType))
                return true;
            var timeCfg = GameCommon.Cfg.CTimeCycle.I(cfg.TimeController);
            // A missing time-cycle config makes the null-conditional yield null, which never
            // equals 4, so the result is false.
            return timeCfg?.TriggerType == 4;
        }
        public GameCommon.Cfg.CActvOnlineCfg GetActivityCfg(long activityId)
        {
            // A config id of 0 means no activity is known for this id, so the table lookup is
            // skipped and null is returned.
            int cfgId = GetActivityCfgID(activityId);
            if (cfgId == 0)
                return null;
            return GameCommon.Cfg.CActvOnline.I(cfgId);
        }
        /// <summary>
        /// Daily reset. Sub-system resets and trigger conditions run first; then the free-reward
        /// flags are cleared on every activity and on its GvG data when present. Only after that
        /// are the refresh event fired and red points recomputed, so listeners and red point checks
        /// see the cleared flags rather than yesterday's state.
        /// </summary>
        public override void OnDayUpdate(long now)
        {
            ResetDayRefreshChainPack();
            OnDayUpdateExchange();
            OnDayUpdateKvkMonument();
            Data.ClearExtraRewardData();
            foreach (var triggerCondition in mTriggerConditions.Values)
            {
                // Each trigger condition is told that one day has passed, along with the current
                // time.
                triggerCondition.OnDayUpdate(1, now);
            }
            foreach (var (activityId, data) in Data.activityDict)
            {
                data.receivedDailyFreeReward = false;
                if (data.gvgData != null)
                {
                    data.gvgData.receivedDailyFreeReward = false;
                }
            }
            Event.FireEvent(GameEvent.TEventType.RefreshActivityDailyFreeReward, 0L);
            RefreshRedPoint();
        }
        public void ReqGetActivityProgressScores()
        {
            // Sends a single request with no activity id. It goes out only when at least one held
            // activity has a type listed in NeedGetActivityProgress; otherwise no message is sent.
            bool needGetActivityProgress = false;
            foreach (long actId in Data.activityDict.Keys)
            {
                GameCommon.Cfg.CActvOnlineCfg cfg = GetActivityCfg(actId);
                if (cfg == null)
                {
                    continue;
                }

                if (GameCommon.Const.ActivityConst.NeedGetActivityProgress.Contains(cfg.ActvType))
                {
                    needGetActivityProgress = true;
                    // One matching activity is enough, so the scan stops here.
                    break;
                }
            }

            if (!needGetActivityProgress)
            {
                return;
            }

            var req = new alteria.GetActivityProgressScoresReq();
            this.SendGameMsg(req);
        }
        public GameCommon.ErrorCode ReqGetUnionTaskReq(long activityId)
        {
            // The union check comes first, so a player without a union gets ErrCodeUnionNotExist
            // even if the activity is also closed.
            var un = G.Player.GetMeta<UnionMeta>();
            if (!un.HaveUnion)
            {
                return GameCommon.ErrCode.ErrCodeUnionNotExist;
            }
            ErrorCode errorCode = CheckIsActivityOpen(activityId);
            if (errorCode != CommonError.ErrCodeSuccess)
            {
                return errorCode;
            }
            var req = new alteria.GetUnionTaskReq
            {
                activityId = activityId
            };
            SendGameMsg(req);
            // Success here only means the request was sent after the local checks passed; the
            // server's answer arrives separately.
            return CommonError.ErrCodeSuccess;
        }
        public override void OnInit()
        {
            base.OnInit();
            // Both indexes are cleared before rebuilding, so calling OnInit again does not leave
            // stale or duplicate ids.
            mCfgID2ActivityIDs.Clear();
            mType2ActivityIDs.Clear();
            foreach (var kv in Data.activityDict)
            {
                int cfgID = kv.Value.cfgID;
                var cfg = GameCommon.Cfg.CActvOnline.I(cfgID);
                // Activities with no online config are left out of both indexes, and also get no
                // first-show red point setup.
                if (cfg == null)
                {
                    continue;
                }

                long activityID = kv.Key;
                // The per-role pref defaults to -1 when unset, so every activity without a stored
                // value, and any value other than 0, is marked for the first-show red point. Only
                // a stored 0 suppresses it.
                int localActvShowRedFirstTime =
                    GamePlayerPrefs.GetIntByRole("Activity_" + activityID, -1);
                if (localActvShowRedFirstTime != 0)
                {
                    SetActivityFirstShowRedPoint(activityID);
                }

                // Builds type -> set of activity ids. A HashSet keeps each id once, even if the
                // same entry is seen again.
                if (mType2ActivityIDs.TryGetValue(cfg.ActvType, out var outActivityIDs))
                {
                    outActivityIDs.Add(activityID);
                }
                else
                {
                    mType2ActivityIDs[cfg.ActvType] = new HashSet<long> { activityID };
                }
                // Builds config id -> set of activity ids the same way; several activities can
                // share one config id.
                if (mCfgID2ActivityIDs.TryGetValue(cfgID, out var outActivityIDs2))
                {
                    outActivityIDs2.Add(activityID);
                }
                else
                {
                    mCfgID2ActivityIDs[cfgID] = new HashSet<long> { activityID };
                }
            }
            // create trigger conditions
            foreach (var (type, ids) in GameCommon.Cfg.CActvOnline.Instance.ActivityTypeIds)
            {
                // Trigger conditions are created per activity type from the config table, not from
                // the player's data. Types for which the factory returns null get no entry, and a
                // later init overwrites the entry for each type it recreates.
                var triggerCondition = GameCommon.Activity.ActivityTriggerConditionMgr.CreatActivityTriggerCondition(type);
                if (triggerCondition == null)
                {
                    continue;
                }
                triggerCondition.Init(Player, type, ids.Vals);
                mTriggerConditions[type] = triggerCondition;
            }
        }
        public override void OnPostInit()
        {
            base.OnPostInit();
            // Handlers are registered with this instance as owner, so the single
            // UnregisterEvent(this) in OnDestroy removes all six.
            GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
            GameEvent.EventMgr.I.RegisterEvent<long, long>(GameEvent.TEventType.PayOrder, OnPayOrder, this);
            GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.FunctionUnlockTaskFinished, OnFunctionUnlockTaskFinished, this);
            GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.GetPlotReward, OnGetPlotReward, this);
            GameEvent.EventMgr.I.RegisterEvent<int, List<TGS.MailBriefEx>>(GameEvent.TEventType.UpdateSpecialBoxMails, OnUpdateGvGMails, this);
            // These run after the event registration, because they need the indexes and data
            // prepared in OnInit.
            this.HandleAllPreviewActivity();
            this.HandleAllEndShowActivity();
            this.RefreshNotificationActivity(null);
            this.InitActivityDelayRed();
            this.UpdateKvkWonderBattleInfos();
        }
        public override void OnDestroy()
        {
            // The local queues are cleared and events unregistered before base.OnDestroy runs, so
            // no handler fires on a meta that is being torn down.
            this.ClearPreviewExpireQueue();
            this.ClearEndShowQueue();
            GameEvent.EventMgr.I.UnregisterEvent(this);
            base.OnDestroy();
        }

        public alteria.ActivityItem GetActivityData(long activityId)
        {
            // Returns null when the player has no data for this activity id.
            return Data.activityDict.GetValueOrDefault(activityId);
        }

        /// <summary>
        /// Delegates to the trigger condition of the activity's type and returns (null, null) when
        /// the config is missing. The type must have a trigger condition created in OnInit, because
        /// the dictionary indexer throws KeyNotFoundException for a missing key.
        /// </summary>
        public (Type, UI.UIData) GetActivityRank(long activityId, params object[] args)
        {
            GameCommon.Cfg.CActvOnlineCfg cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return (null, null);
            }
            return mTriggerConditions[cfg.ActvType].GetActivityRank(activityId, args);
        }

        public bool CheckCanShowActivity(int cfgID, bool checkLv = true)
        {
            return CheckCanShowActivityErr(cfgID, checkLv) == CommonError.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned: config missing, then
        /// unlock rules, then the server allow-list, then the server block-list. An empty list
        /// means no restriction. Example: OpenServerList {101, 102} on server 103 returns
        /// ActivityDataNotFound, as does a CloseServerList containing 103.
        /// </summary>
        public ErrorCode CheckCanShowActivityErr(int cfgID, bool checkLv = true)
        {
            GameCommon.Cfg.CActvOnlineCfg cfg = GameCommon.Cfg.CActvOnline.I(cfgID);
            if (cfg == null)
            {
                return ActivityError.ErrCodeActivityCfgNotFound;
            }
            ErrorCode unlockErr = CheckActivityIsUnlock(cfgID, checkLv);
            if (unlockErr != CommonError.ErrCodeSuccess)
            {
                return unlockErr;
            }
            int serverId = this.GetMeta<BasicMeta>().ServerID;
            if (cfg.OpenServerList.Count > 0 && !cfg.OpenServerList.Contains(serverId))
            {
                return ActivityError.ActivityDataNotFound;
            }
            if (cfg.CloseServerList.Count > 0 && cfg.CloseServerList.Contains(serverId))
            {
                return ActivityError.ActivityDataNotFound;
            }
            return CommonError.ErrCodeSuccess;
        }
        /// <summary>
        /// True only in the end-show window after the activity ends: endTime &lt;= now &lt;=
        /// actvEndShowTime, both bounds inclusive. The activity data must exist and the unlock
        /// rules, including the level check, must pass.
        /// </summary>
        public bool CheckIsActivityEndShow(long activityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var actvItem))
            {
                return false;
            }
            GameCommon.Cfg.CActvOnlineCfg cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }
            if (CheckActivityIsUnlock(cfg.ID) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            long time = GameCommon.GameTime.Time;
            if (time < actvItem.endTime || time > actvItem.actvEndShowTime)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies the unlock rules in order and returns the first failure. First the level range,
        /// only when checkLv is true. Then cumulative recharge: TotalPayMoney must reach
        /// RechargeAmount when that amount is positive. Then the required function must be
        /// unlocked, and finally the required task must be completed.
        /// </summary>
        public ErrorCode CheckActivityIsUnlock(int cfgId, bool checkLv = true)
        {
            GameCommon.Cfg.CActvOnlineCfg cfg = GameCommon.Cfg.CActvOnline.I(cfgId);
            if (cfg == null)
            {
                return ActivityError.ErrCodeActivityCfgNotFound;
            }
            if (checkLv)
            {
                var errCode = CheckActivityIsUnlock(cfgId, out _);
                if (errCode != CommonError.ErrCodeSuccess)
                {
                    return errCode;
                }
            }
            var rechargeAmount = cfg.RechargeAmount;
            if (rechargeAmount > 0 && this.GetMeta<PayMeta>().TotalPayMoney < rechargeAmount)
            {
                return ActivityError.ErrCodeActivityRechargeAmountNotEnough;
            }
            if (cfg.RequireFunction != (int)GameCommon.Const.FunctionType.None && !this.GetMeta<FunctionUnlockMeta>().IsUnlock(cfg.RequireFunction))
            {
                return ActivityError.ErrCodeActivityIsNotOpened;
            }
            // FinshTask is compared against FunctionType.None the same way RequireFunction is, so
            // a value equal to None means no task is required.
            if (cfg.FinshTask != (int)GameCommon.Const.FunctionType.None &&
                !this.GetMeta<FunctionUnlockMeta>().IsTaskCompleted(cfg.FinshTask))
            {
                return ActivityError.ErrCodeActivityIsNotOpened;
            }

            return CommonError.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks only the level range from PlayerLv. An empty list means no limit; element 0 is
        /// the minimum; when the list has exactly two entries, element 1 is an inclusive maximum.
        /// Example: [10, 30] gives NotEnough at level 9 with unLockLv = 10, success at 10 through
        /// 30, and TooMax at 31. Lists of length 1 or more than 2 only check the minimum.
        /// </summary>
        public ErrorCode CheckActivityIsUnlock(int cfgId, out int unLockLv)
        {
            GameCommon.Cfg.CActvOnlineCfg cfg = GameCommon.Cfg.CActvOnline.I(cfgId);
            // unLockLv is set before any early return, so callers read 0 when the config is
            // missing or no level limit exists.
            unLockLv = 0;
            if (cfg == null)
            {
                return ActivityError.ErrCodeActivityCfgNotFound;
            }
            var levelLimit = cfg.PlayerLv;
            int len = levelLimit.Count;
            if (len > 0)
            {
                unLockLv = levelLimit[0];
                int lv = this.GetMeta<BasicMeta>().Level;
                if (lv < unLockLv)
                {
                    return ActivityError.ErrCodeActivityLevelNotEnough;
                }
                if (len == 2 && lv > levelLimit[1])
                {
                    return ActivityError.ErrCodeActivityLevelTooMax;
                }
            }
            return CommonError.ErrCodeSuccess;
        }

        public ErrorCode CheckIsActivityOpen(long activityId)
        {
            return CheckIsActivityOpen(activityId, false);
        }

        /// <summary>
        /// Open means all of the following hold. The data exists, the config resolves, and the
        /// unlock rules pass. Activities without CloseType are not already fully completed. The
        /// current time lies inside [startTime, endTime], or inside [startTime, actvEndShowTime]
        /// when checkActvEndShowTime is set, with inclusive bounds.
        /// </summary>
        public ErrorCode CheckIsActivityOpen(long activityId, bool checkActvEndShowTime)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var actvItem))
            {
                return ActivityError.ErrCodeActivityIsNotOpened;
            }
            GameCommon.Cfg.CActvOnlineCfg cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ActivityError.ErrCodeActivityCfgNotFound;
            }
            ErrorCode errCode = CheckActivityIsUnlock(cfg.ID);
            if (errCode != CommonError.ErrCodeSuccess)
            {
                return errCode;
            }
            // When CloseType is false, finishing every sub activity closes the activity early,
            // before the time window is even checked.
            if (!cfg.CloseType && actvItem.allSubActivityFinished)
            {
                return ActivityError.ErrCodeActivityIsNotOpened;
            }
            long time = GameCommon.GameTime.Time;
            if (checkActvEndShowTime)
            {
                if (time < actvItem.startTime || time > actvItem.actvEndShowTime)
                {
                    return ActivityError.ErrCodeActivityIsNotOpened;
                }
            }
            else if (time < actvItem.startTime || time > actvItem.endTime)
            {
                return ActivityError.ErrCodeActivityIsNotOpened;
            }

            return CommonError.ErrCodeSuccess;
        }

        public int GetContentId(long activityId)
        {
            // Returns 0 both when the config is missing and when its content id is 0.
            return GetActivityCfg(activityId)?.ContentID ?? 0;
        }
        /// <summary>
        /// Returns false when either the activity or the sub item is absent.
        /// </summary>
        public bool CheckSubActivityFinished(long activityId, int subActivityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return false;
            }
            if (!item.finishSubItems.TryGetValue(subActivityId, out var subItem))
            {
                return false;
            }
            return subItem.finished;
        }
        /// <summary>
        /// Returns 0 when the activity or the progress entry is absent, so callers cannot tell "no
        /// data" from "zero progress".
        /// </summary>
        public long GetSubActivityProgress(long activityId, int subActivityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return 0L;
            }
            if (!item.progressSubItems.TryGetValue(subActivityId, out var subItem))
            {
                return 0L;
            }
            return subItem.progress;
        }
        public int GetActivityStage(long activityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var actvItem))
            {
                return 0;
            }

            // A stored stage of 0 is reported as 1, so any activity that exists reports at least
            // stage 1; 0 is returned only when the activity is absent.
            return actvItem.stage == 0 ? 1 : actvItem.stage;
        }
        
        public long GetActivityStartTime(long activityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var actvItem))
            {
                return 0L;
            }
            return actvItem.startTime;
        }
        
        public bool IsUnlockStage(long activityId, int stage)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var actvItem))
            {
                return false;
            }
            // Uses the raw stored stage, without the 0 -> 1 mapping of GetActivityStage. Once
            // endTime has passed, every stage counts as unlocked. Example: stored stage 2 with
            // stage 3 requested is false until the activity ends, then true.
            return actvItem.stage >= stage || actvItem.endTime <= GameCommon.GameTime.Time;
        }

        /// <summary>
        /// A sub item counts as received only if it is also marked finished; an unfinished item
        /// with the received flag set still returns false.
        /// </summary>
        public bool CheckStageSubActivityReceived(long activityId, int stageId, int subActivityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var actvData))
            {
                return false;
            }
            if (!actvData.stageItems.TryGetValue(stageId, out var stageData))
            {
                return false;
            }
            if (!stageData.finishSubItems.TryGetValue(subActivityId, out var subData))
            {
                return false;
            }
            if (!subData.finished)
            {
                return false;
            }

            return subData.received;
        }

        /// <summary>
        /// Calls CheckIsActivityOpen first, which requires the id to be in Data.activityDict. That
        /// is why GetActivityData cannot return null on the next lines.
        /// </summary>
        public bool CheckSubActivityCanReceived(long activityId)
        {
            if (CheckIsActivityOpen(activityId) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            var subActivities = GetActivityData(activityId).finishSubItems.Values;
            foreach (alteria.ActivitySubItem item in subActivities)
            {
                if (item.finished && !item.received)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// The direct dictionary indexers below are reached only after CheckSubActivityFinished has
        /// confirmed that both the activity and the sub item exist.
        /// </summary>
        public bool CheckSubActivityCanReceived(long activityId, int subActivityId)
        {
            if (CheckIsActivityOpen(activityId) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            if (!CheckSubActivityFinished(activityId, subActivityId))
            {
                return false;
            }
            return !Data.activityDict[activityId].finishSubItems[subActivityId].received;
        }

        /// <summary>
        /// Mirrors the overload above but returns the received flag itself; a closed activity or an
        /// unfinished sub item gives false.
        /// </summary>
        public bool CheckSubActivityReceived(long activityId, int subActivityId)
        {
            if (CheckIsActivityOpen(activityId) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            if (!CheckSubActivityFinished(activityId, subActivityId))
            {
                return false;
            }
            return Data.activityDict[activityId].finishSubItems[subActivityId].received;
        }

        public bool CheckActivityProgressFinished(long activityId, int progressId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return false;
            }
            if (!item.finishProgressItems.TryGetValue(progressId, out var progressItem))
            {
                return false;
            }
            return progressItem.finished;
        }

        /// <summary>
        /// The indexers run only after CheckActivityProgressFinished has confirmed that both keys
        /// exist and the item is finished.
        /// </summary>
        public bool CheckActivityProgressReceived(long activityId, int progressId)
        {
            if (!CheckActivityProgressFinished(activityId, progressId))
            {
                return false;
            }
            return Data.activityDict[activityId].finishProgressItems[progressId].received;
        }

        public int GetLevel()
        {
            return Player.GetMeta<BasicMeta>().Level;
        }

        /// <summary>
        /// Returns true at the first activity needing a red point, skipping any activity whose
        /// RealGroupID resolves to a configured group. Grouped activities are covered by
        /// CheckGroupActivityHasRewardCanReceive, so the two methods split the activities between
        /// them.
        /// </summary>
        public bool CheckAllActivityHasRewardCanReceive()
        {
            foreach (var info in EnumerateActivityInfos(false))
            {
                if (GetActivityCfg(info.activityId) == null)
                    continue;

                if (GameCommon.Cfg.CActvGroup.I(info.RealGroupID) != null)
                    continue;
                
                if (CheckCanShowRedPoint(info.activityId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan as above, restricted to activities whose RealGroupID is a configured group and
        /// equals groupID.
        /// </summary>
        public bool CheckGroupActivityHasRewardCanReceive(int groupID)
        {
            foreach (var info in EnumerateActivityInfos(false))
            {
                var cfg = GetActivityCfg(info.activityId);
                if (cfg == null)
                    continue;
                var cfgGroupId = info.RealGroupID;
                if (GameCommon.Cfg.CActvGroup.I(cfgGroupId) == null)
                    continue;
                if (cfgGroupId != groupID)
                    continue;
                if (CheckCanShowRedPoint(info.activityId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the latest endTime among the group's activities. It returns 0 when none match.
        /// Example: members ending at 1000 and 1500 give 1500.
        /// </summary>
        public long GetGroupActivityEndTime(int groupID)
        {
            long endTime = 0L;
            foreach (var info in EnumerateActivityInfos(false))
            {
                var cfg = GetActivityCfg(info.activityId);
                if (cfg == null)
                    continue;
                var cfgGroupId = info.RealGroupID;
                if (GameCommon.Cfg.CActvGroup.I(cfgGroupId) == null)
                    continue;
                if (cfgGroupId != groupID)
                    continue;
                if (endTime < info.endTime)
                {
                    endTime = info.endTime;
                }
            }

            return endTime;
        }
        
        public bool CheckHasActivityProgressReward(long activityID)
        {
            if (CheckIsActivityOpen(activityID) != CommonError.ErrCodeSuccess)
            {
                return false;
            }

            // Reads the data through the player's registered ActivityMeta rather than through this
            // instance, and still checks the result for null.
            var data = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityID);
            if (data == null)
            {
                return false;
            }

            foreach (var pro in data.finishProgressItems.Values)
            {
                if (pro.finished && !pro.received)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// True only if this progress entry exists, is finished and is not yet received, in an open
        /// activity.
        /// </summary>
        public bool CheckHasActivityProgressReward(long activityID, int progressId)
        {
            if (CheckIsActivityOpen(activityID) != CommonError.ErrCodeSuccess)
            {
                return false;
            }

            var data = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityID);
            if (data == null)
            {
                return false;
            }

            if (data.finishProgressItems.TryGetValue(progressId, out var item) && item.finished && !item.received)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// A stage reward is claimable only while the activity is open and not marked actvFinish.
        /// For the Intelligence type, the stage's task ids come from config and are matched against
        /// the activity's top-level finishSubItems. Every other type reads the sub items stored
        /// under that stage in stageItems.
        /// </summary>
        public bool CheckHasStageRewardCanReceive(long activityId, int stageId)
        {
            if (CheckIsActivityOpen(activityId) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return false;
            }
            if (item.actvFinish)
            {
                return false;
            }

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }
            if (cfg.ActvType == GameCommon.Const.ActivityConst.Intelligence)
            {
                // 智绘复鸣活动自动解锁一阶段
                var intelligenceCfg =
                    GameCommon.Cfg.CActvIntelligence.Instance.StageInfos.GetValueOrDefault(cfg.ContentID);
                if (intelligenceCfg == null)
                {
                    return false;
                }

                // A stage id missing from the config's task map means there is nothing to claim
                // for it.
                if (!intelligenceCfg.TaskIds.TryGetValue(stageId, out var taskIds))
                {
                    return false;
                }

                foreach (int taskId in taskIds.Vals)
                {
                    // Task ids the server has not reported yet are skipped, not treated as
                    // failures.
                    if (!item.finishSubItems.TryGetValue(taskId, out var sub))
                    {
                        continue;
                    }

                    if (sub.finished && !sub.received)
                    {
                        return true;
                    }
                }

                return false;
            }
            
            if (!item.stageItems.TryGetValue(stageId, out var stageData))
            {
                return false;
            }

            foreach ((_, alteria.ActivitySubItem subItem) in stageData.finishSubItems)
            {
                if (subItem.finished && !subItem.received)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides the red point. A first-show flag takes priority; otherwise the activity must be
        /// open, out of preview and not finished. After that, the checks run in this order: daily
        /// free reward, guide scroll rewards, chain gift, per-type checks, and finally a generic
        /// scan of sub, battle pass, progress and stage rewards. The first rule that decides
        /// returns. Several types return false early and so skip the generic scan.
        /// </summary>
        public bool CheckCanShowRedPoint(long activityId)
        {
            // The default here is 0, unlike the -1 used in OnInit, so an unset key does not
            // trigger the first-show branch.
            int showRed = GamePlayerPrefs.GetIntByRole("Activity_" + activityId, 0);
            // 在预览态，已打开，但不在活动时间内  报个红点 
            if (showRed > 0)
            {
                return IsPreviewActivityOpen(activityId) || CheckIsActivityOpen(activityId);
            }

            if (CheckIsActivityOpen(activityId) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            // 预览阶段 不报红点
            if (IsPreviewActivityOpen(activityId))
            {
                return false;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return false;
            }
            if (item.actvFinish)
            {
                return false;
            }
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }
            // An unclaimed daily free reward shows the red point for any activity type whose
            // config grants one.
            if (cfg.DailyReward > 0 && !item.receivedDailyFreeReward)
            {
                return true;
            }
            if (cfg.GuideScroll > 0)
            {
                // Each guide scroll id in the configured group is checked, and the first one with
                // a claimable reward decides.
                var info = GameCommon.Cfg.CGuideScroll.Instance.Group2IdDict.GetValueOrDefault(cfg.GuideScroll);
                foreach (int id in info.Vals.Keys)
                {
                    if (this.CheckCanReceiveActivityGuildReward(activityId, id))
                    {
                        return true;
                    }
                }
            }
            if (GameCommon.GameTime.Time < item.startTime)
            {
                return false;
            }
            // For chain pack activities a claimable free pack shows the red point; otherwise the
            // checks continue.
            if (cfg.ChainPackID > 0 && CheckCanShowGiftRedPoint(activityId))
            {
                return true;
            }
            // A matching case returns true only when its own check passes. If it fails, break
            // falls through to the later checks and the generic reward scan, so these types can
            // still light up from sub or progress items.
            switch (cfg.ActvType)
            {
                case GameCommon.Const.ActivityConst.GachaLuckyWheel:
                    int cnt = GameCommon.Activity.ActivityHotfixUtils.GetLuckWheelFreeCount(item.luckyWheelData, cfg.ContentID);
                    if (cnt > 0)
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.Exchange:
                    if (CheckCanShowExchangeRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.ExchangeHeroPiece:
                    if (CheckCanShowExchangeHeroPieceRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.Crafting:
                    if (CheckCanShowCraftingRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.Puzzle:
                    if (CheckCanShowPuzzleRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.BattlePassScore:
                    if (CheckCanShowBattlePassScoreRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.ReviveActivity:
                    if (CheckCanShowReviveRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.ProgressPack:
                    if (CheckCanShowProgressPackRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.KvkBattlePass:
                    if (CheckCanShowKvkBattlePassRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.GemRebate:
                    if (CheckCanShowDiamondRebateRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.KvkHighLandMonument:
                    if (CheckCanShowKvkMonumentRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.HeroSkillSell:
                    if (CheckCanShowHeroSkillSellRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.Underpants:
                    if (CheckCanShowUnderpantsRedPoint(activityId))
                        return true;
                    break;
                case GameCommon.Const.ActivityConst.Dwarf:
                    if (CheckCanShowDwarfRedPoint(activityId))
                        return true;
                    break;
                case  GameCommon.Const.ActivityConst.ActivityPiecesLimit:
                    // This type never shows a red point beyond the earlier daily, guide and gift
                    // checks.
                    return false;
                case  GameCommon.Const.ActivityConst.ContinuousVoyage:
                    if (CheckCanActivityVoyage(activityId))
                        return true;
                    break;
            }

            if (cfg.ActvType == GameCommon.Const.ActivityConst.Donate && CheckCanShowDonateRedPoint(activityId))
                return true;
            
            if (cfg.ActvType == GameCommon.Const.ActivityConst.TavernAdventure && CheckCanShowTavernAdventureRedPoint(activityId))
                return true;
            if (cfg.ActvType == GameCommon.Const.ActivityConst.HeroSecret && CheckCanShowHeroSecretRedPoint(activityId))
                return true;
            if (cfg.ActvType == GameCommon.Const.ActivityConst.HeroUpRoute && CheckCanShowHeroUpRouteRedPoint(activityId))
                return true;
            if (cfg.ActvType == GameCommon.Const.ActivityConst.Transport && CheckCanShowTransportRedPoint(activityId))
                return true;
            if (cfg.ActvType == GameCommon.Const.ActivityConst.UnionMerge && CheckCanShowUnionMergeRedPoint(activityId))
                return true;
            if (cfg.ActvType == GameCommon.Const.ActivityConst.WishingPool && CheckCanShowWishingPoolRedPoint(activityId))
                return true;
            if (cfg.ActvType == GameCommon.Const.ActivityConst.HeroChampionRoad && CheckCanShowHeroChampionRoadRedPoint(activityId))
                return true;
            // Lottery fund activities show nothing from the generic scan until purchased.
            if (cfg.ActvType == GameCommon.Const.ActivityConst.ActivityTaskFundLottery && !item.isPurchased)
            {
                return false;
            }
            if (cfg.ActvType == GameCommon.Const.ActivityConst.HeroUpTaskActivity)
            {
                // This type's result is final: the generic scan below never runs for it.
                return this.CheckCanReceiveActivityHeroUpReward(activityId);
            }
            if (cfg.ActvType == GameCommon.Const.ActivityConst.SeasonActivity && CheckCanShowKvkSeasonRedPoint(activityId))
            {
                return true;
            }
            // Visit gift: an unclaimed daily reward shows the red point; otherwise an unbought
            // pack hides it. Once the pack is bought, evaluation continues to the generic scan.
            if (cfg.ActvType == GameCommon.Const.ActivityConst.VisitPackGift)
            {
                if (!VisitDailyRewardIsReceived(activityId))
                    return true;
                if (!VisitPackGiftIsBuy(activityId))
                    return false;
            }
            if (cfg.ActvType == GameCommon.Const.ActivityConst.GvG && CheckCanShowGvGRedPoint(activityId))
            {
                return true;
            }
            // BattlePassScore was already handled by its switch case; returning here keeps the
            // generic scan from adding to it.
            if (cfg.ActvType == GameCommon.Const.ActivityConst.BattlePassScore)
            {
                return false;
            }
            if (item.allSubActivityFinished)
            {
                return false;
            }

            // The battle pass counts only when its data exists and is purchased. A finished sub id
            // not yet in receivedIds then has an unclaimed pass reward.
            bool hasBattlePass = item.battlePassData?.purchased ?? false;
            foreach ((int subId, alteria.ActivitySubItem subItem) in item.finishSubItems)
            {
                // 活动奖励可领取
                if (subItem.finished && !subItem.received)
                {
                    return true;
                }
                // 通行证领取
                if (hasBattlePass && subItem.finished && !item.battlePassData.receivedIds.Contains(subId))
                {
                    return true;
                }
            }
            foreach (KeyValuePair<int, alteria.ActivityProgressItem> progressItem in item.finishProgressItems)
            {
                if (progressItem.Value.finished && !progressItem.Value.received)
                {
                    return true;
                }
            }
            foreach (alteria.ActivityStageItem stageItem in item.stageItems.Values)
            {
                foreach (KeyValuePair<int, alteria.ActivitySubItem> stageSubItem in stageItem.finishSubItems)
                {
                    if (stageSubItem.Value.finished && !stageSubItem.Value.received)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks the chain's packs in config order and stops at the first pack that needs more
        /// total recharge than the player has paid. The first pack that can be bought decides the
        /// answer: true if it is free (bought with gems at price 0), false if it costs something.
        /// Example: pack A free but already bought, then B paid and buyable, gives false. A missing
        /// pack config returns false at once.
        /// </summary>
        public bool CheckCanShowGiftRedPoint(long activityId)
        {
            if (CheckIsActivityOpen(activityId) != CommonError.ErrCodeSuccess)
            {
                return false;
            }
            GameCommon.Cfg.CActvOnlineCfg cfg = GetActivityCfg(activityId);
            if (cfg == null || cfg.ChainPackID == 0)
            {
                return false;
            }
            var cfgChain = GameCommon.Cfg.CChainPack.I(cfg.ChainPackID);
            if (cfgChain == null)
                return false;
            var giftMeta = this.Player.GetMeta<GiftMeta>();
            // Gift info is looked up by the activity id; without it, no chain pack state exists to
            // check.
            if (giftMeta.GetGiftInfoByID(activityId) == null)
            {
                return false;
            }
            
            var cnt = this.GetMeta<PayMeta>().TotalPayMoney;
            foreach (var subPackId in cfgChain.PackList)
            {
                var subItem = GameCommon.Cfg.CPack.I(subPackId);
                if (subItem == null)
                {
                    return false;
                }

                if (subItem.RechargeAmount > cnt)
                {
                    // Packs after this one need at least as much recharge handling, so the loop
                    // stops rather than skipping.
                    break;
                }
                
                bool isFreeBox = subItem.UseGem && subItem.GemPrice == 0;
                var result = giftMeta.CheckCanBuyGift(activityId, false, new alteria.BuyGiftExtraInfo { subChainPackID = subPackId });
                if (isFreeBox)
                {
                    if (result)
                        return true;
                }
                else
                {
                    if (result)
                        return false;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Returns false for activities without a chain pack; otherwise the answer comes from
        /// GiftMeta.
        /// </summary>
        public bool CheckBuyAllChainGift(long activityId)
        {
            GameCommon.Cfg.CActvOnlineCfg cfg = GetActivityCfg(activityId);
            if (cfg == null || cfg.ChainPackID == 0)
            {
                return false;
            }

            return this.GetMeta<GiftMeta>().CheckBuyAllChainGift(activityId);
        }

        /// <summary>
        /// Returns true not only when every sub activity is done, but also when the data is missing
        /// or the current time is outside [startTime, endTime]. Callers therefore treat an absent
        /// or out-of-window activity as finished.
        /// </summary>
        public bool CheckAllSubActivityFinished(long activityId)
        {
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return true;
            }
            var time = GameCommon.GameTime.Time;
            if (time < item.startTime || time > item.endTime)
                return true;
            return item.allSubActivityFinished;
        }

        public ErrorCode ReceiveActivityAllReward(long activityId)
        {
            // All validation is delegated to CheckCanReceiveActivityAllReward, and its error code
            // is passed back unchanged.
            ErrorCode errCode = CheckCanReceiveActivityAllReward(activityId);
            if (errCode != CommonError.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.ReceiveActivityAllRewardReq
            {
                activityId = activityId
            };
            SendGameMsg(req);
            return CommonError.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Looks the id up in the activity data and sets only the local purchase flag; an unknown
        /// id is ignored. No message is sent.
        /// </summary>
        public void SetActivityGiftPurchased(long giftId)
        {
            var item = GetActivityData(giftId);
            if (item == null)
            {
                return;
            }
            item.isPurchased = true;
        }

        public ErrorCode ReceiveActivityReward(long activityId, int subActivityId)
        {
            // The request is sent only after local validation passes. A success result means it
            // was sent, not that the server granted the reward.
            ErrorCode errCode = CheckCanReceiveActivityReward(activityId, subActivityId);
            if (errCode != CommonError.ErrCodeSuccess)
            {
                return errCode;
            }
            var req = new alteria.ReceiveActivityRewardReq
            {
                activityId = activityId,
                subId = subActivityId
            };
            Player.SendGameMsg(req);
            return CommonError.ErrCodeSuccess;
        }
    }
}
