/*
 * Handles the client side of the donation activity. Server notifications and acks for donation
 * score, union help requests and help-count resets are merged into the cached
 * ActivityItem.donateData and then announced through EventMgr events. Private check methods
 * validate donate, help-request, support, clear and pull actions and return the first failing
 * error code. Each handler drops a message whose activity is not cached, and each ack handler also
 * drops a non-success error code. Three of the four handlers create donateData on first use so the
 * writes that follow have a target. The help-related checks begin with the activity validity check
 * and union membership, and four of the five then inspect an entry in
 * unionHelpInfo.playerHelpInfo.
 */
namespace Logic
{
    using System.Collections.Generic;
    using alteria;
    using GameCommon;
    using GameCommon.Cfg;
    using GameEvent;
    using UI;

    public sealed partial class ActivityMeta
    {
        #region ServerResult

        [MsgHandler(MsgScopeType.Player)]
        void OnUpdateItemSupportHelpNtf(UpdateItemSupportHelpNtf ntf)
        {
            // The notification carries no error code, so a cached activity is the only condition
            // for replacing the whole union help snapshot.
            ActivityItem activityItem = GetActivityData(ntf.activityId);
            if (activityItem == null) return;
            activityItem.donateData ??= new ActivityDonateData();
            activityItem.donateData.unionHelpInfo = ntf.unionHelpInfo;
            // Listeners are told the help info changed before the request red point is
            // recalculated from it.
            EventMgr.I.FireEvent(TEventType.PullActivityDonateHelpInfo, ntf.activityId);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ActivityDonateRequest);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnDonateItemScoreAck(DonateItemScoreAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess) return;
            ActivityItem activityItem = GetActivityData(ack.activityId);
            if (activityItem == null) return;
            activityItem.donateData ??= new ActivityDonateData();
            activityItem.donateData.score = ack.score;
            activityItem.donateData.totalScore = ack.totalScore;
            long preProcessScore = activityItem.progressScore;
            // The previous progress score is captured first so the event can pass both the old
            // value and the server-wide total that replaces it.
            activityItem.progressScore = ack.serverTotalScore;
            // The day's count for this item is overwritten with the server value rather than
            // incremented, so a repeated ack leaves the same state.
            activityItem.donateData.dayDonateItems[ack.itemId] = ack.num;
            EventMgr.I.FireEvent(TEventType.OnUpdateActivityProgressScore, activityItem.activityId, activityItem.progressScore, preProcessScore);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ActivityDonateNeedDay);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnClearPlayerHelpInfoAck(ClearPlayerHelpInfoAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess) return;
            ActivityItem activityItem = GetActivityData(ack.activityId);
            // Unlike the other handlers, a missing donateData is not created here; the ack is
            // ignored instead.
            if (activityItem == null || activityItem.donateData == null) return;
            // The server sends the new daily help count directly, and the event forwards that same
            // number.
            activityItem.donateData.dailyHelpCount = ack.num;
            EventMgr.I.FireEvent(TEventType.RefreshActivityDonateHelpCount, activityItem.activityId, ack.num);
        }
        
        [MsgHandler(MsgScopeType.Player)]
        void OnPullServerActivityInfoAck(PullServerActivityInfoAck ack)
        {
            if (ack.errCode != ErrCode.ErrCodeSuccess) return;
            ActivityItem activityItem = GetActivityData(ack.activityId);
            if (activityItem == null) return;
            activityItem.donateData ??= new ActivityDonateData();
            activityItem.donateData.unionHelpInfo = ack.unionHelpInfo;
            // This handler does not change progressScore, so the progress event receives the same
            // value for the current and the previous score.
            var preProcessScore = activityItem.progressScore;
            EventMgr.I.FireEvent(TEventType.PullActivityDonateHelpInfo, ack.activityId);
            EventMgr.I.FireEvent(TEventType.OnUpdateActivityProgressScore, activityItem.activityId, activityItem.progressScore, preProcessScore);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, Red.RedPointType.ActivityDonateRequest);
        }

        #endregion
        
        #region Check

        private ErrorCode CheckCanDonateItem(long activityId, int itemId, long num)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, 31);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            // The activity's ContentID selects a donate config, whose ItemGroup names the set of
            // items this activity accepts.
            int itemGroupId = CActvDonate.I(GetActivityCfg(activityId).ContentID).ItemGroup;
            // The item must belong to the activity's group. This also guarantees that the lookup
            // below finds both the group and the item.
            if (!CActvDonateItem.Instance.Group2ItemIDs.TryGetValue(itemGroupId, out var group) || !group.Vals.ContainsKey(itemId))
                return ErrCode.ActivityDonateItemError;
            var activityItem = GetActivityData(activityId);
            // donateData is created if absent so the daily-count reads below work on an empty
            // dictionary instead of null.
            activityItem.donateData ??= new ActivityDonateData();
            alteria.ActivityDonateData? donateData = activityItem.donateData;
            var dItemCfg = CActvDonateItem.I(CActvDonateItem.Instance.Group2ItemIDs.GetValueOrDefault(itemGroupId).Vals.GetValueOrDefault(itemId));
            if (dItemCfg == null)
                return ErrCode.ErrCodeActivityCfgNotFound;
            // Purchasable items skip the daily cap entirely.
            if (!dItemCfg.PurchaseItem)
            {
                // Rejects the donation if the day's count has already reached the cap, or if
                // adding this amount would exceed it. Example: MaxDonateNum 10, already donated 8,
                // num 3 gives 11 > 10, so it is rejected.
                if (donateData.dayDonateItems.GetValueOrDefault(itemId) + num > dItemCfg.MaxDonateNum || donateData.dayDonateItems.GetValueOrDefault(itemId) >= dItemCfg.MaxDonateNum)
                    return ErrCode.ActivityDonateItemMaxNum;
            }
            // A non-positive amount is checked only after the cap. It opens the item's obtain
            // panel and returns a code whose name marks it as not shown.
            if (num <= 0)
            {
                UIHelper.ShowItemObtain(itemId, 1);
                return ErrCode.ErrCodeResNotEnoughNoShow;
            }
            // Inventory is checked last, so config and cap errors take priority over a shortage.
            ret = this.GetMeta<StorageMeta>().CheckItemEnough(itemId, num);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            return ErrCode.ErrCodeSuccess;
        }
        
        /// <summary>
        /// A player may clear their own help request only while it exists and has received no
        /// gifts.
        /// </summary>
        private ErrorCode CheckCanDonateClearHelp(long activityId)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, 31);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            var isHaveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
            if (!isHaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            var activityItem = GetActivityData(activityId);
            var donateData = activityItem.donateData;
            // The null-conditional chain treats missing donateData, help info or player map the
            // same as having no request.
            var majorInfo = donateData?.unionHelpInfo?.playerHelpInfo?.GetValueOrDefault(G.PlayerID);
            if (majorInfo == null)
            {
                return ErrCode.ActivityDonatePlayerHasNoHelpInfo;
            }
            if (majorInfo.giftInfo.Count > 0)
            {
                return ErrCode.ActivityDonatePlayerSupport;
            }
            return ErrCode.ErrCodeSuccess;
        }
        
        private ErrorCode CheckCanDonatePlayerHelp(long activityId, int num)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, 31);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            var isHaveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
            if (!isHaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            // The global per-request limit is checked before the activity's daily allowance.
            if (num > CConstCfg.Instance.ActvDonateRequestLimit)
                return ErrCode.ActivityDonatePlayerHelpMax;
            var activityItem = GetActivityData(activityId);
            var donateData = activityItem.donateData;
            var majorInfo = donateData?.unionHelpInfo?.playerHelpInfo?.GetValueOrDefault(G.PlayerID);
            // A player can hold only one open help request at a time.
            if (majorInfo != null)
            {
                return ErrCode.ActivityDonatePlayerHasHelpInfo;
            }

            // The daily request allowance comes from the activity's online config, through
            // ContentID, to the donate config. Any missing link collapses to 0, which is reported
            // as config not found.
            var requestCount = CActvDonate.I(CActvOnline.I(activityItem.cfgID)?.ContentID ?? 0)?.RequestCount ?? 0;
            if (requestCount <= 0)
            {
                return ErrCode.ErrCodeActivityCfgNotFound;
            }

            // Example: RequestCount 3, dailyHelpCount 2, num 2 gives 4 > 3, so the request is
            // refused.
            if ((activityItem.donateData?.dailyHelpCount ?? 0) + num > requestCount)
            {
                return ErrCode.ActivityDonatePlayerHelpMax;
            }
            return ErrCode.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Validates giving items to another member's request, looked up by targetPlayerId rather
        /// than the local player.
        /// </summary>
        private ErrorCode CheckCanDonatePlayerSupportHelp(long activityId, int itemId, int num, long targetPlayerId)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, 31);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            var isHaveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
            if (!isHaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            var activityItem = GetActivityData(activityId);
            var donateData = activityItem.donateData;
            var majorInfo = donateData?.unionHelpInfo?.playerHelpInfo?.GetValueOrDefault(targetPlayerId);
            if (majorInfo == null)
            {
                return ErrCode.ActivityDonatePlayerHasNoHelpInfo;
            }
            // A request that already holds a gift cannot be supported again.
            if (majorInfo.giftInfo.Count > 0)
            {
                return ErrCode.ActivityDonatePlayerSupport;
            }
            // The supporter must offer exactly the item and the total quantity the target asked
            // for.
            if (majorInfo.itemId != itemId || majorInfo.totalNum != num)
            {
                return ErrCode.ActivityDonateItemError;
            }
            ret = this.GetMeta<StorageMeta>().CheckItemEnough(itemId, num);
            if (ret != ErrCode.ErrCodeSuccess)
                return ret;
            return ErrCode.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Claiming supported items requires the player's own request to exist and to hold at least
        /// one gift. This is the reverse of the gift condition in the clear check.
        /// </summary>
        private ErrorCode CheckCanDonateGetSupportHelpItem(long activityId)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, 31);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            var isHaveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
            if (!isHaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            var activityItem = GetActivityData(activityId);
            var donateData = activityItem.donateData;
            var majorInfo = donateData?.unionHelpInfo?.playerHelpInfo?.GetValueOrDefault(G.PlayerID);
            if (majorInfo == null)
            {
                return ErrCode.ActivityDonatePlayerHasNoHelpInfo;
            }
            if (majorInfo.giftInfo.Count <= 0)
            {
                return ErrCode.ActivityDonatePlayerNoSupport;
            }
            return ErrCode.ErrCodeSuccess;
        }

        /// <summary>
        /// Pulling help info needs only a valid activity and union membership.
        /// </summary>
        private ErrorCode CheckCanPullActivityDonateHelp(long activityId)
        {
            ErrorCode ret = CheckActivityIsValid(activityId, 31);
            if (ret != ErrCode.ErrCodeSuccess) return ret;
            var isHaveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
            if (!isHaveUnion)
                return ErrCode.ErrCodeUnionNotExist;
            return ErrCode.ErrCodeSuccess;
        }
        #endregion
    }
}
