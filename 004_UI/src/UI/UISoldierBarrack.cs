/*
 * Shows one soldier type of a barracks as a horizontal list of levels, and runs that type's
 * recruit, upgrade, speed-up, cancel and claim actions for the selected level and count. OnShown
 * reads Data and picks PlayerDataProvider for the personal barracks or UnionDataProvider for the
 * union one. Every count, cost, unlock check and action then goes through that IDataProvider in
 * mDataProvider. RefreshUI rebuilds everything for the current type, and RefreshDetailInfo
 * rebuilds only the selected soldier's panel; most game events lead to the second. Shared state in
 * mSoldierType, mCurSoldierID, mCurCount, mShowAttr and mResCostVisible carries the selection
 * between these methods. OnLoad must run OnAutoLoad before InitAfterLoad, because the wrappers are
 * built on the nodes it finds.
 */
#region Using
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entity.Player;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using PointerEventData = UnityEngine.EventSystems.PointerEventData;
using UnionUtils = Utils.UnionUtils;
using SoldierEquipUtils = Utils.SoldierEquipUtils;

#endregion

namespace UI
{
    [UIDescribe("Assets/Res/UI/Prefab/Soldier/UISoldierBarrack.prefab", UILabel.Window)]
    public class UISoldierBarrack : UIBase<UISoldierBarrackData>
    {
        /// <summary>
        /// Resource IDs handed to UITopResourceActiveConfig.SetResIDs in OnShown when the personal
        /// barracks is open.
        /// </summary>
        private static readonly int[] PersonalTopResIDs = { 1001, 1002 };
        /// <summary>
        /// Resource IDs handed to the same top bar in OnShown when the union barracks is open; any
        /// other barrack type logs an error instead.
        /// </summary>
        private static readonly int[] UnionTopResIDs = { 1002, 1024, 1009 };

        /// <summary>
        /// Node references bound by path in OnAutoLoad; each path string there must match the
        /// prefab hierarchy under the window root.
        /// </summary>
        protected GameObject mGoSoldierItemTemplate;
        protected GameObject mGoUnlock;
        protected GameObject mGoRecruit;
        protected GameObject mGoProgress;
        protected GameObject mGoSoldierHeadInProgress;
        protected GameObject mGoBtnCancelRecruit;
        protected GameObject mGoBtnBottom;
        protected GameObject mGoBtnGo;
        protected GameObject mGoBtnRecruit;
        protected GameObject mGoBtnClaim;
        protected GameObject mGoBtnDiamond;
        protected GameObject mGoUseCount;
        protected GameObject mGoResCostRoot;
        protected GameObject mGoItem;
        protected GameObject mGoBtnSpeedup;
        protected GameObject mGoTabs;
        protected GameObject mGoBtnUpgrade;
        protected GameObject mGoUpgradeLevel;
        protected GameObject mGoAttrList;
        protected GameObject mGoBtnAttributeReturn;
        protected GameObject mGoBtnAttribute;
        protected GameObject mGoBtnDiamondShipSpeedup;
        protected GameObject mGoPause;
        protected GameObject mGoEquipGroup;
        protected GameObject mGoArmsSoldierType;
        protected GameObject mGoArmorSoldierType;
        protected LoopHorizontalScrollRect mLoopScrolSoldier;
        protected GARBEZOText mTextSoldierName;
        protected GARBEZOText mTextSoldierPower;
        protected GARBEZOText mTextUnlockTips;
        protected Slider mSliderRecruitProgress;
        protected GARBEZOText mTextRecruitLeftTime;
        protected GARBEZOText mTextRecruitTips;
        protected GARBEZOText mTextRecruitTimeCost;
        protected GARBEZOImage mImageHero;
        protected TabGroupController mTabsType;
        protected TabGroupController mTabsType0;
        protected GARBEZOText mTextLevelBeforeUpgrade;
        protected GARBEZOText mTextLevelAfterUpgrade;
        protected GARBEZOText mTextRecruitLeftTimeDesc;
        protected GARBEZOText mTextAttrReputation;
        protected Slider mSliderAttrReputation;
        protected Slider mSliderAttrAtk;
        protected GARBEZOText mTextAttrAtk;
        protected Slider mSliderAttrDef;
        protected GARBEZOText mTextAttrDef;
        protected Slider mSliderAttrLoad;
        protected GARBEZOText mTextAttrLoad;
        protected GARBEZOText mTextGo;
        protected GARBEZOText mGARBEZOTextArmsText;
        protected GARBEZOImage mGARBEZOImageArmsEquipBG;
        protected GARBEZOImage mGARBEZOImageArmorEquipBG;
        protected GARBEZOText mGARBEZOTextArmorText;
        /// <summary>
        /// Click targets handed back by the out parameter of UIHelper.AddListener. Some are shown
        /// or hidden directly later, such as mBtnSoldierPack, mBtnBtnAttributeDetails and the two
        /// equipment buttons.
        /// </summary>
        protected GameObject mBtnClose;
        protected GameObject mBtnCancelRecruit;
        protected GameObject mBtnGo;
        protected GameObject mBtnRecruit;
        protected GameObject mBtnClaim;
        protected GameObject mBtnSpeedup;
        protected GameObject mBtnUpgrade;
        protected GameObject mBtnAttributeReturn;
        protected GameObject mBtnAttribute;
        protected GameObject mBtnEquipArmsBtn;
        protected GameObject mBtnEquipArmorBtn;
        protected GameObject mBtnBtnAttributeDetails;
        protected GameObject mBtnSoldierPack;

        /// <summary>
        /// Personal or Union, copied from Data in OnShown. Event handlers use it to ignore events
        /// that belong to the other kind of barracks.
        /// </summary>
        private UISoldierBarrackType mBarrackType;
        /// <summary>
        /// Provider chosen from mBarrackType in OnShown. It must be set before RefreshUI,
        /// RefreshSoldierItem or CheckTabVisible run, since they all read it without a null check.
        /// </summary>
        private IDataProvider mDataProvider;
        /// <summary>
        /// Soldier type being shown. It is set from Data in OnShown and changed by OnTabSelected,
        /// and all type-keyed provider calls use it.
        /// </summary>
        private int mSoldierType;
        /// <summary>
        /// Soldier ID of the selected level. RefreshUI resets it to the highest producible level
        /// and OnSoldierItemClick changes it. Both fire SoldierSelectedIDChanged so each list cell
        /// can update its selection mark.
        /// </summary>
        private int mCurSoldierID;
        /// <summary>
        /// Count chosen in the count widget. RefreshRecruitInfo multiplies each per-unit cost by
        /// it, and the time cost, gem cost and recruit calls receive it.
        /// </summary>
        private int mCurCount;
        private UICommonUseCount mCommonUseCount;
        private UIBtnGemUnlock mBtnDiamond;
        private UIBtnGemUnlock mBtnDiamondShipSpeedUp;
        private SoldierHeadTemplate mSolderHeadInProgress;
        /// <summary>
        /// When true, the detail panel shows the attribute list in place of the recruit controls.
        /// OnShown resets it to false and the two attribute buttons toggle it.
        /// </summary>
        private bool mShowAttr;
        /// <summary>
        /// True only while the recruit cost rows are on screen. RefreshRecruitInfo() sets it and
        /// RefreshDetailInfo clears it first, so OnResChanged can skip refreshes while no costs are
        /// shown.
        /// </summary>
        private bool mResCostVisible;
        /// <summary>
        /// Tween that drives the progress slider to 1 over the remaining recruit time. ReleaseTween
        /// kills it before a new one starts, when the time ends and when the window hides.
        /// </summary>
        private Tweener mSliderRecruitTween;
        private SoldierType mArmsSoldierType;
        private SoldierType mArmorSoldierType;
        /// <summary>
        /// Cost rows. InitAfterLoad seeds them from the children already under the cost root, and
        /// RefreshRecruitInfo adds more when a soldier needs more items.
        /// </summary>
        private UIWidgetList<ResCostInfo> mResCostInfos;

        #region AutoLoad

        /// <summary>
        /// Binds every node field by its full path and hooks the click handlers. OnLoad runs it
        /// once before InitAfterLoad, which wraps several of these objects.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSoldierItemTemplate = GameObject.FindByFullPath(
                "Root/Animation/SoldierList/ViewPort/Item");
            mGoUnlock = GameObject.FindByFullPath(
                "Root/Animation/Unlock");
            mGoRecruit = GameObject.FindByFullPath(
                "Root/Animation/Recruit");
            mGoProgress = GameObject.FindByFullPath(
                "Root/Animation/Progress");
            mGoSoldierHeadInProgress = GameObject.FindByFullPath(
                "Root/Animation/Progress/SoldierHeadInProgress");
            mGoBtnCancelRecruit = GameObject.FindByFullPath(
                "Root/Animation/Progress/TimeSlider/BtnCancelRecruit");
            mGoBtnBottom = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom");
            mGoBtnGo = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom/BtnGo");
            mGoBtnRecruit = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom/BtnRecruit");
            mGoBtnClaim = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom/BtnClaim");
            mGoBtnDiamond = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom/BtnDiamond");
            mGoUseCount = GameObject.FindByFullPath(
                "Root/Animation/Recruit/UseCount");
            mGoResCostRoot = GameObject.FindByFullPath(
                "Root/Animation/Recruit/Resource/ResCostRoot");
            mGoItem = GameObject.FindByFullPath(
                "Root/Animation/Recruit/Resource/ResCostRoot/Item");
            mGoBtnSpeedup = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom/BtnSpeedup");
            mGoTabs = GameObject.FindByFullPath(
                "Root/Tabs");
            mGoBtnUpgrade = GameObject.FindByFullPath(
                "Root/Animation/BtnUpgrade");
            mGoUpgradeLevel = GameObject.FindByFullPath(
                "Root/Animation/Progress/UpgradeLevel");
            mGoAttrList = GameObject.FindByFullPath(
                "Root/Animation/AttrList");
            mGoBtnAttributeReturn = GameObject.FindByFullPath(
                "Root/Animation/BtnAttributeReturn");
            mGoBtnAttribute = GameObject.FindByFullPath(
                "Root/Animation/BtnAttribute");
            mGoBtnDiamondShipSpeedup = GameObject.FindByFullPath(
                "Root/Animation/BtnBottom/UIBtnSpeedup");
            mGoPause = GameObject.FindByFullPath(
                "Root/Animation/Pause");
            mGoEquipGroup = GameObject.FindByFullPath(
                "Root/EquipGroup");
            mGoArmsSoldierType = GameObject.FindByFullPath(
                "Root/EquipGroup/EquipArmsBtn/SoldierType");
            mGoArmorSoldierType = GameObject.FindByFullPath(
                "Root/EquipGroup/EquipArmorBtn/SoldierType");
            mLoopScrolSoldier = GameObject.GetComponent<LoopHorizontalScrollRect>(
                "Root/Animation/SoldierList")!;
            mTextSoldierName = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/SoldierName")!;
            mTextSoldierPower = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Power/SoldierPower")!;
            mTextUnlockTips = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Unlock/UnlockTips")!;
            mSliderRecruitProgress = GameObject.GetComponent<Slider>(
                "Root/Animation/Progress/TimeSlider/Slider")!;
            mTextRecruitLeftTime = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Progress/TimeSlider/time/RecruitLeftTime")!;
            mTextRecruitTips = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Progress/RecruitTips")!;
            mTextRecruitTimeCost = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/BtnBottom/BtnRecruit/RecruitTimeCost")!;
            mImageHero = GameObject.GetComponent<GARBEZOImage>(
                "Root/Mask/ImageHero");
            mTabsType = GameObject.GetComponent<TabGroupController>("Root/Tabs");
            mTabsType0 = GameObject.GetComponent<TabGroupController>(
                "Root/Tabs");
            mTextLevelBeforeUpgrade = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Progress/UpgradeLevel/LevelBeforeUpgrade")!;
            mTextLevelAfterUpgrade = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Progress/UpgradeLevel/LevelAfterUpgrade")!;
            mTextRecruitLeftTimeDesc = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/Progress/TimeSlider/time/RecruitLeftTimeDesc")!;
            mTextAttrReputation = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/AttrList/Attr/Reputation/TextAttrReputation")!;
            mSliderAttrReputation = GameObject.GetComponent<Slider>(
                "Root/Animation/AttrList/Attr/Reputation/SliderAttrReputation")!;
            mSliderAttrAtk = GameObject.GetComponent<Slider>(
                "Root/Animation/AttrList/Attr/Attack/SliderAttrAtk")!;
            mTextAttrAtk = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/AttrList/Attr/Attack/TextAttrAtk")!;
            mSliderAttrDef = GameObject.GetComponent<Slider>(
                "Root/Animation/AttrList/Attr/Deffend/SliderAttrDef")!;
            mTextAttrDef = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/AttrList/Attr/Deffend/TextAttrDef")!;
            mSliderAttrLoad = GameObject.GetComponent<Slider>(
                "Root/Animation/AttrList/Attr/Load/SliderAttrLoad")!;
            mTextAttrLoad = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/AttrList/Attr/Load/TextAttrLoad")!;
            mTextGo = GameObject.GetComponent<GARBEZOText>(
                "Root/Animation/BtnBottom/BtnGo/TextGo")!;
            mGARBEZOTextArmsText = GameObject.GetComponent<GARBEZOText>(
                "Root/EquipGroup/EquipArmsBtn/Text")!;
            mGARBEZOImageArmsEquipBG = GameObject.GetComponent<GARBEZOImage>(
                "Root/EquipGroup/EquipArmsBtn/EquipBG")!;
            mGARBEZOImageArmorEquipBG = GameObject.GetComponent<GARBEZOImage>(
                "Root/EquipGroup/EquipArmorBtn/EquipBG")!;
            mGARBEZOTextArmorText = GameObject.GetComponent<GARBEZOText>(
                "Root/EquipGroup/EquipArmorBtn/Text")!;

