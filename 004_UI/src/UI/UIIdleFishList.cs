/*
 * Full-screen catalogue of idle-mode fish grouped by quality. On show, every value of the
 * FishQuality enum becomes a tab. Clicking a tab fills mFishTypeList from that quality's
 * configured fish types and resizes the looping vertical scroll, whose cells bind by index into
 * that list. Each cell shows its fish as locked or unlocked according to the player's FishingMeta.
 * Clicking an unlocked cell opens UIIdleFishInfo for the fish ID that FishingMeta reports for that
 * type. The two lists are the state that the tab and cell binders index into, so they must be
 * filled before the controls refresh.
 */
using System;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using Const = GameCommon.Const;

namespace UI
{
    [Identifier(-1020868807)]
    [UIDescribe("Assets/Res/UI/Prefab/Idle/UIIdleFishList.prefab", "Window", UILabel.FullScreen)]
    public class UIIdleFishList : UIBase
    {
        /// <summary>
        /// Tab header for one quality. The normal and selected labels both get the same localized
        /// quality name.
        /// </summary>
        private class UIIdleFishQualityTab : UIWidget
        {
            private GARBEZOText mTextNormal;
            private GARBEZOText mTextSelect;
            private int mFishQuality;

            public UIIdleFishQualityTab(){}
            public UIIdleFishQualityTab(GameObject go){ GameObject = go; }
            public GARBEZOText TextNormal => mTextNormal;
            public GARBEZOText TextSelect => mTextSelect;

            private void OnAutoLoad()
            {
                mTextNormal = mGo.GetComponent<GARBEZOText>("Normal/Text");
                mTextSelect = mGo.GetComponent<GARBEZOText>("Select/Text");
            }

            protected override void OnLoad() { OnAutoLoad(); }

            public void BindData(int fishQuality)
            {
                mFishQuality = fishQuality;
                RefreshView();
            }

            private void RefreshView()
            {
                // A quality missing from QualityNames keeps the tab's existing label text.
                if (ClientText.ClientTextConst.QualityNames.TryGetValue((Const.FishQuality)mFishQuality, out var name))
                {
                    mTextNormal.text = name;
                    mTextSelect.text = name;
                }
            }
        }

        /// <summary>
        /// Scroll cell for one fish type. It holds a type, not a fish ID, and asks FishingMeta
        /// which fish ID to display for that type.
        /// </summary>
        private class UIIdleFishUnit : UIWidget
        {
            private GameObject mGoUnlock;
            private GameObject mGoLock;
            private GARBEZOImage mImageIconUnlock;
            private GARBEZOImage mImageIconLock;
            private GARBEZOImage mImageBgUnlock;
            private GARBEZOImage mImageBgLock;
            private int mFishType;

            public UIIdleFishUnit(){}
            public UIIdleFishUnit(GameObject go){ GameObject = go; }
            public GameObject GoUnlock => mGoUnlock;
            public GameObject GoLock => mGoLock;
            public GARBEZOImage ImageIconUnlock => mImageIconUnlock;
            public GARBEZOImage ImageIconLock => mImageIconLock;
            public GARBEZOImage ImageBgUnlock => mImageBgUnlock;
            public GARBEZOImage ImageBgLock => mImageBgLock;

            private void OnAutoLoad()
            {
                mGoUnlock = mGo.FindByFullPath("Unlock");
                mGoLock = mGo.FindByFullPath("Lock");
                mImageIconUnlock = mGo.GetComponent<GARBEZOImage>("Unlock/img_item");
                mImageIconLock = mGo.GetComponent<GARBEZOImage>("Lock/img_item");
                mImageBgUnlock = mGo.GetComponent<GARBEZOImage>("Unlock/BG");
                mImageBgLock = mGo.GetComponent<GARBEZOImage>("Lock/BG");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGo, OnBtnFishUnitTrigger);
            }

            protected override void OnLoad() { OnAutoLoad(); }

            public void BindData(int fishType)
            {
                mFishType = fishType;
                RefreshView();
            }

            private void RefreshView()
            {
                var fishingMeta = Logic.G.Player.GetMeta<Entity.Player.FishingMeta>();
                var isUnlock = fishingMeta.IsUnlockFish(mFishType);
                // Only one of the Lock and Unlock subtrees is active at a time, but the icons and
                // frames below are set on both, so either state shows the same fish.
                mGoLock.SetActive(!isUnlock);
                mGoUnlock.SetActive(isUnlock);
                // The config is looked up by the show ID that FishingMeta derives from the type,
                // not by the type itself.
                var fishCfg = CIdleFish.I(fishingMeta.GetFishTypeShowID(mFishType));
                if (fishCfg != null)
                {
                    UIHelper.SetImageWithDisplayKey(mImageIconLock, fishCfg.Icon);
                    UIHelper.SetImageWithDisplayKey(mImageIconUnlock, fishCfg.Icon);
                    // The fish's quality number is cast to the item quality enum to choose the
                    // frame sprite for both states.
                    UIHelper.SetItemQualityFrameSprite((alteria.ItemQualityType)fishCfg.Quality, mImageBgUnlock);
                    UIHelper.SetItemQualityFrameSprite((alteria.ItemQualityType)fishCfg.Quality, mImageBgLock);
                }
            }

