/*
 * Shows the black-market identification window: five item slots, their total valuation and
 * bonuses, the identification counter, the identification box stock, and either a gift-pack offer
 * or a timed buff. OnAutoLoad finds prefab nodes, and OnLoad then wraps them in widgets. OnShown
 * and most game events lead to RefreshView, which redraws everything from BlackMarketMeta,
 * GiftMeta and StorageMeta. Identify and sell requests go through OnClickIdentify and DoSell,
 * which disable their button and re-enable it only on failure; on success the window waits for
 * IdentifyItem or SellItemGroup events. Auto-identify uses the single mTween field:
 * UpdateAutoIdentify schedules one delayed auto-click, and hiding the window or a stop event kills
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Coffee.UIExtensions;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GARBEZO;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Utils.Spine;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [Identifier(1580846079)]
    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketIdentify.prefab", "Window", UILabel.FullScreen)]
    public class UIBlackMarketIdentify : UIBase
    {
        /// <summary>
        /// Item config id of the identification box. RefreshIdentifyBox shows its stock,
        /// OnStorageChanged reacts only to it, and OnClickIdentify needs at least one before it
        /// sends an identify request.
        /// </summary>
        private const int IdentifyBoxItemId = 14000;

        UIItemTemplate mUIItemTemplate;
        /// <summary>
        /// Identify button. RefreshView sets its price and click action and re-enables its input;
        /// OnClickIdentify disables the input while a request is pending.
        /// </summary>
        UIBtnGoldUnlock mBtnIdentify;
        UIAdditionText mAdditionText1;
        UIAdditionText mAdditionText2;
        UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Pending auto-identify delayed call. At most one exists, because UpdateAutoIdentify kills
        /// the previous one before creating another, and the callback clears the field when it
        /// fires.
        /// </summary>
        DG.Tweening.Tween mTween;

        /// <summary>
        /// Maps each item type to its slot widget. RefreshView walks the enum and skips any type
        /// missing here, so a new BmItemType has no slot until OnLoad binds one.
        /// </summary>
        private Dictionary<BmItemType, UIBlackMarketItem> mItemDict = new Dictionary<BmItemType, UIBlackMarketItem>();

        #region 自动生成代码:
        protected GameObject mGoUIBlackMarketItem1;
        protected GameObject mGoUIBlackMarketItem2;
        protected GameObject mGoUIBlackMarketItem3;
        protected GameObject mGoUIBlackMarketItem4;
        protected GameObject mGoUIBlackMarketItem5;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoUIBtnGoldUnlock;
        protected GameObject mGoAddition;
        protected GameObject mGoUIAdditionText1;
        protected GameObject mGoUIAdditionText2;
        protected GameObject mGoPack;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoUIBlackMarketAutoIdentifyBtn;
        protected GARBEZOText mTextIdentifyCount;
        protected GARBEZOText mTextPrice;
        protected GARBEZOText mTextExtraBuffTime;
        protected GARBEZOText mTextPackTime;
        protected GARBEZOText mTextExtraDes;
        protected EffectDisplay mSpineEffectDisplay;
        protected GameObject mBtnSell;
        protected GameObject mBtnBack;
        protected GameObject mBtnIllustrate;
        protected GameObject mBtnAddIdentifyCount;
        protected GameObject mBtnTask;
        protected GameObject mBtnAddBox;

        /// <summary>
        /// OnAutoLoad must run first, because every widget below wraps a GameObject it looks up.
        /// Slots 1 to 5 in the prefab are bound to fixed item types in that order.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            mUIItemTemplate = new UIItemTemplate(mGoUIItemTemplate);
            mItemDict[BmItemType.Headwear] = new UIBlackMarketItem(mGoUIBlackMarketItem1);
            mItemDict[BmItemType.Earring] = new UIBlackMarketItem(mGoUIBlackMarketItem2);
            mItemDict[BmItemType.Necklace] = new UIBlackMarketItem(mGoUIBlackMarketItem3);
            mItemDict[BmItemType.Face] = new UIBlackMarketItem(mGoUIBlackMarketItem4);
            mItemDict[BmItemType.Ring] = new UIBlackMarketItem(mGoUIBlackMarketItem5);
            mAdditionText1 = new UIAdditionText(mGoUIAdditionText1);
            mAdditionText2 = new UIAdditionText(mGoUIAdditionText2);
            mBtnIdentify = new UIBtnGoldUnlock(mGoUIBtnGoldUnlock);
            mBtnIdentify.ItemObtainIgnoreData = new ItemObtainIgnoreData
            {
                functionType = FunctionType.BlackMarket,
            };

            // The auto-identify button is added as a part here; OnShown shows it with ShowPart.
            AddPartImmediately<UIBlackMarketAutoIdentifyBtn>(mGoUIBlackMarketAutoIdentifyBtn);
        }

        /// <summary>
        /// Every lookup uses a full path that must match the prefab hierarchy. Click handlers are
        /// attached here, and each out parameter keeps the node so later code can enable or disable
        /// its input, as RefreshView and OnClickIdentify do with the sell and identify buttons.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoUIBlackMarketItem1 = this.GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem1");
            mGoUIBlackMarketItem2 = this.GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem2");
            mGoUIBlackMarketItem3 = this.GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem3");
            mGoUIBlackMarketItem4 = this.GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem4");
            mGoUIBlackMarketItem5 = this.GameObject.FindByFullPath("Root/Content/Content/Commodity/UIBlackMarketItem5");
            mGoUIItemTemplate = this.GameObject.FindByFullPath("Root/Content/Down/Item/UIItemTemplate");
            mGoUIBtnGoldUnlock = this.GameObject.FindByFullPath("Root/Content/Down/IdentifyBtn/UIBtnGoldUnlock");
            mGoAddition = this.GameObject.FindByFullPath("Root/Addition");
            mGoUIAdditionText1 = this.GameObject.FindByFullPath("Root/Addition/UIAdditionText1");
            mGoUIAdditionText2 = this.GameObject.FindByFullPath("Root/Addition/UIAdditionText2");
            mGoPack = this.GameObject.FindByFullPath("Root/Pack");
            mGoUIBtnPurchase = this.GameObject.FindByFullPath("Root/Pack/BG/kuang/UIBtnPurchase");
            mGoUIBlackMarketAutoIdentifyBtn = this.GameObject.FindByFullPath("Root/Content/Down/UIBlackMarketAutoIdentifyBtn");
            mTextIdentifyCount = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Down/Count/IdentifyCount");
            mTextPrice = this.GameObject.GetComponent<GARBEZOText>("Root/Content/Content/Price");
            mTextExtraBuffTime = this.GameObject.GetComponent<GARBEZOText>("Root/ExtraTimeBuffTimer");
            mTextPackTime = this.GameObject.GetComponent<GARBEZOText>("Root/Pack/BG/kuang/Timer");
            mTextExtraDes = this.GameObject.GetComponent<GARBEZOText>("Root/Pack/BG/kuang/DesTxt");
            mSpineEffectDisplay = this.GameObject.GetComponent<EffectDisplay>("Root/Spine");
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/Content/SellBtn/UIBtnCommon", OnBtnSellTrigger, out mBtnSell);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/bottom/btn_back", OnBtnBackTrigger, out mBtnBack);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/BGUp/IllustrateBtn", OnBtnIllustrateTrigger, out mBtnIllustrate);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/Down/Count/IdentifyCount/AddBtn", OnBtnAddIdentifyCountTrigger, out mBtnAddIdentifyCount);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Task", OnBtnTaskTrigger, out mBtnTask);
            UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Content/Down/Item/AddBox", OnBtnAddBoxTrigger, out mBtnAddBox);
        }

        /// <summary>
        /// The slots and the box template are shown before RefreshView fills them. If auto-identify
        /// is still on from before, the first auto-click is scheduled with a 0.5 s delay instead of
        /// the default 0.75 s.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            foreach (var uiBlackMarketItem in mItemDict.Values)
            {
                uiBlackMarketItem.Show();
            }
            mUIItemTemplate.Show();
            RefreshView();
            ShowPart<UIBlackMarketAutoIdentifyBtn>(null);
            if (G.Player.GetMeta<BlackMarketMeta>().IsAutoIdentify)
            {
                UpdateAutoIdentify(0.5f);
            }
        }

        /// <summary>
        /// Stops both countdowns started by RefreshView and kills the pending auto-identify call,
        /// so no auto-click fires while the window is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            UIHelper.StopTiming(mTextPackTime);
            UIHelper.StopTiming(mTextExtraBuffTime);
            mBtnIdentify.Hide();
            mUIBtnPurchase.Hide();
            mUIItemTemplate.Hide();
            mAdditionText1.Hide();
            mAdditionText2.Hide();
            foreach (var uiBlackMarketItem in mItemDict.Values)
            {
                uiBlackMarketItem.Hide();
            }

            mTween?.Kill();
            mTween = null;
            base.OnHidden();
        }


        /// <summary>
        /// Most handlers redraw the whole window. The two identify-count events refresh only the
        /// counter, and SellItemGroup and BmItemExchange close the window.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<BmItemInfo>(TEventType.IdentifyItem, OnIdentifyItem, this);
            EventMgr.I.RegisterEvent(TEventType.OperateItem, OnOperateItem, this);
            EventMgr.I.RegisterEvent<Dictionary<int, BmItemInfo>>(TEventType.SellItemGroup, OnSellItemGroup, this);
            EventMgr.I.RegisterEvent<int>(TEventType.BmItemExchange, OnBmItemExchange, this);
            EventMgr.I.RegisterEvent(TEventType.BuyIdentifyCount, OnUpdateIdentifyCount, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateIdentifyCount, OnUpdateIdentifyCount, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateBmItemGroup, OnUpdateBmItemGroup, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent(TEventType.UpdateBmGroupAndRankInfo, OnUpdateBmGroupAndRankInfo, this);
            EventMgr.I.RegisterEvent(TEventType.StartAutoIdentify, OnStartAutoIdentify, this);
            EventMgr.I.RegisterEvent(TEventType.StopAutoIdentify, OnStopAutoIdentify, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Every registration above passes this as its owner, and this call is given the same
            // owner.
            EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        private void OnIdentifyItem(BmItemInfo bmItemInfo)
        {
            ShowIdentifyResult(bmItemInfo);
            RefreshView();
        }

        private void OnOperateItem()
        {
            RefreshView();
        }

        /// <summary>
        /// The sold items are handed to the receive window, and then this window closes itself.
        /// </summary>
        private void OnSellItemGroup(Dictionary<int, BmItemInfo> itemInfos)
        {
            WndMgr.Show<UIBlackMarketReceive>(new UIBlackMarketReceiveData { bmItemInfos = itemInfos });
            this.CloseSelf();
        }

        private void OnBmItemExchange(int count)
        {
            this.CloseSelf();
        }

        private void OnUpdateIdentifyCount()
        {
            RefreshIdentifyCount();
        }

        /// <summary>
        /// Only the box count is redrawn, and only when the identification box id is among the
        /// changed config ids; other storage changes are ignored.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            if (updateItemCfgIDs.Contains(IdentifyBoxItemId))
            {
                RefreshIdentifyBox();
            }
        }

        private void OnUpdateBmItemGroup()
        {
            RefreshView();
        }

        /// <summary>
        /// Redraws only when the changed pack is the OpenPack of the leaderboard config for
        /// meta.RankCfgId; with no such config the event is ignored.
        /// </summary>
        private void OnRefreshPackGiftUI(long packID)
        {
            var meta = G.Player.GetMeta<BlackMarketMeta>();
            var cfg = CBlackMarketLeaderboardAct.I(meta.RankCfgId);
            if (cfg != null)
            {
                if (packID == cfg.OpenPack)
                {
                    RefreshView();
                }
            }
        }

        private void OnUpdateBmGroupAndRankInfo()
        {
            RefreshView();
        }

        private void OnStartAutoIdentify()
        {
            UpdateAutoIdentify();
        }

        /// <summary>
        /// Cancels a pending auto-click. mTween keeps the killed reference until the next
        /// UpdateAutoIdentify or OnHidden.
        /// </summary>
        private void OnStopAutoIdentify()
        {
            mTween?.Kill();
        }

        /// <summary>
        /// Kills any pending call, then schedules one only if meta.CheckAutoIdentify passes. When
        /// the call fires, it auto-clicks identify if identifications remain; otherwise it
        /// auto-clicks sell. For example, with RemainIdentifyCount at 0 the click goes to DoSell.
        /// </summary>
        void UpdateAutoIdentify(float delay = 0.75f)
        {
            mTween?.Kill();
            // The meta is captured once, but the callback reads RemainIdentifyCount when it fires,
            // not when it is scheduled.
            var meta = G.Player.GetMeta<BlackMarketMeta>();

            if (meta.CheckAutoIdentify())
            {
                mTween = DOVirtual.DelayedCall(delay, () =>
                {
                    mTween = null;
                    if (meta.RemainIdentifyCount > 0)
                    {
                        UIHelper.AutoClickBtn(mBtnIdentify.GameObject, OnClickIdentify);
                    }
                    else
                    {
                        UIHelper.AutoClickBtn(mBtnSell, DoSell);
                    }
                });
            }
        }
        
        void RefreshView()
        {
            // Timers are stopped first so that a repeated refresh does not leave an older
            // countdown running on the same text. Both buttons are re-enabled because identify and
            // sell disable them while a request is pending.
            UIHelper.StopTiming(mTextPackTime);
            UIHelper.StopTiming(mTextExtraBuffTime);
            UIHelper.SetEventEnabled(mBtnSell, true);
            UIHelper.SetEventEnabled(mBtnIdentify.GameObject, true); 

            // The price comes from the constant config. The click goes through
            // UIHelper.CheckAutoIdentify before OnClickIdentify, as every button in this window
            // does.
            mBtnIdentify.Refresh((long)CConstCfg.Instance.BlackMarketIdentificationPrice, () => { UIHelper.CheckAutoIdentify(OnClickIdentify); });

            var meta = G.Player.GetMeta<BlackMarketMeta>();

            // The pack and the buff timer are hidden by default and appear only when a leaderboard
            // config exists for meta.RankCfgId.
            mGoPack.SetActive(false);
            mTextExtraBuffTime.gameObject.SetActive(false);
            var cfg = CBlackMarketLeaderboardAct.I(meta.RankCfgId);
            if (cfg != null)
            {
                var giftMeta = G.Player.GetMeta<GiftMeta>();
                var packInfo = giftMeta.GetGiftInfoByID(cfg.OpenPack);
                var leftCount = giftMeta.GetGiftLeftPurchaseNum(cfg.OpenPack, null);
                // While purchases remain, the pack offer counts down to packInfo.EndTime and hides
                // itself when the timer ends. When none remain, the buff timer counts down to the
                // same end time instead.
                mGoPack.SetActive(leftCount >0);
                if (leftCount > 0)
                {
                    mUIBtnPurchase.Show(cfg.OpenPack);
                    mTextExtraDes.text = LocalizationMgr.Format("Text_BlackMarketIdentify_DesTxt", CConstCfg.Instance.BlackMarketTemporaryAuthenticate);
                    UIHelper.StartTiming(mTextPackTime, packInfo.EndTime, "Text_BlackMarketIdentify_Timer", onEnd: () =>
                    {
                        mGoPack.SetActive(false);
                    });
                }
                else
                {
                    mTextExtraBuffTime.gameObject.SetActive(true);
                    UIHelper.StartTiming(mTextExtraBuffTime, packInfo.EndTime, "Text_BlackMarketIdentify_ExtraTimeBuffTimer");
                }
            }

            // Walks every enum value; types with no slot in mItemDict are skipped.
            foreach (BmItemType itemType in Enum.GetValues(typeof(BmItemType)))
            {
                if (mItemDict.TryGetValue(itemType, out var uiBlackMarketItem))
                {
                    var bmItemInfo = meta.GetBmItemInfo(itemType);
                    uiBlackMarketItem.Show(bmItemInfo);
                }
            }

            // The Spine skin mix runs without being awaited and uses the cancellation token tied
            // to hiding, so a hide during the wait stops it.
            MixSpineSkinAsync(meta.BmItemInfos, GetCancellationTokenOnHide()).Forget();

            var totalPrice = meta.GetTotalPrice();
            mTextPrice.text = LocalizationMgr.Format("Text_BlackMarket_Valuation", UIHelper.ThreeDigitsCommaSeparated(totalPrice));
            mAdditionText1.Hide();
            mAdditionText2.Hide();
            // Only two bonus text widgets exist. The switch fills entries 0 and 1 and drops the
            // rest, while the container shows whenever there is at least one entry. For example,
            // three bonuses show texts 1 and 2 only.
            var totalAddition = meta.GetTotalAddition();
            mGoAddition.SetActive(totalAddition.Count > 0);
            for (int i = 0; i < totalAddition.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        mAdditionText1.Show();
                        mAdditionText1.Refresh(totalAddition[i]);
                        break;
                    case 1:
                        mAdditionText2.Show();
                        mAdditionText2.Refresh(totalAddition[i]);
                        break;
                }
            }

            RefreshIdentifyBox();
            RefreshIdentifyCount();
        }

        private void RefreshIdentifyBox()
        {
            // Only White-quality stock of the box item is counted.
            var num = G.Player.GetMeta<StorageMeta>().GetItemNum(IdentifyBoxItemId, ItemQualityType.White);
            mUIItemTemplate.ItemUnitView.Refresh(IdentifyBoxItemId, num);
        }

        /// <summary>
        /// Shows the remaining count against a total built from three parts. For example, remaining
        /// 3 with base 10, extra 2 and pack extra 5 gives the values 3 and 17 for the format. The
        /// add button accepts input only while HaveBuyIdentifyCount is true.
        /// </summary>
        void RefreshIdentifyCount()
        {
            var meta = G.Player.GetMeta<BlackMarketMeta>();
            mTextIdentifyCount.text = LocalizationMgr.Format("Text_BlackMarket_Identify_Num", meta.RemainIdentifyCount, meta.BlackMarketIdentificationNum + meta.ExtraCount + meta.GiftPackExtraAuthenticateCount);
            UIHelper.SetEventEnabled(mBtnAddIdentifyCount, meta.HaveBuyIdentifyCount);
        }

        private void ShowIdentifyResult(BmItemInfo bmItemInfo)
        {
            WndMgr.Show<UIBlackMarketIdentifyResult>(new UIBlackMarketIdentifyResultData { bmItemInfo = bmItemInfo });
        }

        /// <summary>
        /// The checks run in order: a pending result, then the remaining count, then box stock, and
        /// only then the identify request.
        /// </summary>
        void OnClickIdentify()
        {
            var meta = G.Player.GetMeta<BlackMarketMeta>();
            // This branch returns without using a count or a box and leaves auto-identify on.
            if (meta.PendingBmItemInfo != null)
            {
                //如果有未处理的前处理放到那个界面再操作
                ShowIdentifyResult(meta.PendingBmItemInfo);
                return;
            }

            // With no identifications left, a dialog offers to sell and, when buying is allowed, a
            // gem button that buys one count at CalBuyIdentifyCountCost(1); otherwise gemBtn stays
            // null. Auto-identify is switched off so an automatic run stops here.
            if (meta.RemainIdentifyCount <= 0)
            {
                MsgBoxBtnParam gemBtn = null;
                if (meta.HaveBuyIdentifyCount)
                {
                    gemBtn = MsgBoxGemBtnParam.Create("Text_BlackMarket_Buy_One_Btn", meta.CalBuyIdentifyCountCost(1), () =>
                    {
                        var purchaseCode = meta.BuyIdentifyCount(1);
                        // Result codes are treated as false on failure and passed to
                        // PopErrCodeTips for the message.
                        if (!purchaseCode)
                        {
                            UIHelper.PopErrCodeTips(purchaseCode);
                        }
                    });
                }

                MsgBoxBtnParam colorBtn1 = MsgBoxColorBtnParam.CreateRed("Text_BlackMarket_Sell_Btn", () =>
                {
                    var sellCode = meta.SellItemGroup();
                    if (!sellCode)
                    {
                        UIHelper.PopErrCodeTips(sellCode);
                    }
                });

                UIHelper.ShowMsgBoxOptions("Text_BlackMarket_Item_Insufficient_Quantity", "Text_BlackMarket_Identify_Insufficient_Quantity", colorBtn1, gemBtn);

                meta.SetAutoIdentify(false);

                return;
            }

            var storageMeta = G.Player.GetMeta<StorageMeta>();
            // Needs at least one box. When the box is short, auto-identify is turned off and no
            // tip is shown here.
            var codeCheckItem = storageMeta.CheckItemEnough(IdentifyBoxItemId, 1);
            if (!codeCheckItem)
            {
                meta.SetAutoIdentify(false);
                return;
            }

            var code = meta.IdentifyItem();
            // The button stays disabled after a successful request until a later RefreshView
            // re-enables it. On failure it is re-enabled at once, the error tip is shown, and
            // auto-identify stops.
            UIHelper.SetEventEnabled(mBtnIdentify.GameObject, false);
            if (!code)
            {
                UIHelper.SetEventEnabled(mBtnIdentify.GameObject, true); 
                UIHelper.PopErrCodeTips(code);
                meta.SetAutoIdentify(false);
            }
        }

        /// <summary>
        /// An empty group shows a tip and stops. If CheckSuit fails, the player must confirm in a
        /// dialog before selling; otherwise the sale runs at once. The sell button is disabled
        /// during the request and re-enabled only on failure; on success the SellItemGroup event
        /// closes the window.
        /// </summary>
        void DoSell()
        {
            var meta = G.Player.GetMeta<BlackMarketMeta>();
            if (meta.CheckGroupEmpty())
            {
                UIHelper.PopTips("Text_BlackMarket_Item_Null");
                return;
            }

            Action doSell = () => {
                UIHelper.SetEventEnabled(mBtnSell, false);
                var code = meta.SellItemGroup();
                if (!code)
                {
                    UIHelper.SetEventEnabled(mBtnSell, true);
                    UIHelper.PopErrCodeTips(code);
                }
            };

            if (!meta.CheckSuit())
            {
                UIHelper.ShowMsgBoxOptions(null, "Text_BlackMarket_Not_For_Sale", doSell);
            }
            else
            {
                doSell();
            }
        }
        /// <summary>
        /// Waits for the SpineSkinMixer on the effect object and returns quietly if there is none.
        /// Otherwise it builds a scheme from all item infos and applies it.
        /// </summary>
        async UniTaskVoid MixSpineSkinAsync(IReadOnlyDictionary<int, BmItemInfo> bmItemInfos,
            CancellationToken cancellationToken)
        {
            var skinMixer = (await mSpineEffectDisplay.GetComponentFromEffectObjectAsync<SpineSkinMixer>(cancellationToken));
            if (skinMixer == null)
            {
                return;
            }

            var scheme = BlackMarketConst.GenSchemeByBmItemInfos(bmItemInfos);
            skinMixer.Mix(scheme);
        }

        #region
        /// <summary>
        /// Each click handler below routes its action through UIHelper.CheckAutoIdentify, the same
        /// as the identify button.
        /// </summary>
        void OnBtnSellTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(DoSell);
        }

        void OnBtnTaskTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(() =>
            {
                WndMgr.Show<UIBlackMarketWeekTask>();
            });
        }

        void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(() => { UIHelper.ShowRuleTips(9001); });
        }

        void OnBtnAddBoxTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(() => { UIHelper.ShowItemObtain(IdentifyBoxItemId); });
        }

        void OnBtnAddIdentifyCountTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(() =>
            {
                // Opens the buy window for extra identification counts as a sub-window of this
                // window.
                WndMgr.ShowAsSub<UIBlackMarketIdentify, UIBuyThing>(new UIBuyThingData
                {
                    thingType = UIBuyThing.ThingType.BlackMarketExtraIdentifyCount
                }, true, false);
            });
        }

        void OnBtnBackTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.CheckAutoIdentify(this.CloseSelf);
        }

        #endregion
        #endregion
    }
}
