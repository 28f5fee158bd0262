/*
 * Handles the server replies for KVK season union access, and for creating, removing and resetting
 * expedition teleports, then runs the lucky wheel, progress pack, activity preview, push
 * notification, puzzle and revive parts of the activity meta. Request methods check locally first,
 * send a message only on success and return the error code, and the matching MsgHandler acks write
 * the server result into the activity data and fire refresh events. Preview state is kept in
 * mPreviewStartTimes and mPreviewEndTimes, which are always written together, plus the
 * mPreviewEndowItems cache and an expire queue that flags previews when their windows open.
 * Scheduled push ids live in mNotificationIDs, and the per-role "Activity_{id}" player pref holds
 * each activity's red-point flag.
 */
#pragma warning disable 7035, 0168

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mime;
using Cinemachine;
using alteria;
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using GameCommon.Pool;
using GameEvent;
using HedgehogTeam.EasyTouch;
using MongoDB.Bson;
using MoreMountains.Feedbacks;
using Network;
using Newtonsoft.Json;
using GARBEZO;
using GARBEZO.Localization;
using TGS;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<DataModel.ActivityData>
    {
        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnDonateKvkSeasonUnionAccessInfluenceAck(
            DonateKvkSeasonUnionAccessInfluenceAck ack)
        {
            // Runs on every ack; only the tip depends on the error code, and the accessed flag,
            // expedition access data and union item count below are updated whatever errCode is.
            D.I?.DebugFormat("OnDonateKvkSeasonUnionAccessInfluenceAck, code: {0}, actualUsedItemCount:{1}",
                ack.errCode, ack.actualUsedItemCount);
            // When the server used fewer items than were offered, a fixed return tip is shown;
            // otherwise the tip is formatted with the used count.
            if ((GameCommon.ErrorCode)ack.errCode == GameCommon.ErrCodeCommon.ErrCodeSuccess)
                UIHelper.PopTips(ack.actualUsedItemCount < ack.itemCount
                    ? "Text_Expd_Donate_Item_Return_tip"
                    : LocalizationMgr.Format("Text_Expd_Actv_Donate_tip", ack.actualUsedItemCount));

            // Updates the activity's own flag first, then forwards the union and influence data to
            // ExpdMeta and the used item count to UnionMeta.
            UpdateHasAccessed(ack.activityID, ack.hasAccessed);
            this.GetMeta<ExpdMeta>()
                .UpdateAccessData(ack.activityID, ack.unionID, ack.influence, ack.hasAccessUnions);
            this.GetMeta<UnionMeta>().OnUseInfluenceItem(ack.actualUsedItemCount);
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnUpdateActivityKvkSeasonUnionAccessedNtf(
            UpdateActivityKvkSeasonUnionAccessedNtf ntf)
        {
            D.I?.DebugFormat("UpdateActivityKvkSeasonUnionAccessed:{0}", ntf.activityId);
            // This notification carries no flag, so arriving here always marks the activity as
            // accessed.
            UpdateHasAccessed(ntf.activityId, true);
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnCreateExpdTpAck(CreateExpdTpAck ack)
        {
            D.I?.DebugFormat("OnCreateExpdTpAck:{0}", ack.unitID);
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnRemoveExpdTpAck(RemoveExpdTpAck ack)
        {
            D.I?.DebugFormat("OnRemoveExpdTpAck:{0}", ack.unitID);
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnResetCreateExpdTpCdAck(ResetCreateExpdTpCdAck ack)
        {
            D.I?.DebugFormat("OnResetCreateExpdTpCdAck:{0}", ack.errCode);
            // Only a successful reset shows the rebuild tip; failures only log.
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return;
            UIHelper.PopTips("Text_Expd_portal_Rebuild_Confirm_Tip1");
        }

        private void UpdateHasAccessed(long activityID, bool hasAccessed)
        {
            // Changes nothing when the activity or its kvkSeasonData is missing, so the ExpdTp red
            // point is refreshed only when the flag is actually stored.
            var activityData = GetActivityData(activityID);
            if (activityData is { kvkSeasonData: not null })
            {
                activityData.kvkSeasonData.hasAccessed = hasAccessed;
                Event.FireEvent(GameEvent.TEventType.RefreshRedPoint, Red.RedPointType.ExpdTp);
            }
        }

        #region 幸运转盘

        /// <summary>
        /// Returns the local check's error without sending anything; success only means the request
        /// was sent, and the wheel data changes when OnStartLuckyWheelAck arrives.
        /// </summary>
        public GameCommon.ErrorCode ReqStartLuckyWheel(long activityId, int count, bool isFree)
        {
            var ret = CheckCanStartLuckyWheel(activityId, count, isFree);
            if (ret != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return ret;
            SendGameMsg(new StartLuckyWheelReq
            {
                activityId = activityId,
                isFree = isFree,
                count = count
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        public GameCommon.ErrorCode ReqSkipLuckyWheelAnim(long activityId, bool isSKip)
        {
            // Only the activity's validity is checked; the skip flag itself is sent as given.
            var ret = CheckCanSkipLuckyWheelAnim(activityId);
            if (ret != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return ret;
            SendGameMsg(new SkipLuckyWheelAnimReq
            {
                activityId = activityId,
                isSkip = isSKip
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnStartLuckyWheelAck(StartLuckyWheelAck ack)
        {
            // Failed spins and acks for unknown activities leave the data and UI untouched.
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return;

            var itemInfo = GetActivityData(ack.activityId);
            if (itemInfo == null)
                return;

            // The server's wheel data replaces the local copy whole, including free and daily-used
            // counts.
            itemInfo.luckyWheelData = ack.luckyWheelData;

            // More than ten cards, or a stored skip flag, shows the reward list right away; for
            // example a ten-card spin plays the animation, while eleven cards always skip it.
            if (ack.luckyWheelData.isSKipAnim || ack.cardIds.Count > 10)
                UIHelper.ShowLuckyWheelRewards(ack.cardIds);
            else
                //开启转盘动画
                EventMgr.I.FireEvent(TEventType.OnStartLuckyWheel, ack.activityId, ack.cardIds);

            // The free-count and activity red points and the wheel UI are refreshed on both
            // branches, after the new data is stored.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ActivityLuckyWheelFreeCount);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
            EventMgr.I.FireEvent(TEventType.OnRefreshLuckyWheelUI, ack.activityId);
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnSkipLuckyWheelAnimAck(SkipLuckyWheelAnimAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return;

            var itemInfo = GetActivityData(ack.activityId);
            if (itemInfo == null)
                return;

            // Creates the wheel data when none exists yet, so the skip choice is kept even before
            // the first spin.
            itemInfo.luckyWheelData ??= new ActivityLuckyWheelData();
            itemInfo.luckyWheelData.isSKipAnim = ack.isSkip;
            EventMgr.I.FireEvent(TEventType.OnActvLuckyWheelSkipAnim, ack.activityId, ack.isSkip);
        }


        private GameCommon.ErrorCode CheckCanStartLuckyWheel(long activityId, int count, bool isFree)
        {
            // Validity is checked against the LuckyWheelNew date type before any counts are read.
            var errCode = CheckActivityIsValid(activityId, (int)DateType.LuckyWheelNew);
            if (errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return errCode;
            var itemInfo = GetActivityData(activityId);
            // A free spin only needs a free count above zero and does not check the daily limit or
            // items; count is not compared with the free count here.
            if (isFree)
            {
                if (ActivityHotfixUtils.GetLuckWheelFreeCount(itemInfo.luckyWheelData,
                        GetContentId(activityId)) <= 0)
                    return GameCommon.ErrCode.ErrCodeActivityLuckyWheelFreeCountNotEnough;
            }
            else
            {
                // Missing data counts as zero spins used today.
                var usedCount = itemInfo?.luckyWheelData?.dailyUsedCount ?? 0;
                var actvCfg = GetActivityCfg(activityId);
                if (actvCfg == null)
                    return GameCommon.ErrCode.ErrCodeActivityCfgNotFound;

                var luckWheel = CActvLuckyWheel.I(actvCfg.ContentID);
                // Max keeps the remainder from going below zero; for example OneDayMax 50 and 45
                // used leaves 5, so a request for 10 fails with the count error.
                var remainCount = Math.Max(0, luckWheel.OneDayMax - usedCount);
                if (remainCount < count)
                    return GameCommon.ErrCode.ErrCodeActivityLuckyWheelCountNotEnough;
                // The item cost comes from ActivityUtils.LuckyNeedItemNum with both the single and
                // the ten-spin item amounts, and the storage check then runs against the Consume
                // item.
                var needItemNum = ActivityUtils.LuckyNeedItemNum(count, luckWheel.ItemNum, luckWheel.ItemNum10);
                errCode = this.GetMeta<StorageMeta>().CheckItemEnough(luckWheel.Consume, needItemNum);
                if (errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                    return errCode;
            }

            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        private GameCommon.ErrorCode CheckCanSkipLuckyWheelAnim(long activityID)
        {
            return CheckActivityIsValid(activityID, (int)GameCommon.Activity.DateType.LuckyWheelNew);
        }

        #endregion

        #region 加速基建

        public bool CheckCanShowProgressPackRedPoint(long activityId)
        {
            // Shows the red point only while the activity is open and the final reward has become
            // claimable.
            if (CheckIsActivityOpen(activityId) != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return false;
            return GetFinalRewardStatus(activityId) == ActivityProgressPackDayStatus.UnLock;
        }

        public ActivityProgressPackDayItem GetProgressPackPackDayItem(long activityId, int packId)
        {
            var item = GetActivityData(activityId);
            // Looks up a day item by its pack id key; returns null when the activity or its
            // progress pack data is missing.
            if (item?.progressPackData != null)
                if (item.progressPackData.dayItems.TryGetValue(packId, out var dayItem))
                    return dayItem;

            return null;
        }

        public ActivityProgressPackDayItem GetProgressPackPackDayItemByDay(long activityId, int day)
        {
            var item = GetActivityData(activityId);
            // Linear scan over the values by day number; returns the first match, or null if no
            // item has that day.
            if (item?.progressPackData != null)
                foreach (var dayItem in item.progressPackData.dayItems.Values)
                    if (dayItem.day == day)
                        return dayItem;

            return null;
        }

        public ActivityProgressPackDayStatus GetProgressPackDayStatus(long activityId, int packId)
        {
            var item = GetProgressPackPackDayItem(activityId, packId);
            if (item == null)
                return ActivityProgressPackDayStatus.Lock;

            // The day index is the whole number of days since the activity's start time; for
            // example 2.5 days after start it is 2, so a day-3 item is still Lock and a day-2 item
            // can be UnLock.
            var actvDateTime = GameCommon.GameTime.GetUtcDateTime(GetActivityStartTime(activityId));
            var curDateTime = GameCommon.GameTime.GetUtcDateTime();
            var currentDay = (curDateTime - actvDateTime).Days;
            if (item.day > currentDay)
                return ActivityProgressPackDayStatus.Lock;

            // A gift with a purchase count above zero counts as Bought; a missing gift info leaves
            // an unlocked day as UnLock.
            var giftInfo = this.GetMeta<GiftMeta>().GetGiftInfoByID(item.giftId);
            if (giftInfo != null)
                if (giftInfo.purchaseNum > 0)
                    return ActivityProgressPackDayStatus.Bought;

            return ActivityProgressPackDayStatus.UnLock;
        }

        /// <summary>
        /// Here Bought means the final reward was already received and UnLock means every pack day
        /// was bought but nothing was claimed yet; every other case, including missing data or
        /// config, is Lock.
        /// </summary>
        public ActivityProgressPackDayStatus GetFinalRewardStatus(long activityId)
        {
            var item = GetActivityData(activityId);
            if (item?.progressPackData != null)
            {
                if (item.progressPackData.finalRewardReceived)
                    return ActivityProgressPackDayStatus.Bought;

                var cfg = GetActivityCfg(activityId);
                if (cfg == null)
                    return ActivityProgressPackDayStatus.Lock;

                var packCfg = CActvPack.I(cfg.ContentID);
                if (packCfg == null)
                    return ActivityProgressPackDayStatus.Lock;

                // Counts bought days over the configured PackList; for example three of three
                // bought gives UnLock, while two of three stays Lock.
                var times = 0;
                foreach (var dayId in packCfg.PackList)
                    if (GetProgressPackDayStatus(activityId, dayId) == ActivityProgressPackDayStatus.Bought)
                        times++;

                if (times >= packCfg.PackList.Count)
                    return ActivityProgressPackDayStatus.UnLock;
            }

            return ActivityProgressPackDayStatus.Lock;
        }

        public GameCommon.ErrorCode ReceiveFinalReward(long activityId)
        {
            // Repeats the checks of GetFinalRewardStatus but returns a separate error code for
            // each failing step, so callers can tell why the claim was refused.
            var item = GetActivityData(activityId);
            if (item == null)
                return GameCommon.ErrCode.ActivityDataNotFound;
            var data = item.progressPackData;
            if (data == null)
                return GameCommon.ErrCode.ActivityProgressPackDataNotFound;

            if (data.finalRewardReceived)
                return GameCommon.ErrCode.ActivityProgressPackFinalRewardAlreadyReceived;

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
                return GameCommon.ErrCode.ErrCodeActivityCfgNotFound;
            var packCfg = CActvPack.I(cfg.ContentID);
            if (null == packCfg)
                return GameCommon.ErrCode.ErrCodeActivityActvPackCfgNotFound;
            var times = 0;
            foreach (var dayId in packCfg.PackList)
                if (GetProgressPackDayStatus(activityId, dayId) == ActivityProgressPackDayStatus.Bought)
                    times++;

            // Every configured pack day must be Bought before the request is sent.
            if (times < packCfg.PackList.Count)
                return GameCommon.ErrCode.ActivityProgressPackNotAllBought;

            var req = new ReceiveActivityProgressPackFinalRewardReq
            {
                activityId = activityId
            };
            SendGameMsg(req);
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnReceiveActivityProgressPackFinalRewardAck(ReceiveActivityProgressPackFinalRewardAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return;

            var activityId = ack.activityId;
            var item = GetActivityData(activityId);
            if (item == null)
                return;

            var data = item.progressPackData;
            if (data == null)
                return;

            // The received flag is set only after the server confirms, and the
            // ActivityProgressPack event lets listeners redraw from that flag.
            data.finalRewardReceived = true;
            EventMgr.I.FireEvent(TEventType.ActivityProgressPack, ack.activityId);
        }

        #endregion

        #region 活动预告

        /// <summary>
        /// Returns zero for activities without a stored preview window.
        /// </summary>
        public long GetPreviewActivityEndTime(long activityID)
            => mPreviewEndTimes.GetValueOrDefault(activityID);

        /// <summary>
        /// Results are cached per config id after the first build, so later calls return the same
        /// list; a missing CActvOnline config returns null and caches nothing.
        /// </summary>
        public IReadOnlyList<EndowItemData> GetPreviewActivityEndowItems(int cfgId)
        {
            var cfg = CActvOnline.I(cfgId);
            if (cfg == null)
                return null;

            if (mPreviewEndowItems.TryGetValue(cfgId, out var items))
                return items;

            // Both pooled lists are given back when the method returns, so they are used only to
            // build the merged result.
            using var _ = ListPool<int>.Get(out var endowIDs);
            using var hideEndowPool = ListPool<int>.Get(out var hideEndowIDs);
            // Collects the rank rewards when a rank is set, then the preview rewards of the
            // trigger condition registered for this activity type; hideIDs is collected into a
            // separate list.
            if (cfg.RankID > 0) endowIDs.AddRange(ActivityUtils.GetRankReward(cfg.RankID));
            var condition = mTriggerConditions.GetValueOrDefault(cfg.ActvType);
            if (condition != null)
            {
                var subEndowIDs = condition.GetPreviewRewardIds(cfg.ContentID, out var hideIDs);
                if (subEndowIDs != null) endowIDs.AddRange(subEndowIDs);
                if (hideIDs != null) hideEndowIDs.AddRange(hideIDs);
            }

            // The cache stores the merged items built from the two id lists.
            mPreviewEndowItems[cfgId] = EndowHelper.GetPreviewEndowItemsAndMerge(endowIDs, hideEndowIDs);
            return mPreviewEndowItems[cfgId];
        }

        public IEnumerable<long> EnumeratePreviewActivityInfos()
        {
            // Yields lazily, so the dictionaries and the current time are read as the caller
            // iterates.
            var now = GameCommon.GameTime.Time;
            foreach (var kv in mPreviewStartTimes)
            {
                var activityID = kv.Key;
                // Activities that are already open are left out, so only upcoming ones inside
                // their preview window are listed.
                if (CheckIsActivityOpen(activityID) == GameCommon.ErrCodeCommon.ErrCodeSuccess)
                    continue;
                if (!CheckCanShowActivity((int)activityID, true))
                    continue;
                var startTime = kv.Value;
                // Reads the end time by direct index, relying on both dictionaries always being
                // written as a pair.
                var endTime = mPreviewEndTimes[activityID];
                if (now >= startTime && now <= endTime) yield return activityID;
            }
        }

        public bool IsPreviewActivityOpen(long activityID)
        {
            // An activity whose ark data has an ark activity id above zero is never treated as a
            // preview.
            if (GetActivityData(activityID)?.arkData?.arkActivityId > 0)
                return false;

            if (!mPreviewStartTimes.TryGetValue(activityID, out var startTime))
                return false;
            if (!mPreviewEndTimes.TryGetValue(activityID, out var endTime))
                return false;
            var now = GameCommon.GameTime.Time;
            // The window includes both ends: open from startTime up to and including endTime.
            return now >= startTime && now <= endTime;
        }

        /// <summary>
        /// Recomputes the preview window of one activity; unlike HandleAllPreviewActivity it
        /// neither clears other entries nor queues a start callback.
        /// </summary>
        public void HandlePreviewActivity(long activityID)
        {
            var meta = this.GetMeta<TimeCycleMeta>();
            var cfgId = (int)activityID;
            var cfg = CActvOnline.I(cfgId);
            if (cfg == null || cfg.PreviewTime == 0)
                return;
            // Uses the player's origin sea area unless the activity opens by time cycle sea area,
            // in which case the index of the first sea area is used.
            var seaIndex = (int)this.GetMeta<BasicMeta>().OriginSeaArea;
            if (IsTimeCycleSeaAreaOpenActivity(cfgId))
                seaIndex = SeaAreaConst.GetSeaAreaIndexFirstSeaArea((int)this.GetMeta<BasicMeta>().SeaArea);
            var timeCycleId = cfg.TimeController;
            var nextStartTime = meta.GetNextFireStartTime(timeCycleId, seaArea: seaIndex);
            // If the time cycle is open now, the red-point flag is reset to -1 before the window
            // is worked out.
            if (meta.IsTimeCycleOpen(timeCycleId, seaIndex))
                ResetActivityRedPoint(activityID);
            // The preview window ends at the next start of the time cycle and begins PreviewTime
            // earlier; for example next start 10000 with PreviewTime 3600 gives 6400 to 10000.
            var startTime = nextStartTime - cfg.PreviewTime;
            var endTime = nextStartTime;
            // A start time of zero or below, or a window that is already over, leaves the stored
            // values unchanged.
            if (startTime <= 0 || GameCommon.GameTime.Time >= endTime)
                return;
            mPreviewStartTimes[activityID] = startTime;
            mPreviewEndTimes[activityID] = endTime;
        }

        public void ResetActivityRedPoint(long activityID, int status = -1)
        {
            // Writes the per-role red-point flag, -1 by default, then fires a refresh so the
            // activity red point reads the new value.
            GamePlayerPrefs.SetByRole($"Activity_{activityID}", status);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        public void SetActivityFirstShowRedPoint(long activityID)
        {
            GamePlayerPrefs.SetByRole($"Activity_{activityID}", 1);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        public void HandleAllPreviewActivity()
        {
            // Rebuilds every preview window from scratch, so windows for activities that no longer
            // qualify are dropped.
            mPreviewEndTimes.Clear();
            mPreviewStartTimes.Clear();
            // The queue is created on first use and calls OnHandlerPreviewStartExpireTime when a
            // queued start time comes due.
            if (mPreviewExpireQueue == null)
                mPreviewExpireQueue =
                    new ExpireQueue<long>(OnHandlerPreviewStartExpireTime, G.Timer);
            var cfgIds = CActvOnline.Instance.PreviewActivityIds;
            var meta = this.GetMeta<TimeCycleMeta>();
            var now = GameCommon.GameTime.Time;
            // Entries queued by an earlier call are removed before the new start times are queued.
            mPreviewExpireQueue.Clear();
            var needRefresh = false;
            var playerSceneAreaIndex = (int)this.GetMeta<BasicMeta>().OriginSeaArea;
            var firstSeaAreaIndex =
                SeaAreaConst.GetSeaAreaIndexFirstSeaArea((int)this.GetMeta<BasicMeta>().SeaArea);
            foreach (var cfgId in cfgIds)
            {
                var cfg = CActvOnline.I(cfgId);
                if (cfg == null) continue;
                if (cfg.PreviewTime == 0) continue;
                if (!CheckCanShowActivity(cfgId, true)) continue;
                var seaIndex = playerSceneAreaIndex;
                if (IsTimeCycleSeaAreaOpenActivity(cfgId))
                    seaIndex = firstSeaAreaIndex;
                var timeCycleId = cfg.TimeController;

                var nextStartTime = meta.GetNextFireStartTime(timeCycleId, seaArea: seaIndex);
                if (meta.IsTimeCycleOpen(timeCycleId, seaIndex))
                {
                    // Same reset as ResetActivityRedPoint, but the single refresh is fired once
                    // after the loop.
                    GamePlayerPrefs.SetByRole($"Activity_{cfgId}", -1);
                    needRefresh = true;
                }

                var startTime = nextStartTime - cfg.PreviewTime;
                var endTime = nextStartTime;
                // Skips activities whose window start is not positive or whose window has already
                // ended, as HandlePreviewActivity does.
                if (startTime <= 0 || now >= endTime)
                    continue;
                mPreviewStartTimes[cfgId] = startTime;
                mPreviewEndTimes[cfgId] = endTime;
                // A window that is already open sets the flag to 1 at once unless it is 0; a
                // future window is queued to fire at its start time.
                if (now >= startTime)
                {
                    if (GamePlayerPrefs.GetIntByRole($"Activity_{cfgId}", -1) != 0)
                        GamePlayerPrefs.SetByRole($"Activity_{cfgId}", 1);
                    needRefresh = true;
                }
                else mPreviewExpireQueue.Put(startTime, cfgId);
            }

            // The UI and red point refresh once, and only when at least one flag was changed.
            if (needRefresh)
            {
                EventMgr.I.FireEvent(TEventType.OnRefreshActivityUI);
                EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
            }
        }

        private void OnHandlerPreviewStartExpireTime(long activityID)
        {
            // Sets the red-point flag to 1 unconditionally when a queued preview window starts,
            // even if it was 0.
            GamePlayerPrefs.SetByRole($"Activity_{activityID}", 1);
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityUI);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        private void ClearPreviewExpireQueue()
        {
            // After Destroy the field is set to null, so the next HandleAllPreviewActivity builds
            // a new queue.
            mPreviewExpireQueue?.Clear();
            mPreviewExpireQueue?.Destroy();
            mPreviewExpireQueue = null;
        }

        #endregion

        #region 强推

        /// <summary>
        /// Collects the activities whose recharge threshold falls in (last, now]; for example last
        /// 100 and now 500 with thresholds 50, 300, 600 picks only 300.
        /// </summary>
        private void OnPayOrder(long last, long now)
        {
            var cfgIds = new List<int>();
            foreach (var kv in CActvOnline.Instance.PlayerPay2ActivityIds)
            {
                if (kv.RechargeAmount <= last)
                    continue;
                // Stopping at the first threshold above now requires PlayerPay2ActivityIds to be
                // in ascending RechargeAmount order.
                if (kv.RechargeAmount > now) break;
                cfgIds.AddRange(kv.ActivityIds);
            }

            if (cfgIds.Count > 0) RefreshNotificationActivity(cfgIds);
        }

        private void OnPlayerLevelChanged(int last, int now)
        {
            var cfgIds = new List<int>();
            // Visits every level reached in this change; for example last 5 and now 8 visits 6, 7
            // and 8, and equal levels visit none.
            foreach (var i in Enumerable.Range(last + 1, now - last))
                if (CActvOnline.Instance.PlayerLevel2ActivityIds.TryGetValue(i, out var subIDs))
                    cfgIds.AddRange(subIDs.Vals);

            if (cfgIds.Count > 0) RefreshNotificationActivity(cfgIds);

            // Every registered trigger condition is told about the level change, even when no
            // activity ids were found.
            foreach (var condition in mTriggerConditions.Values) condition?.OnPlayerLevelChanged(last, now);
        }

        private void OnFunctionStateChange(int functionID, bool unlock)
        {
            // The unlock flag is not used; any state change of a mapped function reschedules its
            // activities.
            if (!CActvOnline.Instance.FunctionIdInderActivityIds.TryGetValue(functionID, out var cfgIds))
                return;
            RefreshNotificationActivity(cfgIds.Vals.ToList());
        }

        private void OnFunctionUnlockTaskFinished(int functionTaskID) => RefreshRedPoint();
        private void OnGetPlotReward(int dialogueId) => RefreshRedPoint();
        private void InitActivityDelayRed() => InitAllTransportShipRedPoint();

        private void RefreshNotificationActivity(List<int> cfgIds = null)
        {
            // Without a list, all marquee run-tip activity ids are used, or an empty list if that
            // config list is null.
            cfgIds ??= CActvOnline.Instance.MarqueeRuntipsActivityIds?.ToList() ?? new List<int>();

            foreach (var cfgId in cfgIds)
            {
                // Activities that already have a stored notification id are skipped, so a push is
                // scheduled at most once per activity until it is cancelled.
                if (mNotificationIDs.ContainsKey(cfgId))
                    continue;
                if (!CheckCanShowActivity(cfgId, true))
                    continue;
                ActivityRefreshNotification(cfgId);
            }
        }

        private void ActivityRefreshNotification(int cfgId)
        {
            var cfg = CActvOnline.I(cfgId);
            // Configs without a marquee run-tip id above zero get no push.
            if ((cfg?.MarqueeRuntipsID ?? 0) <= 0)
                return; //没有强推功能
            // The push time is the time cycle's next start, read without a sea area argument.
            var timeCycle = G.Player.GetMeta<TimeCycleMeta>().GetNextFireStartTime(cfg.TimeController);
            Activity_ScheduleNotification(cfgId, timeCycle, cfg.MarqueeRuntipsID);
        }

        private void Activity_ScheduleNotification(int activityCfgId, long time, int marqueeRuntipsID)
        {
            // Any earlier push for this activity is cancelled first, so at most one id is stored
            // per activity.
            Activity_CancelNotification(activityCfgId);
            // Times that are not in the future schedule nothing, and the activity is left without
            // a stored id.
            if (time <= GameCommon.GameTime.Time)
                return;
            var id = Singleton<TgsHelper>.Instance.ScheduleNotification(marqueeRuntipsID, time);
            mNotificationIDs[activityCfgId] = id;
        }

        private void Activity_CancelNotification(int activityCfgId)
        {
            // An id of zero means nothing is stored for this activity, so there is nothing to
            // cancel.
            var id = mNotificationIDs.GetValueOrDefault(activityCfgId);
            if (id == 0) return;
            Singleton<TgsHelper>.Instance.CancelNotification(id);
            mNotificationIDs.Remove(activityCfgId);
        }

        #endregion

        #region 拼布

        private bool CheckCanShowPuzzleRedPoint(long activityId)
        {
            // Shows the puzzle red point when a task is finished but not received, or a progress
            // reward is reached but not received.
            var errCode = CheckActivityIsValid(activityId, (int)DateType.Puzzle);
            if (errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess) return false;
            var cfg = CActvPuzzle.I(GetContentId(activityId));
            if (null != cfg)
            {
                // Tasks are checked before progress rewards, and the first unclaimed entry returns
                // true.
                if (CActvPuzzleTask.Instance.GroupInfo.TryGetValue(cfg.TaskGroup, out var taskGroup))
                    foreach (var id in taskGroup.IDs)
                        if (CheckSubActivityFinished(activityId, id) && !CheckSubActivityReceived(activityId, id))
                            return true;

                if (CActvPuzzleReward.Instance.GroupInfo.TryGetValue(cfg.RewardGroup, out var rewardGroup))
                    foreach (var id in rewardGroup.IDs)
                        if (CheckActivityProgressFinished(activityId, id) &&
                            !CheckActivityProgressReceived(activityId, id))
                            return true;
            }

            return false;
        }

        public GameCommon.ErrorCode FastFinishActivityPuzzleSquare(long activityId, int subActivityId)
        {
            var errCode = CheckActivityIsValid(activityId, (int)DateType.Puzzle);
            if (errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess) return errCode;

            var cfg = CActvPuzzleTask.I(subActivityId);
            if (null == cfg)
                return GameCommon.ErrCode.ErrCodeActivityPuzzleTaskCfgNotFound;

            // A task whose FinishCost is zero or below cannot be fast-finished.
            if (cfg.FinishCost <= 0)
                return GameCommon.ErrCode.ErrCodeActivityPuzzleTaskCanNotFastFinish;

            // The item check runs before the finished and received checks, so a task that is
            // already done but unaffordable reports the item error.
            var itemErrCode = this.GetMeta<StorageMeta>().CheckItemEnough(1002, cfg.FinishCost, null, false);
            if (itemErrCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return itemErrCode;

            if (CheckSubActivityFinished(activityId, subActivityId))
                return GameCommon.ErrCode.ErrCodeActivityAlreadyFinished;

            if (CheckSubActivityReceived(activityId, subActivityId))
                return GameCommon.ErrCode.ErrCodeActivityAlreadyGetReward;

            SendGameMsg(new ActivityPuzzleTaskFinishReq
            {
                activityId = activityId,
                taskCfgID = subActivityId
            });
            return GameCommon.ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(GameCommon.MsgScopeType.Role)]
        private void OnActivityPuzzleTaskFinishAck(ActivityPuzzleTaskFinishAck ack)
        {
            if ((GameCommon.ErrorCode)ack.errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return;

            // Only the red points are refreshed here; the task data is not changed in this
            // handler.
            RefreshRedPoint();
        }

        #endregion

        #region 战后医疗

        private bool CheckCanShowReviveRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int)DateType.Revive) !=
                GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return false;

            // The rate red point counts only until ReadReviveRate has been called, while the help
            // red point is checked every time.
            if (!mReadReviveRate && CheckCanShowReviveRateRedPoint(activityId))
                return true;
            if (CheckCanShowReviveHelpRedPoint(activityId))
                return true;

            return false;
        }

        public bool CheckCanShowReviveRateRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, (int)DateType.Revive) !=
                GameCommon.ErrCodeCommon.ErrCodeSuccess)
                return false;
            var itemInfo = GetActivityData(activityId);
            if (itemInfo?.reviveData == null)
                return false;
            // The curable amount is the smaller of the rate share of the dead, with the rate in
            // ten-thousandths, and the dead still uncured; for example 1000 dead, rate 3000 and
            // 850 cured gives min(300, 150) = 150.
            var totalDead = itemInfo.reviveData.deathSoldiers.Values.Sum();
            var totalCure = itemInfo.reviveData.cureSoldiers.Values.Sum();
            var maxCurableAmount = Math.Min((int)Math.Ceiling(0.0001 * totalDead * itemInfo.reviveData.curReviveRate),
                totalDead - totalCure);
            return maxCurableAmount > 0;
        }

        public void ReadReviveRate()
        {
            // Runs once; later calls return before firing another red-point refresh.
            if (mReadReviveRate) return;
            mReadReviveRate = true;
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.Activity);
        }

        #endregion
    }
}
