/*
 * Shows the daily recharge pack panel: a list of daily packs the player qualifies for, a buy-all
 * offer for the whole group, a daily free gift, a refresh countdown and a selectable hero whose
 * pieces the packs grant. Each time the panel is shown, OnShown rebuilds the changeable-hero list,
 * the countdown, the gift state and the pack list, in that order. RefreshView fills mGiftCfgIDs,
 * and the vertical loop scroll then asks BindTaskUnitData for each row. Each row is a
 * UIRechargeDailyPackSlotItem, which owns its own purchase button and a horizontal scroll of
 * reward items. Game events and purchase callbacks re-run the same refresh methods.
 */
using System;
using System.Collections.Generic;
using alteria;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using Cfg = GameCommon.Cfg.CPack;
using CfgData = GameCommon.Cfg.CPackCfg;
using Text = UnityEngine.UI.Text;

namespace UI;

/// <summary>
/// Panel controller: child nodes are resolved once in OnLoad, and per-show state is rebuilt in
/// OnShown and released in OnHidden.
/// </summary>
[GameCommon.Identifier(1140945263)]
[UIDescribe("Assets/Res/UI/Prefab/Recharge/UIRechargeDailyPack.prefab")]
public class UIRechargeDailyPack : UIBase
{
    protected GameObject mGoRoleImg;
    protected GameObject mGoUIBtnPurchase0;
    protected GameObject mGoNullTip;
    protected GameObject mGoItem;
    protected GameObject mGoBuyAll;
    protected GameObject mGoDiscount0;
    protected GameObject mGoGiftImg;
    protected GameObject mGoHeroRoot;
    protected GameObject mGoHeroIcon;
    protected GameObject mGoGiftEffect;
    protected GARBEZOImage mGARBEZOImageRoleImg;
    protected EffectDisplay mEffectDisplayHeroSpine;
    protected GARBEZOText mGARBEZOTextTitle;
    protected GARBEZOText mGARBEZOTextDesc;
    protected GARBEZOText mGARBEZOTextTextTime;
    protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
    protected GARBEZOText mGARBEZOTextOriginPrice;
    protected GARBEZOText mGARBEZOTextDiscount;
    protected GARBEZOText mGARBEZOTextReceived;
    protected GARBEZOImage mGARBEZOImageHeroIcon;
    protected FancySelectScrollView mSelectScrollView;
    protected GameObject mBtnGift;
    protected GameObject mBtnIllustrate;
    protected GameObject mBtnHeroBtn;
    protected GameObject mBtnChangeBtn;

    /// <summary>
    /// Group ID reported by GiftMeta; 0 means there is no group, which shows the empty tip and
    /// hides buy-all.
    /// </summary>
    private int mDailyGroupID;
    /// <summary>
    /// Hero selected for daily packs, read from GiftMeta on every RefreshView and passed to the
    /// purchase button and the hero preview.
    /// </summary>
    private int mHeroCfgID;
    private UIBtnPurchase mUIBtnPurchase;

    /// <summary>
    /// Daily pack IDs that pass the recharge threshold; the vertical scroll's row count and row
    /// data come from this list.
    /// </summary>
    private List<int> mGiftCfgIDs = new List<int>();
    /// <summary>
    /// Heroes the player may switch to, sorted by hero Order; the change button and hero scroll
    /// appear only when it holds more than one entry.
    /// </summary>
    private List<int> mChangeHeroIDs = new List<int>();