            // Each AddListener call hooks a pointer-click handler to the node at the path and
            // returns that node through out, so the handler and the visibility field point at the
            // same object.
            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Bottom/btn_close",
                OnBtnCloseTrigger,
                out mBtnClose);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/Progress/TimeSlider/BtnCancelRecruit",
                OnBtnCancelRecruitTrigger,
                out mBtnCancelRecruit);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnBottom/BtnGo",
                OnBtnGoTrigger,
                out mBtnGo);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnBottom/BtnRecruit",
                OnBtnRecruitTrigger,
                out mBtnRecruit);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnBottom/BtnClaim",
                OnBtnClaimTrigger,
                out mBtnClaim);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnBottom/BtnSpeedup",
                OnBtnSpeedupTrigger,
                out mBtnSpeedup);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnUpgrade",
                OnBtnUpgradeTrigger,
                out mBtnUpgrade);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnAttributeReturn",
                OnBtnAttributeReturnTrigger,
                out mBtnAttributeReturn);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/BtnAttribute",
                OnBtnAttributeTrigger,
                out mBtnAttribute);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/EquipGroup/EquipArmsBtn",
                OnBtnEquipArmsBtnTrigger,
                out mBtnEquipArmsBtn);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/EquipGroup/EquipArmorBtn",
                OnBtnEquipArmorBtnTrigger,
                out mBtnEquipArmorBtn);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/Animation/AttrList/BtnAttributeDetails",
                OnBtnBtnAttributeDetailsTrigger,
                out mBtnBtnAttributeDetails);

            UIHelper.AddListener(
                EventTriggerType.PointerClick,
                GameObject,
                "Root/SoldierPack",
                OnBtnSoldierPackTrigger,
                out mBtnSoldierPack);
        }

        #endregion

        /// <summary>
        /// The window can open without input data. ShowCheck then falls back to soldier type 1 and
        /// the personal barracks.
        /// </summary>
        public override bool IsInputDataRequired => false;

        /// <summary>
        /// Runs before the window opens. After the base check, it builds the same provider choice
        /// as OnShown without storing it, and refuses to open with the "Text_Barrack_Locked" tip
        /// when the type is locked. UnionDataProvider.IsSoldierUnlocked always returns true, so
        /// only the personal barracks can be refused here.
        /// </summary>
        protected override bool ShowCheck(UISoldierBarrackData data)
        {
            if (!base.ShowCheck(data))
            {
                return false;
            }

            // Null data means type 1 and a personal barracks, with the provider picked by the same
            // rule as OnShown.
            var soldierType = data?.SoldierType ?? 1;
            var dataProvider = (data?.SoldierBarrackType ?? UISoldierBarrackType.Personal) == UISoldierBarrackType.Personal
                ? (IDataProvider)PlayerDataProvider.Instance
                : UnionDataProvider.Instance;
            if (!dataProvider.IsSoldierUnlocked(soldierType))
            {
                UIHelper.PopTips("Text_Barrack_Locked");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Order matters: InitAfterLoad wraps the objects that OnAutoLoad finds, so swapping these
        /// calls would hand null nodes to the widgets.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();
            InitAfterLoad();
        }

        /// <summary>
        /// Every subscription passes this as owner, so UnregisterEvent can drop them all in one
        /// call. Personal events and union events (Ship*, UnionShipStateChanged,
        /// UnionFreeSpeedUpCountChanged, UpdateUnionRes) are all subscribed, and each handler
        /// filters on mBarrackType.
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.SoldierCountChanged, OnSoldierCountChanged, this);
            EventMgr.I.RegisterEvent(TEventType.SoldierRecruitInfoChanged, OnSoldierRecruitInfoChanged, this);
            EventMgr.I.RegisterEvent<int, bool>(TEventType.FunctionStateChange, OnFunctionStateChange, this);
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.ShipSoldierCountChanged, OnShipSoldierCountChanged, this);
            EventMgr.I.RegisterEvent(TEventType.ShipSoldierRecruitInfoChanged, OnShipSoldierRecruitInfoChanged, this);
            EventMgr.I.RegisterEvent<long, alteria.UnionShipState, alteria.UnionShipState>(TEventType.UnionShipStateChanged, OnUnionShipStateChanged, this);
            EventMgr.I.RegisterEvent(TEventType.UnionFreeSpeedUpCountChanged, OnUnionFreeSpeedUpCountChanged, this);
            EventMgr.I.RegisterEvent<int>(TEventType.UpdateUnionRes, OnUpdateUnionRes, this);
            EventMgr.I.RegisterEvent<int,int>(TEventType.SoldierEquipChanged,OnSoldierEquipChanged, this);
            EventMgr.I.RegisterEvent<int, long>(TEventType.SoldierGiftUpdate, OnSoldierGiftUpdate, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
        }

        /// <summary>
        /// Removes every handler owned by this window before the base class cleans up.
        /// </summary>
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }


        /// <summary>
        /// Builds the reusable parts once: list cells, count input, gem buttons, progress head, tab
        /// callbacks, equipment type widgets and cost rows. Nothing here reads mDataProvider, which
        /// is only set later in OnShown.
        /// </summary>
        private void InitAfterLoad()
        {
            // The factory creates a SoldierItem per visible cell from the template. It calls
            // RefreshSoldierItem with the cell and its index whenever a cell needs content.
            LoopScrollFactory.Create<SoldierItem>(mLoopScrolSoldier, mGoSoldierItemTemplate, RefreshSoldierItem);

            // Submitting a value in the count widget calls OnSoldierSelectCountChanged, which
            // stores the count and rebuilds the detail panel.
            mCommonUseCount = new UICommonUseCount(mGoUseCount)
            {
                OnValueSubmit = OnSoldierSelectCountChanged
            };

            mBtnDiamond = new UIBtnGemUnlock(mGoBtnDiamond);
            mBtnDiamondShipSpeedUp = new UIBtnGemUnlock(mGoBtnDiamondShipSpeedup);
            mSolderHeadInProgress = new SoldierHeadTemplate(mGoSoldierHeadInProgress);

            mTabsType.AddAnyButtonClickEvent(OnTabSelected);
            // Tabs for which CheckTabVisible returns false are styled with ButtonStyle.Hide.
            TabControllerHelper.AddAnyButtonCheckEvent(mTabsType, ButtonStyle.Hide, CheckTabVisible);

            mArmsSoldierType = WidgetContainer.AddSingle<SoldierType>(mGoArmsSoldierType);
            mArmorSoldierType = WidgetContainer.AddSingle<SoldierType>(mGoArmorSoldierType);

            // Rows already placed under the cost root in the prefab are registered first.
            // RefreshRecruitInfo reuses them and only calls mResCostInfos.Add() when a soldier
            // needs more rows than exist.
            Transform resCostRoot = mGoResCostRoot.transform;
            mResCostInfos = WidgetContainer.AddList<ResCostInfo>(mGoItem, resCostRoot);
            for (int i = 0; i < resCostRoot.childCount; i++)
            {
                Transform item = resCostRoot.GetChild(i);
                mResCostInfos.Add(item.gameObject);
            }
        }

        /// <summary>
        /// Maps the tab position through AllPlayerSoldierTypes and asks the current provider
        /// whether that type is unlocked. Only the first entry of index is read, and a position
        /// outside the list returns false. Example: index [2] checks AllPlayerSoldierTypes[2].
        /// </summary>
        public bool CheckTabVisible(List<int> index, bool toolTips)
        {
            int i = index[0];
            if (i < 0 || i >= SoldierConst.SoldierType.AllPlayerSoldierTypes.Count)
            {
                return false;
            }

            int soldierType = SoldierConst.SoldierType.AllPlayerSoldierTypes[i];
            return mDataProvider.IsSoldierUnlocked(soldierType);
        }

        /// <summary>
        /// Tab positions map through the same AllPlayerSoldierTypes list as CheckTabVisible, so the
        /// tab order must follow that list.
        /// </summary>
        private void OnTabSelected(int idx)
        {
            int soldierType = SoldierConst.SoldierType.AllPlayerSoldierTypes[idx];
            if (soldierType == mSoldierType)
            {
                return; // 避免不必要的刷新
            }

            mSoldierType = soldierType;
            // A real type change rebuilds the whole window, including resetting the selection to
            // the new type's highest producible level.
            RefreshUI();
        }

        /// <summary>
        /// Reads the type and barrack kind from Data, picks the provider, configures the top
        /// resource bar, selects the matching tab, hides the tab bar when it has nothing to choose,
        /// and rebuilds everything with the attribute view closed.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();

            mSoldierType = Data.SoldierType;
            mBarrackType = Data.SoldierBarrackType;
            mDataProvider = mBarrackType is UISoldierBarrackType.Personal
                ? (IDataProvider)PlayerDataProvider.Instance
                : UnionDataProvider.Instance;

            // The top resource component is optional. Without it, the resource bar is left
            // unchanged.
            var topResourceActiveConfig = this.GetComponent<UITopResourceActiveConfig>();
            if (topResourceActiveConfig)
            {
                if (mBarrackType == UISoldierBarrackType.Personal)
                {
                    topResourceActiveConfig.SetResIDs(PersonalTopResIDs);
                }
                else if (mBarrackType == UISoldierBarrackType.Union)
                {
                    topResourceActiveConfig.SetResIDs(UnionTopResIDs);
                }
                else
                {
                    D.I?.ErrorFormat("Unknown barrack type {0}", mBarrackType);
                }
            }

            // Position of the type in AllPlayerSoldierTypes; IndexOf yields -1 when the type is
            // not in that list.
            int curIdx = SoldierConst.SoldierType.AllPlayerSoldierTypes.IndexOf(mSoldierType);
            mTabsType.RefreshButtonVisible();
            mTabsType.SwitchTab(curIdx);

            // The tab bar shows only when more than one type is unlocked. UnionDataProvider
            // reports the full list count, so in the union barracks the bar shows whenever the
            // list holds at least two types.
            int unlockedCount = mDataProvider.UnlockedSoldierCount;
            mGoTabs.SetActive(unlockedCount > 1);

            mShowAttr = false;
            RefreshUI();
        }

        /// <summary>
        /// Stops the countdown, hides both gem buttons and kills the slider tween, so none of them
        /// keeps running while the window is hidden.
        /// </summary>
        protected override void OnHidden()
        {
            UIHelper.StopTiming(mTextRecruitLeftTime);
            mBtnDiamond.Hide();
            mBtnDiamondShipSpeedUp.Hide();
            ReleaseTween();
            base.OnHidden();
        }

        /// <summary>
        /// The count widget created in InitAfterLoad is destroyed here before base teardown.
        /// </summary>
        protected override void OnDestroyed()
        {
            mGoTabs = null;
            mCommonUseCount.Destroy();
            base.OnDestroyed();
        }

        /// <summary>
        /// Cell indices are zero-based and levels one-based: index 0 is level 1 and index 4 is
        /// level 5. Each cell gets the provider, its count and whether it is the current selection,
        /// and clicks go to OnSoldierItemClick.
        /// </summary>
        private void RefreshSoldierItem(SoldierItem item, int index)
        {
            int level = index + 1;
            int soldierID = SoldierConst.GetSoldierID(mSoldierType, level);
            int count = mDataProvider.GetSoldierCount(soldierID);
            item.SetSoldierInfo(
                mBarrackType,
                mDataProvider,
                soldierID,
                count,
                soldierID == mCurSoldierID,
                OnSoldierItemClick);
        }


        /// <summary>
        /// Rebuilds everything for mSoldierType: equipment and gift red points, the default
        /// selection, list length and scroll position, count range and default count, gift button,
        /// detail panel and equipment group. The gift red point applies only to the personal
        /// barracks; the union one gets RedPointType.None.
        /// </summary>
        private void RefreshUI()
        {
            mGoArmsSoldierType.AddRedPoint(RedPointType.SoldierEquip, mSoldierType, 1);
            mGoArmorSoldierType.AddRedPoint(RedPointType.SoldierEquip, mSoldierType, 2);
            if (mBarrackType == UISoldierBarrackType.Personal)
            {
                mBtnSoldierPack.AddRedPoint(RedPointType.SoldierGift, mSoldierType);
            }
            else
            {
                mBtnSoldierPack.AddRedPoint(RedPointType.None);
            }
            // The selection always snaps to the highest producible level of the type.
            // SoldierSelectedIDChanged fires only when the ID actually changes, which is enough
            // for cells to move their selection mark.
            int maxLevel = mDataProvider.GetSoldierProduceMaxLevel(mSoldierType);
            int curSoldierID = SoldierConst.GetSoldierID(mSoldierType, maxLevel);
            if (mCurSoldierID != curSoldierID)
            {
                mCurSoldierID = curSoldierID;
                EventMgr.I.FireEvent(TEventType.SoldierSelectedIDChanged, mCurSoldierID);
            }

            // TypeMaxLevels holds the number of levels of the type and sets how many cells the
            // list has; a type missing from the map gives 0 cells.
            int maxTypeLevel = CSoldier.Instance.TypeMaxLevels.GetValueOrDefault(mSoldierType);
            mLoopScrolSoldier.totalCount = maxTypeLevel;
            // Scrolls so the highest producible level is near the middle. Example: maxLevel 7 and
            // 10 levels give Clamp(4, 0, 5) = 4, the index of the level-5 cell. maxLevel 2 clamps
            // to 0, and maxLevel 10 clamps to 5 so the last cells stay filled.
            mLoopScrolSoldier.RefreshCells(Math.Clamp(maxLevel - 3, 0, maxTypeLevel - 5));

            // The count range never drops below 1..1. Example: a union ship with no capacity left
            // reports 0, which still gives a valid range of 1 to 1.
            int capacity = mDataProvider.GetSoldierProduceCapacity(mSoldierType);
            mCommonUseCount.SetMinMax(1, Math.Max(1, capacity));
            // Must run after mCurSoldierID is updated above, because GetDefaultSoldierCount reads
            // the selected soldier's costs.
            mCurCount = GetDefaultSoldierCount();
            mCommonUseCount.Cur = mCurCount;

            RefreshBtnSoldierPack();

            RefreshDetailInfo();

            RefreshEquipGroupUI();
        }


        /// <summary>
        /// 刷新装备窗口
        /// </summary>
        private void RefreshEquipGroupUI()
        {
            if (mBarrackType != UISoldierBarrackType.Personal)
            {
                //联盟没有装备，先隐藏
                mGoEquipGroup.SetActive(false);
                return;
            }
            
            // Returns two unlock flags for this type's equipment. The first controls the arms
            // button and the second the armor button, and the whole group shows if either is set.
            var (armyUnlock, bowNUnlock) = SoldierEquipUtils.CheckSoldierEquipUnlock(mSoldierType);
            mGoEquipGroup.SetActive(armyUnlock||bowNUnlock);
            if (!armyUnlock && !bowNUnlock)
            {
                return;
            }
            
            mBtnEquipArmorBtn.SetActive(bowNUnlock);
            mBtnEquipArmsBtn.SetActive(armyUnlock);
            
            //刷新Icon
            var bowEquipID = SoldierConst.GetSoldierEquipID(mSoldierType, 1);
            // Slot 1 equipment of this type. Its level comes from SoldierEquipMeta.EquipLevel,
            // where a missing entry counts as level 0, and the level config ID is built from the
            // equip ID and that level.
            var bowEquipLevel =
                Logic.G.Player.GetMeta<SoldierEquipMeta>().EquipLevel.GetValueOrDefault(bowEquipID);
            var bowEquipLevalCfg =
                CSoldierEquipLevel.I(SoldierConst.GetSoldierEquipCfgID(bowEquipID, bowEquipLevel));
            
            var armyEquipID = SoldierConst.GetSoldierEquipID(mSoldierType, 2);
            // Same lookup for slot 2; both slots are read even when only one button is visible.
            var armyEquipLevel =
                Logic.G.Player.GetMeta<SoldierEquipMeta>().EquipLevel.GetValueOrDefault(armyEquipID);
            var armyEquipLevelLevelCfg =
                CSoldierEquipLevel.I(SoldierConst.GetSoldierEquipCfgID(armyEquipID, armyEquipLevel));
            
            // The slot 1 icon goes to the arms button and the slot 2 icon to the armor button. The
            // level texts below follow the same pairing and share one format key.
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageArmsEquipBG,bowEquipLevalCfg.DKEquipIcon);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageArmorEquipBG,armyEquipLevelLevelCfg.DKEquipIcon);
            
            mGARBEZOTextArmorText.text = GARBEZO.Localization.LocalizationMgr.Format("Text_SoldierEquipLevel1",
                armyEquipLevel); //"装甲 &1 Lv"
            mGARBEZOTextArmsText.text = GARBEZO.Localization.LocalizationMgr.Format("Text_SoldierEquipLevel1",
                bowEquipLevel);
            // Both type badges show the current soldier type.
            mArmsSoldierType.ShowSoldierType(mSoldierType);
            mArmorSoldierType.ShowSoldierType(mSoldierType);
        }
        /// <summary>
        /// Default recruit count: starts from the type's production capacity and lowers it to what
        /// each costed item can pay for, never below 1. Example: capacity 500, item A costs 20 with
        /// 3000 held (150), item B costs 10 with 10000 held (1000), so the result is 150. With an
        /// item held at 0, capacity becomes 0 and the result is 1.
        /// </summary>
        public int GetDefaultSoldierCount()
        {
            int capacity = mDataProvider.GetSoldierProduceCapacity(mSoldierType);
            // The reason string is passed on for the provider's log when the soldier config is
            // missing; the provider then returns an empty list, and the capacity stands.
            var items = mDataProvider.GetProduceItem(mCurSoldierID, Data.Reason + "-GetDefaultSoldierCount");
            for (int i = 0; i < items.Count; i++)
            {
                int itemID = items[i];
                // Costs are matched to items by position. An item with no matching cost entry gets
                // 0 and is skipped by the check below.
                int itemCount = i < mDataProvider.GetProduceItemCount(mCurSoldierID).Count
                    ? mDataProvider.GetProduceItemCount(mCurSoldierID)[i]
                    : 0;
                if (itemCount > 0)
                {
                    // 兵种数需要小于等于能招的数量
                    // 兵种数需要小于等于每个材料数/每个消耗的材料数
                    long resCount = mDataProvider.GetRes(itemID);
                    // Integer division rounds down: 3000 / 20 = 150, and 35 / 20 = 1.
                    long max = resCount / itemCount;
                    // Taking the minimum with an int capacity keeps the value no larger than that
                    // capacity before the cast to int.
                    capacity = (int)Math.Min(capacity, max);
                }
            }

            return Math.Max(1, capacity);
        }

        /// <summary>
        /// Changes only the selection and detail panel, not the list. A click on the already
        /// selected level does nothing; otherwise the count resets to the new soldier's default and
        /// cells update their mark from SoldierSelectedIDChanged.
        /// </summary>
        private void OnSoldierItemClick(int soldierID)
        {
            if (soldierID == mCurSoldierID)
            {
                return;
            }

            mCurSoldierID = soldierID;
            mCurCount = GetDefaultSoldierCount();
            mCommonUseCount.Cur = mCurCount;
            EventMgr.I.FireEvent(TEventType.SoldierSelectedIDChanged, soldierID);

            RefreshDetailInfo();
        }

        /// <summary>
        /// Callback from the count widget. It stores the submitted count, rebuilds the detail panel
        /// so costs and time follow it, and hands the same count back to the widget.
        /// </summary>
        private int OnSoldierSelectCountChanged(int count)
        {
            mCurCount = count;
            RefreshDetailInfo();

            return mCurCount;
        }


        /// <summary>
        /// Central detail refresh. It stops the countdown, hides every state-dependent node and
        /// clears mResCostVisible, then shows exactly one state: attribute view, locked view,
        /// in-progress recruit or the recruit form. A new state-dependent node should also be
        /// hidden here, or it would linger between states.
        /// </summary>
        private void RefreshDetailInfo()
        {
            UIHelper.StopTiming(mTextRecruitLeftTime);

            mGoUnlock.SetActive(false);
            mGoRecruit.SetActive(false);
            mGoProgress.SetActive(false);
            mGoBtnDiamond.SetActive(false);
            mGoBtnSpeedup.SetActive(false);
            mGoBtnDiamondShipSpeedup.SetActive(false);
            mGoBtnRecruit.SetActive(false);
            mGoBtnGo.SetActive(false);
            mGoBtnClaim.SetActive(false);
            mGoPause.SetActive(false);

            mResCostVisible = false;

            // Without a config the panel stays with all state nodes hidden after logging the
            // error.
            var cfg = CSoldier.I(mCurSoldierID);
            if (cfg == null)
            {
                D.I?.ErrorFormat("can't find soldier cfg for soldierID {0}", mCurSoldierID);
                return;
            }

            int maxTypeLevel = CSoldier.Instance.TypeMaxLevels.GetValueOrDefault(mSoldierType, 0);
            // The upgrade button shows only when the SoldierUpgrade function is unlocked and the
            // selected level is below the type's top level. It is greyed when HasRecruitPermission
            // fails, which PlayerDataProvider never does.
            mGoBtnUpgrade.SetActive(
                UIHelper.IsUnlock(FunctionType.SoldierUpgrade)
                && SoldierConst.ParseSoldierID(mCurSoldierID).level < maxTypeLevel);
            UIHelper.SetGray(mGoBtnUpgrade, !mDataProvider.HasRecruitPermission());
            // Exactly one of the two attribute buttons is visible, depending on mShowAttr.
            mGoBtnAttribute.SetActive(!mShowAttr);
            mGoBtnAttributeReturn.SetActive(mShowAttr);

            UIHelper.SetImageWithDisplayKey(mImageHero, cfg.DKFullbody);
            mTextSoldierName.text = cfg.Name;

            int power = cfg.PowerCap;
            mTextSoldierPower.text = UIHelper.ThreeDigitsCommaSeparated(power);

            // Attribute view: the bottom buttons hide and the detail button shows only for the
            // personal barracks with upgrades unlocked and a producible level. It returns before
            // any recruit state is built.
            if (mShowAttr)
            {
                mGoAttrList.SetActive(true);
                mGoBtnBottom.SetActive(false);

                mBtnBtnAttributeDetails.SetActive(
                    UIHelper.IsUnlock(FunctionType.SoldierUpgrade) 
                 && SoldierConst.ParseSoldierID(mCurSoldierID).level<=mDataProvider.GetSoldierProduceMaxLevel(mSoldierType)
                 && mBarrackType == UISoldierBarrackType.Personal);

                RefreshAttrUI();
                return;
            }

            mGoAttrList.SetActive(false);
            mGoBtnBottom.SetActive(true);

            // Locked view for a level above the highest producible one. It shows what unlocks it
            // and a Go button, whose click handler OnBtnGoTrigger opens the building or research
            // window.
            if (cfg.Level > mDataProvider.GetSoldierProduceMaxLevel(mSoldierType))
            {
                mGoUnlock.SetActive(true);
                mGoBtnGo.SetActive(true);

                if (mBarrackType == UISoldierBarrackType.Personal)
                {
                    var soldierTypeUnlock = CBuilding.Instance.SoldierUnlockLevels.GetValueOrDefault(cfg.Type);
                    // A building level requirement for this level takes precedence. A missing map
                    // entry gives 0, which sends the tip to the building-star requirement instead.
                    int needBuildingLevel = soldierTypeUnlock?.Vals.GetValueOrDefault(cfg.Level) ?? 0;
                    if (needBuildingLevel > 0)
                    {
                        var building = CBuilding.I(CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(cfg.Type));
                        mTextUnlockTips.text = LocalizationMgr.Format($"Text_Soldier_unlock_desc", LocalizationMgr.Get(building.Name), needBuildingLevel);
                    }
                    else
                    {
                        var buildingUnlock = CBuildingStar.Instance.SoldierUnlockIds.GetValueOrDefault(cfg.Type);
                        // A type without a star entry looks up star config 0.
                        var needBuildingStar = CBuildingStar.I(buildingUnlock != null ? buildingUnlock.Vals.GetValueOrDefault(cfg.Level) : 0);
                        var mNeedBuilding = CBuilding.I(needBuildingStar.SoldierProduceNeedBuilding);
                        mTextUnlockTips.text = LocalizationMgr.Format($"Text_Soldier_unlock_Need_Star_desc", LocalizationMgr.Get(mNeedBuilding.Name), mNeedBuilding.Level, needBuildingStar.Star);
                    }

                    mTextGo.text = "Text_Btn_Goto_Pier";
                }
                else
                {
                    // The research ID is derived from the selected level, then GenTechID pairs it
                    // with tech level 1. If no research config exists, only an error is logged and
                    // the tip and button texts keep their previous values.
                    var techID = UnionUtils.GetSoldierLevel2ResearchID(SoldierConst.ParseSoldierID(mCurSoldierID).level);
                    techID = UnionUtils.GenTechID(techID, 1);  // ResID+TechLevel
                    var researchCfg = CUnionResearchCfg.I(techID);
                    if (researchCfg != null)
                    {
                        mTextUnlockTips.text = LocalizationMgr.Format($"Text_guild_recruit_unlock_tips", LocalizationMgr.Get(researchCfg.ResearchName));
                        mTextGo.text = "Text_btn_go_research";
                    }
                    else
                    {
                        D.I?.ErrorFormat("can't find UnionResearchCfg for techID {0}", techID);
                    }
                }

                return;
            }

            // Recruit info is kept per soldier type, not per level, so one running recruit shows
            // its progress whichever level is selected.
            var recruitInfo = mDataProvider.GetSoldierRecruitInfo(mSoldierType);
            if (recruitInfo != null)
            {
                RefreshRecruitInfo(recruitInfo);

                return;
            }

            RefreshRecruitInfo();
        }

        /// <summary>
        /// Each slider is the attribute divided by the largest value over all soldiers, clamped to
        /// 0..1. Example: ATK 120 with MaxAtk 400 gives 0.3. The 1f factor makes the division
        /// floating-point; integer division would give 0 for anything below the maximum.
        /// </summary>
        private void RefreshAttrUI()
        {
            var cfg = CSoldier.I(mCurSoldierID);
            mTextAttrAtk.text = cfg.ATK.ToString();
            mSliderAttrAtk.value = Math.Clamp(1f * cfg.ATK / CSoldier.Instance.MaxAtk, 0, 1);
            mTextAttrDef.text = cfg.DEF.ToString();
            mSliderAttrDef.value = Math.Clamp(1f * cfg.DEF / CSoldier.Instance.MaxDef, 0, 1);
            mTextAttrReputation.text = cfg.Reputation.ToString();
            mSliderAttrReputation.value = Math.Clamp(1f * cfg.Reputation / CSoldier.Instance.MaxReputation, 0, 1);
            mTextAttrLoad.text = cfg.Weight.ToString();
            mSliderAttrLoad.value = Math.Clamp(1f * cfg.Weight / CSoldier.Instance.MaxWeight, 0, 1);
        }

        /// <summary>
        /// Recruit form for a producible level with nothing running. If the provider reports a
        /// pause, only the pause node shows. Otherwise it fills the cost rows, recruit time and,
        /// for the personal barracks only, the gem recruit button.
        /// </summary>
        private void RefreshRecruitInfo()
        {
            if (mDataProvider.IsRecruitPaused(mSoldierType))
            {
                mGoPause.SetActive(true);
                mGoRecruit.SetActive(false);
                return;
            }
            else
            {
                mGoPause.SetActive(false);
                mGoRecruit.SetActive(true);
            }

            mGoBtnSpeedup.SetActive(false);
            mGoBtnDiamondShipSpeedup.SetActive(false);
            mGoBtnRecruit.SetActive(true);

            // Greyed only when the provider's permission check fails; the click still reaches
            // OnBtnRecruitTrigger, where the provider reports the error.
            UIHelper.SetGray(mGoBtnRecruit, !mDataProvider.HasRecruitPermission());
            mResCostVisible = true;
            var items = mDataProvider.GetProduceItem(mCurSoldierID, Data.Reason + "-RefreshRecruitInfo");
            // Walks the larger of rows and items. Example: 2 rows and 3 items add one row; 4 rows
            // and 3 items hide the fourth.
            for (int i = 0, count = Math.Max(mResCostInfos.Count, items.Count); i < count; i++)
            {
                if (i >= mResCostInfos.Count)
                {
                    mResCostInfos.Add();
                }

                var info = mResCostInfos[i];
                if (i >= items.Count)
                {
                    info.Hide();
                    continue;
                }

                info.Show();
                int itemID = items[i];
                // Per-unit cost for item i, taken by position from the provider's count list; a
                // missing entry gives 0.
                int itemCount = i < mDataProvider.GetProduceItemCount(mCurSoldierID).Count
                    ? mDataProvider.GetProduceItemCount(mCurSoldierID)[i]
                    : 0;
                var itemCfg = CItem.I(itemID);
                UIHelper.SetImageWithDisplayKey(info.ImageIcon, itemCfg.DKIcon);
                long resCount = mDataProvider.GetRes(itemID);
                // Shows "held/needed", where needed is the per-unit cost times mCurCount. Example:
                // 20 per unit for 150 soldiers needs 3000, and the text turns red when fewer than
                // that are held.
                info.TextValue.text = $"{UIHelper.ExchangeValue(resCount, 1, false)}/{UIHelper.ExchangeValue(itemCount * mCurCount, 1, false)}";
                UIHelper.SetColorToWhiteOrRed(info.TextValue, resCount >= itemCount * mCurCount);
            }

            // Time for the selected soldier and count comes from the provider, so personal and
            // union use their own rules.
            long timeCost = mDataProvider.GetSoldierRecruitTimeCost(mCurSoldierID, mCurCount);
            mTextRecruitTimeCost.text = UIHelper.FormatTimeStr(timeCost);

            // UnionMeta不能执行GemCost
            if (mBarrackType == UISoldierBarrackType.Personal)
            {
                // Gem cost is read from SoldierMeta for the selected soldier and count, and a
                // click goes to OnGemRecruitTrigger.
                mGoBtnDiamond.SetActive(true);
                int gemCost = G.Player.GetMeta<SoldierMeta>()
                    .GetSoldierGemRecruitGemCost(mCurSoldierID, mCurCount);
                mBtnDiamond.ShowGem(gemCost, OnGemRecruitTrigger);
            }
            else
            {
                mGoBtnDiamond.SetActive(false);
            }
        }

        /// <summary>
        /// In-progress view for a running recruit or upgrade. Any earlier slider tween is killed
        /// first so two tweens never drive the slider at once. A pause shows only the pause node.
        /// </summary>
        private void RefreshRecruitInfo(alteria.SoldierRecruitInfo recruitInfo)
        {
            ReleaseTween();
            if (mDataProvider.IsRecruitPaused(mSoldierType))
            {
                mGoPause.SetActive(true);
                mGoProgress.SetActive(false);
                return;
            }
            else
            {
                mGoPause.SetActive(false);
                mGoProgress.SetActive(true);
            }

            // The gem button here is fast finish; its cost is set further down unless the time has
            // already run out.
            mGoBtnDiamond.SetActive(true);
            // The cancel button shows always for the personal barracks, and for the union one only
            // when CheckRecruitPermission(true) succeeds.
            bool grey = true;
            if (mBarrackType == UISoldierBarrackType.Union)
            {
                grey = G.Player.GetMeta<UnionMeta>().CheckRecruitPermission(true) == GameCommon.ErrCodeCommon
                    .ErrCodeSuccess;
            }

            mGoBtnCancelRecruit.SetActive(grey);
            var cfg = CSoldier.I(recruitInfo.id);
            // An upgrade shows the old level from lowLevelSoldierID and the new level from the
            // running soldier's config. A plain recruit shows the count, level and name.
            if (recruitInfo.isUpgrade)
            {
                mGoUpgradeLevel.SetActive(true);
                mTextLevelBeforeUpgrade.text = LocalizationMgr.Format(
                    "Text_building_attribute_info_1",
                    SoldierConst.ParseSoldierID(recruitInfo.lowLevelSoldierID).level);
                mTextRecruitLeftTimeDesc.text = "Text_Soldier_Upgrade_Time_Title";
                mTextLevelAfterUpgrade.text = LocalizationMgr.Format("Text_building_attribute_info_1", cfg.Level);
                mTextRecruitTips.text =
                    LocalizationMgr.Format("Text_Soldier_Upgrade_Count", recruitInfo.count);
            }
            else
            {
                mGoUpgradeLevel.SetActive(false);
                mTextRecruitLeftTimeDesc.text = "Text_State_recruit";
                mTextRecruitLeftTimeDesc.text = "Text_State_recruit";
                mTextRecruitTips.text =
                    LocalizationMgr.Format("Text_State_recruit_desc", recruitInfo.count, cfg.Level,
                        LocalizationMgr.Get(cfg.Name));
            }

            // The personal barracks shows the button that opens the speed-up popup. The union one
            // shows the ship speed-up button only while more than FlagShipRecruitPerTime minutes
            // remain; for example, 5 gives a threshold of 300000 ms.
            if (mBarrackType == UISoldierBarrackType.Personal)
            {
                mGoBtnSpeedup.SetActive(true);
                mGoBtnDiamondShipSpeedup.SetActive(false);
            }
            else
            {
                mGoBtnSpeedup.SetActive(false);
                if (recruitInfo.GetLeftTime() > CConstCfg.Instance.FlagShipRecruitPerTime * 60 * 1000)
                {
                    mGoBtnDiamondShipSpeedup.SetActive(true);
                    mGoBtnDiamondShipSpeedup.AddRedPoint(RedPointType.UnionFreeSpeedUp);
                    string btnDesc = GARBEZO.Localization.LocalizationMgr.Format("Text_Btn_Member_Speedup",
                                GameCommon.Cfg.CConstCfg.Instance.FlagShipRecruitPerTime);
                    UnionMeta miUnionMeta = G.Player.GetMeta<UnionMeta>();
                    // While a free union speed-up is available the button shows a cost of 0;
                    // otherwise it shows UnionMeta's speed-up gem cost.
                    long gemCost = miUnionMeta.CheckCanFreeSpeedUp()
                        ? 0
                        : miUnionMeta.GetSoldierRecruitSpeedUpGemCost();
                    mBtnDiamondShipSpeedUp.ShowGem(gemCost, OnGemSpeedUpShipRecruit, title: btnDesc);
                }
                else
                {
                    mGoBtnDiamondShipSpeedup.SetActive(false);
                }
            }

            mSolderHeadInProgress.Refresh(recruitInfo.id);
            // A recruit whose progress is already complete goes straight to the finished state,
            // with no tween or timer started.
            float percent = recruitInfo.GetPercent();
            if (percent >= 1)
            {
                OnTimeEnd();
                return;
            }

            // The slider starts at the current progress and moves linearly to 1 over the remaining
            // time. Left time is in milliseconds, so 90000 ms gives a 90-second tween.
            mSliderRecruitProgress.value = percent;
            long leftTime = recruitInfo.GetLeftTime();
            float duration = leftTime / 1000f;
            mSliderRecruitTween = mSliderRecruitProgress.DOValue(1, duration).SetEase(Ease.Linear);
            mTextRecruitLeftTime.text = UIHelper.FormatTimeStr(leftTime);
            long speedupGemCost = mDataProvider.GetSoldierRecruitFastFinishGemCost(mSoldierType);
            mBtnDiamond.ShowGem(speedupGemCost, OnGemSpeedupRecruit);

            // The countdown runs to GetEndTimeAfterSpeedUp. Each tick calls OnUpdateFormat for the
            // text and gem cost, and the end calls OnTimeEnd.
            UIHelper.StartTiming(mTextRecruitLeftTime, recruitInfo.GetEndTimeAfterSpeedUp(),
                onUpdateFormat: _ => OnUpdateFormat(recruitInfo), onEnd: OnTimeEnd);
        }

        /// <summary>
        /// Finished state: stops the tween and timer, fills the slider and hides cancel and every
        /// speed-up button. Claim shows only for the personal barracks, matching OnBtnClaimTrigger,
        /// which rejects union claims.
        /// </summary>
        private void OnTimeEnd()
        {
            ReleaseTween();
            UIHelper.StopTiming(mTextRecruitLeftTime);
            mTextRecruitLeftTime.text = "Text_CountDown_Finish";
            mSliderRecruitProgress.value = 1;
            mGoBtnCancelRecruit.SetActive(false);
            mGoBtnDiamond.SetActive(false);
            mGoBtnSpeedup.SetActive(false);
            mGoBtnDiamondShipSpeedup.SetActive(false);
            mGoBtnClaim.SetActive(mBarrackType == UISoldierBarrackType.Personal);
        }

        /// <summary>
        /// Runs on every countdown tick. It re-reads the fast-finish gem cost, and in the union
        /// barracks hides the ship speed-up button once the left time drops to the threshold. The
        /// text comes from the recruit info's own GetLeftTime.
        /// </summary>
        private string OnUpdateFormat(alteria.SoldierRecruitInfo recruitInfo)
        {
            long gemCost = mDataProvider.GetSoldierRecruitFastFinishGemCost(mSoldierType);
            mBtnDiamond.ShowGem(gemCost, OnGemSpeedupRecruit, null, false);
            if (mBarrackType == UISoldierBarrackType.Union)
            {
                mGoBtnDiamondShipSpeedup.SetActive(recruitInfo.GetLeftTime() >
                                                   CConstCfg.Instance.FlagShipRecruitPerTime * 60 * 1000);
            }

            return UIHelper.FormatTimeStr(recruitInfo.GetLeftTime());
        }

        /// <summary>
        /// Kills and forgets the slider tween; with no tween stored it does nothing, so it can be
        /// called before every new tween and on every exit.
        /// </summary>
        private void ReleaseTween()
        {
            if (mSliderRecruitTween != null)
            {
                mSliderRecruitTween.Kill();
                mSliderRecruitTween = null;
            }
        }


        #region Event

        /// <summary>
        /// Personal count changes rebuild only the detail panel; each list cell updates its own
        /// count from the same event.
        /// </summary>
        private void OnSoldierCountChanged(IDictionary<int, int> changed)
        {
            if (mBarrackType != UISoldierBarrackType.Personal)
            {
                return;
            }

            RefreshDetailInfo();
        }

        /// <summary>
        /// Personal recruit start, cancel or finish changes which detail state applies, so the
        /// whole panel is rebuilt.
        /// </summary>
        private void OnSoldierRecruitInfoChanged()
        {
            if (mBarrackType != UISoldierBarrackType.Personal)
            {
                return;
            }

            RefreshDetailInfo();
        }

        /// <summary>
        /// Union counterpart of OnSoldierCountChanged; personal barracks ignore it.
        /// </summary>
        private void OnShipSoldierCountChanged(IDictionary<int, int> changed)
        {
            if (mBarrackType != UISoldierBarrackType.Union)
            {
                return;
            }

            RefreshDetailInfo();
        }

        /// <summary>
        /// Union counterpart of OnSoldierRecruitInfoChanged.
        /// </summary>
        private void OnShipSoldierRecruitInfoChanged()
        {
            if (mBarrackType != UISoldierBarrackType.Union)
            {
                return;
            }

            RefreshDetailInfo();
        }

        /// <summary>
        /// Ship state feeds UnionDataProvider.IsRecruitPaused through IsShipStateRecruitAvailable,
        /// so a change can switch the panel to or from the pause view.
        /// </summary>
        private void OnUnionShipStateChanged(long arg1, alteria.UnionShipState last, alteria.UnionShipState arg2)
        {
            if (mBarrackType != UISoldierBarrackType.Union)
            {
                return;
            }

            RefreshDetailInfo();
        }

        /// <summary>
        /// The free speed-up count decides whether the ship speed-up button shows a gem cost of 0,
        /// so the panel is rebuilt.
        /// </summary>
        private void OnUnionFreeSpeedUpCountChanged()
        {
            if (mBarrackType != UISoldierBarrackType.Union)
            {
                return;
            }

            RefreshDetailInfo();
        }

        /// <summary>
        /// Only the SoldierUpgrade function affects this panel, through the upgrade and
        /// attribute-details buttons.
        /// </summary>
        private void OnFunctionStateChange(int funcType, bool state)
        {
            if ((FunctionType)funcType == FunctionType.SoldierUpgrade)
            {
                RefreshDetailInfo();
            }
        }

        /// <summary>
        /// Storage changes pass their item IDs to the shared resource check.
        /// </summary>
        private void OnStorageChanged(HashSet<int> updateItemCfgIDs)
        {
            OnResChanged(updateItemCfgIDs);
        }

        /// <summary>
        /// A single changed resource is wrapped into a set for the shared check.
        /// </summary>
        private void OnResChanged(int resID, long arg2, string arg3)
        {
            OnResChanged(new HashSet<int>() { resID });
        }

        /// <summary>
        /// Equipment changes refresh only the equipment group.
        /// </summary>
        private void OnSoldierEquipChanged(int equipId,int equipLevel)
        {
            RefreshEquipGroupUI();
        }

        /// <summary>
        /// The gift button shows for the personal barracks only when GiftMeta reports that the
        /// type's gift can be bought; the union barracks always hides it.
        /// </summary>
        private void RefreshBtnSoldierPack()
        {
            if (mBarrackType == UISoldierBarrackType.Personal)
            {
                long giftId = G.Player.GetMeta<SoldierMeta>().GetSoldierGiftIdBySoldierType(mSoldierType);
                mBtnSoldierPack.SetActive(G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftId, false) == GameCommon.ErrCodeCommon.ErrCodeSuccess);
            }
            else
            {
                mBtnSoldierPack.SetActive(false);
            }
        }

        /// <summary>
        /// Reacts only when the refreshed gift is the current type's gift.
        /// </summary>
        private void OnRefreshPackGiftUI(long refreshGiftId)
        {
            long giftId = G.Player.GetMeta<SoldierMeta>().GetSoldierGiftIdBySoldierType(mSoldierType);
            if (refreshGiftId != giftId)
            {
                return;
            }
            
            RefreshBtnSoldierPack();
        }

        /// <summary>
        /// Reacts only to gift updates for the type on screen.
        /// </summary>
        private void OnSoldierGiftUpdate(int soldierType, long giftId)
        {
            if (soldierType != mSoldierType)
            {
                return;
            }

            RefreshBtnSoldierPack();

        }

        /// <summary>
        /// Union resource updates use the same check as personal ones; the provider's GetRes
        /// decides which store is read.
        /// </summary>
        private void OnUpdateUnionRes(int resID)
        {
            OnResChanged(new HashSet<int>() { resID });
        }

        /// <summary>
        /// Rebuilds the panel only when cost rows are visible and one of the selected soldier's
        /// cost items is in the changed set. Example: costs {A, B} and a change {B, C} trigger one
        /// refresh; a change {C} does nothing.
        /// </summary>
        private void OnResChanged(HashSet<int> resIDs)
        {
            if (!mResCostVisible)
            {
                return;
            }

            var items = mDataProvider.GetProduceItem(mCurSoldierID, Data.Reason + "-OnResChanged");
            foreach (var itemID in items)
            {
                if (resIDs.Contains(itemID))
                {
                    // 防止多个items情况下多次调用
                    RefreshDetailInfo();
                    return;
                }
            }
        }

        #endregion

        #region UI 事件

        /// <summary>
        /// For the personal barracks, opens the building popup of the type's building. For the
        /// union one, opens the alliance tech window at the level's research ID without the
        /// GenTechID step used for the tip. The barracks closes in both cases.
        /// </summary>
        private void OnBtnGoTrigger(GameObject go, PointerEventData data)
        {
            if (mBarrackType == UISoldierBarrackType.Personal)
            {
                int id = CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(mSoldierType);

                WndMgr.Show<UIBuildingPopup>(new UIBuildingData { BuildingID = id });
            }
            else
            {
                int techID = UnionUtils.GetSoldierLevel2ResearchID(
                    SoldierConst.ParseSoldierID(mCurSoldierID).level);
                WndMgr.Show<UIAllianceTech>(new UIAllianceTechData { openResearchID = techID });
            }

            CloseSelf();
        }

        /// <summary>
        /// The provider shows its own error tip on failure; the window then updates through recruit
        /// events.
        /// </summary>
        private void OnBtnRecruitTrigger(GameObject go, PointerEventData data)
        {
            mDataProvider.TryStartRecruitSoldier(mCurSoldierID, mCurCount, false);
        }

        /// <summary>
        /// Gem recruit exists only for the personal barracks; UnionDataProvider would also refuse a
        /// gem start with ErrCodeParamError.
        /// </summary>
        private void OnGemRecruitTrigger()
        {
            if (mBarrackType != UISoldierBarrackType.Personal)
            {
                D.I?.Error("Union barracks can't gem recruit soldier");
                return;
            }

            mDataProvider.TryStartRecruitSoldier(mCurSoldierID, mCurCount, true);
        }

        /// <summary>
        /// The message depends on barrack kind and on whether the running job is an upgrade. The
        /// cancel call runs only after confirmation, and it reads mSoldierType at that moment.
        /// </summary>
        private void OnBtnCancelRecruitTrigger(GameObject go, PointerEventData data)
        {
            var info = mDataProvider.GetSoldierRecruitInfo(mSoldierType);
            if (info == null)
            {
                return;
            }

            string msg = mBarrackType == UISoldierBarrackType.Personal
                ? info.isUpgrade
                    ? LocalizationMgr.Get("Text_Soldier_Upgrade_Cancel_Tip")
                    : LocalizationMgr.Get("Text_recruit_cancel_tip")
                : info.isUpgrade
                    ? LocalizationMgr.Get("Text_Guild_Sailor_cancel_promote_tip")
                    : LocalizationMgr.Get("Text_Guild_Sailor_cancel_recruit_tip");

            UIHelper.ShowMsgBoxOptions(null, msg, () => { mDataProvider.TryCancelRecruitSoldier(mSoldierType); });
        }

        /// <summary>
        /// Fast finish through the provider. For the union barracks a success also flies a reward
        /// from the gem button.
        /// </summary>
        private void OnGemSpeedupRecruit()
        {
            if (mDataProvider.TryGemFastFinishRecruitSoldier(mSoldierType))
            {
                // 如果是钻石加速招募，飞对应的军令奖励
                if (mBarrackType == UISoldierBarrackType.Union)
                {
                    // Reward count is the left time after the call rounded up to whole minutes.
                    // Example: 150000 ms gives 150 s, then 2.5 min, then 3.
                    int flagShipNum = (int)Math.Ceiling((mDataProvider.GetSoldierRecruitInfo(mSoldierType).GetLeftTime() / 1000f) / 60f);
                    var pos = mGoBtnDiamond.transform.position;
                    UIHelper.FlyUnionSliverBySpeedUp(flagShipNum, pos);
                }
            }
        }

        /// <summary>
        /// Ship speed-up is union only. It calls UnionMeta with true, where the gem fast finish
        /// path passes false. Failure shows the error tip; success flies the reward from the ship
        /// button using the same minute rounding.
        /// </summary>
        private void OnGemSpeedUpShipRecruit()
        {
            if (mBarrackType != UISoldierBarrackType.Union)
            {
                D.I?.Error("Personal barracks can't gem speedup ship recruit");
                return;
            }

            var result = G.Player.GetMeta<UnionMeta>().TryGemSpeedUpRecruitSoldier(mSoldierType, true);
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
            }
            else
            {
                if (mBarrackType == UISoldierBarrackType.Union)
                {
                    int flagShipNum = (int)Math.Ceiling((mDataProvider.GetSoldierRecruitInfo(mSoldierType).GetLeftTime() / 1000f) / 60f);
                    var pos = mGoBtnDiamondShipSpeedup.transform.position;
                    UIHelper.FlyUnionSliverBySpeedUp(flagShipNum, pos);
                }
            }
        }

        /// <summary>
        /// Claims a finished personal recruit through SoldierMeta; union barracks have no claim and
        /// log an error.
        /// </summary>
        private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
        {
            if (mBarrackType == UISoldierBarrackType.Union)
            {
                D.I?.Error("Union barracks can't claim soldier");
                return;
            }

            // A failed claim shows the error code as a tip; success updates the view through
            // recruit events.
            var result = G.Player.GetMeta<SoldierMeta>().TryFinishRecruitSoldier(mSoldierType);
            if (!result)
            {
                UIHelper.PopErrCodeTips(result);
            }
        }

        /// <summary>
        /// Opens the speed-up popup for the personal recruit with its total time, the configured
        /// gem price per minute and the soldier type as extra info.
        /// </summary>
        private void OnBtnSpeedupTrigger(GameObject go, PointerEventData data)
        {
            if (mBarrackType == UISoldierBarrackType.Union)
            {
                D.I?.Error("Union barracks has no special speedup ui");
                return;
            }

            var info = G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitInfo(mSoldierType);
            WndMgr.Show<UISpeedupPopup>(new UISpeedupData
            {
                SpeedUpType = 3,
                TotalTime = info.GetTotalTime(),
                GemCostPerMinute = GameCommon.Cfg.CConstCfg.Instance.RecruitDiamondPerMinute,
                ExtraInfo = new alteria.SpeedUpExtraInfo { soldierType = mSoldierType },
            });
        }

        /// <summary>
        /// Checks run in this order: union permission, whether the next level is producible,
        /// whether any soldier of the selected level exists, and whether the type's queue is free.
        /// Each failure shows a tip and returns; only when all pass does the upgrade popup open
        /// with the provider and selection.
        /// </summary>
        private void OnBtnUpgradeTrigger(GameObject go, PointerEventData data)
        {
            if (mBarrackType == UISoldierBarrackType.Union)
            {
                var result = mDataProvider.HasRecruitPermission();
                //权限没有，报错
                if (!result)
                {
                     // A union authority denial gets its own tip; other permission errors use the
                     // generic error tip.
                     if (result == GameCommon.ErrCode.ErrCodeUnionAuthorityDenied)
                     {
                         UIHelper.PopTips("Text_Union_Soldier_prompt_tips");
                         return;
                     }
                     
                     UIHelper.PopErrCodeTips(result);
                         return;
                }
            }

            // The target is the next level. Example: selected level 4 with max producible 4 gives
            // 5 > 4, so an unlock tip appears instead of the popup.
            int level = SoldierConst.ParseSoldierID(mCurSoldierID).level + 1;
            int maxLevel = mDataProvider.GetSoldierProduceMaxLevel(mSoldierType);
            if (level > maxLevel)
            {
                if (mBarrackType == UISoldierBarrackType.Personal)
                {
                    // Same requirement lookups as the locked view in RefreshDetailInfo, but for
                    // the target level, with the target soldier's name added to the tip.
                    var soldierCfg = CSoldier.I(SoldierConst.GetSoldierID(mSoldierType, level));
                    var soldierTypeUnlock =
                        CBuilding.Instance.SoldierUnlockLevels.GetValueOrDefault(soldierCfg.Type);
                    int needBuildingLevel = soldierTypeUnlock?.Vals.GetValueOrDefault(level) ?? 0;

                    if (needBuildingLevel > 0)
                    {
                        var building =
                            CBuilding.I(CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(soldierCfg
                                .Type));
                        UIHelper.PopTips(LocalizationMgr.Format("Text_Soldier_Upgrade_Unlock_Tip",
                            LocalizationMgr.Get(building.Name), needBuildingLevel,
                            LocalizationMgr.Get(soldierCfg.Name)));
                    }
                    else
                    {
                        var buildingUnlock = CBuildingStar.Instance.SoldierUnlockIds.
                            GetValueOrDefault(soldierCfg.Type);
                        var needBuildingStar =
                            CBuildingStar.I(buildingUnlock != null ? buildingUnlock.Vals.GetValueOrDefault(soldierCfg.Level) : 0);
                        var mNeedBuilding = CBuilding.I(needBuildingStar.SoldierProduceNeedBuilding);
                        UIHelper.PopTips(LocalizationMgr.Format(
                            "Text_Soldier_unlock_Need_Star_Tip", LocalizationMgr.Get(mNeedBuilding.Name),
                            mNeedBuilding.Level, needBuildingStar.Star,
                            LocalizationMgr.Get(soldierCfg.Name)));
                    }
                }
                else
                {
                    // Research ID for the target level with tech level 1, as in the locked view.
                    var techID = UnionUtils.GetSoldierLevel2ResearchID(level);
                    techID = UnionUtils.GenTechID(techID, 1);  // ResID+TechLevel
                    var researchCfg = CUnionResearchCfg.I(techID);
                    if (researchCfg != null)
                    {
                        UIHelper.PopTips(LocalizationMgr.Format($"Text_guild_recruit_unlock_tips", LocalizationMgr.Get(researchCfg.ResearchName)));
                    }
                    else
                    {
                        D.I?.ErrorFormat("can't find UnionResearchCfg for techID {0}", techID);
                    }                
                }

                return;
            }

            // Upgrading needs at least one soldier of the selected level.
            if (mDataProvider.GetSoldierCount(mCurSoldierID) <= 0)
            {
                UIHelper.PopTips(LocalizationMgr.Get("Text_Soldier_Upgrade_No_Health_Soldier"));
                return;
            }

            // Any running recruit or upgrade of the type blocks a new upgrade, since there is one
            // queue per type.
            if (mDataProvider.GetSoldierRecruitInfo(mSoldierType) != null)
            {
                UIHelper.PopTips(LocalizationMgr.Get("Text_Soldier_Upgrade_No_Queue"));
                return;
            }

            // The popup receives the same provider, so it works against personal or union data as
            // this window does.
            WndMgr.Show<UISoldierUpgradePopup>(new UISoldierUpgradeData
            {
                SoldierBarrackType = mBarrackType,
                DataProvider = mDataProvider,
                SoldierID = mCurSoldierID
            });
        }

        /// <summary>
        /// Switches the detail panel to the attribute view without touching the list or count.
        /// </summary>
        private void OnBtnAttributeTrigger(GameObject go, PointerEventData data)
        {
            mShowAttr = true;
            RefreshDetailInfo();
        }

        /// <summary>
        /// Returns to the recruit controls; RefreshDetailInfo rebuilds the current recruit state.
        /// </summary>
        private void OnBtnAttributeReturnTrigger(GameObject go, PointerEventData data)
        {
            mShowAttr = false;
            RefreshDetailInfo();
        }

        #endregion

        
        /// <summary>
        /// 按钮
        /// </summary>
        /// <param name="arg0"></param>
        /// <param name="arg1"></param>
        private void OnBtnEquipArmsBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Slot 1, whose icon and level are shown on the arms button in RefreshEquipGroupUI.
            var equipId = SoldierConst.GetSoldierEquipID(mSoldierType, 1);
            WndMgr.Show<UISoliderEquipLevel>(new UISoliderEquipLevelData { equipId = equipId});
        }

        private void OnBtnEquipArmorBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Slot 2, shown on the armor button.
            var equipId = SoldierConst.GetSoldierEquipID(mSoldierType, 2);
            WndMgr.Show<UISoliderEquipLevel>(new UISoliderEquipLevelData { equipId = equipId });
        }

        private void OnBtnBtnAttributeDetailsTrigger(GameObject arg0, PointerEventData arg1)
        {
            // Opens the property totals for the selected level and soldier ID.
            WndMgr.Show<UISoliderPropertyTotal>(new UISoliderPropertyTotalData { level = SoldierConst.ParseSoldierID(mCurSoldierID).level, soldierId = mCurSoldierID });
        }

        /// <summary>
        /// Fires red-point refreshes for SoldierGift and Building, then stores the current game
        /// time per role under a key made from "BtnSoldierPack_" and the type. The gift opens only
        /// if its ID is positive and GiftMeta allows buying it.
        /// </summary>
        private void OnBtnSoldierPackTrigger(GameObject arg0, PointerEventData arg1)
        {
            long giftId = G.Player.GetMeta<SoldierMeta>().GetSoldierGiftIdBySoldierType(mSoldierType);

            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.SoldierGift);
            EventMgr.I.FireEvent(TEventType.RefreshRedPoint, RedPointType.Building); //兵营按钮右上角红点
            GamePlayerPrefs.SetLongByRole($"BtnSoldierPack_{mSoldierType}", GameTime.Time);
            if (giftId > 0 && G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftId, false) == GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.ShowPackCommon(giftId);
            }
        }
        
        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }


        /// <summary>
        /// Cost row: an icon and a "held/needed" text, filled by RefreshRecruitInfo. The GameObject
        /// constructor wraps an existing node.
        /// </summary>
        [UINodeDescribe(typeof(UISoldierBarrack), "Root/Animation/Recruit/Resource/ResCostRoot/Item")]
        private class ResCostInfo : UIWidget
        {
            #region Ctors

            public ResCostInfo()
            {
            }

            public ResCostInfo(GameObject go)
            {
                GameObject = go;
            }

            #endregion

            private GARBEZOImage mImageIcon;
            private GARBEZOText mTextValue;

            public GARBEZOImage ImageIcon => mImageIcon;

            public GARBEZOText TextValue => mTextValue;

            #region AutoLoad

            private void OnAutoLoad()
            {
                // Child paths are relative to the row: "Icon" and "Value".
                mImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
                mTextValue = mGo.GetComponent<GARBEZOText>("Value");
            }

            #endregion

            protected override void OnLoad()
            {
                OnAutoLoad();
            }
        }

        /// <summary>
        /// One cell of the soldier list. It remembers the barrack kind, provider and soldier ID
        /// from its last SetSoldierInfo, and updates its selection mark and count from events
        /// without a full list refresh.
        /// </summary>
        [UINodeDescribe(typeof(UISoldierBarrack), "Root/Animation/SoldierList/ViewPort/Item")]
        private class SoldierItem : UIWidget
        {
            #region Ctors

            public SoldierItem()
            {
            }

            public SoldierItem(GameObject go)
            {
                GameObject = go;
            }

            #endregion

            private GameObject mGoSoldierHead;
            private GameObject mGoSelect;
            private GameObject mGoRed;

            #region property

            public GameObject GoSoldierHead => mGoSoldierHead;

            public GameObject GoSelect => mGoSelect;

            public GameObject GoRed => mGoRed;

            #endregion

            private UISoldierBarrackType mBarrackType;
            private IDataProvider mDataProvider;
            private int mSoldierID;
            private SoldierHeadTemplate mSoldierHead;

            /// <summary>
            /// Replaced on every SetSoldierInfo and cleared in UnregisterEvent, so a recycled cell
            /// calls only its latest handler.
            /// </summary>
            private event Action<int> OnClick;

            #region AutoLoad

            private void OnAutoLoad()
            {
                mGoSoldierHead = mGo.FindByFullPath("SoldierHead");
                mGoSelect = mGo.FindByFullPath("Select");
                mGoRed = mGo.FindByFullPath("Red");
                // The whole cell is the click target; a click reports the stored soldier ID.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo, OnBtnItemTrigger, false);
            }

            #endregion

            protected override void OnLoad()
            {
                OnAutoLoad();
                InitAfterLoad();
            }

            /// <summary>
            /// Events cover selection changes and personal and union count changes; the count
            /// handlers filter on the stored barrack kind.
            /// </summary>
            protected override void RegisterEvent()
            {
                EventMgr.I.RegisterEvent<int>(TEventType.SoldierSelectedIDChanged, OnSoldierSelectedIDChanged, this);
                EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.SoldierCountChanged, OnSoldierCountChanged,
                    this);
                EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.ShipSoldierCountChanged,
                    OnShipSoldierCountChanged,
                    this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
                OnClick = null;
            }

            private void InitAfterLoad()
            {
                mSoldierHead = new SoldierHeadTemplate(mGoSoldierHead);
            }

            private void OnBtnItemTrigger(GameObject go, PointerEventData data)
            {
                OnClick?.Invoke(mSoldierID);
            }

            /// <summary>
            /// Fills the cell for one soldier. A level above the producible maximum is greyed, and
            /// a count of 0 there becomes -1. The red marker shows only below the maximum with
            /// soldiers present. Example: max 5 and level 3 with 10 soldiers shows it; level 5 does
            /// not.
            /// </summary>
            public void SetSoldierInfo(
                UISoldierBarrackType barrackType,
                IDataProvider dataProvider,
                int soldierID,
                int count,
                bool selected,
                Action<int> onClick = null)
            {
                mBarrackType = barrackType;
                mDataProvider = dataProvider;
                mSoldierID = soldierID;

                //因为超过部队等级的兵种解锁显示会好点，所以count<0为临界解锁
                var cfg = CSoldier.I(soldierID);
                // The maximum comes from the provider for the config's type; UnionDataProvider
                // returns one maximum for all types.
                int maxLevel = mDataProvider.GetSoldierProduceMaxLevel(cfg.Type);
                if (cfg.Level > maxLevel && count == 0)
                {
                    count = -1;
                }

                mSoldierHead.Refresh(mSoldierID, count);
                mSoldierHead.SetGray(cfg.Level > maxLevel);
                OnClick = onClick;
                mGoSelect.SetActive(selected);
                mGoRed.SetActive(cfg.Level < maxLevel && count > 0);
            }

            /// <summary>
            /// Fired by the window whenever its selection changes; only the matching cell keeps its
            /// mark.
            /// </summary>
            private void OnSoldierSelectedIDChanged(int soldierID)
            {
                mGoSelect.SetActive(soldierID == mSoldierID);
            }

            private void OnSoldierCountChanged(IDictionary<int, int> changed)
            {
                if (mBarrackType != UISoldierBarrackType.Personal)
                {
                    return;
                }

                RefreshSoldierCount(changed);
            }

            private void OnShipSoldierCountChanged(IDictionary<int, int> changed)
            {
                if (mBarrackType != UISoldierBarrackType.Union)
                {
                    return;
                }

                RefreshSoldierCount(changed);
            }

            /// <summary>
            /// Only a cell whose soldier ID is in the changed map updates. It uses the new count as
            /// given, without the -1 adjustment that SetSoldierInfo applies.
            /// </summary>
            private void RefreshSoldierCount(IDictionary<int, int> changed)
            {
                if (changed.TryGetValue(mSoldierID, out int count))
                {
                    mSoldierHead.Refresh(mSoldierID, count);
                    var cfg = CSoldier.I(mSoldierID);
                    int maxLevel = mDataProvider.GetSoldierProduceMaxLevel(cfg.Type);
                    mGoRed.SetActive(cfg.Level < maxLevel && count > 0);
                }
            }
        }

        /// <summary>
        /// Personal data source backed by the player's metas. A type counts as unlocked when its
        /// building is unlocked. Recruits are never paused and permission always succeeds.
        /// </summary>
        public class PlayerDataProvider : Singleton<PlayerDataProvider>, IDataProvider
        {
            /// <summary>
            /// Counts the types in AllPlayerSoldierTypes whose mapped building is unlocked.
            /// </summary>
            public int UnlockedSoldierCount
            {
                get
                {
                    int count = 0;
                    var buildingMeta = G.Player.GetMeta<BuildingMeta>();
                    foreach (int type in SoldierConst.SoldierType.AllPlayerSoldierTypes)
                    {
                        int buildingID = CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(type);
                        if (buildingMeta.IsBuildingUnlocked(buildingID))
                        {
                            count++;
                        }
                    }

                    return count;
                }
            }

            public bool IsSoldierUnlocked(int type)
            {
                int buildingID = CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(type);
                return G.Player.GetMeta<BuildingMeta>().IsBuildingUnlocked(buildingID);
            }

            public bool CheckShowQueueSoldierItem(int soldierType)
            {
                return IsSoldierUnlocked(soldierType);
            }

            public int GetSoldierCount(int soldierID)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierCount(soldierID);
            }

            public int GetSoldierProduceMaxLevel(int soldierType)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierProduceMaxLevel(soldierType);
            }

            /// <summary>
            /// Personal capacity depends only on the type; isUpgrade does not change the result.
            /// </summary>
            public int GetSoldierProduceCapacity(int soldierType, bool isUpgrade = false)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierProduceCapacity(soldierType);
            }

            public bool IsRecruitPaused(int soldierType)
            {
                return false;
            }

            public alteria.SoldierRecruitInfo GetSoldierRecruitInfo(int soldierType)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitInfo(soldierType);
            }

            /// <summary>
            /// Returns the config's ProduceItem list. A missing config sends a "SoldierCfgNull"
            /// trace with the ID, type, unlock state, max level and reason, logs the same, and
            /// returns an empty array so callers loop zero times.
            /// </summary>
            public IReadOnlyList<int> GetProduceItem(int soldierID, string reason)
            {
                var cfg = CSoldier.I(soldierID);
                if (cfg != null)
                {
                    return cfg.ProduceItem;
                }

                int soldierType = SoldierConst.ParseSoldierID(soldierID).soldierType;
                var param = 
                    new Dictionary<string, string>()
                    {
                        {"soldierID", $"{soldierID}"},
                        {"soldierType", $"{soldierType}"},
                        {"unlocked", $"{IsSoldierUnlocked(soldierType)}"},
                        {"produceMaxLevel", $"{GetSoldierProduceMaxLevel(soldierType)}"},
                        {"reason", reason},
                    };
                Singleton<SdkManager>.Instance.TraceApplicationLog("SoldierCfgNull", param);
                D.I?.ErrorFormat("SoldierCfgNull: soldierID={0}, soldierType={1}, unlocked={2}, produceMaxLevel={3}, reason={4}",
                    soldierID, soldierType, IsSoldierUnlocked(soldierType), GetSoldierProduceMaxLevel(soldierType), reason);
                return Array.Empty<int>();
            }

            /// <summary>
            /// Per-unit costs in the same order as GetProduceItem.
            /// </summary>
            public IReadOnlyList<int> GetProduceItemCount(int soldierID)
            {
                return CSoldier.I(soldierID).ProduceItemCount;
            }

            public long GetProduceTime(int soldierID)
            {
                return CSoldier.I(soldierID).ProduceTime;
            }

            /// <summary>
            /// Counts storage items at White quality or above and leaves locked items out.
            /// </summary>
            public long GetRes(int resId)
            {
                return G.Player.GetMeta<StorageMeta>()
                    .GetItemNum(resId, lowQuality: alteria.ItemQualityType.White, useLockedItem: false);
            }

            public long GetSoldierRecruitTimeCost(int curSoldierID, int curCount)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitTimeCost(curSoldierID, curCount);
            }

            public long GetSoldierUpgradeTimeCost(int soldierID, int curCount, int targetSoldierID)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierUpgradeTimeCost(soldierID, curCount, targetSoldierID);
            }

            public long GetSoldierRecruitFastFinishGemCost(int soldierType)
            {
                return G.Player.GetMeta<SoldierMeta>().GetSoldierRecruitSpeedUpGemCost(soldierType);
            }

            public GameCommon.ErrorCode HasRecruitPermission()
            {
                return GameCommon.ErrCodeCommon.ErrCodeSuccess;
            }

            /// <summary>
            /// Forwards to SoldierMeta, shows the error tip on failure, and returns the code to the
            /// caller.
            /// </summary>
            public GameCommon.ErrorCode TryStartRecruitSoldier(int curSoldierID, int curCount, bool useGem,
                bool isUpgrade = false, int lowLevelSoldierID = -1)
            {
                var ret = G.Player.GetMeta<SoldierMeta>()
                    .TryStartRecruitSoldier(curSoldierID, curCount, useGem, isUpgrade, lowLevelSoldierID);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }

                return ret;
            }

            public GameCommon.ErrorCode TryCancelRecruitSoldier(int soldierType)
            {
                var ret = G.Player.GetMeta<SoldierMeta>().TryCancelRecruitSoldier(soldierType);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }

                return ret;
            }

            /// <summary>
            /// Fast finish is TryFinishRecruitSoldier with its gem flag set, the same call the
            /// claim button makes without it.
            /// </summary>
            public GameCommon.ErrorCode TryGemFastFinishRecruitSoldier(int soldierType)
            {
                var ret = G.Player.GetMeta<SoldierMeta>().TryFinishRecruitSoldier(soldierType, true);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }

                return ret;
            }
        }

        /// <summary>
        /// Union data source backed by UnionMeta. Every type counts as unlocked, and costs and
        /// times come from the config's Recruit* fields in place of Produce*.
        /// </summary>
        public class UnionDataProvider : Singleton<UnionDataProvider>, IDataProvider
        {
            public int UnlockedSoldierCount => SoldierConst.SoldierType.AllPlayerSoldierTypes.Count;

            public bool IsSoldierUnlocked(int type)
            {
                return true;
            }

            /// <summary>
            /// A queue item shows only when the player has a union ship, and either holds recruit
            /// permission or already has a recruit running for the type.
            /// </summary>
            public bool CheckShowQueueSoldierItem(int soldierType)
            {
                if (!IsSoldierUnlocked(soldierType))
                {
                    return false;
                }

                if (G.Player.GetMeta<UnionMeta>().UnionShipId <= 0)
                {
                    return false;
                }

                if (G.Player.GetMeta<UnionMeta>().CheckRecruitPermission(true))
                {
                    return true;
                }

                return GetSoldierRecruitInfo(soldierType) != null;
            }

            public int GetSoldierCount(int soldierID)
            {
                return G.Player.GetMeta<UnionMeta>().GetSoldierCount(soldierID);
            }

            /// <summary>
            /// The union has one producible maximum for all types; the argument does not change the
            /// result.
            /// </summary>
            public int GetSoldierProduceMaxLevel(int soldierType)
            {
                return G.Player.GetMeta<UnionMeta>().GetSoldierProduceMaxLevel();
            }

            /// <summary>
            /// An upgrade uses the full ship capacity. A recruit is also limited by the space left,
            /// with negatives clamped to 0. Example: capacity 1000 with 300 left gives 300; -20
            /// left gives 0.
            /// </summary>
            public int GetSoldierProduceCapacity(int soldierType, bool isUpgrade = false)
            {
                var meta = G.Player.GetMeta<UnionMeta>();
                int shipCapacity = meta.GetSoldierProduceCapacity();
                if (isUpgrade)
                {
                    return shipCapacity;
                }

                int leftCapacity = meta.GetSoldierLeftCapacity();
                return Math.Min(shipCapacity, Math.Max(0, leftCapacity));
            }

            /// <summary>
            /// Paused whenever the ship state does not allow recruiting, or when a running recruit
            /// has a pause start time set; with no recruit running and an available ship it is not
            /// paused.
            /// </summary>
            public bool IsRecruitPaused(int soldierType)
            {
                if (!G.Player.GetMeta<UnionMeta>().IsShipStateRecruitAvailable)
                {
                    return true;
                }

                var info = GetSoldierRecruitInfo(soldierType);
                if (info == null)
                {
                    return false;
                }

                return info.pauseStartTime > 0;
            }

            public alteria.SoldierRecruitInfo GetSoldierRecruitInfo(int soldierType)
            {
                return G.Player.GetMeta<UnionMeta>().GetSoldierRecruitInfo(soldierType);
            }

            /// <summary>
            /// Same missing-config handling as PlayerDataProvider, but returns the RecruitItem
            /// list.
            /// </summary>
            public IReadOnlyList<int> GetProduceItem(int soldierID, string reason)
            {
                var cfg = CSoldier.I(soldierID);
                if (cfg != null)
                {
                    return cfg.RecruitItem;
                }

                int soldierType = SoldierConst.ParseSoldierID(soldierID).soldierType;
                var param = 
                    new Dictionary<string, string>()
                    {
                        {"soldierID", $"{soldierID}"},
                        {"soldierType", $"{soldierType}"},
                        {"unlocked", $"{IsSoldierUnlocked(soldierType)}"},
                        {"produceMaxLevel", $"{GetSoldierProduceMaxLevel(soldierType)}"},
                        {"reason", reason},
                    };
                Singleton<SdkManager>.Instance.TraceApplicationLog("SoldierCfgNull", param);
                D.I?.ErrorFormat("SoldierCfgNull: soldierID={0}, soldierType={1}, unlocked={2}, produceMaxLevel={3}, reason={4}",
                    soldierID, soldierType, IsSoldierUnlocked(soldierType), GetSoldierProduceMaxLevel(soldierType), reason);
                return Array.Empty<int>();
            }

            public IReadOnlyList<int> GetProduceItemCount(int soldierID)
            {
                return CSoldier.I(soldierID).RecruitCount;
            }

            public long GetProduceTime(int soldierID)
            {
                return CSoldier.I(soldierID).RecruitTime;
            }

            /// <summary>
            /// Reads the union's resource stock rather than the player's storage.
            /// </summary>
            public long GetRes(int resId)
            {
                return G.Player.GetMeta<UnionMeta>().GetUnionRes(resId);
            }

            public long GetSoldierRecruitTimeCost(int curSoldierID, int curCount)
            {
                return G.Player.GetMeta<UnionMeta>().GetSoldierRecruitTimeCost(curSoldierID, curCount);
            }

            public long GetSoldierUpgradeTimeCost(int soldierID, int curCount, int targetSoldierID)
            {
                return G.Player.GetMeta<UnionMeta>().GetSoldierUpgradeTimeCost(soldierID, curCount, targetSoldierID);
            }

            public long GetSoldierRecruitFastFinishGemCost(int soldierType)
            {
                return G.Player.GetMeta<UnionMeta>().GetSoldierRecruitFastFinishGemCost(soldierType);
            }

            public GameCommon.ErrorCode HasRecruitPermission()
            {
                return G.Player.GetMeta<UnionMeta>().CheckRecruitPermission(true, true);
            }

            /// <summary>
            /// Gem recruiting is refused with ErrCodeParamError and no tip. Authority denial shows
            /// a tip that depends on isUpgrade, a full ship shows its own tip, and any other error
            /// uses the generic tip.
            /// </summary>
            public GameCommon.ErrorCode TryStartRecruitSoldier(int curSoldierID, int curCount, bool useGem,
                bool isUpgrade = false, int lowLevelSoldierID = -1)
            {
                if (useGem)
                {
                    return GameCommon.ErrCodeCommon.ErrCodeParamError;
                }

                var ret = G.Player.GetMeta<UnionMeta>()
                    .TryStartRecruitSoldier(curSoldierID, curCount, isUpgrade, lowLevelSoldierID);
                if (!ret)
                {
                    if (ret == GameCommon.ErrCode.ErrCodeUnionAuthorityDenied)
                    {
                        UIHelper.PopTips(isUpgrade
                            ? "Text_Union_Soldier_prompt_tips"
                            : "Text_Guild_Sailor_recruit_tips1");
                    }
                    else if (ret == GameCommon.ErrCode.ErrCodeSoldierCapacityNotEnough)
                    {
                        UIHelper.PopTips("Text_Guild_Sailor_full");
                    }
                    else
                    {
                        UIHelper.PopErrCodeTips(ret);
                    }
                }

                return ret;
            }

            public GameCommon.ErrorCode TryCancelRecruitSoldier(int soldierType)
            {
                var ret = G.Player.GetMeta<UnionMeta>().TryCancelRecruitSoldier(soldierType);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }

                return ret;
            }

            /// <summary>
            /// Gem fast finish passes false to TryGemSpeedUpRecruitSoldier; the ship speed-up
            /// button passes true.
            /// </summary>
            public GameCommon.ErrorCode TryGemFastFinishRecruitSoldier(int soldierType)
            {
                var ret = G.Player.GetMeta<UnionMeta>().TryGemSpeedUpRecruitSoldier(soldierType, false);
                if (!ret)
                {
                    UIHelper.PopErrCodeTips(ret);
                }

                return ret;
            }
        }

        /// <summary>
        /// Everything the window, its list cells and the upgrade popup need about one barracks.
        /// Both providers implement it, and the ErrorCode results are tested with ! to detect
        /// failure.
        /// </summary>
        public interface IDataProvider
        {
            int UnlockedSoldierCount { get; }
            bool IsSoldierUnlocked(int type);
            bool CheckShowQueueSoldierItem(int soldierType);
            int GetSoldierCount(int soldierID);
            int GetSoldierProduceMaxLevel(int soldierType);
            int GetSoldierProduceCapacity(int soldierType, bool isUpgrade = false);
            bool IsRecruitPaused(int soldierType);
            alteria.SoldierRecruitInfo GetSoldierRecruitInfo(int soldierType);
            IReadOnlyList<int> GetProduceItem(int soldierID, string reason);
            IReadOnlyList<int> GetProduceItemCount(int soldierID);
            long GetProduceTime(int soldierID);
            long GetRes(int resId);
            long GetSoldierRecruitTimeCost(int curSoldierID, int curCount);
            long GetSoldierUpgradeTimeCost(int soldierID, int curCount, int targetSoldierID);
            long GetSoldierRecruitFastFinishGemCost(int soldierType);
            GameCommon.ErrorCode HasRecruitPermission();

            GameCommon.ErrorCode TryStartRecruitSoldier(int curSoldierID, int curCount, bool useGem,
                bool isUpgrade = false, int lowLevelSoldierID = -1);

            GameCommon.ErrorCode TryCancelRecruitSoldier(int soldierType);
            GameCommon.ErrorCode TryGemFastFinishRecruitSoldier(int soldierType);
        }
    }
}
