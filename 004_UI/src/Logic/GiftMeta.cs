/*
 * Client-side gift pack state and request logic for the player. It wraps a GiftData model (Data),
 * checks purchases and reward claims locally against pack configs before sending request messages,
 * and applies server acks and notices to Data before firing events that refresh UI and red points.
 * When a purchase starts, a pending client buy count is recorded and added to the server count in
 * GetGiftPurchaseNum, so the limit applies even before the ack arrives; RemoveClientCount clears
 * it on SDK failure, on the buy ack and on the success notice. OnInit builds the expire queue,
 * inits Data and sets the player ID, then OnPostInit fills growth fund items, subscribes to time
 * cycle starts and loads the weekly red-point read state. OnDayUpdate and OnWeekUpdate run the
 * daily and weekly resets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Endow;
using DataModel;
using GameEvent;
using Red;
using Sirenix.Utilities;
using GARBEZO;
using GARBEZOExtension;
using UI;

namespace Logic
{
	/// <summary>
	/// Player meta for GiftData; all state lives in Data except the expire queue and the weekly
	/// red-point read flag, which exist only on the client.
	/// </summary>
	[Name("gift")]
    public sealed class GiftMeta : PlayerMetaBase<GiftData>
    {
	    /// <summary>
	    /// Schedules a UI refresh at each gift's future startTime, keyed by gift ID; built in
	    /// OnInit, so it must exist before OnNewGiftInfoNtf reschedules entries.
	    /// </summary>
	    private ExpireQueue<long> mRefreshExpireQueue;
	    /// <summary>
	    /// True once the weekly gift red point has been read today; loaded in OnPostInitWeek,
	    /// cleared in OnDayUpdateWeek and set by ReadWeekGiftRedPoint.
	    /// </summary>
	    private bool mIsReadRedPoint;
	    /// <summary>
	    /// Per-role player-prefs key holding the time the weekly gift red point was last read.
	    /// </summary>
	    private const string WEEK_GIFT_RED_POINT_TIME = "WEEK_GIFT_RED_POINT_TIME";
        public int WeekDonateCount => Data.weekDonateCount;
        /// <summary>
        /// Remaining donations this week, the configured weekly cap minus the donations made; e.g.
        /// a cap of 5 with 2 donated gives 3. It is not clamped at zero.
        /// </summary>
        public int LeftWeekDonateCount => CConstCfg.Instance.PackGiftNum - Data.weekDonateCount;
        
        /// <summary>
        /// Donating opens only when the PackGift function is unlocked and total payment reaches the
        /// configured recharge threshold; the unlock check runs first.
        /// </summary>
        public bool GetOpenDonateGift()
        {
	        if (!GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.PackGift))
	        {
		        return false;
	        }

	        return GetMeta<PayMeta>().TotalPayMoney >= CConstCfg.Instance.PackGiftNeedRecharge;
        }

		public int GetMallItemNum(int mallItemID)
		{
			return Data.GetMallItemNum(mallItemID);
		}
		
        /// <summary>
        /// Zeroes one gift's server-side purchase count locally; unknown IDs are ignored. The daily
        /// reset of type-24 packs goes through here.
        /// </summary>
        public void ResetGiftPurchaseNum(long giftID)
        {
	        if (!Data.gifts.TryGetValue(giftID, out GiftInfo giftInfo))
	        {
		        return;
	        }

	        giftInfo.purchaseNum = 0;
        }

        /// <summary>
        /// Zeroes every sub-pack purchase count of a chain gift; gifts without chain info, or with
        /// chainCfgID of 0 or less, are left alone.
        /// </summary>
        public void ResetDayChainGift(long giftID)
        {
	        if (!Data.gifts.TryGetValue(giftID, out GiftInfo giftInfo))
	        {
		        return;
	        }

	        var chainInfo = giftInfo.extraInfo?.chainInfo;
	        if (chainInfo == null || chainInfo.chainCfgID <= 0)
	        {
		        return;
	        }

	        // The keys are copied with ToList because assigning through the indexer while
	        // enumerating the live key collection would break the enumeration.
	        foreach (var subGiftId in giftInfo.extraInfo.chainInfo.purchaseNums.Keys.ToList())
	        {
		        giftInfo.extraInfo.chainInfo.purchaseNums[subGiftId] = 0;
	        }
        }

        /// <summary>
        /// Reports whether every chain sub-pack the player can currently reach has been bought up
        /// to its BuyCount. Sub-packs are walked in PackList order, and the first one whose
        /// RechargeAmount exceeds total payment ends the walk, so later packs are not counted.
        /// Example: list A,B,C with payment covering only A and B, both bought to their limit,
        /// returns true without looking at C. A missing sub config or a BuyCount of 0 or less makes
        /// the answer false.
        /// </summary>
        public bool CheckBuyAllChainGift(long giftId)
        {
	        GiftInfo giftInfo = GetGiftInfoByID(giftId);
	        if (giftInfo == null || giftInfo.ChainCfgID == 0)
	        {
		        return false;
	        }
	        
	        var chainCfg = CChainPack.I(giftInfo.ChainCfgID);
	        if (chainCfg == null)
	        {
		        return false;
	        }

	        var rechargeValue = GetMeta<PayMeta>().TotalPayMoney;
	        foreach (var subPackID in chainCfg.PackList)
	        {
		        var subGiftCfg = CPack.I(subPackID);
		        if (subGiftCfg == null || subGiftCfg.BuyCount <= 0)
		        {
			        return false;
		        }

		        if (rechargeValue < subGiftCfg.RechargeAmount)
		        {
			        break;
		        }

		        if (giftInfo.GetBuyChainCount(subPackID) < subGiftCfg.BuyCount)
		        {
			        return false;
		        }
	        }

	        return true;
        }

        /// <summary>
        /// Last buying time used for the cooldown. It is 0 for an unknown config or no ColdTime;
        /// grouped packs share one time per Group, and the rest are keyed by config ID. A missing
        /// entry reads as 0.
        /// </summary>
        public long GetGiftBuyingTime(int cfgId)
        {
	        var cfg = CPack.I(cfgId);
	        if (cfg == null || cfg.ColdTime == 0)
	        {
		        return 0;
	        }
	        if (cfg.Group <= 0)
	        {
		        return Data.buyingTimes.GetValueOrDefault(cfg.ID);	        
	        }

	        return Data.groupBuyingTimes.GetValueOrDefault(cfg.Group);
        }

        /// <summary>
        /// The count adds the pending client count, recorded when a buy starts, to the server
        /// count. A gift not in Data returns only the pending count. When extraInfo names a chain
        /// sub-pack and the gift has chain info, that sub-pack's own count replaces the gift-wide
        /// purchaseNum; e.g. 1 pending plus 2 recorded for the sub-pack returns 3.
        /// </summary>
        public int GetGiftPurchaseNum(long giftID, BuyGiftExtraInfo extraInfo = null)
        {
	        var clientRecordBuyCount = DataModel.GiftData.GetClientRecordBuyCount(giftID);
	        if (!Data.gifts.TryGetValue(giftID, out GiftInfo giftInfo))
	        {
		        return clientRecordBuyCount;
	        }

	        var subChainPackId = extraInfo?.subChainPackID ?? 0;
	        if (subChainPackId != 0 && giftInfo.extraInfo?.chainInfo != null)
	        {
		        var chainBuyCount = giftInfo.extraInfo.chainInfo.purchaseNums.GetValueOrDefault(subChainPackId);
		        return clientRecordBuyCount + chainBuyCount;
	        }
	        return clientRecordBuyCount + giftInfo.purchaseNum;
        }

        /// <summary>
        /// Returns how many more buys are allowed, or -1 for no limit. Ark gifts take their limit
        /// from the template price, and a zero or missing limit means none. Other gifts use
        /// cfg.BuyCount, where 0 or less means none, and a missing config returns 0. The difference
        /// is not clamped, e.g. a limit of 3 with 4 counted returns -1.
        /// </summary>
        public int GetGiftLeftPurchaseNum(long giftID, BuyGiftExtraInfo extraInfo = null)
        {
	        GiftInfo arkGiftInfo = Data.gifts.GetValueOrDefault(giftID);
	        if (arkGiftInfo != null && arkGiftInfo.isArk)
	        {
		        var limitCount = arkGiftInfo.extraInfo.arkGiftTemplateInfo.price?.purchaseLimitedCount  ?? 0;
		        if (limitCount == 0)
		        {
			        return -1;
		        }
		        return limitCount - GetGiftPurchaseNum(giftID, extraInfo);
	        }
	        var cfg = GetGiftCfg(giftID);
	        if (cfg == null)
	        {
		        return 0;
	        }
	        var buyedCount = GetGiftPurchaseNum(giftID, extraInfo);
	        if (cfg.BuyCount > 0)
	        {
		        return cfg.BuyCount - buyedCount;
	        }

	        return -1;
        }
        
        public GiftExtraInfo GetGiftExtraInfo(long giftID)
        {
	        return Data.gifts.GetValueOrDefault(giftID)?.extraInfo;
        }

        /// <summary>
        /// Checks whether a trigger-type pack may be pushed. The config must exist, its PackType
        /// must be in GiftConst.TriggerPackTypes, the level limit must pass, and every Prepack
        /// config must already be bought. It must also not have been triggered before unless
        /// NeedCycle is set. The first failing check decides the error code.
        /// </summary>
        public ErrorCode CheckGiftPushEligibility(int cfgID, long startTime = -1)
        {
	        // 当永久指定时间礼包 cfgID 当做为id用
	        var cfg = CPack.I(cfgID);
	        if (cfg == null)
	        {
		        return ErrCode.ErrCodeGiftCfgNotFound;
	        }

	        if (!GiftConst.TriggerPackTypes.Contains(cfg.PackType))
	        {
		        return ErrCode.ErrCodeGiftCfgNotOn;
	        }

	        var result = GetMeta<BasicMeta>().CheckLevelLimit(cfg.PlayerLv);
	        if (result != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return result;
	        }

	        foreach (var preGiftCfgID in cfg.Prepack)
	        {
		        if (!Data.buyGiftCfgIDs.Contains(preGiftCfgID))
		        {
			        return ErrCode.ErrCodeUnlockedGiftNeedBuyPreGift;
		        }
	        }

	        if (!CheckCanNeedCycle(cfgID) && Data.triggerGiftCfgIDs.Contains(cfgID))
	        {
		        return ErrCode.ErrCodeGiftCfgAlreadyTriggered;
	        }

	        // A gift stored under cfgID with the same startTime counts as already triggered, even
	        // for cycling packs; with the default of -1 this only matches a gift whose startTime
	        // is -1.
	        if (Data.gifts.TryGetValue(cfgID, out var giftInfo) && giftInfo.startTime == startTime)
	        {
		        return ErrCode.ErrCodeGiftCfgAlreadyTriggered;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        public bool CheckAlreadyTriggered(int cfgID)
        {
	        return Data.triggerGiftCfgIDs.Contains(cfgID);
        }

        public bool CheckCanNeedCycle(int cfgID)
        {
	        return CPack.I(cfgID)?.NeedCycle ?? false;
        }

        public void RegisterDailyOnlineTimeEvent(int dailyOnlineTime)
        {
        }

        /// <summary>
        /// Linear scan over all stored gifts returning the first with this config ID, or null. If
        /// several gifts share the config ID, enumeration order decides which one is returned.
        /// </summary>
        public GiftInfo GetGiftInfoByCfgId(int cfgId)
        {
	        return Data.gifts.Values.FirstOrDefault(g => g.cfgID == cfgId);
        }
        
        /// <summary>
        /// Data.Init must run before the loop, which schedules refreshes only for gifts starting in
        /// the future; gifts that have already started need none. SetPlayerID ties the static
        /// pending-count records to this player.
        /// </summary>
        public override void OnInit()
        {
	        base.OnInit();
	        mRefreshExpireQueue = new ExpireQueue<long>(OnHandlerRefreshExpire, G.Timer, 5);
	        Data.Init();
	        GiftData.SetPlayerID(Player.ID);

	        var curTime = GameCommon.GameTime.Time;
	        foreach (var gift in Data.gifts.Values)
	        {
		        if (gift.startTime > curTime)
		        {
			        mRefreshExpireQueue.Put(gift.startTime, gift.ID, true);
		        }
	        }
        }

        /// <summary>
        /// After init, the growth fund items are filled with received left false so the fund info
        /// reflects the current level. The time-cycle subscription keeps dailyPackSelectedHeroID in
        /// step with the cycle's hero.
        /// </summary>
        public override void OnPostInit()
        {
	        base.OnPostInit();
	        HandleGrowthFund(false);
	        EventMgr.I.RegisterEvent<int, int, long, long>(TEventType.OnTimeCycleStart, OnTimeCycleStart, this);
	        OnPostInitWeek();
        }

        /// <summary>
        /// Clears, destroys and nulls the queue. The null-conditional calls let this run even if
        /// OnInit never did.
        /// </summary>
        public override void OnDestroy()
        {
	        mRefreshExpireQueue?.Clear();
	        mRefreshExpireQueue?.Destroy();
	        mRefreshExpireQueue = null;
	        base.OnDestroy();
        }

        /// <summary>
        /// When a starting time cycle maps to a daily-pack hero in CDailyPackHero, that hero
        /// becomes the selection; cycles without a mapping leave it unchanged.
        /// </summary>
        private void OnTimeCycleStart(int seaArea, int timeCycleId, long start, long endTime)
        {
	        if (CDailyPackHero.Instance.TimeCyclePackHeroMap.TryGetValue(timeCycleId, out var selectedHeroID))
	        {
		        Data.dailyPackSelectedHeroID = selectedHeroID;
	        }
        }

        /// <summary>
        /// Maps the gift ID to a config ID through Data.GetGiftCfgID and returns that pack config,
        /// which may be null.
        /// </summary>
        public CPackCfg GetGiftCfg(long giftID)
        {
	        return CPack.I(Data.GetGiftCfgID(giftID));
        }
        
        public int GetGiftCfgID(long giftID)
        {
			return Data.GetGiftCfgID(giftID);
        }
        
        public bool ReceivedDailyReward => Data.receivedDailyReward;
        
        public long GetGiftEndTime(int cfgID, long startTime)
        {
	        GARBEZO.D.I?.Error("GetGiftEndTime not implemented");
	        return 0;
        }
        
        /// <summary>
        /// Data.receivedDailyReward is set only by the successful ack and cleared by OnDayUpdate.
        /// </summary>
        public ErrorCode ReqReceiveDailyGiftReward()
        {
	        if (Data.receivedDailyReward)
	        {
		        return ErrCode.ErrCodeAlreadyGetDailyGiftReward;
	        }
	        
	        SendGameMsg(new ReceiveDailyGiftRewardReq());
	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Starts a purchase. After CheckCanBuyGift passes, the config ID sent is the chain
        /// sub-pack when one is named, and a pending client count is recorded first so
        /// GetGiftPurchaseNum already includes this buy. Ark gifts skip the SDK when GetPackPrice
        /// is empty, and other gifts skip it when UseGem is set. Those send BuyGiftReq and report
        /// success at once, leaving OnBuyGiftAck to clear the pending count. SDK purchases drop it
        /// in the callback on failure. A failed check reports a localized error and records
        /// nothing.
        /// </summary>
        public void ReqBuyGift(long giftID, BuyGiftExtraInfo extraInfo, Action<ErrorCode, string> onItemBought = null)
        {
	        var errorCode = CheckCanBuyGift(giftID, true, extraInfo);
	        if (errorCode == ErrCodeCommon.ErrCodeSuccess)
	        {
		        var giftCfgID = GetGiftCfgID(giftID);
		        if (extraInfo?.subChainPackID > 0)
		        {
			        giftCfgID = extraInfo.subChainPackID;
		        }
		        GiftData.AddClientRecordBuyCount(giftID, 1);
		        bool freeGift;
		        string gemPrice = "";
		        var isArk = extraInfo?.arkGiftExtraInfo != null;
		        if (isArk)
		        {
			        gemPrice = GetGiftInfoByID(giftID).GetPackPrice();
			        freeGift = string.IsNullOrEmpty(gemPrice);
		        }
		        else
		        {
			        CPackCfg giftCfg = CPack.I(giftCfgID);
			        // With a discount, the discount item is reserved against this gift in
			        // clientGiftId2ItemID, so GetUsedItemCount counts it until RemoveClientCount
			        // releases it.
			        if (extraInfo?.useDiscount == true)
			        {
				        Data.clientGiftId2ItemID[giftID] = GiftUtils.GetDiscountItemId(giftCfgID);
			        }

			        freeGift = giftCfg.UseGem;
			        // A caller-supplied realPackPrice takes precedence over the config Price;
			        // CheckCanBuyGift has already refused a mismatching one unless a discount or
			        // pack type 17 is involved.
			        gemPrice = extraInfo?.realPackPrice;
			        if (string.IsNullOrEmpty(gemPrice))
			        {
				        gemPrice = giftCfg.Price;
			        }
		        }
		        
		        if (!freeGift)
		        {
			        GetMeta<PayMeta>().SdkBuyProduct(gemPrice, BuyType.Gift, giftID, giftCfgID, extraInfo, (sdkErrorCode, message) =>
			        {
				        GARBEZO.D.I?.InfoFormat("SdkBuyProduct callback, sdkErrorCode: {0}, message: {1}", sdkErrorCode, message);
				       
				        if (sdkErrorCode != ErrCodeCommon.ErrCodeSuccess)
				        {
					        RemoveClientCount(giftID);
				        }
				        else
				        {
					        // On SDK success only the event fires; the pending count stays until
					        // the server's ack or success notice arrives.
					        EventMgr.I.FireEvent(TEventType.SdkBuySucess, giftID, giftCfgID);
				        }
				        onItemBought?.Invoke(sdkErrorCode, message);
			        });
		        }
		        else
		        {
			        SendGameMsg(new BuyGiftReq
			        {
				        giftType = BuyType.Gift,
				        giftCfgID = giftCfgID,
				        giftID = giftID,
				        extarInfo = extraInfo
			        });
			        onItemBought?.Invoke(errorCode, "");
		        }
	        }
	        else
	        {
		        onItemBought?.Invoke(errorCode, MessageMgrEx.GetErrorCodeLocalization((int)errorCode));
	        }
        }
        
        /// <summary>
        /// Checks locally, then sends; the gift state changes only when
        /// OnReceiveSpecialGiftRewardAck arrives.
        /// </summary>
        public ErrorCode ReqReceiveSpecialGiftReward(long giftID, int subCfgID)
        {
	        var errorCode = CheckCanReceiveSpecialGiftReward(giftID, subCfgID);
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }
	        
	        SendGameMsg(new ReceiveSpecialGiftRewardReq
	        {
		        giftID = giftID,
		        subCfgID = subCfgID
	        });
	        return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Batch claim. It is checked by CheckCanReceiveAllSpecialGiftReward, and the state is
        /// updated by OnReceiveAllSpecialGiftRewardAck.
        /// </summary>
        public ErrorCode ReqReceiveAllSpecialGiftReward(long giftID)
        {
	        var errorCode = CheckCanReceiveAllSpecialGiftReward(giftID);
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }
	        
	        SendGameMsg(new ReceiveAllSpecialGiftRewardReq
	        {
		        giftID = giftID
	        });
	        return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Server-side removal: drops the gift and fires UpdatePackGift through
        /// RemoveGiftAndFireEvent, then refreshes the pack UI for that ID.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnRemoveGiftInfosNtf(RemoveGiftInfosNtf ntf)
        {
	        RemoveGiftAndFireEvent(ntf.giftId);
	        EventMgr.I.FireEvent(TEventType.RefreshPackGiftUI, ntf.giftId);
        }

	    /// <summary>
	    /// The server's weekly donation count replaces the local one, and listeners get the new
	    /// value.
	    /// </summary>
	    [MsgHandler(MsgScopeType.Player)]
	    private void OnUpdateDonateGiftCountNtf(UpdateDonateGiftCountNtf ntf)
	    {
		    Data.weekDonateCount = ntf.count;
		    EventMgr.I.FireEvent(TEventType.RefreshWeekDonateGiftCount, ntf.count);
	    }
	    
	    /// <summary>
	    /// A gift donated to this player is recorded through Data with the donated flag set; no
	    /// events fire here.
	    /// </summary>
	    [MsgHandler(MsgScopeType.Player)]
	    private void OnUpdateBeDonateGiftNtf(UpdateBeDonateGiftNtf ntf)
	    {
		    Data.ChangeGiftBuyInfo(ntf.giftID, ntf.giftCfgID, true);
	    }
        
        /// <summary>
        /// Stores or replaces a gift sent by the server. A future startTime reschedules the expire
        /// queue so the UI refreshes when the gift opens. For non-ark gifts whose config has a
        /// Group, the gift previously mapped to that group is removed before the new one takes its
        /// place. A missing config is logged and ends the handler after storing, skipping cleanup
        /// and events. Expired trigger-type gifts are then pruned before the refresh and new-gift
        /// events fire.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnNewGiftInfoNtf(NewGiftInfoNtf ntf)
        {
	        var giftInfo = ntf.giftInfo;
	        if (giftInfo == null)
	        {
		        return;
	        }

	        if (giftInfo.startTime > GameTime.Time)
	        {
		        mRefreshExpireQueue.Reset(giftInfo.startTime, giftInfo.ID);
	        }
	        Data.gifts[giftInfo.ID] = giftInfo;

	        if (!giftInfo.isArk)
	        {
		        var cfg = GetGiftCfg(giftInfo.ID);
		        if (cfg == null)
		        {
			        GARBEZO.D.I?.ErrorFormat("OnNewGiftInfoNtf cfg is null, giftID:{0}, giftCfgId: {1}",
				        giftInfo.ID, giftInfo.cfgID);
			        return;
		        }
		        // Example: group 7 maps to gift 101, and a new gift 205 in group 7 removes 101,
		        // firing UpdatePackGift for it, then maps 7 to 205.
		        var group = cfg.Group;
		        if (group > 0)
		        {
			        if (Data.groupGiftIds.TryGetValue(group, out var oldGiftID))
			        {
				        RemoveGiftAndFireEvent(oldGiftID);
			        }

			        Data.groupGiftIds[group] = giftInfo.ID;
		        }
	        }

	        RemoveInvalidGifts();
	        EventMgr.I.FireEvent(TEventType.RefreshPackGiftUI, giftInfo.ID);
	        EventMgr.I.FireEvent(TEventType.TriggerNewPackGift, giftInfo.ID);
	        // Every new gift ends with RemoveGiftAndFireEvent(0), and OnDayUpdate ends the same
	        // way.
	        RemoveGiftAndFireEvent(0);
        }
        
        /// <summary>
        /// Only a successful ack sets the daily flag, so after a failure the request can be sent
        /// again.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveDailyGiftRewardAck(ReceiveDailyGiftRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        Data.receivedDailyReward = true;
	        EventMgr.I.FireEvent(TEventType.RefreshReceivedDailyPackGift);
			EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeDaily);
        }
        
        /// <summary>
        /// The pending count and any reserved discount item are released before the error check, so
        /// a failed buy frees them too. Only success records the purchase and takes the inner
        /// currency value from the ack.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnBuyGiftAck(BuyGiftAck ack)
        {
	        RemoveClientCount(ack.giftID);
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }
	        
	        ChangeGiftBuyInfo(ack.giftID, ack.giftCfgID, ack.isDonateGift);
	        GetMeta<PayMeta>().SetInnerCurrency(ack.innerCurrency);
        }
        
        /// <summary>
        /// Releases pending state and records the purchase, like a successful ack, but leaves the
        /// inner currency untouched.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnBuyGiftSuccessNtf(BuyGiftSuccessNtf ntf)
        {
	        RemoveClientCount(ntf.giftID);
	        ChangeGiftBuyInfo(ntf.giftID, ntf.giftCfgID, ntf.isDonateGift);
        }
        
        /// <summary>
        /// Applies one reward claim; the gift and its config must already be stored. Pack type 4
        /// takes the server's extraInfo wholesale. Pack type 6 marks the sub-config's growth fund
        /// item received, creating it if absent. Other types only fire the events.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveSpecialGiftRewardAck(ReceiveSpecialGiftRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }
	        var giftInfo = Data.gifts[ack.giftID];
	        var cfg = GetGiftCfg(ack.giftID);
	        var packType = cfg.PackType;
	        switch (packType)
	        {
		        case 4:
			        giftInfo.extraInfo = ack.extraInfo;
			        break;
		        case 6:
			        var fundInfo = giftInfo.extraInfo.growthFoundInfo;
			        if (fundInfo.rewardItems.TryGetValue(ack.subCfgID, out var rewardItem))
			        {
				        rewardItem.cfgID = ack.subCfgID;
				        rewardItem.received = true;
			        }
			        else
			        {
				        fundInfo.rewardItems[ack.subCfgID] = new GiftRewardItem
				        {
					        received = true,
					        cfgID = ack.subCfgID
				        };
			        }
			        
			        // allRewardReceived is recomputed only when there is an item for every growth
			        // fund config; e.g. 10 configs with 9 items leaves the flag unchanged.
			        if (fundInfo.rewardItems.Count == CGrowthFund.Instance.Configs.Count)
			        {
				        fundInfo.allRewardReceived = fundInfo.rewardItems.Values.All(item => item.received);
			        }

			        break;
	        }
	        

	        EventMgr.I.FireEvent(TEventType.ReceiveSpecialGiftReward, ack.giftID, cfg.ID, ack.subCfgID);
	        RefreshRedPoints();
        }
        
        /// <summary>
        /// Takes the server's extraInfo when the gift is known, then fires the reward event with
        /// sub-config 0 to stand for the batch.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveAllSpecialGiftRewardAck(ReceiveAllSpecialGiftRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        if (Data.gifts.TryGetValue(ack.giftID, out var giftInfo))
	        {
		        giftInfo.extraInfo = ack.extraInfo;
	        }
	        
	        EventMgr.I.FireEvent(TEventType.ReceiveSpecialGiftReward, ack.giftID, giftInfo.cfgID, 0);
	        RefreshRedPoints();
        }
        
        /// <summary>
        /// The filtering by pack type is done by Data; callers omitting the type pass 0.
        /// </summary>
        public IEnumerable<GiftInfo> EnumerateGiftInfos(int packType = 0)
        {
			return Data.EnumerateGiftInfos(packType);
        }
        
        public GiftInfo GetGiftInfoByID(long giftID)
        {
	        return Data.gifts.GetValueOrDefault(giftID);
        }
        
        /// <summary>
        /// Open while gift 30001 is stored and its EndTime is still ahead of the current game time.
        /// </summary>
        public bool MonthCardIsOpen()
        {
	        GiftInfo showCard = GetGiftInfoByID(30001);
	        if (showCard == null)
	        {
		        return false;
	        }

	        return showCard.EndTime > GameTime.Time;
        }
        
        /// <summary>
        /// Decides whether a pack config may be shown. Level limits apply only above level 1. Pack
        /// types 21 and 15 add a time window. With a TriggerType, the gift stored under the config
        /// ID must exist and now must fall within its startTime to endTime. Otherwise, when
        /// KvkSeasonGroup is set, the window is derived from the expedition times below. Other
        /// types are shown once the level check passes.
        /// </summary>
        public bool CheckCanShowGift(int giftCfgId)
        {
	        var cfg = CPack.I(giftCfgId);
            if (cfg == null)
            {
                return false;
            }

            var level = cfg.PlayerLv;
            if (level > 1 && GetMeta<BasicMeta>().Level < level)
            {
                return false;
            }

            if (cfg.PackType == 21 || cfg.PackType == 15)
            {
	            var now = GameCommon.GameTime.Time;
	            if (cfg.TriggerType > 0)
	            {
		            // piggy csv 里的时间 CONFIG_DIRECT 填进去，用来做开关用
		            if (Data.gifts.TryGetValue(giftCfgId, out var giftInfo))
		            {
			            if (now < giftInfo.startTime || now > giftInfo.endTime)
			            {
				            return false;
			            }
		            }
		            else
		            {
			            return false;
		            }
	            }
	            else if (cfg.KvkSeasonGroup.Count > 0)
	            {
		            var expdMeta = GetMeta<ExpdMeta>();
		            var curSeasonPackGroup = expdMeta.SeasonPackGroup;
		            // A season pack group of 0 hides the pack, and AllKvkSeason skips the group
		            // membership test.
		            if (curSeasonPackGroup == 0)
		            {
			            return false;
		            }
		            
		            if (!cfg.AllKvkSeason && !cfg.KvkSeasonGroup.Contains(curSeasonPackGroup))
		            {
			            return false;
		            }

		            var piggyStartTime = expdMeta.ExpdStartTime;
		            // A zero cycle duration or a zero expedition start hides the pack, since no
		            // window can be built.
		            var piggyCycleDuration = TimeCycleConst.GetTimeCycleDuration(cfg.TimeCycleID);
		            if (piggyCycleDuration == 0 || piggyStartTime == 0)
		            {
			            return false;
		            }

		            // Example: start 1000 and a cycle of 500 give an end of 1500. With ExpdEndTime
		            // 1300 the window becomes 1000 to 1300, and a delayed start beyond 1300 hides
		            // the pack.
		            var piggyEndTime = piggyStartTime + piggyCycleDuration;
		            if (cfg.TriggerDelayTimeLong > 0)
		            {
			            (piggyStartTime, piggyEndTime) =
				            GiftUtils.GetGiftDelayStartAndEndTime(giftCfgId, piggyStartTime, piggyEndTime);
		            }
		            GARBEZO.D.I?.DebugFormat("CheckCanShowGift piggy cfgID: {3}, startTime:{0}, endTime:{1}, now:{2}", 
			            GameCommon.GameTime.GetUtcDateTime(piggyStartTime), GameCommon.GameTime.GetUtcDateTime(piggyEndTime), GameCommon.GameTime.GetUtcDateTime(now), giftCfgId);
		            if (piggyStartTime > expdMeta.ExpdEndTime)
		            {
			            return false;
		            }

		            piggyEndTime = Math.Min(piggyEndTime, expdMeta.ExpdEndTime);
		            if (now < piggyStartTime || now > piggyEndTime)
		            {
			            return false;
		            }
	            }
            }
            return true;
        }
        
        /// <summary>
        /// Runs the purchase checks in order and returns the first failure. Ark gifts, marked by
        /// arkGiftExtraInfo, use only their own path: the gift must be stored and below its limit,
        /// and when a gem price is given without packPriceId, enough of resource 1002 is needed.
        /// Other gifts switch to the chain sub-pack config when one is named. They then check
        /// donation rules, discount, per-type rules, price match, buy limit, cooldown, level and
        /// gem price.
        /// </summary>
        public ErrorCode CheckCanBuyGift(long giftID, bool showObtain = false, BuyGiftExtraInfo extraInfo = null)
        {
	        if (extraInfo?.arkGiftExtraInfo != null)
	        {
		        var giftInfo = GetGiftInfoByID(giftID);
		        if (giftInfo == null)
		        {
			        return ErrCode.ErrCodeGiftCfgNotFound;
		        }

		        var limitBuyCount = giftInfo.GetLimitBuyCount();
		        // A limit of 0 or less means the ark gift has no purchase cap.
		        if (limitBuyCount > 0 && giftInfo.purchaseNum >= limitBuyCount)
		        {
			        return ErrCode.ErrCodeGiftBuyLimit;
		        }

		        var gemPrice = extraInfo.arkGiftExtraInfo.gemPrice;
		        if (string.IsNullOrEmpty(extraInfo.arkGiftExtraInfo.packPriceId) && gemPrice > 0)
		        {
			        return GetMeta<ResMeta>().IsResEnough(1002, gemPrice, showObtain);
		        }

		        return ErrCodeCommon.ErrCodeSuccess;
	        }
	        var cfg = GetGiftCfg(giftID);
	        if (extraInfo?.subChainPackID > 0)
	        {
		        cfg = CPack.I(extraInfo.subChainPackID);
	        }
	        if (cfg == null)
	        {
		        return ErrCode.ErrCodeGiftCfgNotFound;
	        }

	        // Donation checks: the pack allows gifting, the recipient is not the buyer, the buyer
	        // is in a union, the weekly cap is not reached, total payment meets the threshold and
	        // PackGift is unlocked.
	        if (extraInfo?.beGiftPlayerID > 0)
	        {
		        if (!cfg.Gift)
		        {
			        return ErrCode.ErrCodeGiftNotAllowDonate;
		        }

		        if (extraInfo.beGiftPlayerID == Player.ID)
		        {
			        return ErrCode.ErrCodeGiftNotAllowDonateSelf;
		        }

		        if (!GetMeta<UnionMeta>().HaveUnion)
		        {
			        return ErrCode.ErrCodePlayerHasNotJoinedUnion;
		        }

		        if (Data.weekDonateCount >= CConstCfg.Instance.PackGiftNum)
		        {
			        return ErrCode.ErrCodeGiftDonateMaxLimit;
		        }

		        if (GetMeta<PayMeta>().TotalPayMoney < CConstCfg.Instance.PackGiftNeedRecharge)
		        {
			        return ErrCode.ErrCodeGiftDonateRechargeLimit;
		        }
		        
		        if (!GetMeta<FunctionUnlockMeta>().IsUnlock(FunctionType.PackGift, true))
		        {
			        return ErrCode.ErrCodeFunctionNotUnlockNoShow;
		        }
	        }

	        if (extraInfo?.useDiscount == true)
	        {
		        var errorCode = CheckCanUseDiscount(cfg.ID);
		        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
		        {
			        return errorCode;
		        }
	        }
	        
	        switch (cfg.PackType)
	        {
				// Pack type 1 requires a stored gift. Its start and end window is enforced unless
				// endTime is -1 or 253402300799999, in which case no window is checked.
				case 1:
				{
					if (!Data.gifts.TryGetValue(giftID, out var giftInfo))
					{
						return ErrCode.ErrCodeGiftCfgNotOn;
					}
					var now = GameTime.Time;
					if (giftInfo.endTime != -1 && giftInfo.endTime != 253402300799999)
					{
						if (now > giftInfo.endTime || now < giftInfo.startTime)
						{
							return ErrCode.ErrCodeGiftCfgNotOn;
						}
					}

					break;
				}

				case 2:
					if (GetMeta<VipMeta>().Level < cfg.VipLv)
					{
						return ErrCode.ErrCodeVipLevelNotEnough;
					}

					break;
				// Pack type 7: a config listed in DailyGroups is blocked once any of its member
				// packs has been bought. A member pack is blocked once its group pack has been
				// bought. Counts include pending buys.
				case 7:
					if (CDailyPack.Instance.DailyGroups.Contains(cfg.ID))
					{
						foreach (var dailyPackID in CDailyPack.Instance.DailyGroup2PackIDs[cfg.ID].Vals)
						{
							if (GetGiftPurchaseNum(dailyPackID) >= 1)
							{
								return ErrCode.ErrCodeGiftBuyLimit;
							}
						}
					}
					else
					{
						var dailyGroupPackId = CDailyPack.Instance.PackID2GroupID[cfg.ID];
						if (GetGiftPurchaseNum(dailyGroupPackId) >= 1)
						{
							return ErrCode.ErrCodeGiftBuyLimit;
						}
					}

					break;
				case 13:
					// Pack type 13 can be bought only while ActivityMeta reports its activity
					// open.
					var result = GetMeta<ActivityMeta>().CheckIsActivityOpen(giftID, true);
					if (result != ErrCodeCommon.ErrCodeSuccess)
					{
						return result;
					}

					break;
				// Pack type 11, a chain: the gift needs chain info, and chains that are not
				// isPackTrigger need their activity open. The sub-pack named in extraInfo must be
				// in PackList, and every earlier sub-pack must have been bought at least once.
				// Example: with PackList A,B,C, buying C needs A and B each bought once, while
				// buying A needs nothing.
				case 11:
				{
					if (!Data.gifts.TryGetValue(giftID, out var giftInfo))
					{
						return ErrCode.ErrCodeGiftCfgNotFound;
					}

					if (giftInfo.ChainCfgID == 0 || giftInfo.extraInfo?.chainInfo == null)
					{
						return ErrCode.ErrCodeGiftCfgNotFound;
					}

					if (!giftInfo.extraInfo.chainInfo.isPackTrigger)
					{
						var errorCode = GetMeta<ActivityMeta>().CheckIsActivityOpen(giftID, true);
						if (errorCode != ErrCodeCommon.ErrCodeSuccess)
						{
							return errorCode;
						}
					}

					// cfg was switched to the sub-pack above, so this compares the sub-pack's own
					// count against the sub-pack's BuyCount.
					if (GetGiftPurchaseNum(giftID, extraInfo) >= cfg.BuyCount)
					{
						return ErrCode.ErrCodeGiftBuyLimit;
					}

					if (extraInfo == null || extraInfo.subChainPackID == 0)
					{
						return ErrCode.ErrCodeGiftCfgNotFound;
					}

					var chainCfg = CChainPack.I(giftInfo.ChainCfgID);
					if (chainCfg == null)
					{
						return ErrCode.ErrCodeGiftCfgNotFound;
					}

					var subGiftIndex = chainCfg.PackList.IndexOf(extraInfo.subChainPackID);
					if (subGiftIndex == -1)
					{
						return ErrCode.ErrCodeGiftCfgNotFound;
					}

					for (var i = 0; i < subGiftIndex; i++)
					{
						var subPackID = chainCfg.PackList[i];
						if (giftInfo.GetBuyChainCount(subPackID) == 0)
						{
							return ErrCode.ErrCodeUnlockedGiftNeedBuyPreGift;
						}
					}

					break;
				}

				// Pack type 19: the choices must cover exactly as many child groups as the config
				// lists, and each index must fall within that child group's ItemIds; e.g. 3 items
				// allow indexes 0 to 2.
				case 19:
				{
					if (extraInfo == null || extraInfo.selfSelectExtraInfo == null)
					{
						return ErrCode.ErrCodeBuyGiftInvalidExtraInfo;
					}

					var selfSelectCfg = COptionalPack.Instance.Group2IDs.GetValueOrDefault(cfg.ID);
					if (selfSelectCfg == null ||
					    selfSelectCfg.Vals.Count != extraInfo.selfSelectExtraInfo.selfSelectIndexs.Count)
					{
						return ErrCode.ErrCodeBuyGiftSelfSelectNumNotMatch;
					}

					foreach (var (childGroupId, selfSelectIndex) in extraInfo.selfSelectExtraInfo.selfSelectIndexs)
					{
						if (selfSelectIndex < 0)
						{
							return ErrCode.ErrCodeBuyGiftSelfSelectInvalidIndex;
						}

						var childGroupCfg = COptionalPack.I(childGroupId);
						if (childGroupCfg == null || childGroupCfg.ItemIds.Count <= selfSelectIndex)
						{
							return ErrCode.ErrCodeBuyGiftSelfSelectInvalidIndex;
						}
					}

					break;
				}

				// Pack type 21: the piggy config must exist, and the level sent by the caller must
				// equal the current level, so a level shown earlier that has since changed gets
				// ParamError.
				case 21:
				{
					if (extraInfo == null || extraInfo.piggyExtraInfo == null)
					{
						return ErrCode.ErrCodeBuyGiftInvalidExtraInfo;
					}

					if (!CPiggyBank.ContainsKey(extraInfo.piggyExtraInfo.piggyCfgId))
					{
						return ErrCode.ErrCodeGiftCfgNotFound;
					}

					var curLevel = GetMeta<BasicMeta>().Level;
					if (curLevel != extraInfo.piggyExtraInfo.level)
					{
						return ErrCodeCommon.ErrCodeParamError;
					}

					break;
				}
	        }
	        // 1.校验ext
	        var realPackPrice = extraInfo?.realPackPrice;
	        // A caller price that differs from the config Price is refused unless a discount is
	        // used or the pack type is 17; sending no price skips this check.
	        if (!string.IsNullOrEmpty(realPackPrice) 
	            && realPackPrice != cfg.Price 
	            && extraInfo.useDiscount == false
	            && cfg.PackType != 17)
	        {
				return ErrCode.ErrCodeGiftPriceIsNotMatched;
	        }
	        
	        // 2.检查购买次数
	        if (cfg.BuyCount > 0 && cfg.PackType != 11)
	        {
		        // Chain packs were limited per sub-pack above, and gifts not yet stored in Data
		        // skip this limit.
		        if (Data.gifts.TryGetValue(giftID, out var buyGift))
		        {
			        if (GetGiftPurchaseNum(giftID, extraInfo) >= cfg.BuyCount)
			        {
				        return ErrCode.ErrCodeGiftBuyLimit;
			        }
		        }
	        }
	        
	        // 3.检查冷却
	        
	        if (cfg.ColdTime > 0)
	        {
		        // Cooldown example: ColdTime 60, last buy at 1000 and now 1050 gives 50, below 60,
		        // so the pack is still cooling. A never-bought pack has time 0 and passes.
		        var now = GameTime.Time;
		        var buyingTime = cfg.Group > 0 ? Data.groupBuyingTimes.GetValueOrDefault(cfg.Group) : Data.buyingTimes.GetValueOrDefault(cfg.ID);
		        if (now - buyingTime < cfg.ColdTime)
		        {
			       return ErrCode.ErrCodeBuyingGiftInCd;
		        }
	        }
	        // 4.检查等级
	        if (cfg.PlayerLv > 1 && GetMeta<BasicMeta>().Level < cfg.PlayerLv)
	        {
		        return ErrCode.ErrCodeRouteLevelLimit;
	        }

	        // Gem packs finally need enough of resource 1002 for GemPrice; showObtain is passed on
	        // to ResMeta.
	        if (cfg.UseGem && cfg.GemPrice > 0)
	        {
		        return GetMeta<ResMeta>().IsResEnough(1002, cfg.GemPrice, showObtain);
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Pack type 4 can claim while AlreadyReceivedDay is below GetPassDay(). Pack type 6 needs
        /// the sub-config's level reached and the fund bought, with neither the whole fund nor that
        /// item already received. Other types pass once the config and the stored gift exist.
        /// </summary>
        public ErrorCode CheckCanReceiveSpecialGiftReward(long giftID, int subCfgID = 0)
        {
	        var cfg = GetGiftCfg(giftID);
	        if (cfg == null)
	        {
		        return ErrCode.ErrCodeGiftCfgNotFound;
	        }

	        if (!Data.gifts.TryGetValue(giftID, out var giftInfo))
	        {
		        return ErrCode.ErrorCodeGiftNotBuy;
	        }

	        switch(cfg.PackType)
	        {
		        case 4:
			        var passDay = giftInfo.GetPassDay();
			        if (giftInfo.AlreadyReceivedDay >= passDay)
			        {
				        return ErrCode.ErrorCodeGiftAlreadyGetReward;
			        }

			        break;
		        case 6:
			        var growthFundCfg = CGrowthFund.I(subCfgID);
			        if (GetMeta<BasicMeta>().Level < growthFundCfg.Level)
			        {
				        return ErrCode.ErrCodeLevelNotEnough;
			        }

			        if (giftInfo.purchaseNum < 1)
			        {
				        return ErrCode.ErrorCodeGiftNotBuy;
			        }

			        var fundInfo = giftInfo.extraInfo.growthFoundInfo;
			        if (fundInfo.allRewardReceived)
			        {
				        return ErrCode.ErrorCodeGiftAlreadyGetReward;
			        }

			        if (fundInfo.rewardItems.TryGetValue(subCfgID, out var rewardItem) && rewardItem.received)
			        {
				        return ErrCode.ErrorCodeGiftAlreadyGetReward;
			        }
			        break;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }
        
        /// <summary>
        /// Batch variant. It also requires purchaseNum of at least 1 for every type, and growth
        /// funds need at least one item that is finished but not yet received.
        /// </summary>
        public ErrorCode CheckCanReceiveAllSpecialGiftReward(long giftID)
        {
	        var cfg = GetGiftCfg(giftID);
	        if (cfg == null)
	        {
		        return ErrCode.ErrCodeGiftCfgNotFound;
	        }

	        if (!Data.gifts.TryGetValue(giftID, out var giftInfo) || giftInfo.purchaseNum < 1)
	        {
		        return ErrCode.ErrorCodeGiftNotBuy;
	        }

	        switch(cfg.PackType)
	        {
		        case 4:
			        var passDay = giftInfo.GetPassDay();
					if (giftInfo.AlreadyReceivedDay >= passDay)
					{
						return ErrCode.ErrorCodeGiftNoRewardCanGet;
					}
					break;
		        case 6:
			        var fundInfo = giftInfo.extraInfo.growthFoundInfo;
			        if (fundInfo.allRewardReceived)
			        {
				        return ErrCode.ErrorCodeGiftNoRewardCanGet;
			        }

			        // finished is set by HandleGrowthFund for reached levels, so this looks for
			        // reached items whose paid reward is still unclaimed.
			        var any = fundInfo.rewardItems.Values.Any(rewardItem=>rewardItem.finished && !rewardItem.received);
			        if (!any)
			        {
				        return ErrCode.ErrorCodeGiftNoRewardCanGet;
			        }
			        break;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }
        
        public bool CheckAlreadyBuyGift(int cfgID)
        {
	        return Data.buyGiftCfgIDs.Contains(cfgID);
        }
        
        public bool CheckFunctionUnlock(int functionID)
        {
	        return GetMeta<FunctionUnlockMeta>().IsUnlock(functionID);
        }
        
        public bool CheckObtainHero(int heroCfgID)
        {
	        return GetMeta<HeroMeta>().IsHaveHero(heroCfgID);
        }
        
        public bool CheckUnlockBlueprint(int blueprintCfgID)
        {
	        return GetMeta<ManufactureMeta>().IsUnlockBlueprint(blueprintCfgID);
        }
        
        public bool CheckHeroStarUp(int heroCfgID, int starStep, int starLevel)
        {
	        var heroData = GetMeta<HeroMeta>().GetHeroWithCfgID(heroCfgID);
	        if (heroData == null)
	        {
		        return false;
	        }
	        
	        return heroData.starStep == starStep && heroData.starLevel == starLevel;
        }
        
        public bool CheckFinishTech(int cfgID)
        {
	        return GetMeta<TechMeta>().CheckFinishTech(cfgID);
        }

        /// <summary>
        /// Runs CheckCanReceiveSpecialGiftReward for each pack ID in type 4's Content; the
        /// ErrorCode result becomes bool through that type's own conversion.
        /// </summary>
        public bool CheckHaveCanReceiveWeeklyCardReward()
        {
	        var typeInfo = CPackTypeInfo.I(4);
	        if (typeInfo == null)
	        {
		        return false;
	        }

	        return typeInfo.Content.Any(packID => (bool)CheckCanReceiveSpecialGiftReward(packID));
        }

        /// <summary>
        /// Daily reset order: clear the daily reward flag, drop daily gifts and the hero exchange
        /// packs without per-gift events, zero type-24 pack counts, notify, run the weekly-discount
        /// day logic, and finish with RemoveGiftAndFireEvent(0) as OnNewGiftInfoNtf does.
        /// </summary>
        public override void OnDayUpdate(long now)
        {
	        Data.receivedDailyReward = false;
	        Data.RemoveDailyGifts();
	        foreach (var actvExchange in CConstCfg.Instance.ActvHeroExchangePack)
	        {
		        RemoveGiftAndFireEvent(actvExchange, false);
	        }

	        ResetHeroSkillCdPack();
	        EventMgr.I.FireEvent(TEventType.RefreshActvDailyPackGift);
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeDaily);

	        OnDayUpdateWeek();

	        RemoveGiftAndFireEvent(0);
        }

        /// <summary>
        /// The weekly reset zeroes the donation count locally and notifies listeners with the new
        /// value.
        /// </summary>
        public override void OnWeekUpdate(long now)
        {
	        Data.weekDonateCount = 0;
	        EventMgr.I.FireEvent(TEventType.RefreshWeekDonateGiftCount, Data.weekDonateCount);
        }

        /// <summary>
        /// Called after purchases and reward claims so every gift-driven red point recomputes.
        /// </summary>
        private void RefreshRedPoints()
        {
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeWeeklyCard);
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeGrowthFund);
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.ChainPack);
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeWeekPreference);
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierGift);
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building);
        }

        /// <summary>
        /// Pack type 24 configs have their purchase counts zeroed each day; if there is no entry
        /// for type 24, nothing is reset.
        /// </summary>
        private void ResetHeroSkillCdPack()
        {
	        if(!CPack.Instance.PackTypeIndexIDs.TryGetValue(24, out var cfg))
	        {
		        return;
	        }

	        foreach (var packID in cfg.Vals)
	        {
		        ResetGiftPurchaseNum(packID);
	        }
        }

        /// <summary>
        /// Applies a confirmed purchase. Own purchases update Data and run type-specific
        /// follow-ups. Pack type 6 marks all reached growth fund items received, and type 16 marks
        /// the activity gift bought. Chain, hero exchange and activity packs refresh the activity
        /// red point, and stall packs signal the stall. Donations skip all this and only fire the
        /// shared events.
        /// </summary>
        private void ChangeGiftBuyInfo(long giftID, int cfgID, bool isDonateGift)
        {
	        if (!isDonateGift)
	        {
		        Data.ChangeGiftBuyInfo(giftID, cfgID);
		        // A missing config maps to 10000, which matches none of the types checked below.
		        var packType = CPack.I(cfgID)?.PackType ?? 10000;
		        if (packType == 6)
		        {
			        HandleGrowthFund(true);
		        }

		        if (packType == 16)
		        {
			        GetMeta<ActivityMeta>().SetActivityGiftPurchased(giftID);
		        }

		        if (packType == 11 ||
		            CConstCfg.Instance.ActvHeroExchangePack.Contains(cfgID) ||
		            CActvPack.Instance.AllPackIDs.Contains(cfgID))
		        {
			        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Activity);
		        }

		        if (CPackStall.Instance.PackIds.Contains(cfgID))
		        {
			        EventMgr.I.FireEvent(TEventType.OnStallGiftChange);
		        }
	        }

	        EventMgr.I.FireEvent(TEventType.RefreshPackGiftUI, giftID);
	        EventMgr.I.FireEvent(TEventType.BuyGiftSuccess, giftID, cfgID);
	        UIHeroPackRecommend.TriggerBiLog(giftID, cfgID);
			RefreshRedPoints();
        }
        
        /// <summary>
        /// The UpdatePackGift event can be suppressed for bulk removals, as OnDayUpdate does.
        /// </summary>
        public void RemoveGiftAndFireEvent(long giftID, bool fireEvent = true)
        {
	        Data.RemoveGift(giftID);
			if (fireEvent)
			{
				EventMgr.I.FireEvent(TEventType.UpdatePackGift, giftID);
			}
        }

        /// <summary>
        /// IDs are collected first and removed afterwards so Data.gifts is not changed while being
        /// enumerated. Non-ark gifts without a config are removed outright. Non-ark gifts of a
        /// non-trigger type are kept whatever their time. Ark and trigger-type gifts go once a
        /// positive endTime has passed, e.g. endTime 500 at now 600. No events fire.
        /// </summary>
        private void RemoveInvalidGifts()
        {
	        var now = GameTime.Time;
	        var removedGiftIds = new HashSet<long>();
	        foreach (var (giftId, giftInfo) in Data.gifts)
	        {
		        if (!giftInfo.isArk)
		        {
			        var giftCfg = CPack.I(Data.GetGiftCfgID(giftId));
			        if (giftCfg == null)
			        {
				        removedGiftIds.Add(giftId);
				        continue;
			        }

			        if (!GiftConst.TriggerPackTypes.Contains(giftCfg.PackType))
			        {
				        continue;
			        }
		        }

		        if (giftInfo.endTime > 0 && giftInfo.endTime < now)
		        {
			        removedGiftIds.Add(giftId);
		        }
	        }

	        foreach (var giftID in removedGiftIds)
	        {
		        Data.RemoveGift(giftID);
	        }
        }

        /// <summary>
        /// A discount requires no recipient, a config with an Allowance, and more allowance items
        /// held than pending purchases already reserve; e.g. holding 2 items with 2 pending
        /// discounted buys fails.
        /// </summary>
        public ErrorCode CheckCanUseDiscount(int giftCfgID, long beGiftPlayerID = 0)
        {
	        if (beGiftPlayerID > 0)
	        {
				return ErrCode.ErrCodeGiftNotAllowDonateUseDiscount;
	        }
	        var cfg = CPack.I(giftCfgID);
	        if (cfg == null || cfg.Allowance == 0)
	        {
		        return ErrCode.ErrCodeGiftDiscountCfgNotExisted;
	        }

	        var allowanceCfg = CPackAllowance.I(cfg.Allowance);
	        var itemNum =  GetMeta<StorageMeta>().GetItemNum(allowanceCfg.Item, ItemQualityType.White, true);
	        if (itemNum == 0)
	        {
		        return ErrCode.ErrCodeGiftDiscountNumIsNotEnough;
	        }
	        var usedNum = GetUsedItemCount(allowanceCfg.Item);
	        if (itemNum <= usedNum)
	        {
		        return ErrCode.ErrCodeGiftDiscountNumIsNotEnough;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Counts the pending purchases that reserved this item in clientGiftId2ItemID.
        /// </summary>
        public int GetUsedItemCount(long itemId)
        {
	        return Data.clientGiftId2ItemID.Values.Count(tmpItemID => tmpItemID == itemId);
        }
        
        /// <summary>
        /// Releases what a started purchase reserved, both the discount item and the pending buy
        /// count; called on SDK failure, the buy ack and the success notice.
        /// </summary>
        private void RemoveClientCount(long giftID)
        {
	        GARBEZO.D.I?.InfoFormat("RemoveClientCount giftID: {0}", giftID);
	        Data.clientGiftId2ItemID.Remove(giftID);
			DataModel.GiftData.RemoveClientRecordBuyCount(giftID);
        }

        /// <summary>
        /// Expire-queue callback at a gift's startTime. If the gift is still stored, the UI is
        /// refreshed and it is announced as newly triggered.
        /// </summary>
        private void OnHandlerRefreshExpire(long giftID)
        {
	        GARBEZO.D.I?.InfoFormat("OnHandlerRefreshGift giftID: {0}", giftID);
	        if (Data.gifts.GetValueOrDefault(giftID) == null)
	        {
		        return;
	        }

	        EventMgr.I.FireEvent(TEventType.RefreshPackGiftUI, giftID);
	        EventMgr.I.FireEvent(TEventType.TriggerNewPackGift, giftID);
        }

        public int DailyPackSelectedHeroID => Data.dailyPackSelectedHeroID;

        /// <summary>
        /// Returns the first daily group, in DailyGroups order, whose group pack is unbought and
        /// which still has an unbought member pack, or 0 when there is none. Example: group A
        /// bought, B with all members bought, and C with one unbought member gives C.
        /// </summary>
        public int GetDailyPackGroupID()
        {
	        foreach (var groupID in CDailyPack.Instance.DailyGroups)
	        {
		        if (GetGiftPurchaseNum(groupID) >= 1)
		        {
			        continue;
		        }

		        foreach (var packID in CDailyPack.Instance.DailyGroup2PackIDs[groupID].Vals)
		        {
			        if (GetGiftPurchaseNum(packID) == 0)
			        {
				        return groupID;
			        }
		        }
	        }

	        return 0;
        }

        /// <summary>
        /// True once any member pack of the group has a purchase, pending buys included.
        /// </summary>
        public bool CheckAlreadyBuyDailyGroupSubPackIds(int groupID)
        {
	        return CDailyPack.Instance.DailyGroup2PackIDs[groupID].Vals
		        .Select(subPackID => GetGiftPurchaseNum(subPackID))
		        .Any(purchaseNum => purchaseNum > 0);
        }

        /// <summary>
        /// Choosing the hero already selected succeeds without sending a request.
        /// </summary>
        public ErrorCode ReqChangeDailyPackHero(int heroCfgID)
        {
	        if (heroCfgID == DailyPackSelectedHeroID)
	        {
		        return ErrCodeCommon.ErrCodeSuccess;
	        }

	        var errorCode = CheckCanChangeDailyPackHero(heroCfgID);
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }

	        SendGameMsg(new ChangeDailyPackHeroReq
	        {
		        heroCfgID = heroCfgID
	        });
	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Only a successful ack changes the selection, then the daily pack UI and hero listeners
        /// are notified.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnChangeDailyPackHeroAck(ChangeDailyPackHeroAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        Data.dailyPackSelectedHeroID = ack.heroCfgID;
	        EventMgr.I.FireEvent(TEventType.RefreshDailyPackGift);
	        EventMgr.I.FireEvent(TEventType.DailyPackSelectedHeroIDChanged, ack.heroCfgID);
        }

        /// <summary>
        /// The hero config must exist. Configs with Have set require owning the hero, and a
        /// non-empty ServerList must contain the player's server.
        /// </summary>
        public ErrorCode CheckCanChangeDailyPackHero(int heroCfgID)
        {
	        var heroCfg = CDailyPackHero.I(heroCfgID);
	        if (heroCfg == null)
	        {
		        return ErrCode.ErrCodeInvalidDailyPackHeroID;
	        }

	        if (heroCfg.Have && !GetMeta<HeroMeta>().IsHaveHero(heroCfgID))
	        {
		        return ErrCode.ErrCodeHeroNotGain;
	        }

	        if (heroCfg.ServerList.Count > 0)
	        {
		        var serverID = G.Player.GetMeta<BasicMeta>().ServerID;
		        if (!heroCfg.ServerList.Contains(serverID))
		        {
			        return ErrCode.ErrCodeDailyPackHeroServerNotMatch;
		        }
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        public int ReceivedFreeGrowthFundRewardCount => Data.freeGrowthFundCfgIds.Count;

        /// <summary>
        /// Fills gift 40001's growth fund info with an item for every config whose Level the player
        /// has reached, marking each finished. With received=true, used after buying a type-6 pack,
        /// each reached item is also marked received. With false, existing received flags are kept
        /// and new items start unreceived. Nothing happens when gift 40001 has no growth fund info.
        /// </summary>
        public void HandleGrowthFund(bool received = false)
        {
	        var level = GetMeta<BasicMeta>().Level;
	        var fundInfo = GetGiftExtraInfo(40001)?.growthFoundInfo;
	        if (fundInfo == null)
	        {
		        return;
	        }

	        foreach (var pair in CGrowthFund.Instance.Configs)
	        {
		        if (pair.Value.Level > level)
		        {
			        continue;
		        }

		        if (!fundInfo.rewardItems.TryGetValue(pair.Key, out var rewardItem))
		        {
			        rewardItem = new GiftRewardItem
			        {
				        received = received
			        };
			        fundInfo.rewardItems[pair.Key] = rewardItem;
		        }

		        if (received)
		        {
			        rewardItem.received = true;
		        }

		        rewardItem.cfgID = pair.Key;
		        rewardItem.finished = true;
	        }

	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeGrowthFund);
        }

        /// <summary>
        /// Free fund reward claim; freeGrowthFundCfgIds changes only when the ack arrives.
        /// </summary>
        public ErrorCode ReqReceiveFreeGrowthFoundReward(int cfgId)
        {
	        var errorCode = CheckCanReceiveFreeGrowthFoundReward(cfgId);
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }

	        SendGameMsg(new ReceiveFreeGrowthFoundRewardReq
	        {
		        subCfgId = cfgId
	        });
	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// True when some finished fund item's config is not yet in freeGrowthFundCfgIds; configs
        /// with no item yet are not considered.
        /// </summary>
        public bool CheckCanReceiveFreeGrowthFoundReward()
        {
	        var fundInfo = GetGiftExtraInfo(40001)?.growthFoundInfo;
	        if (fundInfo == null)
	        {
		        return false;
	        }

	        foreach (var rewardItem in fundInfo.rewardItems.Values)
	        {
		        if (rewardItem.finished && !Data.freeGrowthFundCfgIds.Contains(rewardItem.cfgID))
		        {
			        return true;
		        }
	        }

	        return false;
        }

        public ErrorCode OnReceiveAllGrowthFoundRewardReq()
        {
	        var errorCode = CheckCanReceiveAllGrowthFoundRewardReq();
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }

	        SendGameMsg(new ReceiveAllGrowthFoundRewardReq());
	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Succeeds as soon as one reached config still has its free reward unclaimed or, when fund
        /// info exists, its paid item missing or unreceived. It fails only when every reached
        /// config is claimed on both sides; unreached configs are skipped.
        /// </summary>
        private ErrorCode CheckCanReceiveAllGrowthFoundRewardReq()
        {
	        var level = GetMeta<BasicMeta>().Level;
	        foreach (var pair in CGrowthFund.Instance.Configs)
	        {
		        var cfgId = pair.Key;
		        if (pair.Value.Level > level)
		        {
			        continue;
		        }

		        if (!Data.freeGrowthFundCfgIds.Contains(cfgId))
		        {
			        return ErrCodeCommon.ErrCodeSuccess;
		        }

		        Data.gifts.TryGetValue(40001, out var giftInfo);
		        var rewardItems = giftInfo?.extraInfo?.growthFoundInfo?.rewardItems;
		        if (rewardItems != null)
		        {
			        if (!rewardItems.ContainsKey(cfgId) || !rewardItems[cfgId].received)
			        {
				        return ErrCodeCommon.ErrCodeSuccess;
			        }
		        }
	        }

	        return ErrCode.ErrCodeGrowthFoundAlreadyGetReward;
        }

        public bool CheckReceivedFreeGrowthFoundReward(int cfgId)
        {
	        return Data.freeGrowthFundCfgIds.Contains(cfgId);
        }

        /// <summary>
        /// The config must exist, its free reward must be unclaimed and its Level reached, checked
        /// in that order.
        /// </summary>
        private ErrorCode CheckCanReceiveFreeGrowthFoundReward(int cfgId)
        {
	        var growthFundCfg = CGrowthFund.I(cfgId);
	        if (growthFundCfg == null)
	        {
		        return ErrCode.ErrCodeGrowthFoundCfgNotExisted;
	        }

	        if (Data.freeGrowthFundCfgIds.Contains(cfgId))
	        {
		        return ErrCode.ErrCodeGrowthFoundAlreadyGetReward;
	        }

	        if (GetMeta<BasicMeta>().Level < growthFundCfg.Level)
	        {
		        return ErrCode.ErrCodeLevelNotEnough;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Records the free claim and fires the reward event with 40001 as both the gift and the
        /// config ID.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveFreeGrowthFoundRewardAck(ReceiveFreeGrowthFoundRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        Data.freeGrowthFundCfgIds.Add(ack.subCfgId);
	        EventMgr.I.FireEvent(TEventType.ReceiveSpecialGiftReward, 40001L, 40001, ack.subCfgId);
	        RefreshRedPoints();
        }

        /// <summary>
        /// Records all free claims, then marks each special sub-config received, creating a
        /// finished item when one is missing. allRewardReceived is recomputed when the item count
        /// matches the config count, and finally the reward window shows the items from the ack.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveAllGrowthFoundRewardAck(ReceiveAllGrowthFoundRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        Sirenix.Utilities.LinqExtensions.AddRange(Data.freeGrowthFundCfgIds, ack.subCfgIds);
	        if (ack.specialSubCfgIds.Count > 0)
	        {
		        Data.gifts.TryGetValue(40001, out var giftInfo);
		        var fundInfo = giftInfo?.extraInfo?.growthFoundInfo;
		        var rewardItems = fundInfo?.rewardItems;
		        if (rewardItems != null)
		        {
			        foreach (var subCfgId in ack.specialSubCfgIds)
			        {
				        if (rewardItems.TryGetValue(subCfgId, out var rewardItem))
				        {
					        rewardItem.received = true;
				        }
				        else
				        {
					        rewardItems[subCfgId] = new GiftRewardItem
					        {
						        cfgID = subCfgId,
						        received = true,
						        finished = true
					        };
				        }
			        }

			        if (rewardItems.Count == CGrowthFund.Instance.Configs.Count)
			        {
				        fundInfo.allRewardReceived = rewardItems.Values.All(item => item.received);
			        }
		        }
	        }

	        WndMgr.Push<UIItemReceive>(new UIItemReceiveData
	        {
		        source = UIItemReceiveData.Source.Endow,
		        items = ack.rewardItems
	        });
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeGrowthFund);
	        EventMgr.I.FireEvent(TEventType.ReceiveSpecialGiftReward, 40001L, 40001, 0);
        }

        /// <summary>
        /// Returns 0 for an unknown gift or a gift without recommend info.
        /// </summary>
        public int GetRecommendGiftRecommendCfgId(long giftId)
        {
	        var giftInfo = GetGiftInfoByID(giftId);
	        if (giftInfo == null)
	        {
		        return 0;
	        }

	        return giftInfo.extraInfo?.recommendInfo?.cfgId ?? 0;
        }

        public ErrorCode ReqReceiveRecommendGiftFreeReward(long giftId)
        {
	        var errorCode = CheckCanReceiveRecommendGiftFreeReward(giftId);
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }

	        SendGameMsg(new ReceiveRecommendGiftFreeRewardReq
	        {
		        giftID = giftId
	        });
	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Requires stored recommend info, an unclaimed free reward, and a recommend config with a
        /// non-zero FreeRewardID.
        /// </summary>
        private ErrorCode CheckCanReceiveRecommendGiftFreeReward(long giftId)
        {
	        var giftInfo = GetGiftInfoByID(giftId);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.recommendInfo == null)
	        {
		        return ErrCode.ErrCodeGiftCfgNotFound;
	        }

	        var recommendInfo = giftInfo.extraInfo.recommendInfo;
	        if (recommendInfo.receivedFreeReward)
	        {
		        return ErrCode.ErrorCodeGiftAlreadyGetReward;
	        }

	        var recommendCfg = CRecommendPack.I(recommendInfo.cfgId);
	        if (recommendCfg == null || recommendCfg.FreeRewardID == 0)
	        {
		        return ErrCode.ErrCodeRecommendCfgIdNotExisted;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveRecommendGiftFreeRewardAck(ReceiveRecommendGiftFreeRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        // The flag is set only when the gift and its recommend info are still stored.
	        var giftInfo = GetGiftInfoByID(ack.giftID);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.recommendInfo == null)
	        {
		        return;
	        }

	        giftInfo.extraInfo.recommendInfo.receivedFreeReward = true;
	        EventMgr.I.FireEvent(TEventType.OnReceiveRecommendGiftFreeReward, ack.giftID);
        }

        public int ShipPackCfgID => Data.shipPackCfgID;

        /// <summary>
        /// End of the ship gift window: the trigger time plus the configured sell cycle length.
        /// </summary>
        public long ShipGiftEndTime => Data.triggerShipGiftTime + CConstCfg.Instance.ShipEquipSellTimeCycle;

        /// <summary>
        /// Appends to the caller's list the stored gifts for the current ship config's packs. Packs
        /// without a stored gift are skipped, and the list is not cleared first.
        /// </summary>
        public void GetShipGifts(List<GiftInfo> gifts)
        {
	        if (ShipPackCfgID <= 0)
	        {
		        return;
	        }

	        var shipCfg = CPackShip.I(ShipPackCfgID);
	        if (shipCfg == null)
	        {
		        return;
	        }

	        foreach (var packID in shipCfg.Pack)
	        {
		        var giftInfo = GetGiftInfoByID(packID);
		        if (giftInfo != null)
		        {
			        gifts.Add(giftInfo);
		        }
	        }
        }

        /// <summary>
        /// Shown only while the sell time cycle is open and at least one ship pack still has a
        /// limit above its purchaseNum. Pending client counts are not included here.
        /// </summary>
        public bool ShowShipGift()
        {
	        if (ShipPackCfgID <= 0)
	        {
		        return false;
	        }

	        if (!G.Player.GetMeta<TimeCycleMeta>().IsTimeCycleOpen(CConstCfg.Instance.ShipEquipSellTime, 0))
	        {
		        return false;
	        }

	        var shipCfg = CPackShip.I(ShipPackCfgID);
	        if (shipCfg == null)
	        {
		        return false;
	        }

	        foreach (var packID in shipCfg.Pack)
	        {
		        var giftInfo = GetGiftInfoByID(packID);
		        if (giftInfo != null && giftInfo.GetLimitBuyCount() > giftInfo.purchaseNum)
		        {
			        return true;
		        }
	        }

	        return false;
        }

        /// <summary>
        /// Sets the ship pack red point's read window from the trigger time to the trigger time
        /// plus the cycle; skipped without a trigger time or a valid ship config.
        /// </summary>
        public void UpdateReadTime()
        {
	        if (Data.triggerShipGiftTime <= 0)
	        {
		        return;
	        }

	        if (CPackShip.I(ShipPackCfgID) == null)
	        {
		        return;
	        }

	        Singleton<RedPointManager>.Instance.UpdateReadData(RedPointType.ShipPack, Data.triggerShipGiftTime,
		        Data.triggerShipGiftTime + CConstCfg.Instance.ShipEquipSellTimeCycle);
        }

        /// <summary>
        /// Stores the new ship config and trigger time, then recomputes the red-point window before
        /// notifying listeners.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateShipGiftNtf(UpdateShipGiftNtf ntf)
        {
	        Data.shipPackCfgID = ntf.shipPackCfgID;
	        Data.triggerShipGiftTime = ntf.triggerTime;
	        UpdateReadTime();
	        EventMgr.I.FireEvent(TEventType.OnShipGiftChange);
        }

        public int StallId => Data.stallId;

        /// <summary>
        /// Returns the first preview item of the stall's pack content. The stall and pack configs
        /// must exist and the preview list must not be empty.
        /// </summary>
        public int GetFurnitureId(int stallId)
        {
	        return EndowHelper.GetPreviewEndowItems(CPack.I(CPackStall.I(stallId).Pack).Content, false)[0].itemID;
        }

        public bool IsStallCycle()
        {
	        return Data.stallCycle;
        }

        /// <summary>
        /// Shown while the stall's pack gift is stored, has not ended and has purchases below
        /// BuyCount, pending buys included.
        /// </summary>
        public bool IsShowStall()
        {
	        var stallCfg = CPackStall.I(Data.stallId);
	        if (stallCfg == null)
	        {
		        return false;
	        }

	        var packID = stallCfg.Pack;
	        var giftInfo = GetGiftInfoByID(packID);
	        if (giftInfo == null || GameTime.Time > giftInfo.endTime)
	        {
		        return false;
	        }

	        var packCfg = CPack.I(packID);
	        return GetGiftPurchaseNum(packID) < packCfg.BuyCount;
        }

        /// <summary>
        /// Same test as IsShowStall without the purchase limit; returns 0 when the stall is not
        /// active.
        /// </summary>
        public long GiftStallEndTime()
        {
	        var stallCfg = CPackStall.I(Data.stallId);
	        if (stallCfg == null)
	        {
		        return 0;
	        }

	        var packID = stallCfg.Pack;
	        var giftInfo = GetGiftInfoByID(packID);
	        if (giftInfo == null || GameTime.Time > giftInfo.endTime)
	        {
		        return 0;
	        }

	        return giftInfo.endTime;
        }

        /// <summary>
        /// A drop in stall ID, e.g. from 5 to 1, sets stallCycle, and nothing here clears it again.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateStallGiftNtf(UpdateStallGiftNtf ntf)
        {
	        if (!Data.stallCycle && ntf.stallId < Data.stallId)
	        {
		        Data.stallCycle = true;
	        }

	        Data.stallId = ntf.stallId;
	        EventMgr.I.FireEvent(TEventType.OnStallGiftChange);
        }

        /// <summary>
        /// Task progress reads 0 until the gift is bought and carries task info; a task without an
        /// entry also reads 0.
        /// </summary>
        public long GetPayTaskProgress(long giftID, int taskCfgID)
        {
	        var giftInfo = Data.gifts.GetValueOrDefault(giftID);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.taskInfo == null || giftInfo.purchaseNum == 0)
	        {
		        return 0;
	        }

	        return giftInfo.extraInfo.taskInfo.progress.GetValueOrDefault(taskCfgID);
        }

        public bool GetPayTaskFinished(long giftID, int taskCfgID)
        {
	        var giftInfo = Data.gifts.GetValueOrDefault(giftID);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.taskInfo == null || giftInfo.purchaseNum == 0)
	        {
		        return false;
	        }

	        return giftInfo.extraInfo.taskInfo.finishedIds.Contains(taskCfgID);
        }

        public bool GetPayTaskReceived(long giftID, int taskCfgID)
        {
	        var giftInfo = Data.gifts.GetValueOrDefault(giftID);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.taskInfo == null || giftInfo.purchaseNum == 0)
	        {
		        return false;
	        }

	        return giftInfo.extraInfo.taskInfo.receivedIds.Contains(taskCfgID);
        }

        public ErrorCode ReqReceiveTaskGiftReward(long giftId, int taskId)
        {
	        var errorCode = CheckCanReceiveTaskGiftReward(giftId, taskId);
	        if (errorCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return errorCode;
	        }

	        SendGameMsg(new ReceiveTaskGiftRewardReq
	        {
		        giftID = giftId,
		        taskID = taskId
	        });
	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Checks in order: the gift is stored and bought, the task config exists, task info is
        /// present, and the task is finished but not yet claimed.
        /// </summary>
        private ErrorCode CheckCanReceiveTaskGiftReward(long giftId, int taskId)
        {
	        var giftInfo = Data.gifts.GetValueOrDefault(giftId);
	        if (giftInfo == null)
	        {
		        return ErrCode.ErrCodeGiftCfgNotFound;
	        }

	        if (giftInfo.purchaseNum == 0)
	        {
		        return ErrCode.ErrCodeGiftTaskNotBuy;
	        }

	        if (!CFunctionUnlockTask.ContainsKey(taskId))
	        {
		        return ErrCode.ErrCodeGiftTaskCfgNotFound;
	        }

	        if (giftInfo.extraInfo == null || giftInfo.extraInfo.taskInfo == null)
	        {
		        return ErrCodeCommon.ErrCodeParamError;
	        }

	        if (!giftInfo.extraInfo.taskInfo.finishedIds.Contains(taskId))
	        {
		        return ErrCode.ErrCodeGiftTaskNotFinished;
	        }

	        if (giftInfo.extraInfo.taskInfo.receivedIds.Contains(taskId))
	        {
		        return ErrCode.ErrCodeGiftTaskAlreadyReceived;
	        }

	        return ErrCodeCommon.ErrCodeSuccess;
        }

        /// <summary>
        /// Records the claim and refreshes the task red points. Once the claims reach the number of
        /// PackFirstTask entries, the gift's pack UI is refreshed too.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnReceiveTaskGiftRewardAck(ReceiveTaskGiftRewardAck ack)
        {
	        if (ack.errCode != ErrCodeCommon.ErrCodeSuccess)
	        {
		        return;
	        }

	        var giftInfo = Data.gifts.GetValueOrDefault(ack.giftID);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.taskInfo == null)
	        {
		        return;
	        }

	        giftInfo.extraInfo.taskInfo.receivedIds.Add(ack.taskID);
	        Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.TaskPack);
	        Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Pack);
	        Event.FireEvent(TEventType.OnReceiveTaskGiftReward, ack.giftID, ack.taskID);
	        if (giftInfo.extraInfo.taskInfo.receivedIds.Count >= CConstCfg.Instance.PackFirstTask.Count)
	        {
		        Event.FireEvent(TEventType.RefreshPackGiftUI, ack.giftID);
	        }
        }

        /// <summary>
        /// Overwrites the task's progress. A finished task is added to finishedIds and the task red
        /// points refresh; unfinished updates fire no events.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateGiftTaskProgressNtf(UpdateGiftTaskProgressNtf ntf)
        {
	        var giftInfo = Data.gifts.GetValueOrDefault(ntf.giftID);
	        if (giftInfo == null || giftInfo.extraInfo == null || giftInfo.extraInfo.taskInfo == null)
	        {
		        return;
	        }

	        giftInfo.extraInfo.taskInfo.progress[ntf.taskID] = ntf.progress;
	        if (ntf.isFinished)
	        {
		        giftInfo.extraInfo.taskInfo.finishedIds.Add(ntf.taskID);
		        Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.TaskPack);
		        Event.FireEvent(TEventType.RefreshRedPoint, RedPointType.Pack);
	        }
        }

        public int WeekGiftCfgID => Data.weekGiftCfgID;

        public IReadOnlyList<int> WeekGiftPackIds => Data.weekGiftPackIds;

        /// <summary>
        /// The red point counts as read only if the stored read time falls on the current day.
        /// </summary>
        private void OnPostInitWeek()
        {
	        var readTime = GamePlayerPrefs.GetLongByRole(WEEK_GIFT_RED_POINT_TIME, 0);
	        mIsReadRedPoint = GameTime.InSameDay(readTime);
        }

        /// <summary>
        /// A new day makes the red point unread again; it refreshes only while the weekly discount
        /// is active.
        /// </summary>
        private void OnDayUpdateWeek()
        {
	        mIsReadRedPoint = false;
	        if (HasWeekGiftDiscount())
	        {
		        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeWeekPreference);
	        }
        }

        /// <summary>
        /// Stores the read time per role and refreshes once; later calls on the same day do
        /// nothing.
        /// </summary>
        public void ReadWeekGiftRedPoint()
        {
	        if (mIsReadRedPoint)
	        {
		        return;
	        }

	        GamePlayerPrefs.SetLongByRole(WEEK_GIFT_RED_POINT_TIME, GameTime.Time);
	        mIsReadRedPoint = true;
	        EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.RechargeWeekPreference);
        }

        /// <summary>
        /// While the weekly discount is active, a pack found in weekGiftPackIds takes the price of
        /// the week config pack at the same index; otherwise the normal config price is returned.
        /// Example: a packId at index 1 uses the PackInfos price of weekCfg.Pack[1]. So
        /// weekGiftPackIds and weekCfg.Pack must line up by index.
        /// </summary>
        public string GetWeekPackPrice(int packId)
        {
	        var weekCfg = CPackWeek.I(WeekGiftCfgID);
	        if (weekCfg == null)
	        {
		        return CPack.I(packId).Price;
	        }

	        if (HasWeekGiftDiscount())
	        {
		        var index = Data.weekGiftPackIds.IndexOf(packId);
		        if (index < 0)
		        {
			        return CPack.I(packId).Price;
		        }

		        var weekPackId = weekCfg.Pack[index];
		        if (weekCfg.PackInfos.TryGetValue(weekPackId, out var packInfo))
		        {
			        return packInfo.Price;
		        }
	        }

	        return CPack.I(packId).Price;
        }

        /// <summary>
        /// The discount lasts while a week config is set and none of its packs has a purchase,
        /// pending buys included.
        /// </summary>
        public bool HasWeekGiftDiscount()
        {
	        if (WeekGiftCfgID == 0)
	        {
		        return false;
	        }

	        foreach (var packId in Data.weekGiftPackIds)
	        {
		        if (GetGiftPurchaseNum(packId) > 0)
		        {
			        return false;
		        }
	        }

	        return true;
        }

        public bool CheckWeekGiftRedPoint()
        {
	        if (mIsReadRedPoint)
	        {
		        return false;
	        }

	        return HasWeekGiftDiscount();
        }

        /// <summary>
        /// Replaces the week config ID and the pack list wholesale, then refreshes the recharge
        /// tabs.
        /// </summary>
        [MsgHandler(MsgScopeType.Player)]
        private void OnUpdateWeekGiftNtf(UpdateWeekGiftNtf ntf)
        {
	        Data.weekGiftCfgID = ntf.weekCfgId;
	        Data.weekGiftPackIds.Clear();
	        Data.weekGiftPackIds.AddRange(ntf.weekPackIds);
	        EventMgr.I.FireEvent(TEventType.RefreshRechargeTab);
        }
    }
}
