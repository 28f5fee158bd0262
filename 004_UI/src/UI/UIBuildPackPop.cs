/*
 * Popup that shows how a building lifts one hero's attack and defense, and offers the gift tied to
 * it. OnShown starts from the hero in the window data, moves to its group's hero config and then
 * to the matching building, and stores that building id in mBuildingId. RefreshView reads
 * everything from that id: the total multiplier, before-and-after attack and defense values, the
 * gift purchase state, and the related building ids that fill the scrolling LevelItem rows.
 * RefreshView runs again after a purchase through the button widget's event, and when a pack-gift
 * refresh event names this building's gift.
 */
using Cysharp.Threading.Tasks;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using HotFix;
using Logic;
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using ScrollRect = UnityEngine.UI.ScrollRect;
using Text = UnityEngine.UI.Text;

namespace UI
{
    [Identifier(-274106247)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UIBuildPackPop.prefab", "Window", UILabel.Popup)]
    public class UIBuildPackPop : UIBase<UIBuildPackData>
    {
        /// <summary>
        /// Purchase button widget created in OnLoad. RefreshView shows or hides it, and
        /// RegisterEvent wires its OnBuySuccessEvent back to RefreshView.
        /// </summary>
        private UIBtnPurchase mUIBtnPurchase;
        /// <summary>
        /// Building id resolved in OnShown. RefreshView and the gift event filter both read it, so
        /// it must be set before RefreshView runs.
        /// </summary>
        private int mBuildingId = 0;

        /// <summary>
        /// Row of the scrolling list, one per id in mAttrBuildingIds. It shows whether the required
        /// level is reached and, if not, offers a button that opens the building window.
        /// </summary>
        [UINodeDescribe(typeof(UIBuildPackPop), "Root/Animation/PropList/Loop Vertical Scroll Rect/Viewport/Item")]
        private class LevelItem : UIWidget
        {
            private int mBuildingId;
            private GameObject mGoImg;
            private GARBEZOText mGARBEZOTextTitle;
            private GARBEZOText mGARBEZOTextDesc;
            private GameObject mBtnUIBtnCommon;

            public LevelItem()
            {
            }

            public LevelItem(GameObject go)
            {
                GameObject = go;
            }

            public GameObject GoImg => mGoImg;
            public GARBEZOText GARBEZOTextTitle => mGARBEZOTextTitle;
            public GARBEZOText GARBEZOTextDesc => mGARBEZOTextDesc;
            public GameObject BtnUIBtnCommon => mBtnUIBtnCommon;

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            protected override void RegisterEvent()
            {
                base.RegisterEvent();
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Fills the row for one id from mAttrBuildingIds. If no config comes back for the id,
            /// the method returns and the row keeps its previous texts and toggles.
            /// </summary>
            public void BindData(int buildingId)
            {
                mBuildingId = buildingId;
                CBuildingCfg buildingCfg = CBuilding.I(mBuildingId);
                if (buildingCfg is null)
                {
                    return;
                }
             
                // The level is read for an id rebuilt from the parsed base id with 1 as the second
                // part. So every entry sharing a base id reads the same stored level, not one
                // keyed by the entry's own id.
                int buildingLevel = G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(BuildingConst.GenID(BuildingConst.ParseID(mBuildingId).id, 1));
                mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_Building_Pack_Need_Lv", buildingCfg.Level);
                mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_Building_Pack_Need_Lv_Desc",
                                                           LocalizationMgr.Get(CHero.I(buildingCfg.HeroID).Name),
                                                           UIHelper.GetAttrFinalPctShowVal(buildingCfg.AttrMultiplier, true));

                // Example: with a stored level of 5 and a config Level of 3, showUnLock is true,
                // so Img shows and the button hides. With a stored level of 2 the button shows
                // instead.
                var showUnLock = buildingLevel >= buildingCfg.Level;
                mBtnUIBtnCommon.SetActive(!showUnLock);

                mGoImg.SetActive(showUnLock);
            }

            private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
            {
                // Opens the building window for the same rebuilt id used for the level lookup in
                // BindData, not for the row's own id.
                WndMgr.Show<UIBuildingPopup>(new UIBuildingData()
                {
                    BuildingID = BuildingConst.GenID(BuildingConst.ParseID(mBuildingId).id, 1)
                });
            }

            private void OnAutoLoad()
            {
                mGoImg = GameObject.FindByFullPath("Img");
                mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Title");
                mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Desc");
                mBtnUIBtnCommon = GameObject.FindByFullPath("UIBtnCommon");
                // The click handler is attached once, at load. BindData only changes mBuildingId,
                // which the handler reads at click time.
                UIHelper.AddListener(EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger);
            }
        }

        protected GameObject mGoItem;
        protected GameObject mGoUIBtnPurchase;
        protected GameObject mGoBuyTips;
        protected Utils.EffectDisplay mEffectDisplaySpine;
        protected GARBEZOText mGARBEZOTextTips;
        protected GARBEZOText mGARBEZOTextTitle;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextAttText;
        protected GARBEZOText mGARBEZOTextAttName;
        protected GARBEZOImage mGARBEZOImageAttImg;
        protected GARBEZOText mGARBEZOTextAttTextAfter;
        protected GARBEZOText mGARBEZOTextDefText;
        protected GARBEZOText mGARBEZOTextDefTextAffter;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
        protected GARBEZOText mGARBEZOTextDetailTitle;
        protected GARBEZOImage mGARBEZOImageDefImg;
        protected GARBEZOText mGARBEZOTextDefName;
        protected GameObject mBtnReturn;

        protected override void OnLoad() 
        {
            OnAutoLoad();
            // OnAutoLoad must run first, because it fills mGoUIBtnPurchase and the scroll rect
            // fields that the next two calls use.
            mUIBtnPurchase = (UIBtnPurchase)WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
            // mGoItem serves as the row template, and BindItemData as the callback that fills each
            // row by index.
            LoopScrollFactory.Create<LevelItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoItem, BindItemData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            // Each lookup below returns early on null. That leaves the texts, the spine and
            // mBuildingId as they were, and skips RefreshView.
            var heroData = Logic.G.Player.GetMeta<Logic.HeroMeta>().GetHeroWithCfgID(Data.heroCfgId);
            if (heroData is null)
            {
                return;
            }

            var heroCfg = CHero.I(heroData.cfgID);
            if (heroCfg is null)
            {
                return;
            }

            // Display data comes from the group's hero config, found by using HeroGroup as a hero
            // id, not from the hero's own config.
            var parentHeroCfg = CHero.I(heroCfg.HeroGroup);
            if (parentHeroCfg is null)
            {
                return;
            }

            mEffectDisplaySpine.DisplayKey = parentHeroCfg.DKSpine;

            // A group with no mapping yields the dictionary's default value, which then meets the
            // same null check on the building config.
            var buildingId = CBuilding.Instance.HeroId2BuildId.GetValueOrDefault(parentHeroCfg.HeroGroup);
            var buildingCfg = CBuilding.I(buildingId);
            if (buildingCfg is null)
            {
                return;
            }
            // Assigned only after the building config check passes, so an id whose config is
            // missing is not stored here.
            mBuildingId = buildingId;
            mGARBEZOTextDetailTitle.text = LocalizationMgr.Format("Text_Building_Pack_Prop_Details", LocalizationMgr.Get(parentHeroCfg.Name));
            mGARBEZOTextTips.text = LocalizationMgr.Format("Text_Building_Pack_Tips", LocalizationMgr.Get(buildingCfg.Name), LocalizationMgr.Get(parentHeroCfg.Name));
            mGARBEZOTextTitle.text = LocalizationMgr.Format("Text_Building_Pack_Prop_Add", LocalizationMgr.Get(parentHeroCfg.Name));
            RefreshView();
        }

        protected override void OnHidden() 
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Removing the handler before adding it keeps a single subscription if RegisterEvent
            // runs more than once.
            mUIBtnPurchase.OnBuySuccessEvent -= RefreshView;
            mUIBtnPurchase.OnBuySuccessEvent += RefreshView;

            // Pack-gift refresh events carry a gift id. OnRefreshPackGiftUI ignores any id that
            // does not match this building's gift.
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            EventMgr.I.UnregisterEvent(this);
            mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
        }

        private void OnRefreshPackGiftUI(long giftId)
        {
            // The building's gift id is looked up on each event rather than cached, so it follows
            // the current mBuildingId.
            var buildingGiftId = Logic.G.Player.GetMeta<Logic.BuildingMeta>().GetBuildingHeroGift(mBuildingId);
            if(buildingGiftId != giftId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// Building ids listed for the current building. RefreshView rebuilds it each time, and
        /// BindItemData reads it by index.
        /// </summary>
        private List<int> mAttrBuildingIds = new ();

        private void RefreshView()
        {
            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.heroCfgId);
            var buildingCfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingId);

            // The multiplier is applied below as the factor (10000 + multiplier) / 10000 on attack
            // and defense.
            var buildingMultiplier = buildingCfg.TotalAttrMultiplier;

            mGARBEZOTextDesc.text = UIHelper.GetAttrFinalPctShowVal(buildingMultiplier, true);

            // When buildingLevel is above 0, the stored percentage is treated as already boosted,
            // so "before" divides the factor out. Otherwise the stored value is "before" and
            // "after" multiplies the factor in. Example: AtkPct 12000 with multiplier 2000 and
            // buildingLevel 1 gives before 12000 * 10000 / 12000 = 10000 and after 12000. With
            // buildingLevel 0 it gives before 12000 and after 12000 * 12000 / 10000 = 14400.
            // Integer division truncates.
            var attPct = heroData.buildingLevel > 0 ? heroData.AtkPct * 10000L / (10000 + buildingCfg.TotalAttrMultiplier) : heroData.AtkPct;
            var attAffterPct = heroData.buildingLevel > 0 ? heroData.AtkPct : heroData.AtkPct * (10000 + buildingCfg.TotalAttrMultiplier) / 10000L;

            // Defense follows the same rule as attack, using DefPct.
            var defPct = heroData.buildingLevel > 0 ? heroData.DefPct * 10000L / (10000 + buildingCfg.TotalAttrMultiplier) : heroData.DefPct;
            var defAffterPct = heroData.buildingLevel > 0 ? heroData.DefPct : heroData.DefPct * (10000 + buildingCfg.TotalAttrMultiplier) / 10000L;

            // The first argument selects the attribute display. Attack and defense each pass their
            // own code to both their before and after texts.
            mGARBEZOTextAttText.text = UIHelper.GetAffixShowVal(220000, attPct, true);
            mGARBEZOTextAttTextAfter.text = UIHelper.GetAffixShowVal(220000, attAffterPct, true);
            mGARBEZOTextDefText.text = UIHelper.GetAffixShowVal(220010, defPct, true);
            mGARBEZOTextDefTextAffter.text = UIHelper.GetAffixShowVal(220010, defAffterPct, true);

            var giftID = G.Player.GetMeta<BuildingMeta>().GetBuildingHeroGift(mBuildingId);

            // A buyable gift shows the purchase button for that gift id. Otherwise the button is
            // hidden and the buy tips appear in its place.
            if (G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftID))
            {
                mUIBtnPurchase.Show(giftID);
                mGoBuyTips.SetActive(false);
            }
            else
            {
                mUIBtnPurchase.Hide();
                mGoBuyTips.SetActive(true);
            }

            // The list is cleared first, so a building with no entry in AttrMultiplierBuilds
            // leaves it empty rather than holding the previous building's ids.
            mAttrBuildingIds.Clear();
            if (CBuilding.Instance.AttrMultiplierBuilds.TryGetValue(mBuildingId, out var list))
            {
                mAttrBuildingIds.AddRange(list.Vals);
            }

            // The count is set from the list before refreshing, which keeps the row indexes in
            // line with mAttrBuildingIds.
            mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mAttrBuildingIds.Count;
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
        }

