/*
 * Window that lists one hero's talents and, when the hero's current star count matches an entry in
 * its config, offers a talent pack for purchase. OnLoad wires two loop scroll lists whose cell
 * callbacks read mTalentIDs and mEndowItemDatas, so RefreshView must fill those lists before it
 * sets each totalCount and refreshes the cells. Showing the window marks its red point as read,
 * fires a red point refresh and rebuilds the view. Purchase success events rebuild the view again
 * when they concern the pack on display. Each talent row is a TalentItem that works out its own
 * unlock state and closes the window through a callback when it opens the hero screen.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using GameEvent;
using Logic;
using Red;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utils;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroTalentTrail.prefab", "Window")]
    [Identifier(-1165138889)] // UIHeroTalentTrail
    public class UIHeroTalentTrail : UIBase<UIHeroTalentTrailData>
    {
        protected GameObject mGoTalentItem;
        protected GameObject mGoUIItemTemplate;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoDiscount;
        protected GameObject mGoPack;

        protected GARBEZOText mTextTips;
        protected LoopVerticalScrollRect mLoopScrollContent;

        protected ItemUnitView mItemUnitViewMain;
        protected GARBEZOText mTextPackName;
        protected GARBEZOText mTextLimit;
        protected LoopHorizontalScrollRect mLoopScrollReward;
        protected GARBEZOText mGARBEZOTextDiscount;

        protected EffectDisplay mEffectDisplayRole;
        protected GameObject mBtnReturn;
        protected GameObject mBtnBusy;

        /// <summary>
        /// Talent IDs in row order, copied from the hero config; index i feeds the ith talent cell.
        /// </summary>
        private List<int> mTalentIDs = new List<int>();
        /// <summary>
        /// The pack's rewards after its first item, which goes to the main item view instead; index
        /// i feeds the ith reward cell.
        /// </summary>
        private List<alteria.EndowItemData> mEndowItemDatas = new List<alteria.EndowItemData>();

        /// <summary>
        /// Config ID of the pack on display, or 0 when none applies. It is also used to filter
        /// purchase events.
        /// </summary>
        private int mPackCfgID;

        private UIBtnPurchase mUIBtnPurchase;

        /// <summary>
        /// One talent row. It shows the required stars and the description. For a hero the player
        /// owns, it shows exactly one of three states: a finished marker when the talent is
        /// unlocked, an awaken button when the hero already has enough stars, or an up-star button
        /// otherwise.
        /// </summary>
        [UINodeDescribe(typeof(UIHeroTalentTrail), "Root/Animation/TalentList/Viewport/TalentItem")]
        class TalentItem : UIWidget
        {
            private GameObject mGoUIHeroStarUnit;
            private GameObject mGoTxtFinish;
            private GARBEZOText mGARBEZOTextDesc;
            private GameObject mBtnAwaken;
            private GameObject mBtnUpStar;
            private UIHeroStarUnit mUIHeroStarUnit;

            public TalentItem() { }

            public TalentItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoUIHeroStarUnit { get { return mGoUIHeroStarUnit; } }
            public GameObject GoTxtFinish { get { return mGoTxtFinish; } }
            public GARBEZOText GARBEZOTextDesc { get { return mGARBEZOTextDesc; } }
            public GameObject BtnAwaken { get { return mBtnAwaken; } }
            public GameObject BtnUpStar { get { return mBtnUpStar; } }

            private void OnAutoLoad()
            {
                mGoUIHeroStarUnit = mGo.FindByFullPath("StarTitle/UIHeroStarUnit");
                mGoTxtFinish = mGo.FindByFullPath("txt_finish");
                mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Desc");
                mBtnAwaken = mGo.FindByFullPath("btn_Awaken");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnAwaken, OnBtnAwakenTrigger);
                mBtnUpStar = mGo.FindByFullPath("btn_UpStar");
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUpStar, OnBtnUpStarTrigger);
            }

            protected override void OnLoad()
            {
                OnAutoLoad();

                mUIHeroStarUnit = new UIHeroStarUnit(mGoUIHeroStarUnit);
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // Removes the events registered under this row with the event manager.
                // RegisterEvent adds none beyond the base.
                EventMgr.I.UnregisterEvent(this);
            }

            private int mHeroCfgID;
            private int mTalentID;
            private System.Action mCloseAction;
            public void BindData(int heroCfgID, int talentID, System.Action closeAction)
            {
                // An inactive row is shown first. The IDs and the close callback are then stored
                // for the button handlers, and Refresh draws the row.
                if (!IsActive) Show();
                mHeroCfgID = heroCfgID;
                mTalentID = talentID;
                mCloseAction = closeAction;
                Refresh();
            }

            private void Refresh()
            {
                CHeroTalentCfg talentCfg = CHeroTalent.I(mTalentID);
                // With no talent config, nothing is updated and the row keeps whatever it showed
                // before.
                if (talentCfg == null)
                    return;

                mGARBEZOTextDesc.text = UIHelper.GetHeroTalentDescByTalentID(mTalentID);
                mUIHeroStarUnit.Refresh(talentCfg.NeedsStar, 6, 0);

                alteria.HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(mHeroCfgID);
                // If the player does not own this hero, the description and stars are updated but
                // the three state objects keep their previous visibility.
                if (heroData == null)
                    return;

                int haveStar = HeroUtils.GetHaveStar(heroData.starLevel, heroData.starStep);
                bool isUnlock = heroData.unlockTalentIDs.Contains(mTalentID);
                mGoTxtFinish.SetActive(isUnlock);
                // Example: with NeedsStar 4, a hero at 4 or more stars gets the awaken button and
                // a hero at 3 gets the up-star button. An unlocked talent hides both buttons.
                mBtnAwaken.SetActive(!isUnlock && haveStar >= talentCfg.NeedsStar);
                mBtnUpStar.SetActive(!isUnlock && haveStar < talentCfg.NeedsStar);
            }

            private void OnBtnAwakenTrigger(GameObject go, PointerEventData data)
            {
                long goneID = G.Player.GetMeta<HeroMeta>().GetHeroTalentTrailUnitID(mTalentID);
                // An ID of 0 ends the tap with no action. Otherwise the world-map navigation runs
                // without being awaited and is cancelled through the token tied to the player's
                // destruction.
                if (goneID == 0) return;
                UIHelper.GoToWorldMapAndWatchTaskAsync(G.GetCancellationTokenOnPlayerDestroyed(), goneID).Forget();
            }

            private void OnBtnUpStarTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIHeroInfo>(new UIHeroInfoData()
                {
                    heroCfgID = mHeroCfgID,
                    tabIndex = 1,
                });
                // The hero info opens on tab index 1 first, and then the close callback runs; the
                // window binds that callback to its own CloseSelf.
                if (mCloseAction != null) mCloseAction();
            }
        }

        private void OnAutoLoad()
        {
            mGoTalentItem = base.GameObject.FindByFullPath("Root/Animation/TalentList/Viewport/TalentItem");
            mGoUIItemTemplate = base.GameObject.FindByFullPath("Root/Animation/Pack/List/Viewport/UIItemTemplate");
            mGoUIBtnPurchase = base.GameObject.FindByFullPath("Root/Animation/Pack/Btn/UIBtnPurchase");
            mGoDiscount = base.GameObject.FindByFullPath("Root/Animation/Pack/Discount");
            mGoPack = base.GameObject.FindByFullPath("Root/Animation/Pack");
            mTextTips = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Tips");
            mLoopScrollContent = base.GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/TalentList");
            mItemUnitViewMain = base.GameObject.GetComponent<ItemUnitView>("Root/Animation/Pack/MainItem/UIItemTemplate");
            mTextPackName = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Pack/Title/Txt/Name");
            mTextLimit = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Pack/Title/Txt/Time");
            mLoopScrollReward = base.GameObject.GetComponent<LoopHorizontalScrollRect>("Root/Animation/Pack/List");
            mGARBEZOTextDiscount = base.GameObject.GetComponent<GARBEZOText>("Root/Animation/Pack/Discount/Txt");
            mEffectDisplayRole = base.GameObject.GetComponent<EffectDisplay>("Root/Animation/Bg/RoleMask/Role");
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/Animation/Top/Return", OnBtnReturnTrigger, out mBtnReturn);
            UIHelper.AddListener(EventTriggerType.PointerClick, base.GameObject, "Root/BtnBusy", OnBtnBusyTrigger, out mBtnBusy);
        }
        
        protected override void OnLoad()
        {
            OnAutoLoad();

            // This depends on OnAutoLoad having found the purchase button node. The two factory
            // calls bind each list's cell template to the callbacks that read the data lists.
            mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);

            LoopScrollFactory.Create<TalentItem>(mLoopScrollContent, mGoTalentItem, BindTalentItemData);
            LoopScrollFactory.Create<UIItemTemplate>(mLoopScrollReward, mGoUIItemTemplate, BindRewardItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();

            // The talent red point is marked as read before the refresh event fires for the
            // HeroTalentTrail type.
            G.Player.GetMeta<HeroMeta>().ReadHeroTalentTrailRedPoint(Data.heroCfgID);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.HeroTalentTrail);

            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Store and SDK purchase confirmations share one handler, and only the int config ID
            // is compared.
            EventMgr.I.RegisterEvent<long, int>(TEventType.SdkBuySucess, OnBuyGiftSuccess, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.BuyGiftSuccess, OnBuyGiftSuccess, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
        }

        private void OnBuyGiftSuccess(long packID, int cfgId)
        {
            if (mPackCfgID == cfgId)
            {
                RefreshView();
            }
        }

        private void RefreshView()
        {
            // The busy button is shown only when the caller's data asks for it.
            mBtnBusy.SetActive(Data.showBusyBtn);

            // Both are reset first, so a missing hero config leaves an empty talent list and hides
            // the pack.
            mTalentIDs.Clear();
            mPackCfgID = 0;
            CHeroCfg heroCfg = CHero.I(Data.heroCfgID);
            if (heroCfg != null)
            {
                string heroName = LocalizationMgr.Get(heroCfg.Name);
                mTextTips.text = LocalizationMgr.Format("Text_Talent_popup_title", heroName);

                mTalentIDs.AddRange(heroCfg.HeroTalent);

                mEffectDisplayRole.DisplayKey = heroCfg.DKSpine;

                alteria.HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.heroCfgID);
                if (heroData != null)
                {
                    int haveStar = HeroUtils.GetHaveStar(heroData.starLevel, heroData.starStep);
                    // TalentPack is read as flat pairs of star count and pack config ID. Example:
                    // [3, 101, 5, 102] with haveStar 5 gives pack 102. If no star count matches,
                    // the pack stays 0; if several match, the last one wins.
                    for (int i = 0; i < heroCfg.TalentPack.Count; i += 2)
                    {
                        if (haveStar == heroCfg.TalentPack[i])
                        {
                            mPackCfgID = heroCfg.TalentPack[i + 1];
                        }
                    }
                }
            }

            // The count is set only after mTalentIDs is rebuilt, because cell binding indexes into
            // that list.
            mLoopScrollContent.totalCount = mTalentIDs.Count;
            mLoopScrollContent.RefreshCells(true);

            mGoPack.SetActive(mPackCfgID > 0);
            if (mPackCfgID > 0)
            {
                mUIBtnPurchase.Show(mPackCfgID);
                UIHelper.SetPackBasicInfo(mPackCfgID, mTextPackName, null, mGoDiscount, mTextLimit);

                // The list is cleared before refilling so rewards from a previously shown pack do
                // not linger. The out call replaces the placeholder in kvpItem with the pack's
                // first item, which goes to the main view, and returns the rest for the reward
                // list.
                mEndowItemDatas.Clear();
                var kvpItem = new alteria.EndowItemData();
                UIHelper.GetPackFirstAndEndowItems(mPackCfgID, out kvpItem, out List<alteria.EndowItemData> datas, false);
                mEndowItemDatas.AddRange(datas);

                mItemUnitViewMain.Refresh(kvpItem);
                mLoopScrollReward.totalCount = mEndowItemDatas.Count;
                mLoopScrollReward.RefreshCells(true);
            }
        }

        private void BindTalentItemData(TalentItem model, int index)
        {
            // Passes CloseSelf so the row's up-star button can close this window.
            model.BindData(Data.heroCfgID, mTalentIDs[index], CloseSelf);
        }

        private void BindRewardItemData(UIItemTemplate model, int index)
        {
            var goodsData = mEndowItemDatas[index];
            model.ItemUnitView.Refresh(goodsData);
        }

        private void OnBtnBusyTrigger(GameObject go, PointerEventData data)
        {
            // Fires the TodayNoShowHeroTalentTrailNpc event with the hero config ID before
            // closing.
            EventMgr.I.FireEvent(TEventType.TodayNoShowHeroTalentTrailNpc, Data.heroCfgID);
            base.CloseSelf();
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }
}
