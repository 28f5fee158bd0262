/*
 * Shows the VIP window: the player's real VIP level and experience in a header, plus a page for
 * one browsed level with its buffs, its free daily reward and its purchasable gift pack. OnLoad
 * binds the prefab nodes and builds three looping lists and a purchase-button widget. OnShown
 * picks the browsed level, fills the header and the level page, and starts a repeating timer that
 * keeps the sign-in, daily-reward and activation countdowns current. The left and right tabs
 * change mSelectedLevel, which every per-level refresh and list binder reads. VIP, sign, login and
 * gift events trigger partial refreshes, and OnHidden releases the timer and the hero spine.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    [Identifier(-1641208144)]
    [UIDescribe("Assets/Res/UI/Prefab/Vip/UIVipMain.prefab", "Window", UILabel.Window)]
    public class UIVipMain : UIBase<UIVipMainData>
    {
        /// <summary>
        /// Row widget for the buff list, bound to the buff template node under the list's viewport.
        /// </summary>
        [UINodeDescribe(typeof(UIVipMain), "Root/Animation/Content/BuffList/Viewport/BuffTemplate")]
        class UIVipBuffTemplate : UIWidget
        {
            public UIVipBuffTemplate() {}

            public UIVipBuffTemplate(GameObject go)
            {
                GameObject = go;
            }

            GARBEZOImage mImageImgNew;

            public GARBEZOImage ImageImgNew => mImageImgNew;

            GARBEZOText mTextBuffName;
            public GARBEZOText TextBuffName => mTextBuffName;
            GARBEZOText mTextBuffValue;
            public GARBEZOText TextBuffValue => mTextBuffValue;

            /// <summary>
            /// Looks up the badge, name and value nodes relative to the row's own object, so each
            /// cloned row finds its own children.
            /// </summary>
            void OnAutoLoad()
            {
                mImageImgNew = mGo.GetComponent<GARBEZOImage>("Title/ImgNew");
                mTextBuffName = mGo.GetComponent<GARBEZOText>("Title/BuffName");
                mTextBuffValue = mGo.GetComponent<GARBEZOText>("BuffValue");
            }

            /// <summary>
            /// The value text's color from the prefab, captured once in OnLoad so Refresh can put
            /// it back on rows that are neither new nor changed.
            /// </summary>
            Color mOriginColor;

            protected override void OnLoad()
            {
                OnAutoLoad();

                mOriginColor = mTextBuffValue.color;
            }

            /// <summary>
            /// Fills one row from a buff item. The looping list rebinds the same row object to
            /// different buffs while scrolling, so badge visibility and color are set on every
            /// call. For example, isNew gives the badge and green, isChanged alone gives green
            /// without the badge, and neither gives the original color.
            /// </summary>
            public void Refresh(UIVipBuffItem buffItem)
            {
                mImageImgNew.gameObject.SetActive(buffItem.isNew);

                // The displayed name comes from the buff config looked up by the affix id. The
                // value text is formatted by UIHelper from the same id and value.
                var buffName = CBuffTemplate.I(buffItem.id).AffixName;
                mTextBuffName.text = buffName;

                mTextBuffValue.text = UIHelper.GetAffixShowVal(buffItem.id, buffItem.value, true);

                mTextBuffValue.color = buffItem.isNew || buffItem.isChanged ? UIHelper.GameColors.green : mOriginColor;
            }
        }

        protected GameObject mGoBuffTemplate;

        protected GameObject mGoDailySign;

        protected GameObject mGoDailySignEffect;

        protected GameObject mGoPurchaseItemTemplate;

        protected GameObject mGoUIBtnPurchase;

        protected GameObject mGoHeroSpine;

        protected GameObject mGoDailyRewardRoot;

        protected GameObject mGoUIItemDailyReward;

        protected GARBEZOText mTextLevel;

        protected GARBEZOText mTextExp;

        protected Slider mSliderExp;

        protected GARBEZOImage mImageIcon;

        protected LoopVerticalScrollRect mLoopScrollBuff;

        protected GARBEZOText mTextBuffTitle;

        protected GARBEZOText mTextSign;

        protected GARBEZOText mTextSignDesc;

        protected GARBEZOImage mImageHero;

        protected GARBEZOText mTextPurchaseRewardTitle;

        protected GARBEZOText mTextPurchaseRewardDesc;

        protected LoopHorizontalScrollRect mLoopScrollPurchaseReward;

        protected GARBEZOText mTextPurchaseRewardTag;

        protected GARBEZOText mTextActivate;

        protected GARBEZOImage mImageSp1;

        protected GARBEZOImage mImageBuffTitleBgNotActivated;

        protected GARBEZOText mTextDailyRewardTime;

        protected GARBEZOText mTextDailyRewardTitle;

        protected LoopHorizontalScrollRect mScrollDailyRewardList;

        protected GARBEZOText mTextDailyRewardTips;

        protected GARBEZOImage mImageDailyRewardBg;

        protected GARBEZOImage mGARBEZOImagePurchaseRewardBg;

        protected GameObject mBtnAdd;

        protected GameObject mBtnActivate;

        protected GameObject mBtnClose;

        protected GameObject mBtnShop;

        protected GameObject mBtnLeft;

        protected GameObject mBtnRight;

        protected GameObject mBtnDailySign;

        protected GameObject mBtnDailyReward;

        /// <summary>
        /// The VIP level being browsed, which may differ from the player's real level. It is set in
        /// OnShown, moved by the left and right tabs, and read by every per-level refresh and list
        /// binder.
        /// </summary>
        int mSelectedLevel;

        /// <summary>
        /// Binds fields to prefab nodes by full path and hooks a pointer-click handler to each
        /// button node; AddListener also returns that node through its out parameter.
        /// </summary>
        void OnAutoLoad()
        {
            var go = GameObject;
            mGoBuffTemplate = go.FindByFullPath("Root/Animation/Content/BuffList/Viewport/BuffTemplate");
            mGoDailySign = go.FindByFullPath("Root/Animation/Top/DailyReward/DailySign");
            mGoDailySignEffect = go.FindByFullPath("Root/Animation/Top/DailyReward/DailySign/Item_FX_21");
            mGoPurchaseItemTemplate = go.FindByFullPath("Root/Animation/PurchaseGift/Reward/PurchaseRewardList/View/UIItemTemplate");
            mGoUIBtnPurchase = go.FindByFullPath("Root/Animation/PurchaseGift/UIBtnPurchase");
            mGoHeroSpine = go.FindByFullPath("Root/Animation/BG/HeroMask/HeroSpine");
            mGoDailyRewardRoot = go.FindByFullPath("Root/Animation/DailyRewardRoot");
            mGoUIItemDailyReward = go.FindByFullPath("Root/Animation/DailyRewardRoot/Reward/DailyRewardList/View/Content/UIItemDailyReward");

            mTextLevel = go.GetComponent<GARBEZOText>("Root/Animation/Top/Level/TextLevel");
            mTextExp = go.GetComponent<GARBEZOText>("Root/Animation/Top/ExpSlider/TextExp");
            mSliderExp = go.GetComponent<Slider>("Root/Animation/Top/ExpSlider");
            mImageIcon = go.GetComponent<GARBEZOImage>("Root/Animation/Top/Level/Icon");
            mLoopScrollBuff = go.GetComponent<LoopVerticalScrollRect>("Root/Animation/Content/BuffList");
            mTextBuffTitle = go.GetComponent<GARBEZOText>("Root/Animation/Content/Title/TextBuffTitle");
            mTextSign = go.GetComponent<GARBEZOText>("Root/Animation/Top/DailyReward/DailySign/TextSign");
            mTextSignDesc = go.GetComponent<GARBEZOText>("Root/Animation/Top/DailyReward/SignDesc");
            mImageHero = go.GetComponent<GARBEZOImage>("Root/Animation/BG/HeroMask/ImageHero");
            mTextPurchaseRewardTitle = go.GetComponent<GARBEZOText>("Root/Animation/PurchaseGift/PurchaseRewardTitle");
            mTextPurchaseRewardDesc = go.GetComponent<GARBEZOText>("Root/Animation/PurchaseGift/PurchaseRewardDesc");
            mLoopScrollPurchaseReward = go.GetComponent<LoopHorizontalScrollRect>("Root/Animation/PurchaseGift/Reward/PurchaseRewardList");
            mTextPurchaseRewardTag = go.GetComponent<GARBEZOText>("Root/Animation/PurchaseGift/Tag/PurchaseRewardTag");
            mTextActivate = go.GetComponent<GARBEZOText>("Root/Animation/Top/BtnActivate/TextActivate");
            mImageSp1 = go.GetComponent<GARBEZOImage>("Root/Animation/BG/sp_1");
            mImageBuffTitleBgNotActivated = go.GetComponent<GARBEZOImage>("Root/Animation/Content/sp_bg");
            mTextDailyRewardTime = go.GetComponent<GARBEZOText>("Root/Animation/DailyRewardRoot/Btn/DailyRewardTime");
            mTextDailyRewardTitle = go.GetComponent<GARBEZOText>("Root/Animation/DailyRewardRoot/DailyRewardTitle");
            mScrollDailyRewardList = go.GetComponent<LoopHorizontalScrollRect>("Root/Animation/DailyRewardRoot/Reward/DailyRewardList");
            mTextDailyRewardTips = go.GetComponent<GARBEZOText>("Root/Animation/DailyRewardRoot/Btn/DailyRewardTips");
            mImageDailyRewardBg = go.GetComponent<GARBEZOImage>("Root/Animation/DailyRewardRoot/DailyRewardBg");
            mGARBEZOImagePurchaseRewardBg = go.GetComponent<GARBEZOImage>("Root/Animation/PurchaseGift/PurchaseRewardBg");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnAdd",
                            OnBtnAddTrigger, out mBtnAdd);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/BtnActivate",
                            OnBtnActivateTrigger, out mBtnActivate);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnClose",
                            OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Bottom/BtnShop",
                            OnBtnShopTrigger, out mBtnShop);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Tabs/BtnLeft",
                            OnBtnLeftTrigger, out mBtnLeft);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Tabs/BtnRight",
                            OnBtnRightTrigger, out mBtnRight);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/DailyReward/DailySign/Img",
                            OnBtnDailySignTrigger, out mBtnDailySign);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/DailyRewardRoot/Btn/BtnDailyReward",
                            OnBtnDailyRewardTrigger, out mBtnDailyReward);
        }
        #region Member variables
        /// <summary>
        /// Preview items of the browsed level's daily gift. RefreshLevelBasedInfo rebuilds it, and
        /// both the list binder and the claim-failure bubble tip read it.
        /// </summary>
        private IReadOnlyList<EndowItemData> mDailyRewardItemDatas;

        private IReadOnlyList<EndowItemData> mPurchaseEndowItemDatas;

        /// <summary>
        /// Handle to the hero spine created for the current gift pack. It is released before a new
        /// one is created and again when the window hides.
        /// </summary>
        private Services.Effect.EffectManager.EffectHandler mSpineHandler;

        /// <summary>
        /// Buff rows generated per level, filled on first view of a level. Nothing here clears it,
        /// so later views of a level reuse the first result.
        /// </summary>
        private Dictionary<int, List<UIVipBuffItem>> mBuffItems = new Dictionary<int, List<UIVipBuffItem>>();
        #endregion

        #region UIBase raw methods

        public override bool IsInputDataRequired => false;

        /// <summary>
        /// OnAutoLoad must run first because each Init method passes the freshly bound nodes and
        /// scroll rects to the list factory.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            InitBuffScroll();
            InitPurchaseRewardScroll();
            InitPurchaseBtn();
            InitDailyRewardScroll();
        }

        protected override void OnShown()
        {
            base.OnShown();

            // A positive showVipLevel in the open data picks the page to browse. Zero or a
            // negative value falls back to the player's real level, so opening with 0 at VIP 4
            // browses level 4.
            mSelectedLevel = Data.showVipLevel > 0 ? Data.showVipLevel : G.Player.GetMeta<VipMeta>().Level;

            RefreshBasicInfo();
            RefreshLevelBasedInfo();
            // Any earlier timer is removed before a new one starts, so showing the window again
            // never leaves two timers calling RefreshDynamicPart.
            ClearRepeatTimer();
            // The repeating timer calls RefreshDynamicPart, which recomputes the countdown texts
            // and sign state from the current game time.
            mRepeatRefreshTimer = Logic.G.Timer.AddRepeatForeverTimer(0, 300, f => RefreshDynamicPart());
        }

        private long mRepeatRefreshTimer;

        /// <summary>
        /// Stops the timer first so no refresh runs against a window that is being hidden, then
        /// hides the purchase button and frees the spine.
        /// </summary>
        protected override void OnHidden()
        {
            ClearRepeatTimer();
            mUIBtnPurchase.Hide();
            mSpineHandler.Release(true);
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // VipInfoChanged refreshes only the header. Sign and daily-reward events refresh the
            // dynamic part, and a gift purchase may refresh the level page.
            EventMgr.I.RegisterEvent(TEventType.VipInfoChanged, OnVipInfoChanged, this);

            EventMgr.I.RegisterEvent(TEventType.VipSignStateChanged, OnVipSignStateChanged,
                this);

            EventMgr.I.RegisterEvent(TEventType.VipDailyRewardStateChanged, OnVipDailyRewardStateChanged,
                this);

            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent(TEventType.LoginDaysChanged, OnLoginDaysChanged, this);
            EventMgr.I.RegisterEvent<long>(TEventType.VipExpGot, OnVipExpGot, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // Removes every handler registered above with this window as owner in a single call.
            EventMgr.I.UnregisterEvent(this);
        }

        #endregion

        /// <summary>
        /// Header uses the player's real level, not the browsed one. For example, with Exp 1500 and
        /// the level's config Exp 3000, the text shows both numbers via ThreeDigitsCommaSeparated
        /// and the slider is 1500 / 3000 = 0.5.
        /// </summary>
        void RefreshBasicInfo()
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();

            var configLevel = vipMeta.GetConfig(vipMeta.Level);
            mTextLevel.text = vipMeta.Level.ToString();
            UIHelper.SetImageWithDisplayKey(mImageIcon, configLevel.LvImg);

            var maxLevel = vipMeta.MaxLevel;

            if (vipMeta.Level < maxLevel)
            {
                mTextExp.text = UIHelper.ThreeDigitsCommaSeparated(vipMeta.Exp) + "/" + UIHelper.ThreeDigitsCommaSeparated(configLevel.Exp);
                mSliderExp.value = vipMeta.Exp / (float) configLevel.Exp;
            }
            else
            {
                // At max level, no next threshold is shown: the text is set to this key and the
                // bar is left empty.
                mTextExp.text = "Text_Max";
                mSliderExp.value = 0;
            }

            // The add button is hidden at max level, matching the branch above.
            mBtnAdd.gameObject.SetActive(vipMeta.Level < maxLevel);
        }

        /// <summary>
        /// Title for the browsed level, with a suffix while VIP is not activated. Both the level
        /// refresh and the timer call it, so the suffix follows activation changes without a page
        /// switch.
        /// </summary>
        void RefreshBuffTitle()
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();
                
            var buffTitle = LocalizationMgr.Format("Text_Vip_buff_list_title", mSelectedLevel);
            if (!vipMeta.Activated)
            {
                buffTitle += "(" + LocalizationMgr.Get("Text_Vip_buff_list_title_1") + ")";
            }

            mTextBuffTitle.text = buffTitle;
        }

        /// <summary>
        /// Rebuilds the whole page for mSelectedLevel. With refillCells false the lists keep their
        /// current cells and positions, which the gift-purchase handler uses to update in place.
        /// </summary>
        void RefreshLevelBasedInfo(bool refillCells = true)
        {
            mSpineHandler.Release(true);

            RefreshBuffTitle();
            var vipMeta = G.Player.GetMeta<VipMeta>();
            var level = vipMeta.Level;
            // Buff rows are generated once per level. This must happen before totalCount is set,
            // because OnBindBuffItem indexes this cache.
            if (!mBuffItems.ContainsKey(mSelectedLevel))
            {
                mBuffItems[mSelectedLevel] = GenBuffItems(mSelectedLevel);
            }

            // Sets the row count from the cached list, so the binder only receives indexes within
            // it.
            mLoopScrollBuff.totalCount = mBuffItems[mSelectedLevel].Count;
            mLoopScrollBuff.RefreshCells(refillCells);

            // daily reward
            var cVipCfg = vipMeta.GetConfig(mSelectedLevel);
            mTextDailyRewardTitle.text = LocalizationMgr.Format("Text_Vip_free_gift_title", mSelectedLevel);
            UIHelper.SetImageWithDisplayKey(mImageDailyRewardBg, cVipCfg.DailyGiftImg);
            mDailyRewardItemDatas = EndowHelper.GetPreviewEndowItems(cVipCfg.DailyGift);
            mScrollDailyRewardList.totalCount = mDailyRewardItemDatas.Count;
            mScrollDailyRewardList.RefreshCells(refillCells);
            RefreshDailyRewardClaimInfo();

            // purchase reward template
            var packConfig = CPack.I(cVipCfg.PurchaseGift);
            mTextPurchaseRewardTitle.text = packConfig.Name;
            mSpineHandler = UIHelper.CreateSpine(packConfig.UseSpine, mGoHeroSpine, mImageHero, packConfig.RoleImg);
            mTextPurchaseRewardTag.text = packConfig.Tag;
            // A level above the player's real level gets a "not open" text naming that level;
            // reached levels get the buy-limit text.
            if (mSelectedLevel > level)
                mTextPurchaseRewardDesc.text = LocalizationMgr.Format("Text_Vip_gift_not_open_desc", mSelectedLevel);
            else
                mTextPurchaseRewardDesc.text = "Text_Vip_gift_buy_limit_desc";
            mPurchaseEndowItemDatas = EndowHelper.GetPreviewEndowItems(packConfig.Content);
            mLoopScrollPurchaseReward.totalCount = mPurchaseEndowItemDatas.Count;
            mLoopScrollPurchaseReward.RefreshCells(refillCells);

            // purchase btn
            mGoUIBtnPurchase.SetActive(mSelectedLevel <= level);
            if (mSelectedLevel <= level)
            {
                mUIBtnPurchase.Show(cVipCfg.PurchaseGift);
            }

            // The arrows are hidden at level 1 and at max level. The click handlers still wrap
            // around if they are called at either end.
            mBtnLeft.gameObject.SetActive(mSelectedLevel > 1);
            mBtnRight.gameObject.SetActive(mSelectedLevel < vipMeta.MaxLevel);
        }

        /// <summary>
        /// Hides the claim button, the countdown and the tip, then shows at most one. If the claim
        /// is allowed, the button shows. If the reward is already claimed, the time until the daily
        /// reset shows. If the level is not reached, or is the current level under another error, a
        /// tip shows. Lower levels with other errors show none.
        /// </summary>
        void RefreshDailyRewardClaimInfo()
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();
            mBtnDailyReward.gameObject.SetActive(false);
            mTextDailyRewardTime.gameObject.SetActive(false);
            mTextDailyRewardTips.gameObject.SetActive(false);
            var result = vipMeta.CanClaimDailyReward(mSelectedLevel);
            if (result)
            {
                mBtnDailyReward.gameObject.SetActive(true);
            }
            else if (result == ErrCode.ErrCodeVipDailyRewardAlreadyClaimed)
            {
                mTextDailyRewardTime.gameObject.SetActive(true);
                var nextResetUtcTs = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
                // Clamped at zero so the countdown never goes negative when the reset time has
                // passed before the next refresh.
                var leftUtcTs = System.Math.Max(0, nextResetUtcTs - GameTime.Time);
                mTextDailyRewardTime.text = UIHelper.GetFormatTime(leftUtcTs, true, true);
            }
            else
            {
                if (mSelectedLevel > vipMeta.Level)
                {
                    mTextDailyRewardTips.gameObject.SetActive(true);
                    mTextDailyRewardTips.text = "Text_HeroFavor_Unacommpolished";
                }
                else if (mSelectedLevel == vipMeta.Level)
                {
                    mTextDailyRewardTips.gameObject.SetActive(true);
                    mTextDailyRewardTips.text = "Text_Vip_buff_list_title_1";
                }
            }
        }

        /// <summary>
        /// Refreshes the parts that change with time or state: the sign-in block, the buff title,
        /// the daily-reward claim info, and the activation look with its remaining time. The
        /// repeating timer and several events call it.
        /// </summary>
        void RefreshDynamicPart()
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();
            var loginDays = G.Player.GetMeta<BasicMeta>().ConsecLoginDays;

            var result = vipMeta.CanSign();
            // The sign effect plays only while signing in is possible; otherwise the sign node is
            // greyed and shows the time to the next daily reset.
            mGoDailySignEffect.SetActive(result);
            if (result)
            {
                mGoDailySign.GetComponent<Utils.GraphicGreyModifier>().SetToNormal();
                mTextSign.text = "Text_sign_in";

                mTextSignDesc.text = LocalizationMgr.Format("Text_Vip_SignUp_desc_1",
                    loginDays, vipMeta.GetSignExp(loginDays));
            }
            else
            {
                mGoDailySign.GetComponent<Utils.GraphicGreyModifier>().SetToGrey();
                var nextResetUtcTs = G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs;
                var leftUtcTs = System.Math.Max(0, nextResetUtcTs - GameTime.Time);
                mTextSign.text = UIHelper.GetFormatTime(leftUtcTs, true, true);

                mTextSignDesc.text = LocalizationMgr.Format("Text_Vip_SignUp_desc_2",
                    loginDays, vipMeta.GetSignExp(loginDays + 1));
            }

            RefreshBuffTitle();
            RefreshDailyRewardClaimInfo();

            // Activated VIP shows full-color art and the remaining VIP time. Otherwise the art is
            // dimmed, a not-activated background shows behind the buff title, and the button reads
            // as an activate prompt.
            if (vipMeta.Activated)
            {
                mImageSp1.color = Color.white;
                mImageIcon.color = Color.white;
                mImageBuffTitleBgNotActivated.gameObject.SetActive(false);
                mTextActivate.text = UIHelper.GetFormatTime(vipMeta.VipLeftTime, true, true);
            }
            else
            {
                mImageSp1.color = sColorDim;
                mImageIcon.color = sColorDim;
                mImageBuffTitleBgNotActivated.gameObject.SetActive(true);
                mTextActivate.text = "Text_Vip_activate";
            }
        }
        #region UI widgets

        /// <summary>
        /// Registers the buff row type and binder on the vertical loop list. Rows are created from
        /// mGoBuffTemplate inside WidgetContainer.
        /// </summary>
        void InitBuffScroll()
        {
            LoopScrollFactory.Create<UIVipBuffTemplate>(mLoopScrollBuff,
                mGoBuffTemplate
                , OnBindBuffItem
                , WidgetContainer);
        }

        void InitPurchaseRewardScroll()
        {
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollPurchaseReward,
                mGoPurchaseItemTemplate
                , OnBindPurchaseRewardItem
                , WidgetContainer);
        }

        /// <summary>
        /// Purchase button widget. RefreshLevelBasedInfo shows it with a pack id only for reached
        /// levels, and OnHidden hides it.
        /// </summary>
        UIBtnPurchase mUIBtnPurchase;

        void InitPurchaseBtn()
        {
            mUIBtnPurchase = (UIBtnPurchase) WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
        }

        void InitDailyRewardScroll()
        {
            LoopScrollFactory.Create<UIItemTemplate>(mScrollDailyRewardList,
                mGoUIItemDailyReward
                , OnBindDailyRewardItem
                , WidgetContainer);
        }

        /// <summary>
        /// Reads the cached rows of mSelectedLevel, which RefreshLevelBasedInfo filled before
        /// setting the list count.
        /// </summary>
        void OnBindBuffItem(UIVipBuffTemplate item, int idx)
        {
            item.Refresh(mBuffItems[mSelectedLevel][idx]);
        }

        void OnBindPurchaseRewardItem(UIItemTemplate item, int idx)
        {
            // Indexes outside the preview list are ignored rather than bound.
            if (idx < 0 || idx >= mPurchaseEndowItemDatas.Count)
                return;
            item.ItemUnitView.Refresh(mPurchaseEndowItemDatas[idx]);
        }

        void OnBindDailyRewardItem(UIItemTemplate item, int idx)
        {
            item.Refresh(mDailyRewardItemDatas[idx]);
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Only the header is refreshed. The browsed level page and its buttons stay as they are
        /// until the next level refresh.
        /// </summary>
        void OnVipInfoChanged()
        {
            RefreshBasicInfo();
        }

        void OnVipSignStateChanged()
        {
            RefreshDynamicPart();
        }

        /// <summary>
        /// The event refreshes the dynamic part only while the browsed level is the player's real
        /// level.
        /// </summary>
        void OnVipDailyRewardStateChanged()
        {
            if (mSelectedLevel == G.Player.GetMeta<VipMeta>().Level)
                RefreshDynamicPart();
        }

        void OnLoginDaysChanged()
        {
            RefreshDynamicPart();
        }

        /// <summary>
        /// Flies resource icon 1013 from the default origin to the exp text. The count is capped at
        /// 10 and the animation is skipped while the item-buy popup is active.
        /// </summary>
        void OnVipExpGot(long expGot)
        {
            // 购买界面打开时不飞经验动画
            if (WndMgr.Get<UIVipItemBuyPopup>()?.IsActive ?? false)
                return;

            // 考虑到会有快速刷item的情况，只飞10个
            UIResourceFly.Fly(1013, System.Math.Min(expGot, 10),
                null,
                new UIResourceFly.FlyPositionData() {pos = mTextExp.transform.position});
        }

        /// <summary>
        /// Refreshes the page in place only when the bought gift's config id equals the pack id
        /// configured for the browsed level.
        /// </summary>
        void OnBuyGiftSuccess(long gitID, int gitCfgID)
        {
            if (gitCfgID == CPack.I(G.Player.GetMeta<VipMeta>().GetConfig(mSelectedLevel).PurchaseGift).ID)
                RefreshLevelBasedInfo(false);
        }
        #endregion

        /// <summary>
        /// If signing is not possible, shows the same next-day text as the sign block and stops
        /// before TrySign.
        /// </summary>
        void OnBtnDailySignTrigger(GameObject go, PointerEventData data)
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();
            if (!vipMeta.CanSign())
            {
                var loginDays = G.Player.GetMeta<BasicMeta>().ConsecLoginDays;
                UIHelper.PopTips(LocalizationMgr.Format("Text_Vip_SignUp_desc_2", loginDays, vipMeta.GetSignExp(loginDays + 1)));
                return;
            }

            // Only a failed result is handled here, with an error tip. The result converts to bool
            // and is also passed as an error code.
            var result = G.Player.GetMeta<VipMeta>().TrySign();
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
            }
        }

        /// <summary>
        /// Opens the item-buy popup in exp mode; the activate button opens the same popup with
        /// buyExp false.
        /// </summary>
        void OnBtnAddTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIVipItemBuyPopup>(new UIVipItemBuyPopupData() {buyExp = true});
        }

        void OnBtnActivateTrigger(GameObject go, PointerEventData data)
        {
            WndMgr.Show<UIVipItemBuyPopup>(new UIVipItemBuyPopupData() {buyExp = false});
        }

        void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        void OnBtnShopTrigger(GameObject go, PointerEventData data)
        {
            // Opens the shop window with SelectedShopID 103.
            WndMgr.Show<UIShop>(new UIShopData() { SelectedShopID = 103 });
        }

        /// <summary>
        /// Steps down one level and wraps below 1 to max. With max 10, level 1 becomes 10; level 5
        /// becomes 4.
        /// </summary>
        void OnBtnLeftTrigger(GameObject go, PointerEventData data)
        {
            mSelectedLevel--;
            if (mSelectedLevel < 1)
                mSelectedLevel = G.Player.GetMeta<VipMeta>().MaxLevel;
            RefreshLevelBasedInfo();
        }

        /// <summary>
        /// Steps up one level and wraps past max to 1. With max 10, level 10 becomes 1.
        /// </summary>
        void OnBtnRightTrigger(GameObject go, PointerEventData data)
        {
            mSelectedLevel++;
            if (mSelectedLevel > G.Player.GetMeta<VipMeta>().MaxLevel)
                mSelectedLevel = 1;
            RefreshLevelBasedInfo();
        }

        /// <summary>
        /// On a failed claim, shows the error and a bubble tip below the daily-reward block. The
        /// tip uses the first preview item's config id and the level's DailyGift.
        /// </summary>
        void OnBtnDailyRewardTrigger(GameObject go, PointerEventData data)
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();
            var result = vipMeta.TryClaimDailyReward(mSelectedLevel);
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
                var cVipCfg = vipMeta.GetConfig(mSelectedLevel);
                UIBubbleTip.ShowRewardItemTips(ItemUtils.GetItemCfgID(mDailyRewardItemDatas[0].itemID), cVipCfg.DailyGift,
                    ArrowDir.Down, mGoDailyRewardRoot.transform as RectTransform);
            }
        }

        /// <summary>
        /// Builds rows from the level's AffixIDs, comparing each with the previous level's affixes.
        /// For example, previous {5:10, 7:20} and current {5:15, 7:20, 9:4} make 5 changed, 7 plain
        /// and 9 new. orderInExcel keeps each item's original config position.
        /// </summary>
        private List<UIVipBuffItem> GenBuffItems(int level)
        {
            var vipMeta = G.Player.GetMeta<VipMeta>();
            // When there is no previous level config, an empty map is used, so every affix of the
            // level counts as new.
            var lastLevelCfg = vipMeta.GetConfig(level - 1)?.AffixInfos ?? new Dictionary<int, int>();
            var buffItemList = new List<UIVipBuffItem>();
            var cfg = vipMeta.GetConfig(level);
            for (var i = 0; i < cfg.AffixIDs.Count; i++)
            {
                var id = cfg.AffixIDs[i];
                var value = cfg.AffixInfos[id];
                var isNew = false;
                var isChanged = false;
                // Level 0 marks nothing as new or changed.
                if (level != 0)
                {
                    isNew = !lastLevelCfg.ContainsKey(id);
                    isChanged = lastLevelCfg.TryGetValue(id, out var lastLevelValue) && lastLevelValue != value;
                }
                
                buffItemList.Add(new UIVipBuffItem()
                {
                    id = id,
                    value = value,
                    orderInExcel = i,
                    isNew = isNew,
                    isChanged = isChanged,
                });
            }

            // 按权重从高到低排序
            buffItemList.Sort((a, b) => b.Weight().CompareTo(a.Weight()));

            return buffItemList;
        }

        /// <summary>
        /// Zero means no timer is held, so this is safe to call repeatedly and before any timer
        /// exists.
        /// </summary>
        private void ClearRepeatTimer()
        {
            if (mRepeatRefreshTimer > 0)
            {
                G.Timer.DelTimer(mRepeatRefreshTimer);
                mRepeatRefreshTimer = 0;
            }
        }

        /// <summary>
        /// A mid grey with full alpha, used to dim the background art and icon while VIP is not
        /// activated.
        /// </summary>
        private static Color sColorDim = new Color(162 / 255f, 162 / 255f, 162 / 255f, 1);
    }
}