            private void OnBtnFishUnitTrigger(GameObject go, PointerEventData data)
            {
                var fishingMeta = Logic.G.Player.GetMeta<Entity.Player.FishingMeta>();
                // Clicks on locked cells are ignored, so the info window opens only for unlocked
                // fish.
                if (!fishingMeta.IsUnlockFish(mFishType))
                    return;
                var curFishType = fishingMeta.GetFishTypeShowID(mFishType);
                var infoData = new UIIdleFishInfoData();
                infoData.FishID = curFishType;
                WndMgr.Show<UIIdleFishInfo>(infoData);
            }
        }

        protected GameObject mGoFishQualityTab;
        protected GameObject mGoFishUnit;
        protected GameObject mGoUITitle;
        protected LoopVerticalScrollRect mLoopScrollFish;
        protected TabGroupController mTabGroupQuality;
        private UITitle mUITitle;
        /// <summary>
        /// Quality values in enum order. A tab's index maps into this list.
        /// </summary>
        private List<int> mFishQualityList = new();
        /// <summary>
        /// Fish types of the selected quality, indexed by scroll cell.
        /// </summary>
        private List<int> mFishTypeList = new();


        private void OnAutoLoad()
        {
            mGoFishQualityTab = GameObject.FindByFullPath("Root/Animation/Tabs/tab_group/tabs/FishQualityTab");
            mGoFishUnit = GameObject.FindByFullPath("Root/Animation/ShowPages/View/Content/FishUnit");
            mGoUITitle = GameObject.FindByFullPath("Root/Animation/BG/UITitle");
            mLoopScrollFish = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/ShowPages");
            mTabGroupQuality = GameObject.GetComponent<TabGroupController>("Root/Animation/Tabs");
        }

        protected override void OnLoad()
        {
            OnAutoLoad();
            mUITitle = new UITitle(mGoUITitle);
            // The tab group binds each of its tab children through BindTabData, using the child's
            // index.
            mTabGroupQuality.AddRefreshBarEvent<UIIdleFishQualityTab>(BindTabData);
            mTabGroupQuality.AddAnyButtonClickEvent(OnTabQualityClick);
            // Cells are built from the FishUnit template, and BindUnitData is called with each
            // cell's index.
            LoopScrollFactory.Create<UIIdleFishUnit>(mLoopScrollFish, mGoFishUnit, BindUnitData);
        }

        protected override void OnShown()
        {
            base.OnShown();
            RefreshView();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
        }


        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        protected override void OnDestroyed()
        {
            // The title widget is created in OnLoad, so it is released here before the base
            // teardown.
            mUITitle.Destroy();
            mUITitle = null;
            base.OnDestroyed();
        }

        private void RefreshView()
        {
            mUITitle.SetData(new UITitleData(), CloseSelf);
            mFishQualityList.Clear();
            // Enum.GetValues returns the values ordered by their unsigned magnitude. Tabs
            // therefore follow the enum's numeric order, and every defined value gets a tab, even
            // a quality with no fish.
            foreach (Const.FishQuality type in Enum.GetValues(typeof(Const.FishQuality)))
            {
                mFishQualityList.Add((int)type);
            }
            // This only sizes and binds the tabs. The fish scroll is filled only by
            // OnTabQualityClick.
            mTabGroupQuality.RefreshChildCount(mFishQualityList.Count);
        }

        private void BindTabData(int index, UIIdleFishQualityTab model)
        {
            model.BindData(mFishQualityList[index]);
        }

        private void BindUnitData(UIIdleFishUnit model, int index)
        {
            model.BindData(mFishTypeList[index]);
        }

        private void OnTabQualityClick(int index)
        {
            mFishTypeList.Clear();
            // A quality with no QualityInfos entry leaves the list empty, which gives a scroll
            // with zero cells.
            if (CIdleFish.Instance.QualityInfos.TryGetValue(mFishQualityList[index], out var igInfo))
            {
                mFishTypeList.AddRange(igInfo.FishTypes);
            }
            mLoopScrollFish.totalCount = mFishTypeList.Count;
            // totalCount is set first, so RefreshCells binds only indices inside the new list.
            mLoopScrollFish.RefreshCells(true);
        }
    }
}