        private void BindItemData(LevelItem model, int index)
        {
            // Indexes outside the current list return early and leave that row unbound.
            if (index < 0 || index >= mAttrBuildingIds.Count)
            {
                return;
            }

            model.BindData(mAttrBuildingIds[index]);
        }

        private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        private void OnAutoLoad()
        {
            mGoItem = GameObject.FindByFullPath("Root/Animation/PropList/Loop Vertical Scroll Rect/Viewport/Item");
            mGoUIBtnPurchase = GameObject.FindByFullPath("Root/Animation/Btn/UIBtnPurchase");
            mGoBuyTips = GameObject.FindByFullPath("Root/Animation/Btn/BuyTips");
            mEffectDisplaySpine = GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/Role/Spine");
            mGARBEZOTextTips = GameObject.GetComponent<GARBEZOText>("Root/Animation/Tips");
            mGARBEZOTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Mutiple/Title");
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Mutiple/Desc");
            mGARBEZOTextAttText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Attr/Attack/Text");
            mGARBEZOTextAttName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Attr/Attack/title");
            mGARBEZOImageAttImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Prop/Detailed/Attr/Attack/Img");
            mGARBEZOTextAttTextAfter = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Attr/Attack/Text1");
            mGARBEZOTextDefText = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Attr/Defense/Text");
            mGARBEZOTextDefTextAffter = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Attr/Defense/Text1");
            mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/PropList/Loop Vertical Scroll Rect");
            mGARBEZOTextDetailTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Title");
            mGARBEZOImageDefImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Prop/Detailed/Attr/Defense/Img");
            mGARBEZOTextDefName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Prop/Detailed/Attr/Defense/title");
            // Binds the return button's click to OnBtnReturnTrigger and stores the found object in
            // mBtnReturn.
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
        }
    }
}
