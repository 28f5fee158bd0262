/*
 * Shows one hero's gift window. It has a tab for each gift-type ID in the hero config's GiftList,
 * a looping vertical list of the blueprint IDs of the active type, and the hero's favor level and
 * favor progress bar. OnLoad connects the tab controller and loop scroll to callbacks that index
 * mGiftIDs, so RefreshView has to fill that list, on show and on a HeroGiftGive event, before tabs
 * or cells are bound. A tab click sets how many cells the scroll has, and ProvideItemData then
 * reads the active tab index to pick the type for each cell. UIHeroGiftTab draws one gift type's
 * icon in both its normal and selected states.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Role/UIHeroGiftList.prefab", "Window", UILabel.Window)]
    [Identifier(-732151979)]
    public class UIHeroGiftList : UIBase<UIHeroGiftListData>
    {
        protected GameObject mGoTabMid;

        protected GameObject mGoCorner;

        protected GameObject mGoUIHeroGiftItem;

        protected TabGroupController mTabGroupCtr;

        protected LoopVerticalScrollRect mLoopScroll;

        protected GARBEZOText mTextConerNum;

        protected Slider mSliderFavor;

        protected GARBEZOText mTextSliderFavor;

        protected GARBEZOText mTextFavorLevel;

        protected GameObject mBtnClose;

        protected GameObject mBtnGive;

        /// <summary>
        /// Gift-type IDs copied from the hero config; the tab at index i and the active tab used by
        /// the list both read this list by index.
        /// </summary>
        private List<int> mGiftIDs = new List<int>();

        /// <summary>
        /// Child lookups go by full path under the window root, so the strings must match the
        /// prefab hierarchy.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTabMid = GameObject.FindByFullPath("Root/Content/CraftList/TabCtrMid/LayoutMid/tabMid");
            mGoCorner = GameObject.FindByFullPath("Root/Content/BtnGive/Corner");
            mGoUIHeroGiftItem = GameObject.FindByFullPath("Root/Content/CraftList/LoopVer/Viewport/Content/UIHeroGiftItem");
            mTabGroupCtr = GameObject.GetComponent<TabGroupController>("Root/Content/CraftList/TabCtrMid");
            mLoopScroll = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/CraftList/LoopVer");
            mTextConerNum = GameObject.GetComponent<GARBEZOText>("Root/Content/BtnGive/Corner/Num");
            mSliderFavor = GameObject.GetComponent<Slider>("Root/Content/Top/FavorBar/Slider_Count");
            mTextSliderFavor = GameObject.GetComponent<GARBEZOText>("Root/Content/Top/FavorBar/Slider_Count/text_count");
            mTextFavorLevel = GameObject.GetComponent<GARBEZOText>("Root/Content/Top/FavorBar/FavorNum/FavorLevel");
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Content/Close",
                OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Content/BtnGive",
                OnBtnGiveTrigger, out mBtnGive);
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            // Each tab is filled by BindTabData with its index, which is only valid while the tab
            // count set in RefreshView equals mGiftIDs.Count.
            mTabGroupCtr.AddRefreshBarEvent<UIHeroGiftTab>(BindTabData);
            mTabGroupCtr.AddAnyButtonClickEvent(OnClickTab);
            // Cells are not filled here; the scroll calls ProvideItemData with each visible cell's
            // index.
            LoopScrollFactory.Create<UIHeroGiftItem>(mLoopScroll, mGoUIHeroGiftItem, ProvideItemData, WidgetContainer);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
            // The red point is keyed by this hero's config ID and shows a count on the give
            // button.
            RedPointComponentHelper.AddRedPoint<int>(mBtnGive, RedPointType.HeroGiftGive, Data.HeroCfgID,
                RedPointMode.Count, true);
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // Handlers are registered with this window as owner, so UnregisterEvent can drop them
            // all with one call.
            GameEvent.EventMgr.I.RegisterEvent<ErrorCode, long, long>(GameEvent.TEventType.HeroGiftGive,
                OnHeroGiftGive, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        private void OnHeroGiftGive(ErrorCode errorCode, long heroID, long itemID)
        {
            // The heroID and itemID are not compared with Data.HeroCfgID, so a matching event for
            // any hero refreshes this window.
            if (errorCode)
            {
                RefreshView();
            }
        }

        private void ProvideItemData(UIHeroGiftItem model, int index)
        {
            // The type comes from the active tab and the cell index selects within its BPIDs. With
            // mGiftIDs [5, 8] and tab 1 active, cell 2 shows type 8's BPIDs[2]. This stays in
            // range only while totalCount was set from the same type in OnClickTab.
            CBlueprintsTypeCfg giftTypeCfg = CBlueprintsType.I(mGiftIDs[mTabGroupCtr.ActivaIndexGet()]);
            UIHeroGiftItemData giftItemData = new UIHeroGiftItemData
            {
                HeroCfgID = Data.HeroCfgID,
                BpCfgID = giftTypeCfg.BPIDs[index]
            };
            model.Show(giftItemData);
        }

        private void BindTabData(int index, UIHeroGiftTab model)
        {
            model.Show(mGiftIDs[index]);
        }

        private void OnClickTab(int index)
        {
            // A click index outside the gift list only logs a warning and leaves the list
            // unchanged.
            if (index < 0 || index >= mGiftIDs.Count)
            {
                D.I?.Warn($"index:{index} is out of range");
                return;
            }

            CBlueprintsTypeCfg giftTypeCfg = CBlueprintsType.I(mGiftIDs[index]);
            // totalCount sets how many cell indices the scroll asks ProvideItemData for.
            mLoopScroll.totalCount = giftTypeCfg.BPIDs.Count;
            mLoopScroll.RefreshCells();
        }

        private void RefreshView()
        {
            var heroCfg = CHero.I(Data.HeroCfgID);
            // The list is cleared before refilling, so repeated refreshes do not add duplicate
            // tabs.
            mGiftIDs.Clear();
            mGiftIDs.AddRange(heroCfg.GiftList);
            mTabGroupCtr.RefreshChildCount(mGiftIDs.Count);
            var heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(Data.HeroCfgID);
            // If the player does not own this hero, the favor texts and slider keep whatever they
            // showed before.
            if (heroData != null)
            {
                mTextFavorLevel.text = string.Format("{0}", heroData.favorLevel);
                int maxLevel = HeroUtils.GetMaxFavorLevel(Data.HeroCfgID);
                // At or past the max level the bar is shown full with the max text key instead of
                // numbers.
                if (heroData.favorLevel >= maxLevel)
                {
                    mTextSliderFavor.text = "Text_Max";
                    mSliderFavor.value = 1;
                }
                else
                {
                    // Progress is measured against the exp needed for the next level. With
                    // favorExp 30 and the next level's Exp 120, the slider gets 0.25 and the text
                    // reads "30/120". If that level has no config, the bar is not updated.
                    var heroFavorCfg = CHeroFavorLevel.I(
                        HeroUtils.GetHeroFavorLevelCfgID(Data.HeroCfgID, heroData.favorLevel + 1));
                    if (heroFavorCfg != null)
                    {
                        mSliderFavor.value = (float )heroData.favorExp / (float )heroFavorCfg.Exp;
                        mTextSliderFavor.text = string.Format("{0}/{1}", heroData.favorExp, heroFavorCfg.Exp);
                    }
                }
            }
        }

        private void RefreshCorner()
        {
            int num = G.Player.GetMeta<HeroMeta>().GetAllHaveAndCanGiveGiftNum(Data.HeroCfgID);
            mGoCorner.SetActive(num > 0);
            mTextConerNum.text = num.ToString();
        }

        private void OnBtnGiveTrigger(GameObject go, PointerEventData data)
        {
            // The give window receives only the hero config ID and looks up the rest itself.
            WndMgr.Show<UIHeroGiftGive>(new UIHeroGiftGiveData()
            {
                HeroCfgID = Data.HeroCfgID
            });
        }

        private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }
    }

    /// <summary>
    /// Both icons get the same display key, so the normal and selected looks differ only through
    /// the prefab's own Normal and Select objects.
    /// </summary>
    public class UIHeroGiftTab : UIWidget
    {
        private GARBEZOImage mNormalIcon;

        private GARBEZOImage mSelectIcon;

        private int mBpTypeID;

        public UIHeroGiftTab()
        {
        }

        public UIHeroGiftTab(GameObject go)
        {
            GameObject = go;
        }

        private void OnAutoLoad()
        {
            mNormalIcon = mGo.GetComponent<GARBEZOImage>("Normal/Icon");
            mSelectIcon = mGo.GetComponent<GARBEZOImage>("Select/Icon");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Show(int bpTypeID)
        {
            Show();
            // The type ID is stored before RefreshView, which reads it to find the icon.
            mBpTypeID = bpTypeID;
            RefreshView();
        }

        private void RefreshView()
        {
            CBlueprintsTypeCfg cfg = CBlueprintsType.I(mBpTypeID);
            UIHelper.SetImageWithDisplayKey(mNormalIcon, cfg.DKIcon);
            UIHelper.SetImageWithDisplayKey(mSelectIcon, cfg.DKIcon);
        }
    }
}
