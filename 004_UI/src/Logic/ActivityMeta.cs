/*
 * Implements client-side rules and server message handling for three reward systems inside player
 * activities: the plain battle pass, the score battle pass and the bounty activity. Each Req
 * method runs its matching Check or validity method and sends a game message only when that
 * returns success, handing the failing code back to the caller otherwise. [MsgHandler] methods
 * apply acks and notifications to the per-activity item in Data.activityDict and then fire UI
 * refresh or red-point events. Plain battle pass claims are kept as a list of sub-activity ids.
 * Score battle pass state is kept as bit masks: purchased holds the bought reward types, and each
 * receivedIds value holds the types already claimed for that sub-activity.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using alteria;
using GameCommon.Activity;
using DataModel;
using GameEvent;
using Red;
using UI;
using UnityEngine;

namespace Logic
{
    [Order(-96)]
    [Name("activity")]
    public sealed partial class ActivityMeta : PlayerMetaBase<ActivityData>
    {
        /// <summary>
        /// Trigger-condition objects keyed by activity type (cfg.ActvType). After a claim, handlers
        /// use the entry for the activity's type to recompute allSubActivityFinished. If the type
        /// has no entry, the handler returns before updating that flag and before firing any
        /// refresh events.
        /// </summary>
        private Dictionary<int, IActivityTriggerCondition> mTriggerConditions;
        private bool mPullGvGRecords;
        private Vec3 mHeroChampionRoadUnitPos;
        private ExpireQueue<long> mPreviewExpireQueue;
        private bool mReadReviveRate;
        private bool mReadReviveHelp;
        public int activityNum;

        /// <summary>
        /// Validates locally first, so a claim the client already knows is invalid never reaches
        /// the server. Success here only means the request was sent; local state changes later, in
        /// OnReceiveActivityBattlePassRewardAck.
        /// </summary>
        public ErrorCode ReqReceiveActivityBattlePassReward(long activityId, int subActivityId)
        {
            var checkRes = CheckCanReceiveActivityBattlePassReward(activityId, subActivityId);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
                    
            var req = new ReceiveActivityBattlePassRewardReq
            {
                activityId = activityId,
                subId = subActivityId
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        void OnReceiveActivityBattlePassRewardAck(ReceiveActivityBattlePassRewardAck ack)
        {
            // A failed ack leaves local state untouched, so the reward still counts as unclaimed.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityId = ack.activityId;
            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }

            // The id is recorded only for sub-activities the client already tracks in
            // finishSubItems.
            if (!Data.activityDict[ack.activityId].finishSubItems.ContainsKey(ack.subId))
            {
                return;
            }
            // The claimed id is stored before the config and trigger lookups. If either of those
            // fails below, the id stays recorded but no UI or red-point refresh fires.
            Data.activityDict[activityId].battlePassData.receivedIds.Add(ack.subId);
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return;
            }
            if (!mTriggerConditions.ContainsKey(cfg.ActvType))
            {
                return;
            }
            // Once this flag turns true, CheckCanReceiveActivityBattlePassReward rejects every
            // further claim for the activity.
            Data.activityDict[ack.activityId].allSubActivityFinished =
                mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, ack.subId);
            RefreshRedPoint();
        }

        [MsgHandler]
        void OnUpdateBattlePassReceivedIdsNtf(UpdateBattlePassReceivedIdsNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }
            // When no battle pass data exists yet, it is created already marked as purchased, so
            // the purchase gate in CheckCanReceiveActivityBattlePassReward passes for this
            // activity.
            item.battlePassData ??= new ActivityBattlePassData { purchased = true };
            // Appends the server's ids to those already held without clearing them first. Later
            // Contains checks still give the right answer if an id appears twice.
            item.battlePassData.receivedIds.AddRange(ntf.receivedIds);
            // Passes 0 rather than a specific sub id, and unlike the ack handlers fires no
            // red-point refresh.
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
        }

        /// <summary>
        /// 检查是否可以领取通行证奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <returns></returns>
        public ErrorCode CheckCanReceiveActivityBattlePassReward(long activityId, int subActivityId)
        {
            // Rules are checked in a fixed order, and the first one that fails decides the code.
            // For example, an unpurchased pass whose sub-activity is also unfinished reports
            // ErrorCodeGiftNotBuy, not ErrCodeActivityNotFinished.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }
            if (item.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }
            // When every sub-activity is already done, the result is reported as "already got
            // reward" rather than as a finished activity.
            if (item.allSubActivityFinished)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }
            if (item.battlePassData == null || !item.battlePassData.purchased)
            {
                return ErrCode.ErrorCodeGiftNotBuy;
            }
            // An unknown sub id and a known but unfinished one both report
            // ErrCodeActivityNotFinished.
            if (!item.finishSubItems.TryGetValue(subActivityId, out var status))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }
            if (!status.finished)
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }
            if (item.battlePassData.receivedIds.Contains(subActivityId))
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Scans giftId2RewardType in enumeration order and returns the first gift id mapped to the
        /// requested reward type. It returns 0 when the activity is missing or nothing matches. As
        /// a side effect, it creates default score data when none exists.
        /// </summary>
        public long GetBattlePassScoreGiftIdByRewardType(long activityId, ActivityBattlePassScoreRewardType rewardType)
        {
            var item = GetActivityData(activityId);
            if (item == null)
            {
                return 0;
            }
            // This same default, purchased = 1, recurs throughout the score battle pass code, so
            // without server data only the reward type whose bit is 1 counts as bought.
            item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
            foreach (var pair in item.battlePassScoreData.giftId2RewardType)
            {
                if (pair.Value == rewardType)
                {
                    return pair.Key;
                }
            }
            return 0;
        }
        
        /// <summary>
        /// Shows a red point when any finished sub-activity in the content's reward group still
        /// lacks a purchased reward type. The sub ids come from the config group, not from
        /// finishSubItems.
        /// </summary>
        private bool CheckCanShowBattlePassScoreRedPoint(long activityId)
        {
            if (CheckActivityIsValid(activityId, 22, false) != ErrCodeCommon.ErrCodeSuccess)
            {
                return false;
            }
            var giftCfg = CBattlePassScore.I(GetContentId(activityId));
            if (giftCfg != null && CBattlePassScoreReward.Instance.GroupIds.TryGetValue(giftCfg.RewardGroup, out var subIds))
            {
                foreach (var subActivityId in subIds.Vals)
                {
                    if (CheckSubActivityFinished(activityId, subActivityId) && Data.activityDict.TryGetValue(activityId, out var item))
                    {
                        item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
                        // A claim is complete when the received mask contains every purchased bit.
                        // With purchased = 3 and received = 1, 1 & 3 = 1, which differs from 3, so
                        // the method returns true. With received = 3 the sub-activity is skipped.
                        if ((item.battlePassScoreData.receivedIds.GetValueOrDefault(subActivityId, 0) & item.battlePassScoreData.purchased) != item.battlePassScoreData.purchased)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        
        
        /// <summary>
        /// 通行证升级活动升级等级
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public ErrorCode ReqUpgradeActivityBattlePassScoreLevel(long activityId, int num)
        {
            // Only the local level and cost check runs here. The ack handler does nothing, so any
            // level change must reach the client through other messages.
            var checkRes = CheckCanUpgradeActivityBattlePassScoreLevel(activityId, num);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new AddBattlePassScoreLevelReq
            {
                activityId = activityId,
                level = num
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 通行证领取活动奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <param name="rewardType"></param>
        /// <returns></returns>
        public ErrorCode ReqReceiveActivityBattlePassScoreReward(long activityId, int subActivityId, ActivityBattlePassScoreRewardType rewardType)
        {
            // The reward type goes to the server as well, so each bit of a sub-activity's mask is
            // claimed by its own request.
            var checkRes = CheckCanReceiveActivityBattlePassScoreReward(activityId, subActivityId, rewardType);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
                    
            var req = new ReceiveActivityBattlePassScoreRewardReq
            {
                activityId = activityId,
                subId = subActivityId,
                rewardType = rewardType
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 领取全部
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqReceiveActivityAllBattlePassScoreReward(long activityId)
        {
            // Only confirms that at least one finished sub-activity still has an unclaimed
            // purchased type. The server decides what the "receive all" request actually grants.
            var checkRes = CheckHasUnReceiveActivityBattlePassScoreReward(activityId);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
                    
            var req = new ReceiveActivityAllBattlePassScoreRewardReq
            {
                activityId = activityId
            };
            Player.SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler]
        void OnReceiveActivityAllBattlePassScoreRewardAck(ReceiveActivityAllBattlePassScoreRewardAck ack)
        {
            var activityId = ack.activityId;
            var item = GetActivityData(activityId);
            // This ack is not checked for errCode. Instead, a null receivedIds map stops the
            // update.
            if (item == null || ack.receivedIds == null)
            {
                return;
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
            item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
            // Each returned mask replaces the stored one for that sub id instead of being OR-ed
            // into it.
            foreach (var pair in ack.receivedIds)
            {
                // Stops at the first sub id the client does not track. Masks already written in
                // this loop stay, later ones are skipped, and no UI or red-point refresh fires.
                if (!item.finishSubItems.ContainsKey(pair.Key))
                {
                    return;
                }
                item.battlePassScoreData.receivedIds[pair.Key] = pair.Value;
                // Recomputed on every pass through the loop, so the value from the last applied
                // sub id is the one that remains.
                item.allSubActivityFinished = mTriggerConditions[cfg.ActvType].CheckAllSubActivityFinished(activityId);
            }
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
            RefreshRedPoint();
        }


        [MsgHandler]
        void OnAddBattlePassScoreLevelAck(AddBattlePassScoreLevelAck ack)
        {
            //无逻辑处理
        }

        [MsgHandler]
        void OnReceiveActivityBattlePassScoreRewardAck(ReceiveActivityBattlePassScoreRewardAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            var activityId = ack.activityId;
            if (!Data.activityDict.ContainsKey(activityId))
            {
                return;
            }
            if (!Data.activityDict[ack.activityId].finishSubItems.ContainsKey(ack.subId))
            {
                return;
            }

            // Default score data is created before the merge so the mask lookup below has a
            // dictionary to read.
            Data.activityDict[activityId].battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
            var oldId = Data.activityDict[activityId].battlePassScoreData.receivedIds.GetValueOrDefault(ack.subId, 0);
            // ORs the claimed type into the existing mask, so earlier claims are kept. For
            // example, an old mask of 1 plus a reward type of 2 stores 3.
            Data.activityDict[activityId].battlePassScoreData.receivedIds[ack.subId] = oldId | (int)ack.rewardType;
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
        void OnUpdateBattlePassScoreReceivedIdsNtf(UpdateBattlePassScoreReceivedIdsNtf ntf)
        {
            var activityId = ntf.activityId;
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return;
            }
            // New data takes the server's purchased mask, and the next line also overwrites it on
            // existing data, so the server's mask always replaces the local one.
            item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = ntf.purchased };
            item.battlePassScoreData.purchased = ntf.purchased;
            foreach (var pair in ntf.receivedIds)
            {
                // Masks are replaced only for the sub ids in the notification; other sub ids keep
                // their local masks.
                item.battlePassScoreData.receivedIds[pair.Key] = pair.Value;
            }
            EventMgr.I.FireEvent(TEventType.OnRefreshSubActivityUI, activityId, 0);
        }


        /// <summary>
        /// Returns the first type, in the order ActivityUtils.GetAllBattlePassScoreRewardType lists
        /// them for the content, whose bit is missing from purchased. For example, if the listed
        /// types use bits 1 and 2 and purchased is 1, the result is the type with bit 2. It returns
        /// None when the config or activity is missing, the activity is finished, or every type is
        /// bought.
        /// </summary>
        public ActivityBattlePassScoreRewardType GetBattlePassScoreCanBuyRewardType(long activityId)
        {
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ActivityBattlePassScoreRewardType.None;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return ActivityBattlePassScoreRewardType.None;
            }
            if (item.actvFinish)
            {
                return ActivityBattlePassScoreRewardType.None;
            }
            item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
            foreach (var rewardType in ActivityUtils.GetAllBattlePassScoreRewardType(cfg.ContentID))
            {
                if ((item.battlePassScoreData.purchased & (int)rewardType) <= 0)
                {
                    return rewardType;
                }
            }
            return ActivityBattlePassScoreRewardType.None;
        }


        /// <summary>
        /// 检查是否有可以领取的奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode CheckHasUnReceiveActivityBattlePassScoreReward(long activityId)
        {
            // Returns success as soon as one finished sub-activity's received mask lacks any
            // purchased bit. ErrCodeActivityNoReward also covers an activity with no entries in
            // finishSubItems.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }
            if (item.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }
            item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
            foreach (var pair in item.finishSubItems)
            {
                if (pair.Value.finished && (item.battlePassScoreData.receivedIds.GetValueOrDefault(pair.Key, 0) & item.battlePassScoreData.purchased) != item.battlePassScoreData.purchased)
                {
                    return ErrCodeCommon.ErrCodeSuccess;
                }
            }
            return ErrCode.ErrCodeActivityNoReward;
        }
        /// <summary>
        /// 检查是否可以领取通行证奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="subActivityId"></param>
        /// <param name="rewardType"></param>
        /// <returns></returns>
        public ErrorCode CheckCanReceiveActivityBattlePassScoreReward(long activityId, int subActivityId, ActivityBattlePassScoreRewardType rewardType)
        {
            
            // Follows the same order as the plain battle pass check, but works on one reward type
            // and tests it against the purchased and received bit masks instead of a single
            // purchased flag.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }
            if (item.actvFinish)
            {
                return ErrCode.ErrCodeActivityAlreadyFinish;
            }
            item.battlePassScoreData ??= new ActivityBattlePassScoreData { purchased = 1 };
            // The requested type's bit must be in purchased. Under the default purchased = 1, any
            // type whose bit is not 1 reports ErrorCodeGiftNotBuy.
            if ((item.battlePassScoreData.purchased & (int)rewardType) <= 0)
            {
                return ErrCode.ErrorCodeGiftNotBuy;
            }
            if (!item.finishSubItems.TryGetValue(subActivityId, out var status))
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }
            if (!status.finished)
            {
                return ErrCode.ErrCodeActivityNotFinished;
            }
            // A set bit for this type in the sub-activity's received mask means it was already
            // claimed. Other types for the same sub-activity can still be claimed.
            if ((item.battlePassScoreData.receivedIds.GetValueOrDefault(subActivityId, 0) & (int)rewardType) > 0)
            {
                return ErrCode.ErrCodeActivityAlreadyGetReward;
            }
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        
        /// <summary>
        /// 检查是否可以升级积分等级
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        public ErrorCode CheckCanUpgradeActivityBattlePassScoreLevel(long activityId, int num)
        {
            // Validates an upgrade of num levels against the reward group's highest level, then
            // checks whether the player has enough of the price resource.
            var cfg = GetActivityCfg(activityId);
            if (cfg == null)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }
            if (!Data.activityDict.TryGetValue(activityId, out var item))
            {
                return ErrCode.ErrCodeActivityIsNotOpened;
            }
            var cContent = CBattlePassScore.I(cfg.ContentID);
            // A missing content config falls back to group 0, which the next lookup then has to
            // find.
            var groupId = cContent?.RewardGroup ?? 0;
            // The group must exist and have at least one sub id, because the last id is read as
            // the level cap below.
            if (!CBattlePassScoreReward.Instance.GroupIds.TryGetValue(groupId, out var subIds) || subIds.Vals.Count <= 0)
            {
                return ErrCode.ErrCodeActivityBattlePassScoreGroupCfgNotFind;
            }
            var currLevel = ActivityUtils.GetBattlePassScoreLevel(item);
            // The level of the group's last sub id is the cap. From level 8 with num 3 and a cap
            // of 10, 8 + 3 = 11 exceeds the cap, so the request is rejected with the same group
            // error code.
            if (currLevel + num > ActivityUtils.BattlePassScoreRewardLevel(subIds.Vals[subIds.Vals.Count - 1]))
            {
                return ErrCode.ErrCodeActivityBattlePassScoreGroupCfgNotFind;
            }

            var nextCfgID = ActivityUtils.NewBattlePassScoreRewardCfgID(groupId, currLevel + num);
            var currCfgID = ActivityUtils.NewBattlePassScoreRewardCfgID(groupId, currLevel);
            // UpgradeTotalPrice is cumulative, so the cost is the target level's total minus the
            // current level's total. For example, totals of 500 and 300 make the upgrade cost 200.
            var needPrice = CBattlePassScoreReward.I(nextCfgID).UpgradeTotalPrice - CBattlePassScoreReward.I(currCfgID).UpgradeTotalPrice;
            
            // The ResMeta result is returned as is, so a shortfall reports that meta's own error
            // code.
            return G.Player.GetMeta<ResMeta>().IsResEnough(1002, needPrice, true, default(ItemObtainIgnoreData));
        }

        /// <summary>
        /// Writes the union part of an activity's bounty data. A null activityItem always returns.
        /// A null info returns too, unless isForce is set, in which case the stored union data is
        /// set to null.
        /// </summary>
        private void UpdateBountyUnionData(ActivityItem activityItem, UnionActivityItemInfo unionActivityItemInfo, bool isForce = false)
        {
            if (activityItem == null || (unionActivityItemInfo == null && !isForce))
            {
                return;
            }
            
            // Bounty data created here starts with rewardRoundNum -1, which
            // GetActivityBountyUnionRewardNum subtracts.
            activityItem.bountyData ??= new ActivityBountyData { rewardRoundNum = -1 };
            activityItem.bountyData.unionData = unionActivityItemInfo?.bountyData;
            if (activityItem.bountyData.unionData != null)
            {
                // The union's progress score is copied onto the union data, and
                // GetActivityBountyUnionRewardNum divides it by the configured integral.
                activityItem.bountyData.unionData.score = unionActivityItemInfo?.progressScore ?? 0;
            }
            
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
        }

        /// <summary>
        /// 获取悬赏活动公会奖励领取次数
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public int GetActivityBountyUnionRewardNum(long activityId)
        {
            // Returns 0 whenever the activity is not valid for type 37 or has no union data yet.
            if (CheckActivityIsValid(activityId, 37, false) != ErrCodeCommon.ErrCodeSuccess)
            {
                return 0;
            }
            var activityItem = GetActivityData(activityId);
            if (activityItem.bountyData?.unionData == null)
            {
                return 0;
            }

            // Finds the bounty config through the online activity config of the item's cfgID. Any
            // missing link gives 0.
            var cfg = CActvBounty.I(CActvOnline.I(activityItem.cfgID)?.ContentID ?? 0);
            var unionIntegral = cfg?.UnionIntegral ?? 0;
            // An integral of 0 or less returns early, which also prevents a division by zero
            // below.
            if (unionIntegral <= 0)
            {
                return 0;
            }

            // Completed rounds are score divided by the integral, minus the rounds already
            // rewarded, floored at 0. A score of 2500 with an integral of 1000 and rewardRoundNum
            // 1 gives 1. With the default rewardRoundNum of -1 it gives 3.
            return Math.Max((int)(activityItem.bountyData.unionData.score / unionIntegral - activityItem.bountyData.rewardRoundNum), 0);
        }
        
        /// <summary>
        /// 主动请求拉取悬赏活动公会任务数据
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyPullUnionTaskDataReq(long activityId)
        {
            // Only the activity's validity for type 37 is checked before asking for union task
            // data.
            var checkRes = CheckActivityIsValid(activityId, 37, false);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }

            var req = new ActivityBountyPullUnionTaskDataReq
            {
                activityId = activityId
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 请求刷新个人悬赏任务
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyRandomPlayerTaskReq(long activityId, int index)
        {
            // Like the other bounty requests below, validation comes from a matching Check method,
            // and the returned code only means the request was sent.
            var checkRes = CheckCanRandomBountyPlayerTask(activityId, index);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyRandomPlayerTaskReq
            {
                activityId = activityId,
                index = index,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求刷新公会悬赏任务
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyRandomUnionTaskReq(long activityId, int index)
        {
            var checkRes = CheckCanRandomBountyUnionTask(activityId, index);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyRandomUnionTaskReq
            {
                activityId = activityId,
                index = index,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求放弃个人悬赏任务
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyGiveUpPlayerTaskReq(long activityId, int index)
        {
            var checkRes = CheckCanGiveUpBountyPlayerTask(activityId, index);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyGiveUpPlayerTaskReq
            {
                activityId = activityId,
                index = index,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求放弃公会悬赏任务
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyGiveUpUnionTaskReq(long activityId)
        {
            var checkRes = CheckCanGiveUpBountyUnionTask(activityId);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyGiveUpUnionTaskReq
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求开始个人悬赏任务
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyAcceptPlayerTaskReq(long activityId, int index)
        {
            var checkRes = CheckCanAcceptBountyPlayerTask(activityId, index);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyAcceptPlayerTaskReq
            {
                activityId = activityId,
                index = index
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求开始公会悬赏任务
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ErrorCode ReqOnActivityBountyAcceptUnionTaskReq(long activityId, int index)
        {
            var checkRes = CheckCanAcceptBountyUnionTask(activityId, index);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }

            // The union task id sent with the request is read from the local union task list at
            // index, so this request depends on that list already being loaded.
            var activityItem = GetActivityData(activityId);
            
            var req = new ActivityBountyAcceptUnionTaskReq
            {
                activityId = activityId,
                index = index,
                taskId = activityItem.bountyData.unionData.taskDatas[index].unionTaskId
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求领取个人悬赏任务奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyReceivePlayerTaskRewardReq(long activityId, int index)
        {
            var checkRes = CheckCanReceiveBountyPlayerTaskReward(activityId, index);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyReceivePlayerTaskRewardReq
            {
                activityId = activityId,
                index = index
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求领取公会悬赏任务奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyReceiveUnionTaskRewardReq(long activityId)
        {
            var checkRes = CheckCanReceiveBountyUnionTaskReward(activityId);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyReceiveUnionTaskRewardReq
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// 请求领取公会论次数奖励
        /// </summary>
        /// <param name="activityId"></param>
        /// <returns></returns>
        public ErrorCode ReqActivityBountyReceiveUnionRewardReq(long activityId)
        {
            var checkRes = CheckCanReceiveBountyUnionReward(activityId);
            if (checkRes != ErrCodeCommon.ErrCodeSuccess)
            {
                return checkRes;
            }
            
            var req = new ActivityBountyReceiveUnionRewardReq
            {
                activityId = activityId,
            };
            SendGameMsg(req);
            return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// 协议接收-找公会要活动数据
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler]
        private void OnActivityBountyPullUnionTaskDataAck(ActivityBountyPullUnionTaskDataAck ack)
        {
            // A failed pull leaves the stored union data and round count untouched.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            var activityItem = GetActivityData(ack.activityId);
            // Forcing the update means union data is applied even when the ack carries none, which
            // clears it.
            UpdateBountyUnionData(activityItem, ack.unionData, true);
            activityItem.bountyData.rewardRoundNum = ack.roundNum;
            
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionData, ack.activityId);
            // Fires the red point again after rewardRoundNum changes, because the event inside
            // UpdateBountyUnionData fired before the new round count was stored.
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
        }
        
        /// <summary>
        /// 协议接收-个人任务更新推送
        /// </summary>
        /// <param name="ntf"></param>
        [MsgHandler]
        private void OnActivityBountyUpdatePlayerTaskNtf(ActivityBountyUpdatePlayerTaskNtf ntf)
        {
            var activityItem = GetActivityData(ntf.activityId);
            if (activityItem == null)
            {
                return;
            }

            // Bounty data created here does not get the -1 round number that UpdateBountyUnionData
            // uses.
            activityItem.bountyData ??= new ActivityBountyData();
            foreach (var kv in ntf.playerTask)
            {
                // Tasks are merged by index: indices in the notification are replaced, and all
                // others are kept.
                activityItem.bountyData.playerTask[kv.Key] = kv.Value;
            }
            
            // Passes -1 instead of a task index, unlike the single-task handlers below.
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyPlayerTaskData, ntf.activityId, -1);
        }

        /// <summary>
        /// 协议接收-请求刷新个人悬赏任务
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler]
        private void OnActivityBountyRandomPlayerTaskAck(ActivityBountyRandomPlayerTaskAck ack)
        {
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            UIHelper.PopTips("Text_Bounty_Task_Refresh");
            // Replaces the task at that index with the new task id, marked as not accepted.
            GetActivityData(ack.activityId).bountyData.playerTask[ack.index] = new ActivityBountyTaskData
            {
                taskId = ack.taskId, 
                isAccept = false
            };
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyPlayerTaskData, ack.activityId, ack.index);
        }
        
        /// <summary>
        /// 协议接收-请求刷新公会悬赏任务
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler]
        private void OnActivityBountyRandomUnionTaskAck(ActivityBountyRandomUnionTaskAck ack)
        {
            var activityItem = GetActivityData(ack.activityId);
            // Union data is applied before the error check, so even a failed ack refreshes it when
            // it carries union data.
            UpdateBountyUnionData(activityItem, ack.unionData);
            
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                return;
            }
            
            UIHelper.PopTips("Text_Bounty_Task_Refresh");
            
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyUnionTaskData, ack.activityId, ack.index);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ActivityBountyUnionReward);
        }
        
        /// <summary>
        /// 协议接收-请求放弃个人悬赏任务
        /// </summary>
        /// <param name="ack"></param>
        [MsgHandler]
        private void OnActivityBountyGiveUpPlayerTaskAck(ActivityBountyGiveUpPlayerTaskAck ack)
        {
            var activityItem = GetActivityData(ack.activityId);
            
            // Nothing changes if the ack failed or the client has no task at that index.
            if (ack.errCode != ErrCodeCommon.ErrCodeSuccess || !activityItem.bountyData.playerTask.ContainsKey(ack.index))
            {
                return;
            }
            
            // The task id doubles as a sub-item key, so giving up removes that task's finished and
            // in-progress entries. The task stays at its index, marked as not accepted.
            activityItem.finishSubItems.Remove(activityItem.bountyData.playerTask[ack.index].taskId);
            activityItem.progressSubItems.Remove(activityItem.bountyData.playerTask[ack.index].taskId);
            activityItem.bountyData.playerTask[ack.index].isAccept = false;
            
            EventMgr.I.FireEvent(TEventType.OnRefreshActivityBountyPlayerTaskData, ack.activityId, ack.index);
        }
    }
}
