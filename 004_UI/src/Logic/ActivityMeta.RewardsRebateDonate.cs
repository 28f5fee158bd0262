/*
 * Validates and sends the player's activity reward, daily-rank, diamond-rebate and donation
 * requests, and applies the server's replies to the cached activity data. Each Check method
 * compares the activity config from GetActivityCfg with the per-activity state in
 * Data.activityDict and returns the first failing ErrorCode, so the order of its checks decides
 * which error a caller sees. Each Req method runs its check, sends one message through SendGameMsg
 * and returns success at once, before any reply. The matching MsgHandler method later drops a
 * failed reply, or else writes the reply's values into the activity data and usually fires an
 * EventMgr event. Red-point queries read the same state as the claim checks, so a handler that
 * records a claim or a new total also changes what those queries return.
 */
using System;
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using UnityEngine;
using Framework;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Pool;
using Red;

namespace Logic
{
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        
        /// <summary>
        /// 检查公会活动奖励是否可以领取
        /// </summary>
        public ErrorCode CheckCanReceiveActivityGuildReward(long activityId, int guildRewardId)
        {
            // The activity-open check runs first, and its failure code is handed back unchanged
            // before the config or the received set is read.
            ErrorCode errCode = CheckIsActivityOpen(activityId);
            if (!errCode)
            {
                return errCode;
            }

            // The config rule is checked against the stored data's cfgID, not against the activity
            // id passed in.
            var activityData = GetActivityData(activityId);
            // 配置校验
            if (!GameCommon.Activity.ActivityHotfixUtils.CheckGuildRewardLegal(activityData.cfgID, guildRewardId))
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // A guild reward id already in ReviveGuideRewardSet is reported as already received,
            // so each id passes this check only until it is recorded there.
            var received = activityData.ReviveGuideRewardSet.Contains(guildRewardId);
            if (received)
            {
                return ErrCode.ErrCodeActivityAlreadyGetGuildReward;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 检查子活动奖励是否可以领取
        /// </summary>
        public ErrorCode CheckCanReceiveActivityReward(long activityId, int subActivityId)
        {
            // Checks stop at the first failure in this order: open state, config, stored data,
            // whole-activity finish, all sub items finished, sub item present, sub item finished,
            // received, then purchase. A sub item with no entry in finishSubItems is reported as
            // not finished rather than as an unknown id.
            ErrorCode errCode = CheckIsActivityOpen(activityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            // actvFinish is tested before allSubActivityFinished, so an activity with both flags
            // set reports ErrCodeActivityAlreadyFinish.
            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            if (!activityData.finishSubItems.TryGetValue(subActivityId, out var subItem))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            // 子活动未完成
            if (!subItem.finished)
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            // 已领取过
            if (subItem.received && cfg.ActvType != 22)
            {
                // For activity type 22 a received sub item does not stop the check, so the same
                // sub item can pass again after it has been claimed.
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            // 检查礼包活动是否购买
            if (cfg.ActvType == 27 && !activityData.isPurchased)
            {
                // For activity type 27 the purchase flag is read from the activity data itself.
                return ErrCode.ActvGiftNotBuy;
            }
            
            // For activity type 56 the purchase is read from GiftMeta instead: the gift info is
            // looked up by the activity id, and its cfgID must have a purchase count above zero.
            if (cfg.ActvType == 56)
            {
                var giftInfo = GetMeta<GiftMeta>().GetGiftInfoByID(activityId);
                if (GetMeta<GiftMeta>().GetGiftPurchaseNum(giftInfo.cfgID) <= 0)
                {
                    return ErrCode.ActvGiftNotBuy;            
                }
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        
        /// <summary>
        /// 检查子宝箱活动奖励是否可以领取
        /// </summary>
        private ErrorCode CheckCanReceiveActivityStageReward(long activityId, int stageId, int subActivityId)
        {
            // Unlike the sub-activity check, this one does not call CheckIsActivityOpen. It looks
            // the sub item up two levels deep, first the stage in stageItems and then the sub item
            // inside that stage, and a missing stage and a missing sub item both report
            // ErrCodeActivityNotFinished.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            if (!activityData.stageItems.TryGetValue(stageId, out var activityStageitem))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            if (!activityStageitem.finishSubItems.TryGetValue(subActivityId, out var subItem))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            // 子活动未完成
            if (!subItem.finished)
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            // 宝箱已领取过
            if (subItem.received)
            {
                // A received sub item is rejected here for every activity type, with no type-based
                // exception.
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查活动一键领取子活动奖励是否可以领取
        /// </summary>
        private ErrorCode CheckCanReceiveActivityAllReward(long activityId)
        {
            // Used for a one-key claim, this looks only at whole-activity state, union membership
            // and the type-27 purchase flag; no sub item is inspected, so success does not by
            // itself mean that an unclaimed sub item exists.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.ContainsKey(activityId))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            // The union requirement applies only when the activity type is listed in both
            // UnionSubActivityRewardNeedCheckHasUnion and UnionProgressRewardNeedCheckHasUnion and
            // the player has no union.
            if (ActivityConst.UnionSubActivityRewardNeedCheckHasUnion.Contains(cfg.ActvType) && ActivityConst.UnionProgressRewardNeedCheckHasUnion.Contains(cfg.ActvType)
                                                                                              && !Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion; 
            }
            
            // The indexer cannot throw here because ContainsKey passed above.
            var activityData = Data.activityDict[activityId];
            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            // 检查礼包活动是否购买
            if (cfg.ActvType == 27 && !activityData.isPurchased)
            {
                return ErrCode.ActvGiftNotBuy;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查活动一键领取进度奖励是否可以领取
        /// </summary>
        private ErrorCode CheckCanReceiveActivityAllProgressReward(long activityId)
        {
            // Same opening checks as the other claim checks, followed by a union check and a scan
            // for any claimable progress item.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            // For the one-key progress claim only UnionProgressRewardNeedCheckHasUnion decides
            // whether a union is required.
            if (ActivityConst.UnionProgressRewardNeedCheckHasUnion.Contains(cfg.ActvType)
                && !Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion; 
            }

            // The loop returns success on the first progress item that is finished and not
            // received. With no progress items, or with every item unfinished or already received,
            // the result is ErrCodeActivityAlreadyGetReward.
            foreach (var progressItem in activityData.finishProgressItems.Values)
            {
                if (progressItem.finished && !progressItem.received)
                {
                    return ErrCodeCommon.ErrCodeSuccess;
                }
            }

            return ErrCode.ErrCodeActivityAlreadyGetReward;
        }

        /// <summary>
        /// 检查活动进度奖励是否可以领取
        /// </summary>
        private ErrorCode CheckCanReceiveActivityProgressReward(long activityId, int progressId)
        {
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            // An unknown progress id is reported as not finished. This presence check runs before
            // the union check, so a missing id is reported even when the player also lacks a
            // union.
            if (!activityData.finishProgressItems.ContainsKey(progressId))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }

            // The single progress claim uses UnionSubActivityRewardNeedCheckHasUnion, while the
            // one-key progress check uses UnionProgressRewardNeedCheckHasUnion.
            if (ActivityConst.UnionSubActivityRewardNeedCheckHasUnion.Contains(cfg.ActvType)
                && !Player.GetMeta<UnionMeta>().HaveUnion)
            {
                return ErrCode.ErrCodePlayerHasNotJoinedUnion;
            }

            var progressItem = activityData.finishProgressItems[progressId];
            if (!progressItem.finished)
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }
            
            if (progressItem.received)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查活动是否可以领取每天免费奖励
        /// </summary>
        private ErrorCode CheckCanReceiveActivityDailyFreeReward(long activityId)
        {
            // allSubActivityFinished is not consulted for the daily free reward, only the
            // whole-activity finish flag.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            // A DailyReward of 0 in the config means the activity has no daily free reward; this
            // is tested before the received flag.
            if (cfg.DailyReward == 0)
            {
                return ErrCode.ErrCodeActivityNotHaveDailyFreeReward;
            }

            if (activityData.receivedDailyFreeReward)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;  
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查活动是否可以重签
        /// </summary>
        private ErrorCode CheckCanActivityResign(long activityId, int subActivityId)
        {
            // The resign check starts with the same config, data and finish tests as the claim
            // checks.
            if (GetActivityCfg(activityId) == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            // A sub item with no entry in finishSubItems goes straight on to the config checks. An
            // entry that is finished but not received is rejected with
            // ErrCodeActivityAlreadyFinished, since it must be claimed rather than re-signed.
            if (activityData.finishSubItems.TryGetValue(subActivityId, out var subItem))
            {
                // 签到已领取，活动完成 
                if (subItem.received)
                {
                    return ErrCode.ErrCodeActivityAlreadyGetReward;
                }

                // 已完成状态下不允许重签，需要等待领取 
                if (subItem.finished)
                {
                    return ErrCode.ErrCodeActivityAlreadyFinished;
                }
            }

            // The login config is looked up by the sub-activity id, and its StageID must not
            // exceed the activity's current stage: stage 2 with a StageID of 3 gives
            // ErrCodeActivityResignNotOpened.
            var cfgLogin = CActvLogin.I(subActivityId);
            if (cfgLogin == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (activityData.stage < cfgLogin.StageID)
            {
                return ErrCode.ErrCodeActivityResignNotOpened;
            }

            // The final result is whatever ResMeta.IsResEnough returns for resource 1002 and the
            // configured ReSignCost, so a shortage surfaces as that method's error code.
            var cost = cfgLogin.ReSignCost;
            return Player.GetMeta<ResMeta>().IsResEnough(1002, cost);
        }
        
        /// <summary>
        /// 检查活动是否有效
        /// </summary>
        public ErrorCode CheckActivityIsValid(long activityId, int actvType, bool checkActvEndShowTime = false)
        {
            // checkActvEndShowTime is passed on to CheckIsActivityOpen; the donate total-score
            // request sets it to true. After that the stored data must exist and not be finished,
            // and the config's ActvType must equal the caller's expected type, so an activity id
            // of another kind gives ErrCodeActivityTypeNotMatch.
            ErrorCode errCode = CheckIsActivityOpen(activityId, checkActvEndShowTime);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            var data = GetActivityData(activityId);
            if (data == null)
            {
                return ErrCode.ErrCodeActivityNotExisted;
            }

            if (data.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (cfg.ActvType != actvType)
            {
                return ErrCode.ErrCodeActivityTypeNotMatch;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 检查是否可以领取所有未领取的活动通行证任务
        /// </summary>
        private ErrorCode CheckCanReceiveAllActivityBattlePassRewards(long activityId)
        {
            // The battle-pass check first runs the usual config, data and finish tests, then scans
            // the sub items for anything still to claim.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            if (!Data.activityDict.TryGetValue(activityId, out var activityData))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (activityData.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }

            if (activityData.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }

            // Both lists come from ListPool and are returned when the using declarations go out of
            // scope at method exit, on every return path.
            using var pooledItem1 = ListPool<int>.Get(out var needReceivedIds);
            using var pooledItem2 = ListPool<int>.Get(out var needReceivedVipIds);

            // needReceivedIds collects sub items that are finished and not received.
            // needReceivedVipIds collects sub items missing from battlePassData.receivedIds, only
            // when battlePassData exists and purchased is set; the finished flag is not part of
            // that second test.
            foreach (var subItem in activityData.finishSubItems)
            {
                if (subItem.Value.finished && !subItem.Value.received)
                {
                    needReceivedIds.Add(subItem.Key);
                }

                if (activityData.battlePassData != null
                    && activityData.battlePassData.purchased
                    && !activityData.battlePassData.receivedIds.Contains(subItem.Key))
                {
                    needReceivedVipIds.Add(subItem.Key);
                }
            }

            // The lists are used only for their counts: the check succeeds when either one is
            // non-empty.
            if (needReceivedVipIds.Count == 0 && needReceivedIds.Count == 0)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }
                
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 重置日刷新类付费礼包
        /// </summary>
        private void ResetDayRefreshChainPack()
        {
            // Walks every stored activity; for each whose config exists, has a ChainPackID above
            // zero and has PackDailyRefresh set, it asks GiftMeta to reset the daily chain gift
            // keyed by the activity id. Activities without a config are skipped silently.
            foreach (var data in Data.activityDict.Values)
            {
                var cfg = GetActivityCfg(data.activityId);
                if (cfg == null)
                {
                    continue;
                }

                if (cfg.ChainPackID <= 0)
                {
                    continue;
                }

                if (cfg.PackDailyRefresh)
                {
                    GetMeta<GiftMeta>().ResetDayChainGift(data.activityId);
                }
            }
        }
        
        /// <summary>
        /// 刷新红点逻辑
        /// </summary>
        private void RefreshRedPoint()
        {
            // Fires one RefreshRedPoint event for each activity-related red-point type, eight in
            // all, so listeners for every one of these types are told to refresh.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivitySubItem);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityGuideReward);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityStage);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityLuckyWheel);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityProgress);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityUnderpants);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityScoreGuildInternalReward);
        }

        #region 每日排行
        
        /// <summary>
        /// 请求拉取每日排行
        /// </summary>
        public ErrorCode ReqPullServerActivityDailyRankPlayerInfos(long activityId)
        {
            // The request goes out only after the activity passes the type-48 validity check;
            // success means the request was sent, and the rank data arrives later in
            // OnActivityDailyRankGetRankInfoAck.
            ErrorCode ret = CheckCanPullServerActivityDailyRankPlayerInfos(activityId);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            SendGameMsg(new ActivityDailyRankGetRankInfoReq()
            {
                activityId = activityId
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnActivityDailyRankGetRankInfoAck(ActivityDailyRankGetRankInfoAck ack)
        {
            // A failed reply is dropped with no event. On success only rankType is stored locally,
            // while the player list itself is handed to listeners through the
            // DailyRankUpdatePlayerInfos event.
            ErrorCode ret = (ErrorCode) ack.errCode;
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            // Nothing is stored or fired when the activity or its dailyRankData is absent.
            var data = GetActivityData(ack.activityId);
            if (data == null || data.dailyRankData == null)
            {
                return;
            }

            data.dailyRankData.rankType = ack.rankType;
            EventMgr.I.FireEvent(TEventType.DailyRankUpdatePlayerInfos, ack.playerInfos);
        }

        private ErrorCode CheckCanPullServerActivityDailyRankPlayerInfos(long activityId)
        {
            // This is CheckActivityIsValid with activity type 48 and the default end-show-time
            // flag.
            ErrorCode ret = CheckActivityIsValid(activityId, 48);
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return ret;
            }

            return ErrCodeCommon.ErrCodeSuccess;
        }
        #endregion

        #region 钻石返利
        public bool CheckCanShowDiamondRebateRedPoint(long activityId)
        {
            // The red point shows exactly when an unlocked, unclaimed rebate day exists.
            return CheckHasUnReceiveActivityDiamondRebateReward(activityId);
        }
        
        /// <summary>
        /// 检查钻石返利活动是否有未领取的奖励
        /// </summary>
        public bool CheckHasUnReceiveActivityDiamondRebateReward(long activityId)
        {
            // A missing activity, rebate data or rebate config gives false rather than an error.
            var data = GetActivityData(activityId);
            if (data == null)
            {
                return false;
            }
            
            if (data.diamondRebateData == null)
            {
                return false;
            }
            
            // The rebate config is found through the activity config's ContentID.
            var cfg = CDiamondRebateMain.I(GetActivityCfg(activityId).ContentID);
            if (cfg == null)
            {
                return false;
            }
            
            // Rebates begin after the spending phase, which ends at startTime + DurationCost. At
            // that exact instant or before it nothing counts as claimable, and fewer than 5
            // diamonds spent never gives a red point.
            long curTime = GameTime.Time;
            var endTime = data.startTime + cfg.DurationCost;
            if (curTime <= endTime || data.diamondRebateData.totalCostDiamond < 5L)
            {
                return false;
            }

            // Day i of the five unlocks at endTime + (i - 1) * RebateTime. With endTime 1000 and
            // RebateTime 100, at time 1250 days 1 to 3 are open; if days 1 and 2 are in
            // receivedDays, day 3 makes this return true.
            for (var i = 1; i <= 5; i++)
            {
                if (data.diamondRebateData.receivedDays.Contains(i))
                {
                    continue;
                }
                if (curTime < endTime + (i - 1) * cfg.RebateTime)
                {
                    continue;
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// 获取某一天返利数量
        /// </summary>
        public long GetDayRebateNum(long activityId, int day)
        {
            var data = GetActivityData(activityId);
            if (data == null)
            {
                return 0;
            }
            
            // Only days 1 to 5 have a rebate; any other day returns 0.
            if (day < 1 || day > 5)
            {
                return 0;
            }
            
            // The rebate data is created empty when absent, so the reads below do not hit null.
            data.diamondRebateData ??= new ActivityDiamondRebateData();

            var cfg = CDiamondRebateMain.I(GetActivityCfg(activityId).ContentID);
            if (cfg == null)
            {
                return 0;
            }

            // Under 5 spent diamonds, no day gets a rebate.
            if (data.diamondRebateData.totalCostDiamond < 5L)
            {
                return 0;
            }

            // The spent total is capped at LimitNum and split evenly over five days, and the
            // remainder goes one each to the last days. With 23 spent and a cap of 100: 23 / 5 = 4
            // and 23 % 5 = 3, so days 3, 4 and 5 (day > 5 - 3) get 5 and days 1 and 2 get 4, which
            // adds back up to 23.
            long totalCostNum = Math.Min(data.diamondRebateData.totalCostDiamond, cfg.LimitNum);
            var singleNum = totalCostNum / 5L;
            var restNum = totalCostNum % 5L;

            return singleNum + (day > 5L - restNum ? 1 : 0);
        }
        
        /// <summary>
        /// 领取钻石返利某一天的奖励
        /// </summary>
        public ErrorCode ReceiveDiamondRebateDayReward(long activityId, int day)
        {
            // Every check runs locally before the request is sent: data, day range, config, unlock
            // time, not already received, then a positive amount from GetDayRebateNum.
            var data = GetActivityData(activityId);
            if (data == null)
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }

            if (day < 1 || day > 5)
            {
                return ErrCode.ErrCodeActivityDiamondRebateDayInvalid;  
            }
            
            data.diamondRebateData ??= new ActivityDiamondRebateData();
            
            var cfg = CDiamondRebateMain.I(GetActivityCfg(activityId).ContentID);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityDiamondRebateCfgNotFound;
            }
            
            long curTime = GameTime.Time;
            // Here day 1 unlocks at startTime + DurationCost inclusive, and each later day unlocks
            // RebateTime after the one before it.
            if (curTime < data.startTime + cfg.DurationCost + (day - 1) * cfg.RebateTime)
            {
                return ErrCode.ErrCodeActivityDiamondRebateTimeNotReached;
            }   
            
            if (data.diamondRebateData.receivedDays.Contains(day))
            {
                return ErrCode.ErrCodeActivityDiamondRebateDayAlreadyReceived; 
            }

            // A zero amount, for example after fewer than 5 spent diamonds, blocks the request
            // with ErrCodeActivityDiamondRebateNumberIsValid.
            long rebateNum = GetDayRebateNum(activityId, day);
            if (rebateNum <= 0)
            {
                return ErrCode.ErrCodeActivityDiamondRebateNumberIsValid;
            }
            
            // The day is added to receivedDays in OnActivityDiamondRebateReceiveRewardAck, not
            // here.
            SendGameMsg(new ActivityDiamondRebateReceiveRewardReq()
            {
                activityId = activityId,
                day = day
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 钻石活动消耗数量变化
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateActivityDiamondRebateTotalCostDiamondNtf(UpdateActivityDiamondRebateTotalCostDiamondNtf ntf)
        {
            // The server's total replaces the stored one rather than adding to it; GetDayRebateNum
            // and the rebate red-point check read this value.
            var data = GetActivityData(ntf.activityId);
            if (data == null)
            {
                return;
            }
            
            data.diamondRebateData ??= new ActivityDiamondRebateData();
            data.diamondRebateData.totalCostDiamond = ntf.totalCostDiamond;
            
            EventMgr.I.FireEvent(TEventType.ActivityDiamondRebateTotalCostDiamondUpdate, ntf.activityId);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        private void OnActivityDiamondRebateReceiveRewardAck(ActivityDiamondRebateReceiveRewardAck ack)
        {
            // A failed reply is dropped without changing receivedDays or firing the event.
            ErrorCode ret = (ErrorCode) ack.errCode;
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            var data = GetActivityData(ack.activityId);
            if (data == null)
            {
                return;
            }
            
            data.diamondRebateData ??= new ActivityDiamondRebateData();
            // Recording the day makes both the red-point loop and ReceiveDiamondRebateDayReward
            // skip it from now on.
            data.diamondRebateData.receivedDays.Add(ack.day);

            EventMgr.I.FireEvent(TEventType.ActivityDiamondRebateReceiveReward);
        }
        #endregion
        
        #region 捐赠

        /// <summary>
        /// 检查某一捐献活动可是是否有红点，一口气检查全部需要捐赠的道具
        /// 所以不用被 CheckCanShowDonateItemRedPoint 调用
        /// </summary>
        public bool CheckCanShowDonateRedPoint(long activityId)
        {
            // 活动不存在
            if (CheckActivityIsValid(activityId,
                    31) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            // Once the activity is valid as type 31, the donate config is found through ContentID,
            // and its ItemGroup selects a group of donate items from
            // CActvDonateItem.Group2ItemIDs.
            var cfg      = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }

            var donateCfg = CActvDonate.I(cfg.ContentID);
            if (donateCfg == null)
            {
                return false;
            }

            var data     = GetActivityData(activityId);
            // donateData is created when absent, so the item and request checks can read it.
            data.donateData ??= new ActivityDonateData();
            if (!CActvDonateItem.Instance.Group2ItemIDs.TryGetValue(donateCfg.ItemGroup, out var cfgGroup))
            {
                return false;
            }
            
            // Each value in the group is passed as a donate-item config id to
            // CheckCanShowDonateItemRedPoint. The first donatable item returns true, and only when
            // none is donatable does the help-request red point decide.
            foreach ((_, var itemId) in cfgGroup.Vals)
            {
                if (CheckCanShowDonateItemRedPoint(activityId, itemId))
                {
                    return true;
                }
            }
            
            return CheckCanShowDonateRequestRedPoint(activityId);
        }
        
        /// <summary>
        /// 检查某一捐献活动对应的道具是否可以捐献（用于红点显示）
        /// </summary>
        public bool CheckCanShowDonateItemRedPoint(long activityId, int donateItemCfgId)
        {
            // 活动不存在
            if (CheckActivityIsValid(activityId,
                    31) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var cfg      = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }

            var donateCfg = CActvDonate.I(cfg.ContentID);
            if (donateCfg == null)
            {
                return false;
            }

            var data     = GetActivityData(activityId);
            // Storage is read through the global player, while the other metas here are reached
            // through this meta.
            var storageMeta = G.Player.GetMeta<StorageMeta>();
            data.donateData ??= new ActivityDonateData();
            
            // 检查是否还有捐赠次数剩余且背包有捐赠道具
            CActvDonateItemCfg cfgActvDonateItem = CActvDonateItem.I(donateItemCfgId);  
            // An item counts only when ActivityUtils.CheckActivityDonateNeedDay accepts it for the
            // group and the activity's start time, today's donated amount for its ItemID (read as
            // 0 when absent) is below MaxDonateNum, and storage holds at least one of it.
            if (ActivityUtils.CheckActivityDonateNeedDay(donateCfg.ItemGroup, data.startTime,
                    cfgActvDonateItem.ItemID)
                && data.donateData.dayDonateItems.GetValueOrDefault(cfgActvDonateItem.ItemID, 0L)
                < cfgActvDonateItem.MaxDonateNum)
            {
                return storageMeta.CheckItemEnough(cfgActvDonateItem.ItemID, 1);
            }

            return false;
        }
        
        /// <summary>
        /// 检查捐献活动的求助是否有红点
        /// </summary>
        public bool CheckCanShowDonateRequestRedPoint(long activityId)
        {
            // 活动不存在
            if (CheckActivityIsValid(activityId,
                    31) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }

            var cfg      = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return false;
            }

            var donateCfg = CActvDonate.I(cfg.ContentID);
            if (donateCfg == null)
            {
                return false;
            }

            // donateData is created when absent, so the help fields below can be read.
            var data     = GetActivityData(activityId);
            data.donateData ??= new ActivityDonateData();
            
            // Without union help info, or without an entry for this player, the red point shows
            // while dailyHelpCount is below the config's RequestCount, so 1 of 3 requests used
            // gives true. With an entry, it shows only when that entry has gifts in giftInfo.
            if (data.donateData.unionHelpInfo == null
                || !data.donateData.unionHelpInfo.playerHelpInfo.TryGetValue(
                    G.PlayerID,
                    out var playerHelpInfo))
            {
                return data.donateData.dailyHelpCount < donateCfg.RequestCount;
            }
            
            return playerHelpInfo.giftInfo.Count > 0;
        }
        
        
        /// <summary>
        /// 请求捐赠道具
        /// </summary>
        public ErrorCode ReqStartActivityDonate(long activityId, int itemId, int num)
        {
            // Success here only means the request went out after CheckCanDonateItem passed.
            ErrorCode errCode = CheckCanDonateItem(activityId, itemId, num);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            SendGameMsg(new DonateItemScoreReq
            {
                activityId = activityId,
                itemId     = itemId,
                num        = num
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求捐赠求助
        /// </summary>
        public ErrorCode ReqActivityDonateHelp(long activityId, int itemId, int num)
        {
            // The help check receives only the activity id and the count; the item id goes to the
            // server in the request as given. The accepted count comes back in
            // OnDonateItemHelpAck.
            ErrorCode errCode = CheckCanDonatePlayerHelp(activityId, num);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            SendGameMsg(new DonateItemHelpReq
            {
                activityId = activityId,
                itemId     = itemId,
                num        = num,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求拉取捐赠活动信息
        /// </summary>
        public ErrorCode ReqPullActivityDonateHelp(long activityId)
        {
            // The pull is sent as a general PullServerActivityInfoReq once
            // CheckCanPullActivityDonateHelp passes.
            ErrorCode errCode = CheckCanPullActivityDonateHelp(activityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            SendGameMsg(new PullServerActivityInfoReq
            {
                activityId = activityId,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求清空寻求帮助的数据
        /// </summary>
        public ErrorCode ReqClearPlayerHelpInfoReq(long activityId)
        {
            // The clear request is sent only after CheckCanDonateClearHelp passes.
            ErrorCode errCode = CheckCanDonateClearHelp(activityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            
            SendGameMsg(new ClearPlayerHelpInfoReq
            {
                activityId = activityId,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求拉取活动捐赠总积分
        /// </summary>
        public ErrorCode ReqPullActivityDonateTotalScore(long activityId)
        {
            // Passing true lets CheckIsActivityOpen apply its end-show-time handling, and the
            // activity type must be 31.
            ErrorCode errCode = CheckActivityIsValid(activityId,
                31, true);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            SendGameMsg(new PullActivityDonateTotalScoreNtf
            {
                activityId = activityId,
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求支援
        /// </summary>
        public ErrorCode ReqDonateItemSupportHelp(long activityId, long targetPlayerId, int itemId, int num)
        {
            // The target player, item and count are all checked by CheckCanDonatePlayerSupportHelp
            // before the request goes out; the resulting scores come back in
            // OnDonateItemSupportHelpAck.
            ErrorCode errCode = CheckCanDonatePlayerSupportHelp(activityId, itemId, num, targetPlayerId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            SendGameMsg(new DonateItemSupportHelpReq
            {
                activityId = activityId,
                targetPlayerId = targetPlayerId,
                itemId     = itemId,
                num        = num
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求获取支援积分道具奖励
        /// </summary>
        public ErrorCode ReqGetSupportHelpItemReq(long activityId)
        {
            // The reward request is sent only after CheckCanDonateGetSupportHelpItem passes.
            ErrorCode errCode = CheckCanDonateGetSupportHelpItem(activityId);
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return errCode;
            }

            SendGameMsg(new GetSupportHelpItemReq
            {
                activityId = activityId
            });
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 响应支援帮助
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnDonateItemSupportHelpAck(DonateItemSupportHelpAck ack)
        {
            // Failed replies are dropped.
            ErrorCode ret = (ErrorCode) ack.errCode;
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var data = GetActivityData(ack.activityId);
            if (data == null)
            {
                return;
            }
            
            // Scores are copied from the reply only when its totalScore is above zero, and no
            // event is fired here.
            if (ack.totalScore > 0)
            {
                // 同步服务端的分数
                data.donateData ??= new ActivityDonateData();
                data.donateData.score = ack.score;
                data.donateData.totalScore = ack.totalScore;
            }
        }
        
        /// <summary>
        /// 响应获取支援奖励物品
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnGetSupportHelpItemAck(GetSupportHelpItemAck ack)
        {
        }
        
        // 响应捐赠请求
        [MsgHandler(MsgScopeType.Player)]
        private void OnDonateItemHelpAck(DonateItemHelpAck ack)
        {
            // Failed replies are dropped without touching the stored help count.
            ErrorCode ret = (ErrorCode) ack.errCode;
            if (ret != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }

            var data = GetActivityData(ack.activityId);
            if (data == null)
            {
                return;
            }
            
            data.donateData ??= new ActivityDonateData();
            // dailyHelpCount is set to the reply's num, replacing the old count;
            // CheckCanShowDonateRequestRedPoint compares it with RequestCount, and the event
            // carries the activity id and the same count.
            data.donateData.dailyHelpCount = ack.num;

            EventMgr.I.FireEvent(TEventType.RefreshActivityDonateHelpCount, data.activityId, ack.num);
        }

        #endregion
    }
}