    /// <summary>
    /// Resolves every child node by its fixed path and wires the four click handlers; each mBtn*
    /// field receives its node through the out argument. It must run before any other method,
    /// because they all use these fields.
    /// </summary>
    private void OnAutoLoad()
    {
        mGoRoleImg = GameObject.FindByFullPath("Root/BG/Mask/RoleImg");
        mGoUIBtnPurchase0 = GameObject.FindByFullPath("Root/Middle/BuyAll/Btn/UIBtnPurchase");
        mGoNullTip = GameObject.FindByFullPath("Root/NullTip");
        mGoItem = GameObject.FindByFullPath("Root/Middle/LoopScroll/Viewport/Item");
        mGoBuyAll = GameObject.FindByFullPath("Root/Middle/BuyAll");
        mGoDiscount0 = GameObject.FindByFullPath("Root/Middle/BuyAll/Discount");
        mGoGiftImg = GameObject.FindByFullPath("Root/Gift/Img");
        mGoHeroRoot = GameObject.FindByFullPath("Root/HeroRoot");
        mGoHeroIcon = GameObject.FindByFullPath("Root/HeroRoot/SelectScrollView/Viewport/Content/HeroIcon");
        mGoGiftEffect = GameObject.FindByFullPath("Root/Gift/Item_FX_21");
        mGARBEZOImageRoleImg = GameObject.GetComponent<GARBEZOImage>("Root/BG/Mask/RoleImg");
        mEffectDisplayHeroSpine = GameObject.GetComponent<EffectDisplay>("Root/BG/Mask/HeroSpine");
        mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Top/Title");
        mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Top/Desc");
        mGARBEZOTextTextTime = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/text_time");
        mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Middle/LoopScroll");
        mGARBEZOTextOriginPrice = GameObject.GetComponent<GARBEZOText>("Root/Middle/BuyAll/OriginalPrice/Txt");
        mGARBEZOTextDiscount = GameObject.GetComponent<GARBEZOText>("Root/Middle/BuyAll/Discount/Txt");
        mGARBEZOTextReceived = GameObject.GetComponent<GARBEZOText>("Root/Gift/Txt");
        mGARBEZOImageHeroIcon = GameObject.GetComponent<GARBEZOImage>("Root/HeroBtn/Icon");
        mSelectScrollView = GameObject.GetComponent<FancySelectScrollView>("Root/HeroRoot/SelectScrollView");
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Gift", OnBtnGiftTrigger, out mBtnGift);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/illustrate", OnBtnIllustrateTrigger, out mBtnIllustrate);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/HeroBtn", OnBtnHeroBtnTrigger, out mBtnHeroBtn);
        UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/ChangeBtn", OnBtnChangeBtnTrigger, out mBtnChangeBtn);
    }

    /// <summary>
    /// The vertical loop scroll creates slot items from the mGoItem template and calls
    /// BindTaskUnitData per visible row. The hero scroll calls ProvideData per hero icon.
    /// </summary>
    protected override void OnLoad()
    {
        OnAutoLoad();
        LoopScrollFactory.Create<UIRechargeDailyPackSlotItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoItem, BindTaskUnitData, WidgetContainer);
        mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase0);
        FancySelectScrollHelper.Create<UIDailyPackHeroIcon>(mSelectScrollView, mGoHeroIcon, ProvideData, null);
    }

    /// <summary>
    /// Order matters: mChangeHeroIDs is rebuilt before RefreshChangeHeroIDs reads it. RefreshView
    /// runs after the buy-success subscription, so the purchase button it shows already has the
    /// handler attached.
    /// </summary>
    protected override void OnShown()
    {
        base.OnShown();
        ShowChangeHeroIDs();
        // Removing before adding keeps exactly one subscription when the panel is shown again
        // without a hide in between.
        mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;
        mUIBtnPurchase.OnBuySuccessEvent += OnBuySuccess;
        UIHelper.ShowPackTypeBaseInfo(7, mGARBEZOTextTitle, mGARBEZOTextDesc, mGARBEZOImageRoleImg, mEffectDisplayHeroSpine, mBtnIllustrate);
        ShowRefreshTiming();
        ShowDailyGiftInfo();
        RefreshView();
        RefreshChangeHeroIDs();
    }

    /// <summary>
    /// Stops the countdown and hides and unsubscribes the purchase button, so a hidden panel keeps
    /// no timer or buy callback running.
    /// </summary>
    protected override void OnHidden()
    {
        base.OnHidden();
        UIHelper.StopTiming(mGARBEZOTextTextTime);
        mUIBtnPurchase.Hide();
        mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;
    }

    /// <summary>
    /// Gift-claimed events refresh only the gift area, while pack events rebuild the whole list.
    /// UnregisterEvent removes all three at once by their owner, this.
    /// </summary>
    protected override void RegisterEvent()
    {
        base.RegisterEvent();
        GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshReceivedDailyPackGift, ShowDailyGiftInfo, this);
        GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.RefreshDailyPackGift, RefreshView, this);
    }

    protected override void UnregisterEvent()
    {
        base.UnregisterEvent();
        GameEvent.EventMgr.I.UnregisterEvent(this);
    }

    /// <summary>
    /// The pack ID is ignored; any pack change rebuilds the entire list.
    /// </summary>
    private void OnRefreshPackGiftUI(long packID)
    {
        RefreshView();
    }

    /// <summary>
    /// When the reward has been claimed, the glow effect is turned off and the image tweens are
    /// rewound. Otherwise the effect is shown and the tweens restart, and the label switches
    /// between two fixed strings to match.
    /// </summary>
    private void ShowDailyGiftInfo()
    {
        var received = Logic.G.Player.GetMeta<GiftMeta>().ReceivedDailyReward;
        if (received)
        {
            mGoGiftEffect.SetActive(false);
            UIHelper.RewindAllTweenAnims(mGoGiftImg);
        }
        else
        {
            mGoGiftEffect.SetActive(true);
            UIHelper.RestartAllTweenAnims(mGoGiftImg, false);
        }

        mGARBEZOTextReceived.text = received ? "Text_Btn_claimed" : "Text_Btn_claim";
    }

    /// <summary>
    /// Sends the claim request; a non-success code pops an error tip, and no UI change is made here
    /// on success.
    /// </summary>
    private void OnBtnGiftTrigger(GameObject go, PointerEventData data)
    {
        var errCode = Logic.G.Player.GetMeta<GiftMeta>().ReqReceiveDailyGiftReward();
        if (errCode != GameCommon.ErrCodeCommon.ErrCodeSuccess)
        {
            UIHelper.PopErrCodeTips(errCode);
        }
    }

    /// <summary>
    /// Rebuilds the pack list and buy-all area from current player data. It runs on show, on pack
    /// refresh events and on pack UI events, and it clears mGiftCfgIDs first so repeated calls
    /// don't accumulate IDs.
    /// </summary>
    private void RefreshView()
    {
        mGiftCfgIDs.Clear();
        mDailyGroupID = Logic.G.Player.GetMeta<GiftMeta>().GetDailyPackGroupID();
        // Default visibility for a group ID of 0 versus a positive one; the positive branch below
        // overrides both lines.
        mGoNullTip.SetActive(mDailyGroupID == 0);
        mGoBuyAll.SetActive(mDailyGroupID > 0);
        mHeroCfgID = Logic.G.Player.GetMeta<GiftMeta>().DailyPackSelectedHeroID;
        UIHelper.SetHeroBasicInfo(mHeroCfgID, null, false, mGARBEZOImageHeroIcon, null, null, false, null, mEffectDisplayHeroSpine);

        // A pack is listed only when its pack config exists and its RechargeAmount is no more than
        // the player's TotalPayMoney.
        if (mDailyGroupID > 0)
        {
            var totalPayMoney = Logic.G.Player.GetMeta<PayMeta>().TotalPayMoney;
            var dailyPackIDs = GameCommon.Cfg.CDailyPack.Instance.DailyGroup2IDs[mDailyGroupID].Vals;
            foreach (var dailyPackID in dailyPackIDs)
            {
                var packCfg = Cfg.I(GameCommon.Cfg.CDailyPack.I(dailyPackID).PackID);
                if (packCfg != null && packCfg.RechargeAmount <= totalPayMoney)
                {
                    mGiftCfgIDs.Add(dailyPackID);
                }
            }

            // Buy-all shows only when every pack qualifies. Example: a group of 3 packs with
            // amounts 0, 100 and 500 and TotalPayMoney 100 lists 2 rows, and since 2 ≠ 3, buy-all
            // is hidden.
            mGoBuyAll.SetActive(mGiftCfgIDs.Count == dailyPackIDs.Count);
            mGoNullTip.SetActive(mGiftCfgIDs.Count == 0);

            // Buy-all is offered only while the group's sub packs are not already bought;
            // otherwise the area is hidden even if all packs qualify.
            if (!Logic.G.Player.GetMeta<GiftMeta>().CheckAlreadyBuyDailyGroupSubPackIds(mDailyGroupID))
            {
                mUIBtnPurchase.Show(mDailyGroupID);
                mUIBtnPurchase.SetDailyPackExtraInfo(dailyPackIDs, mHeroCfgID);

                // Prices come from every pack in the group, not only the listed ones, and are
                // combined by GetGroupFormattedPrice into the original-price text.
                var prices = new List<string>();
                foreach (var dailyPackID in dailyPackIDs)
                {
                    var packCfg = Cfg.I(GameCommon.Cfg.CDailyPack.I(dailyPackID).PackID);
                    prices.Add(packCfg.Price);
                }

                CfgData groupCfg = Cfg.I(mDailyGroupID);
                mGARBEZOTextOriginPrice.text = UIHelper.GetGroupFormattedPrice(mDailyGroupID, prices);
                mGARBEZOTextDiscount.text = groupCfg.Tag;
                // The discount badge holds the group config's Tag and is hidden when the tag is
                // null or empty.
                mGoDiscount0.SetActive(!string.IsNullOrEmpty(groupCfg.Tag));
            }
            else
            {
                mGoBuyAll.SetActive(false);
            }
        }
        else
        {
            mUIBtnPurchase.Hide();
        }

        // Setting totalCount to the filtered count limits BindTaskUnitData to valid indices;
        // RefreshCells rebinds rows already on screen.
        mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mGiftCfgIDs.Count;
        mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
    }

    private void OnBtnIllustrateTrigger(GameObject go, PointerEventData data)
    {
        UIHelper.ShowPackTypeRule(7);
    }

    private void OnBtnHeroBtnTrigger(GameObject go, PointerEventData data)
    {
        UIHelper.ShowHeroPreview(mHeroCfgID);
    }

    /// <summary>
    /// Opens the change window only when there is a real choice, passing the current list and the
    /// selected hero.
    /// </summary>
    private void OnBtnChangeBtnTrigger(GameObject go, PointerEventData data)
    {
        if (mChangeHeroIDs.Count > 1)
        {
            WndMgr.Show<UIRechargeDailyPackChange>(new UIRechargeDailyPackChangeData
            {
                HeroIDs = mChangeHeroIDs,
                SelectedHeroID = mHeroCfgID
            });
        }
    }

    private void OnBuySuccess()
    {
    }

    /// <summary>
    /// Stops any previous countdown first, so showing again never leaves two timers on one text. A
    /// countdown starts only when the next fire time is in the future and is not the excluded
    /// constant.
    /// </summary>
    private void ShowRefreshTiming()
    {
        UIHelper.StopTiming(mGARBEZOTextTextTime);
        var nextFireTime = global::Singleton<ClockManager>.Instance.GetNextFireTime(1003);
        var now = GameCommon.GameTime.Time;
        if (nextFireTime - now > 0 && nextFireTime != 253402300799999L)
        {
            UIHelper.StartTiming(mGARBEZOTextTextTime, nextFireTime, null, null, true, OnTimeEnd);
        }
    }

    /// <summary>
    /// When the countdown ends, the event lets the recharge tabs reload.
    /// </summary>
    private void OnTimeEnd()
    {
        GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.RefreshRechargeTab);
    }

    /// <summary>
    /// With zero or one changeable hero, the hero scroll is hidden. Otherwise it is sized to the
    /// list and the first entry, the lowest Order, is selected.
    /// </summary>
    private void RefreshChangeHeroIDs()
    {
        if (mChangeHeroIDs.Count <= 1)
        {
            mGoHeroRoot.SetActive(false);
            return;
        }

        mGoHeroRoot.SetActive(true);
        mSelectScrollView.RefreshChildCount(mChangeHeroIDs.Count);
        mSelectScrollView.Select(0);
    }

    /// <summary>
    /// index comes from the hero scroll, which RefreshChangeHeroIDs sized to mChangeHeroIDs.Count.
    /// </summary>
    private void ProvideData(UIDailyPackHeroIcon unit, int index)
    {
        unit.Refresh(mChangeHeroIDs[index]);
    }

    /// <summary>
    /// Indices outside mGiftCfgIDs are ignored, so a row bound before the count updates does not
    /// throw.
    /// </summary>
    private void BindTaskUnitData(UIRechargeDailyPackSlotItem unit, int index)
    {
        if (index < 0 || index >= mGiftCfgIDs.Count)
        {
            return;
        }

        unit.BindData(mGiftCfgIDs[index]);
    }

    /// <summary>
    /// Collects every configured daily-pack hero that GiftMeta allows switching to, and shows the
    /// change button only for more than one.
    /// </summary>
    private void ShowChangeHeroIDs()
    {
        mChangeHeroIDs.Clear();
        var giftMeta = Logic.G.Player.GetMeta<GiftMeta>();
        foreach (var heroID in GameCommon.Cfg.CDailyPackHero.Instance.Configs.Keys)
        {
            if (giftMeta.CheckCanChangeDailyPackHero(heroID))
            {
                mChangeHeroIDs.Add(heroID);
            }
        }

        mBtnChangeBtn.SetActive(mChangeHeroIDs.Count > 1);
        if (mChangeHeroIDs.Count > 1)
        {
            // Ascending hero Order, and a hero with no config counts as Order 0. Example: orders
            // 30 and 10 give the hero with 10 first.
            mChangeHeroIDs.Sort((a, b) =>
            {
                var orderA = GameCommon.Cfg.CHero.I(a)?.Order ?? 0;
                var orderB = GameCommon.Cfg.CHero.I(b)?.Order ?? 0;
                return orderA - orderB;
            });
        }
    }

    /// <summary>
    /// Hero icon cell in the selection scroll; it shows a hero's name and head icon.
    /// </summary>
    [UINodeDescribe(typeof(UIRechargeDailyPack), "Root/HeroRoot/SelectScrollView/Viewport/Content/HeroIcon")]
    private class UIDailyPackHeroIcon : UIWidget
    {
        public UIDailyPackHeroIcon()
        {
        }

        public UIDailyPackHeroIcon(GameObject go)
        {
            GameObject = go;
        }

        private GARBEZOImage mGARBEZOImageIcon;
        public GARBEZOImage GARBEZOImageIcon => mGARBEZOImageIcon;
        private GARBEZOText mName;
        public GARBEZOText Name => mName;

        private void OnAutoLoad()
        {
            mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Root/Icon");
            mName = mGo.GetComponent<GARBEZOText>("Root/Txt");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        /// <summary>
        /// When no hero config exists for the ID, the method returns without touching the name or
        /// icon, so they keep whatever was last drawn.
        /// </summary>
        public void Refresh(int herpCfgId)
        {
            var cfg = GameCommon.Cfg.CHero.I(herpCfgId);
            if (cfg == null)
            {
                return;
            }

            mName.text = cfg.Name;
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, cfg.DKHeadIcon, false);
        }
    }

    /// <summary>
    /// One row of the daily pack list, with its own purchase button, gem count, hero-piece count
    /// and a horizontal scroll of reward items.
    /// </summary>
    [UINodeDescribe(typeof(UIRechargeDailyPack), "Root/Middle/LoopScroll/Viewport/Item")]
    private class UIRechargeDailyPackSlotItem : UIWidget
    {
        public UIRechargeDailyPackSlotItem()
        {
        }

        public UIRechargeDailyPackSlotItem(GameObject go)
        {
            GameObject = go;
        }

        private GameObject mGoUIItemTemplate;
        public GameObject GoUIItemTemplate => mGoUIItemTemplate;
        private GameObject mGoGems;
        public GameObject GoGems => mGoGems;
        private GameObject mGoUIBtnPurchase;
        public GameObject GoUIBtnPurchase => mGoUIBtnPurchase;
        private GameObject mGoDiscount;
        public GameObject GoDiscount => mGoDiscount;
        private GARBEZOText mGARBEZOTextHeroNum;
        public GARBEZOText GARBEZOTextHeroNum => mGARBEZOTextHeroNum;
        private LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        public LoopHorizontalScrollRect LoopHorizontalScrollRectLoopHorizontalScrollRect => mLoopHorizontalScrollRectLoopHorizontalScrollRect;
        private GARBEZOText mGARBEZOTextGemNum;
        public GARBEZOText GARBEZOTextGemNum => mGARBEZOTextGemNum;
        private GARBEZOText mGARBEZOTexDiscout;
        public GARBEZOText GARBEZOTexDiscout => mGARBEZOTexDiscout;
        private GARBEZOText mGARBEZOTextLimit;
        public GARBEZOText GARBEZOTextLimit => mGARBEZOTextLimit;
        private GARBEZOImage mGARBEZOImageImg;
        public GARBEZOImage GARBEZOImageImg => mGARBEZOImageImg;
        private GameObject mBtnImportant;
        public GameObject BtnImportant => mBtnImportant;

        private UIBtnPurchase mUIBtnPurchase;

        private void OnAutoLoad()
        {
            mGoUIItemTemplate = mGo.FindByFullPath("Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
            mGoGems = mGo.FindByFullPath("Gems");
            mGoUIBtnPurchase = mGo.FindByFullPath("Btn/UIBtnPurchase");
            mGoDiscount = mGo.FindByFullPath("Discount");
            mGARBEZOTextHeroNum = mGo.GetComponent<GARBEZOText>("Important/Txt");
            mLoopHorizontalScrollRectLoopHorizontalScrollRect = mGo.GetComponent<LoopHorizontalScrollRect>("Loop Horizontal Scroll Rect");
            mGARBEZOTextGemNum = mGo.GetComponent<GARBEZOText>("Gems/Num");
            mGARBEZOTexDiscout = mGo.GetComponent<GARBEZOText>("Discount/Txt");
            mGARBEZOTextLimit = mGo.GetComponent<GARBEZOText>("Limit");
            mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Important/Img");
            mBtnImportant = mGo.FindByFullPath("Important");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnImportant, OnBtnImportantTrigger);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectLoopHorizontalScrollRect, mGoUIItemTemplate, ProvideData);
        }

        /// <summary>
        /// Hiding the row also hides its purchase button and drops the buy-success handler that
        /// BindData added.
        /// </summary>
        protected override void OnHide()
        {
            base.OnHide();
            mUIBtnPurchase.Hide();
            mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;
        }

        /// <summary>
        /// Stores the pack IDs and the current selected hero, renames the row's object after the
        /// pack and then draws it. Refresh depends on every field being set first.
        /// </summary>
        public void BindData(int cfgID)
        {
            Show();

            var data = GameCommon.Cfg.CDailyPack.I(cfgID);
            mDailyPackID = cfgID;

            mHeroCfgID = Logic.G.Player.GetMeta<GiftMeta>().DailyPackSelectedHeroID;
            UIHelper.SetHeroBasicInfo(mHeroCfgID, null, false, mGARBEZOImageImg);

            var packID = data.PackID;
            // Example: pack ID 42 names the object "RechargeItem_42".
            using var stringBuilderHolder = StringBuilderCache.Acquire(out var sb);
            sb.Append("RechargeItem_").Append(packID);
            mGo.name = sb.ToString();
            mPackID = packID;
            mPackCfgID = Logic.G.Player.GetMeta<GiftMeta>().GetGiftCfgID(packID);

            // Remove-then-add keeps one handler when a recycled row is bound again.
            mUIBtnPurchase.OnBuySuccessEvent -= OnBuySuccess;

            mUIBtnPurchase.OnBuySuccessEvent += OnBuySuccess;
            Refresh();
        }

        private long mPackID = 0;
        private int mDailyPackID;
        private int mPackCfgID;
        private int mHeroCfgID;

        /// <summary>
        /// The button is bound to this single pack, with the daily pack and hero passed as a
        /// one-element list. Rewards are reloaded into mEndowItemDatas before the horizontal
        /// scroll's count is set from them.
        /// </summary>
        private void Refresh()
        {
            mUIBtnPurchase.Show(mPackID);
            mUIBtnPurchase.SetDailyPackExtraInfo(new List<int> { mDailyPackID }, mHeroCfgID);
            UIHelper.SetPackBasicInfo(mPackCfgID, null!, null!, mGoDiscount, mGARBEZOTextLimit);

            // Clears the list before refilling, so rebinding a recycled row never appends the
            // previous pack's rewards.
            mEndowItemDatas.Clear();
            UIHelper.GetDailyPackEndowItems(mDailyPackID, out var gemsNum, out var endowItemDatas);
            mEndowItemDatas.AddRange(endowItemDatas);

            mGARBEZOTextGemNum.text = UIHelper.ThreeDigitsCommaSeparated(gemsNum);
            mGARBEZOTextHeroNum.text = "x" + UIHelper.ThreeDigitsCommaSeparated(GameCommon.Cfg.CDailyPack.I(mDailyPackID).HeroPiecesNum);

            var heroCfg = GameCommon.Cfg.CDailyPackHero.I(mHeroCfgID);
            // The piece icon uses the selected hero's PiecesID item; a missing item config passes
            // a null display key.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageImg, GameCommon.Cfg.CItem.I(heroCfg.PiecesID)?.DKIcon, false);

            // The gem block is hidden when the pack grants no gems.
            mGoGems.SetActive(gemsNum > 0);
            mLoopHorizontalScrollRectLoopHorizontalScrollRect.totalCount = mEndowItemDatas.Count;
            mLoopHorizontalScrollRectLoopHorizontalScrollRect.RefreshCells(true);
        }

        /// <summary>
        /// index is bounded by totalCount, which Refresh set to mEndowItemDatas.Count.
        /// </summary>
        private void ProvideData(UIItemTemplate model, int index)
        {
            model.ItemUnitView.Refresh(mEndowItemDatas[index]);
        }

        private List<EndowItemData> mEndowItemDatas = new List<EndowItemData>();

        /// <summary>
        /// After a purchase, only the discount and limit text are redrawn for this pack's config.
        /// </summary>
        private void OnBuySuccess()
        {
            UIHelper.SetPackBasicInfo(mPackCfgID, null!, null!, mGoDiscount, mGARBEZOTextLimit);
        }

        private void OnBtnImportantTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowHeroPreview(mHeroCfgID);
        }
    }
}
