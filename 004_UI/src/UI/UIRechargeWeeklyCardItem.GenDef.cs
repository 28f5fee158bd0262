/*
 * Shows one weekly card pack: its purchase or re-purchase price, remaining claim days, reward
 * lists, countdowns and a gift-donate button. BindData stores the pack id, and Refresh then reads
 * the player's GiftInfo and the pack config to set each visible part and refill two loop scrolls,
 * whose cell callbacks read the lists Refresh built. Refresh runs again on pack-refresh and
 * reward-received events for this pack, and when the next-day countdown ends. Clicks claim today's
 * reward, open the make-up window for several missed days, or start a donation that picks a union
 * member, loads their cached profile asynchronously and shows a purchase confirm box.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Logic;
using TMPro;

namespace UI
{
    // 标签类型 (BaseType: UIRechargeWeeklyCard)
    [UINodeDescribe(typeof(UIRechargeWeeklyCard), "Root/LoopScroll/Viewport/Content/UIWeeklyCardItem")]
    public class UIWeeklyCardItem : UIWidget
    {
        private UnityEngine.GameObject mGoDiscount;
        private UnityEngine.GameObject mGoBuyRewardItem;
        private UnityEngine.GameObject mGoDayRewardItem;
        private UnityEngine.GameObject mGoCountdown;
        private UnityEngine.GameObject mGoUIBtnPurchase;
        private UnityEngine.GameObject mGoTime;
        private UnityEngine.GameObject mGoReceive;
        private UnityEngine.GameObject mGoSkipTips;
        private UnityEngine.GameObject mGoInterest;
        private UnityEngine.GameObject mGoUIPrivilege;
        private UnityEngine.GameObject mGoGift;
        private GARBEZOImage mImageMainBg;
        private GARBEZOText mTextTitle;
        private GARBEZOText mTextTime;
        private LoopHorizontalScrollRect mLoopScrollBuyReward;
        private LoopHorizontalScrollRect mLoopScrollDayReward;
        private GARBEZOText mTextTips;
        private GARBEZOText mTextCold;
        private GARBEZOText mTextLeftTips;
        private GARBEZOImage mImageBottomBg;
        private GARBEZOText mTextDonateGift;
        private UnityEngine.GameObject mBtnReceive;
        private UnityEngine.GameObject mBtnDonateGift;

        /// <summary>
        /// Backing lists for the two loop scrolls. Refresh clears and refills them before it sets
        /// totalCount, so the provider callbacks index within range.
        /// </summary>
        private List<alteria.EndowItemData> mBuyEndowItemDatas = new List<alteria.EndowItemData>();
        private List<alteria.EndowItemData> mDayEndowItemDatas = new List<alteria.EndowItemData>();
        
        private int mPackCfgID;
        private UIBtnPurchase mUIBtnPurchase;
        private UIPrivilege mUIPrivilege;
        /// <summary>
        /// mIsBuy is true when a GiftInfo exists for the pack. mIsReceive is true when no claimable
        /// day is left (passed days minus received days is zero or less), and it darkens the daily
        /// reward cells.
        /// </summary>
        private bool mIsBuy;
        private bool mIsReceive;
        /// <summary>
        /// Created on demand by ShowBuyConfirm and cancelled by CancelCts on hide or rebind, so a
        /// pending player lookup stops with the widget.
        /// </summary>
        private CancellationTokenSource mCts;
        
        public UIWeeklyCardItem() { }

        public UIWeeklyCardItem(UnityEngine.GameObject go) { this.GameObject = go; }

        private void OnAutoLoad()
        {
            this.mGoDiscount = this.GameObject.FindByFullPath("Discount");
            this.mGoBuyRewardItem = this.GameObject.FindByFullPath("BuyReward/Loop Horizontal Scroll Rect/Viewport/Content/Item");
            this.mGoDayRewardItem = this.GameObject.FindByFullPath("DailyReward/Loop Horizontal Scroll Rect/Viewport/Content/Item");
            this.mGoCountdown = this.GameObject.FindByFullPath("Button/BtnReceive/Countdown");
            this.mGoUIBtnPurchase = this.GameObject.FindByFullPath("Button/UIBtnPurchase");
            this.mGoTime = this.GameObject.FindByFullPath("Top/Time");
            this.mGoReceive = this.GameObject.FindByFullPath("Button/BtnReceive");
            this.mGoSkipTips = this.GameObject.FindByFullPath("BuyReward/SkipTips");
            this.mGoInterest = this.GameObject.FindByFullPath("Interest");
            this.mGoUIPrivilege = this.GameObject.FindByFullPath("Interest/list/UIPrivilege");
            this.mGoGift = this.GameObject.FindByFullPath("Button/Gift");
            this.mImageMainBg = this.GameObject.GetComponent<GARBEZOImage>("BG/Img");
            this.mTextTitle = this.GameObject.GetComponent<GARBEZOText>("Top/Title");
            this.mTextTime = this.GameObject.GetComponent<GARBEZOText>("Top/Time/text_time");
            this.mLoopScrollBuyReward = this.GameObject.GetComponent<LoopHorizontalScrollRect>("BuyReward/Loop Horizontal Scroll Rect");
            this.mLoopScrollDayReward = this.GameObject.GetComponent<LoopHorizontalScrollRect>("DailyReward/Loop Horizontal Scroll Rect");
            this.mTextTips = this.GameObject.GetComponent<GARBEZOText>("Tips");
            this.mTextCold = this.GameObject.GetComponent<GARBEZOText>("Button/BtnReceive/Countdown/Txt");
            this.mTextLeftTips = this.GameObject.GetComponent<GARBEZOText>("Button/BtnReceive/UIBtnReceive/Tips");
            this.mImageBottomBg = this.GameObject.GetComponent<GARBEZOImage>("BG");
            this.mTextDonateGift = this.GameObject.GetComponent<GARBEZOText>("Button/Gift/Btn/Txt");
            this.mBtnReceive = this.GameObject.FindByFullPath("Button/BtnReceive/UIBtnReceive");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnReceive, this.OnBtnReceiveTrigger, false);
            this.mBtnDonateGift = this.GameObject.FindByFullPath("Button/Gift/Btn");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.mBtnDonateGift, this.OnBtnDonateGiftTrigger, false);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            this.mUIBtnPurchase = (UIBtnPurchase)this.WidgetContainer.AddSingle<UIBtnPurchase>(this.mGoUIBtnPurchase);
            this.mUIPrivilege = (UIPrivilege)this.WidgetContainer.AddSingle<UIPrivilege>(this.mGoUIPrivilege);
            // Both reward scrolls use the same cell type, and only their data callbacks differ.
            LoopScrollFactory.Create<UIWeeklyCardRewardItem>(this.mLoopScrollBuyReward, this.mGoBuyRewardItem, this.ProvideBuyItemData, this.WidgetContainer);
            LoopScrollFactory.Create<UIWeeklyCardRewardItem>(this.mLoopScrollDayReward, this.mGoDayRewardItem, this.ProvideDayItemData, this.WidgetContainer);
        }
        
        protected override void RegisterEvent()
        {
            GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshPackGiftUI, this.OnRefreshPackGiftUI, this);
            GameEvent.EventMgr.I.RegisterEvent<long, int, int>(GameEvent.TEventType.ReceiveSpecialGiftReward, OnReceiveSpecialGiftReward, this);
        }

        protected override void OnHide()
        {
            base.OnHide();
            
            // Timers are stopped on hide so their end callbacks, such as OnNextDayTimeEnd calling
            // Refresh, do not run while the widget is hidden.
            this.mTextTime.StopTiming();
            this.mTextCold.StopTiming();
            this.mUIBtnPurchase.Hide();
            this.CancelCts();
        }

        protected override void UnregisterEvent()
        {
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Returns early when no source exists, so repeated calls from OnHide and BindData do
        /// nothing extra. Setting the field to null makes the next ShowBuyConfirm create a fresh
        /// source.
        /// </summary>
        private void CancelCts()
        {
            if (this.mCts == null)
            {
                return;
            }
            
            this.mCts.Cancel();
            this.mCts.Dispose();
            this.mCts = null;
        }

        public void Show(int packID)
        {
            this.Show();
            this.BindData(packID);
        }

        public void BindData(int packID)
        {
            // The pending donate lookup is cancelled first, so a confirm box for the previously
            // bound pack cannot appear after a rebind.
            this.CancelCts();
            using (GARBEZO.StringBuilderCache.Acquire(out var sb, 256))
            {
                sb.Append("RechargeItem_").Append(packID);
                // For example, pack 30001 renames the object to "RechargeItem_30001".
                this.GameObject.name = sb.ToString();
        
                this.mPackCfgID = packID;
                this.mBtnReceive.AddRedPoint<long>(Red.RedPointType.RechargeWeeklyCard, packID, Red.RedPointMode.Point, true);
                
                // Hidden by default, so a pack with no config shows no privilege section. With a
                // config it shows only when the privilege list has entries.
                this.mGoInterest.SetActive(false);
                var packCfg = GameCommon.Cfg.CPack.I(this.mPackCfgID);
                if (packCfg != null)
                {
                    this.mGoInterest.SetActive(packCfg.Privilege.Count > 0);
                    this.mUIPrivilege.Refresh(packCfg.Privilege);
                }
                
                // Passes refill true on first bind, while event-driven refreshes use the default
                // false.
                this.Refresh(true);
            }
        }

        private void OnRefreshPackGiftUI(long packID)
        {
            // Events for other packs are ignored, because every card item shares the same event.
            if (packID == this.mPackCfgID)
            {
                this.Refresh();
            }
        }

        private void OnReceiveSpecialGiftReward(long giftID, int cfgID, int subCfgID)
        {
            if (cfgID == this.mPackCfgID)
            {
                this.Refresh();
            }
        }

        /// <summary>
        /// First resets timers, texts, the countdown and the time block, then turns parts back on
        /// only when the current state calls for them, so no stale countdown or tip survives a
        /// change of state.
        /// </summary>
        private void Refresh(bool refill = false)
        {
            GiftMeta giftMeta = G.Player.GetMeta<GiftMeta>();
            alteria.GiftInfo giftItem = giftMeta.GetGiftInfoByID(this.mPackCfgID);
            this.mIsBuy = giftItem != null;
            
            this.mTextTime.StopTiming();
            this.mTextCold.StopTiming();
            this.mGoTime.SetActive(false);
            this.mGoCountdown.SetActive(false);
            this.mTextTips.text = string.Empty;
            this.mTextLeftTips.text = string.Empty;
            this.mTextCold.text = string.Empty;
            
            long gemCount;
            List<alteria.EndowItemData> goodsList;
            // The goods list returned here later becomes the buy-reward list.
            UIHelper.GetPackGemAndEndowItemInfos(this.mPackCfgID, out gemCount, out goodsList, true);
            UIHelper.SetPackBasicInfo(this.mPackCfgID, gemCount, this.mTextTitle, null, null, null, 
                this.mGoDiscount, null, this.mImageMainBg, null, null, null, this.mImageBottomBg, null, null, null);
            // The main background stays visible for any pack other than 30001. For 30001 it shows
            // only when its config has a non-empty MainBg, and a missing config counts as empty.
            this.mImageMainBg.gameObject.SetActive(this.mPackCfgID != 30001 || !string.IsNullOrEmpty(GameCommon.Cfg.CPack.I(this.mPackCfgID)?.MainBg));
            // A pack that has already been bought shows the repeat-purchase price; otherwise the
            // normal purchase button is shown.
            if (this.mIsBuy)
            {
                this.mUIBtnPurchase.ShowAgainPrice(this.mPackCfgID);
            }
            else
            {
                this.mUIBtnPurchase.Show(this.mPackCfgID);
            }
            
            this.mGoReceive.SetActive(false);
            this.mIsReceive = false;
            
            if (giftItem != null)
            {
                // Example: passDay 3, receivedDay 1 and totalDay 7 give daySurplus 2 and left 6,
                // so the receive button shows with 6 left, stays clickable, and mIsReceive is
                // false. With passDay 1 and receivedDay 1, daySurplus is 0, so mIsReceive is true
                // and click events are disabled.
                int passDay = giftItem.GetPassDay();
                int receivedDay = giftItem.AlreadyReceivedDay;
                int totalDay = giftItem.TotalDay;
                int daySurplus = passDay - receivedDay;
                int left = totalDay - receivedDay;
                this.mGoReceive.SetActive(left > 0);
                this.mTextLeftTips.text = LocalizationMgr.Format("Text_Pack_WeeklyCard_Limit", left);
                this.mIsReceive = daySurplus <= 0;
                UIHelper.SetEventEnabled(this.mBtnReceive, !this.mIsReceive);
                long now = GameCommon.GameTime.Time;
                long endTime = giftItem.EndTime;
                // The validity timer starts only while the card's end time is still in the future.
                if (endTime - now > 0)
                {
                    this.mGoTime.SetActive(true);
                    this.mTextTime.StartTiming(endTime, onEnd: this.OnTimeEnd, perInterval: 1);
                }
                
                long nextDayUpdateTime = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
                // The next-day countdown shows only after today's claim is done, claim days
                // remain, and the daily reset is still ahead. When it ends, OnNextDayTimeEnd
                // refreshes the item so the button can be enabled again.
                if (this.mIsReceive && left > 0 && nextDayUpdateTime - now > 0)
                {
                    this.mGoCountdown.SetActive(true);
                    this.mTextCold.StartTiming(nextDayUpdateTime, onEnd: this.OnNextDayTimeEnd, 
                        onUpdateFormat: (leftTime) => LocalizationMgr.Format("Text_Pack_WeeklyCard_Countdown", UIHelper.GetFormatTime(leftTime)), perInterval: 1);
                }
            }

            this.mBuyEndowItemDatas.Clear();
            this.mDayEndowItemDatas.Clear();
            this.mGoGift.SetActive(false);
            var packCfg = GameCommon.Cfg.CPack.I(this.mPackCfgID);
            if (packCfg != null)
            {
                bool isOpen = giftMeta.GetOpenDonateGift();
                // The donate button needs both the pack's Gift flag and the donate feature to be
                // open. Its label shows the remaining weekly donations against PackGiftNum.
                if (packCfg.Gift && isOpen)
                {
                    this.mGoGift.SetActive(true);
                    int number = giftMeta.LeftWeekDonateCount;
                    this.mTextDonateGift.text = LocalizationMgr.Format("Text_Pack_Gift_Btn", number, GameCommon.Cfg.CConstCfg.Instance.PackGiftNum);
                }
                // If the pack config is missing, both lists stay empty and both scrolls show zero
                // cells.
                this.mBuyEndowItemDatas.AddRange(goodsList);
                var weeklyCardCfg = GameCommon.Cfg.CWeeklyCard.I(packCfg.ContentID);
                if (weeklyCardCfg != null)
                {
                    // Daily rewards come from the weekly card config's DailyRewards, and the tips
                    // text shows its Validity.
                    var goodsData = GameCommon.Endow.EndowHelper.GetPreviewEndowItems(weeklyCardCfg.DailyRewards, false);
                    this.mDayEndowItemDatas.AddRange(goodsData);
                    this.mTextTips.text = LocalizationMgr.Format("Text_Pack_WeeklyCard_Tips", weeklyCardCfg.Validity);
                }
            }
            
            // totalCount is set only after the lists are filled, so each cell index maps to a list
            // entry.
            this.mLoopScrollBuyReward.totalCount = this.mBuyEndowItemDatas.Count; 
            this.mLoopScrollBuyReward.RefreshCells(refill);
            
            this.mLoopScrollDayReward.totalCount = this.mDayEndowItemDatas.Count; 
            this.mLoopScrollDayReward.RefreshCells(refill);
        }

        private void ProvideBuyItemData(UIWeeklyCardRewardItem model, int index)
        {
            model.Show(this.mBuyEndowItemDatas[index]);
            // Buy rewards are never darkened, while daily rewards follow mIsReceive.
            model.SetReceive(false);
        }
        
        private void ProvideDayItemData(UIWeeklyCardRewardItem model, int index)
        {
            model.Show(this.mDayEndowItemDatas[index]);
            model.SetReceive(this.mIsReceive);
        }

        private void OnTimeEnd()
        {
        }
        
        private void OnNextDayTimeEnd()
        {
            this.Refresh();
        }

        /// <summary>
        /// Recomputes the unclaimed days from GiftMeta at click time. Example: passDay 4 and
        /// receivedDay 1 give daySurplus 3, which opens the make-up window. A daySurplus of 1 or
        /// less, including 0 when no GiftInfo exists, sends a single claim request with sub id 0,
        /// and a failed request pops error tips.
        /// </summary>
        private void OnBtnReceiveTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            alteria.GiftInfo giftItem = giftMeta.GetGiftInfoByID(this.mPackCfgID);
            int daySurplus = 0;
            if (giftItem != null)
            {
                int passDay = giftItem.GetPassDay();
                int receivedDay = giftItem.AlreadyReceivedDay;
                daySurplus = passDay - receivedDay;
            }
            
            if (daySurplus > 1)
            {
                WndMgr.Show<UIWeeklyCardReplacement>(new UIWeeklyCardReplacementData(){PackCfgID = this.mPackCfgID});
                return;
            }
            
            var errorCode = giftMeta.ReqReceiveSpecialGiftReward(this.mPackCfgID, 0);
            if (!errorCode)
            {
                UIHelper.PopErrCodeTips(errorCode);
            }
        }
        
        /// <summary>
        /// Checks in order: union membership, that the donate feature is open, and that weekly
        /// donations remain. Only then does it open a single-select member picker.
        /// </summary>
        private void OnBtnDonateGiftTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodePlayerHasNotJoinedUnion);
                return;
            }
            
            var giftMeta = G.Player.GetMeta<GiftMeta>();
            bool isOpen = giftMeta.GetOpenDonateGift();
            if (!isOpen)
            {
                return;
            }
            
            int number = giftMeta.LeftWeekDonateCount;
            if (number <= 0)
            {
                // The weekly reset time, matching the weekly donate limit.
                long nextWeekUpdateTime = G.Player.GetMeta<BasicMeta>().NextWeekUpdateUtcTs;
                // When no donations are left, the tip shows the time remaining until the weekly
                // reset.
                UIHelper.PopTips(LocalizationMgr.Format("Text_Pack_Gift_Num_Tips", UIHelper.GetFormatTime(nextWeekUpdateTime - GameCommon.GameTime.Time)));
                return;
            }

            WndMgr.Show<UIAllianceMemberSelect>(new UIAllianceMemberSelectData
            {
                ConfirmAction = this.OnConfirmSelect,
                SelectType = AllianceMemberSelectType.Single
            });
        }

        private void OnConfirmSelect(List<long> playerIds)
        {
            // An empty selection yields 0 from FirstOrDefault, which ends the flow.
            long playerID = playerIds.FirstOrDefault();
            if (playerID == 0)
            {
                return;
            }

            // Choosing yourself is rejected with a dedicated error tip.
            if (playerID == Logic.G.PlayerID)
            {
                UIHelper.PopErrCodeTips(GameCommon.ErrCode.ErrCodeGiftNotAllowDonateSelf);
                return;
            }
            
            // Runs without being awaited; CancelCts on hide or rebind stops the pending lookup.
            this.ShowBuyConfirm(playerID).Forget();
        }

        /// <summary>
        /// Loads the recipient's cached profile so the confirm text can name them. Returns without
        /// a box if the pack config or the profile is missing.
        /// </summary>
        private async UniTaskVoid ShowBuyConfirm(long playerID)
        {
            var packCfg = GameCommon.Cfg.CPack.I(this.mPackCfgID);
            if (packCfg == null)
            {
                return;
            }
            
            // The ??= reuses a source that is still pending, so lookups started one after another
            // share one token and are cancelled together.
            this.mCts??=new CancellationTokenSource();
            alteria.PlayerCacheInfoNew playerCache = await Logic.G.Player.GetMeta<PlayerCacheMeta>().GetPlayerCacheAsync(playerID, cancellationToken:this.mCts.Token);
            if (playerCache == null)
            {
                return;
            }

            string packName = LocalizationMgr.Get(packCfg.Name);
            string tips = LocalizationMgr.Format("Text_Pack_Gift_Tips", playerCache.playerName, packName);
            // The purchase button parameter carries both the pack id and the recipient's id.
            UIHelper.ShowMsgBoxSingle("Text_Pack_Gift_Pop_Title", tips, MsgBoxPurchaseBtnParam.Create(this.mPackCfgID, playerID));
        }
    }
}
