/*
 * Shows one building's details in a popup: name, level, background, hero spine and a random speech
 * line, plus a level/star switch whose page shows costs, requirements, an upgrade progress bar and
 * the buttons to start, speed up, ask for help or finish an upgrade. The outer window keeps the
 * selected building ID and tab state and redraws through RefreshUI, which picks the star/level
 * tab. RefreshBasicInfoUI passes the building ID, the upgrade type and the window's own RefreshUI
 * and RefreshBottom as callbacks to whichever of the two UIPageInfo widgets is showing. Game
 * events for resources, storage, upgrades, gifts, heroes and soldier equipment re-run parts of
 * these refreshes, and the previous/next buttons step through unlocked buildings in config order.
 * The page widget reads all upgrade state from BuildingMeta on each refresh and runs its own
 * countdown timers and slider tween, which it stops before restarting them and when it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Animancer;
using alteria;
using DG.Tweening;
using DG.Tweening.Core;
using Cysharp.Threading.Tasks;
using Entity.Player;
using Framework;
using Game;
using Game.Extensions;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using GameEvent;
using Logic;
using Red;
using Sirenix.Utilities;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Utils;
using static BehaviorDesigner.Runtime.Tasks.Guide;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Services.Effect;
using GARBEZO.Localization;


namespace UI
{
    /// <summary>
    /// Popup bound to a prefab and fed UIBuildingData. OnShown copies the building ID, the switch
    /// permission, the queue index and the upgrade type out of Data, and from then on these fields,
    /// not Data, drive every refresh, so previous/next can change mBuildingID without touching
    /// Data.
    /// </summary>
    [Identifier(-543621399)]
    [UIDescribe("Assets/Res/UI/Prefab/Building/UIBuildingPopup.prefab", "Window", UILabel.Popup)]
    public class UIBuildingPopup : UIBase<UIBuildingData>
    {
        /// <summary>
        /// TAB_INFO and TAB_BLUEPRINTS index the main tab group. mCurTab holds the tab currently
        /// shown and is forced back to TAB_INFO for buildings whose config type is not 2 (see
        /// RefreshLevelInfoUI).
        /// </summary>
        public const int TAB_INFO = 0;
        private int mCurTab = 0;
            
            
        public const int TAB_BLUEPRINTS = 1;

        /// <summary>
        /// STARTAP_LEVEL and STARTAP_STAR index the level/star tab group. GetUpgradeType maps the
        /// current one to BuildingUpgradeType.Level or Star, and the page widgets are refreshed
        /// with that type.
        /// </summary>
        public const int STARTAP_LEVEL = 0;
        public const int STARTAP_STAR = 1;

        private int mStarTapCurTab = 0;
        
        /// <summary>
        /// Building currently displayed; set from Data in OnShown and replaced by
        /// GetAnotherBuildingID when the previous/next buttons are used.
        /// </summary>
        private int mBuildingID;
        /// <summary>
        /// When false, the previous/next buttons are hidden on every outer RefreshBottom.
        /// </summary>
        private bool mCanSwitchUpgrade;
        /// <summary>
        /// Upgrade queue slot passed on to StartUpgradeBuilding; a value of zero or more also turns
        /// on the upgrade-button guide for the first refresh after showing.
        /// </summary>
        private int mUpgradeQueueIdx;

        /// <summary>
        /// Typewriter for the speech bubble; OnHidden and the mask click skip it to the end.
        /// </summary>
        private UITypeWriterEffect mWriterEffect;

        /// <summary>
        /// Reward bubble toggled by the reward button; RefreshBasicInfoUI, the mask click and
        /// OnHidden close it.
        /// </summary>
        private UIBuildingUpRewardBubble mBuildingUpRewardBubble;

        /// <summary>
        /// Unlocked blueprints for the blueprint tab; replaced and sorted on each
        /// RefreshBluePrintsUI call and indexed by ProvideData.
        /// </summary>
        private List<BlueprintData> mUnlockList = new List<BlueprintData>();

        /// <summary>
        /// True only during OnShown's RefreshUI call; reset to false right after, so later
        /// refreshes don't start the guide again.
        /// </summary>
        private bool mGuideFlag;
        /// <summary>
        /// Handle of the hero spine effect; it is released before a new one is created in RefreshUI
        /// and when the window is hidden.
        /// </summary>
        private EffectManager.EffectHandler mSpineHandler;
        /// <summary>
        /// Whether the requirement block starts visible. It is reset to true on show and on
        /// previous/next, while the page widget keeps and toggles its own copy.
        /// </summary>
        private bool mShowRequirement;

        /// <summary>
        /// Number of sub-star marks in the star-up row; RefreshStarItem lights the first mStarStep
        /// of them.
        /// </summary>
        private const int STAR_STEP_NUM = 5;
        private int mStarStep = 0;

        /// <summary>
        /// Soldier type widgets on the two equipment buttons; they are created in OnLoad and filled
        /// by RefreshEquipGroupUI.
        /// </summary>
        private SoldierType mArmsSoldierType;
        
        private SoldierType mArmorSoldierType;

        /// <summary>
        /// Two instances of the same page widget, one for the level tab and one for the star tab.
        /// mShowPageInfo points at the one in use, and RefreshBasicInfoUI, the mask click and
        /// union-help events forward to it.
        /// </summary>
        private UIPageInfo mLevelPageInfo;
        private UIPageInfo mStarPageInfo;
        private UIPageInfo mShowPageInfo;
        /// <summary>
        /// Optional component on the window; when present, OnShown gives it the resource IDs to
        /// show at the top.
        /// </summary>
        private UITopResourceActiveConfig mTopResourceActiveConfig;

        protected GameObject mGoSpeech;
        protected GameObject mGoUIMask;
        protected GameObject mGoPageBluprints;
        protected GameObject mGoItem;
        protected GameObject mGoPageInfo;
        protected GameObject mGoReward;
        protected GameObject mGoRewardInfo;
        protected GameObject mGoTabs;
        protected GameObject mGoBtnSwitch;
        protected GameObject mGoHeroSpine;
        protected GameObject mGoBtnReturnTavern;
        protected GameObject mGoLevelInfo;
        protected GameObject mGoStarTaps;
        protected GameObject mGoItem1;
        protected GameObject mGoStarInfo;
        protected GameObject mGoEquipGroup;
        protected GameObject mGoArmsSoldierType;
        protected GameObject mGoSoldier1;
        protected GameObject mGoArmorSoldierType;
        protected GameObject mGoStarPageInfo;
        protected GARBEZOImage mImageWorkerPortrait;
        protected GARBEZOText mTextBuildingName;
        protected GARBEZOText mTextBuildingLevel;
        protected GARBEZOText mTextSpeech;
        protected GARBEZOText mTextBuildingDesc;
        protected GARBEZOImage mImageBuildingIcon;
        protected LoopVerticalScrollRect mLoopVerticalScrollRectPageBluprints;
        protected TabGroupController mTabGroupControllerTabs;
        protected GARBEZOImage mImageBuildingBG;
        protected GARBEZOImage mImageSwitch;
        protected GARBEZORawImage mImageBuildingBGBlur;
        protected TabGroupController mTabGroupControllerStarTaps;
        protected ChildGroupController mChildGroupControllerStarUp;
        protected GARBEZOText mGARBEZOTextStarAfter;
        protected GARBEZOText mGARBEZOTextBuildingName;
        protected GARBEZOText mGARBEZOTextStarBefore;
        protected GARBEZOImage mGARBEZOImageArmsEquipBG;
        protected GARBEZOImage mGARBEZOImageArmorEquipBG;
        protected GARBEZOText mGARBEZOTextArmsText;
        protected GARBEZOText mGARBEZOTextArmorText;
        protected GameObject mBtnClose;
        protected GameObject mBtnPrevious;
        protected GameObject mBtnNext;
        protected GameObject mBtnReward;
        protected GameObject mBtnSwitch;
        protected GameObject mBtnReturnTavern;
        protected GameObject mBtnBtnCitySkin;
        protected GameObject mBtnBtnCityDefense;
        protected GameObject mBtnBtnCrew;
        protected GameObject mBtnEquipArmsBtn;
        protected GameObject mBtnEquipArmorBtn;
        protected GameObject mBtnBuildingPack;
        protected GameObject mBtnBuildingProp;

        /// <summary>
        /// One sub-star mark in the star-up row; the child group controller creates it and
        /// RefreshStarItem binds it.
        /// </summary>
        [UINodeDescribe(typeof(UIBuildingPopup), "Root/Dynamic/Animation/StarInfo/Top/StarUp/Item")]
        class StarItem : UIWidget
        {
            private GameObject mGoNot;
            public GameObject GoNot => mGoNot;
            private GameObject mGoLight;
            public GameObject GoLight => mGoLight;

            public StarItem()
            {
            }

            public StarItem(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                // Child nodes are resolved when the widget loads, so BindData needs OnLoad to have
                // run first.
                OnAutoLoad();
            }

            /// <summary>
            /// Exactly one of the two child objects is active: the light one when light is true,
            /// the other one when it is false.
            /// </summary>
            public void BindData(bool light)
            {
                mGoNot.SetActive(!light);
                mGoLight.SetActive(light);
            }

            private void OnAutoLoad()
            {
                mGoNot = mGo.FindByFullPath("BG/Not");
                mGoLight = mGo.FindByFullPath("BG/Light");
            }
        }
        
        /// <summary>
        /// Upgrade panel used twice, once for the level tab and once for the star tab. Each
        /// RefreshView call stores the building, the upgrade type, the queue slot, the guide flag
        /// and two callbacks, then rebuilds the content state, the cost and buttons, the progress
        /// slider and the titles from BuildingMeta.
        /// </summary>
        [UINodeDescribe(typeof(UIBuildingPopup), "Root/Dynamic/Animation/pageinfo")]
        class UIPageInfo : UIWidget
        {
            /// <summary>
            /// Material cell whose use action opens the item's obtain sources through
            /// UIHelper.ShowItemObtain instead of the base item behaviour.
            /// </summary>
            class MaterialItem : UI.MaterialItem
            {
                public MaterialItem() { }
                /// <summary>
                /// A cell made from an existing object binds its children at once by calling OnLoad
                /// here.
                /// </summary>
                public MaterialItem(GameObject go)
                {
                    mGo = go;
                    OnLoad();
                }

                protected override void UseItem(int resID, long itemCount)
                {
                    UIHelper.ShowItemObtain(resID);
                }
            }
            
            
            /// <summary>
            /// Page-local copy of the requirement visibility; RefreshView sets it and the condition
            /// switch button flips it.
            /// </summary>
            private bool mShowRequirement;
            private int mBuildingID;
            /// <summary>
            /// Upgrade type chosen by the outer tab. Cost, max and upgradability checks use it,
            /// while the titles and the help request use the type of an upgrade already running.
            /// </summary>
            private BuildingConst.BuildingUpgradeType mUpgradeType;
            private UIBuildingFuncInfo mBuildingFuncInfo;
            private UIBtnGemUnlock mBtnGemUnlock;
            private UIBtnGemUnlock mBtnGemSpeedup;
            private UIBuildingUpDiscount mBuildingUpDiscount;
            private UIRequirement mUIRequirement;
            private BtnUpgrade mBtnUpgrade;
            /// <summary>
            /// DOTween tween that moves the slider to 1 over the remaining time; ReleaseTween kills
            /// it before any new one starts.
            /// </summary>
            private Tweener mSliderUpgradeTween;
            private int mUpgradeQueueIdx;
            private bool mGuideFlag;
            /// <summary>
            /// mRefreshUIAction is the outer RefreshUI, called with false when the break countdown
            /// ends; mRefreshBottomAction is the outer RefreshBottom, called after every page
            /// RefreshBottom.
            /// </summary>
            private Action<bool> mRefreshUIAction;
            private Action mRefreshBottomAction;

            private GameObject mGoBtnsRoot;
            private GameObject mGoBtnFinish;
            private GameObject mGoOr;
            private GameObject mGoUIBuildingFuncInfo;
            private GameObject mGoBtnGemSpeedup;
            private GameObject mGoDiscount;
            private GameObject mGoBtnHelp;
            private GameObject mGoBtnSpeedup;
            private GameObject mGoUIRequirement;
            private GameObject mGoContentNotMax;
            private GameObject mGoContentMaxLevel;
            private GameObject mGoRequirement;
            private GameObject mGoCost;
            private GameObject mGoBtnUpgrade;
            private GameObject mGoContentBreak;
            private GameObject mGoMaterialItemTemplate;
            private GameObject mGoBtnGemUnlock;
            private GameObject mGoBtnConditionSwitch;
            private GameObject mGoTipsRequirement;
            private Slider mSliderUpgrade;
            private GARBEZOText mTextTime;
            private GARBEZOText mTextAllowTime;
            private UIBubbleTipsBind mBreakBubbleTipsBindInfo;
            private LoopVerticalScrollRect mLoopScrollMaterialList;
            private GARBEZOText mGARBEZOTextTxtUpgradingTitle;
            private GARBEZOText mGARBEZOTextTxtCostTitle;
            private GARBEZOText mGARBEZOTextTxtRequirememtTitle;
            private GARBEZOText mGARBEZOTextBtnUpgradeTxt;
            private GARBEZOText mGARBEZOTextBtnUnlockTitle;
            private GameObject mBtnFinish;
            private GameObject mBtnHelp;
            private GameObject mBtnSpeedup;
            private GameObject mBtnBreak;
            private GameObject mBtnConditionSwitch;

            public GameObject GoBtnsRoot => mGoBtnsRoot;
            public GameObject GoBtnFinish => mGoBtnFinish;
            public GameObject GoOr => mGoOr;
            public GameObject GoUIBuildingFuncInfo => mGoUIBuildingFuncInfo;
            public GameObject GoBtnGemSpeedup => mGoBtnGemSpeedup;
            public GameObject GoDiscount => mGoDiscount;
            public GameObject GoBtnHelp => mGoBtnHelp;
            public GameObject GoBtnSpeedup => mGoBtnSpeedup;
            public GameObject GoUIRequirement => mGoUIRequirement;
            public GameObject GoContentNotMax => mGoContentNotMax;
            public GameObject GoContentMaxLevel => mGoContentMaxLevel;
            public GameObject GoRequirement => mGoRequirement;
            public GameObject GoCost => mGoCost;
            public GameObject GoBtnUpgrade => mGoBtnUpgrade;
            public GameObject GoContentBreak => mGoContentBreak;
            public GameObject GoMaterialItemTemplate => mGoMaterialItemTemplate;
            public GameObject GoBtnGemUnlock => mGoBtnGemUnlock;
            public GameObject GoBtnConditionSwitch => mGoBtnConditionSwitch;
            public GameObject GoTipsRequirement => mGoTipsRequirement;
            public Slider SliderUpgrade => mSliderUpgrade;
            public GARBEZOText TextTime => mTextTime;
            public GARBEZOText TextAllowTime => mTextAllowTime;
            public UIBubbleTipsBind BreakBubbleTipsBindInfo => mBreakBubbleTipsBindInfo;
            public LoopVerticalScrollRect LoopScrollMaterialList => mLoopScrollMaterialList;
            public GARBEZOText GARBEZOTextTxtUpgradingTitle => mGARBEZOTextTxtUpgradingTitle;
            public GARBEZOText GARBEZOTextTxtCostTitle => mGARBEZOTextTxtCostTitle;
            public GARBEZOText GARBEZOTextTxtRequirememtTitle => mGARBEZOTextTxtRequirememtTitle;
            public GARBEZOText GARBEZOTextBtnUpgradeTxt => mGARBEZOTextBtnUpgradeTxt;
            public GARBEZOText GARBEZOTextBtnUnlockTitle => mGARBEZOTextBtnUnlockTitle;
            public GameObject BtnFinish => mBtnFinish;
            public GameObject BtnHelp => mBtnHelp;
            public GameObject BtnSpeedup => mBtnSpeedup;
            public GameObject BtnBreak => mBtnBreak;
            public GameObject BtnConditionSwitch => mBtnConditionSwitch;

            public UIPageInfo()
            {
            }

            public UIPageInfo(GameObject go)
            {
                GameObject = go;
            }

            /// <summary>
            /// Nodes are resolved first because each AddSingle call below wraps one of the objects
            /// found in OnAutoLoad.
            /// </summary>
            protected override void OnLoad()
            {
                OnAutoLoad();

                mBuildingFuncInfo = (UIBuildingFuncInfo)WidgetContainer.AddSingle<UIBuildingFuncInfo>(mGoUIBuildingFuncInfo);

                mBtnGemUnlock = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoBtnGemUnlock);
                mBtnGemSpeedup = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoBtnGemSpeedup);
                mBuildingUpDiscount = (UIBuildingUpDiscount)WidgetContainer.AddSingle<UIBuildingUpDiscount>(mGoDiscount);
                mUIRequirement = (UIRequirement)WidgetContainer.AddSingle<UIRequirement>(mGoUIRequirement);
                mBtnUpgrade = (BtnUpgrade)WidgetContainer.AddSingle<BtnUpgrade>(mGoBtnUpgrade);
                // Both the upgrade button and the gem unlock button go through
                // StartUpgradeBuilding and differ only in the gem flag.
                mBtnUpgrade.onClick += OnBtnUpgradeClick;
                
                // The loop scroll builds MaterialItem cells from the template and asks
                // ProvideMaterialItemData for each index; RefreshUpgradeInfoUI sets the row count.
                LoopScrollFactory.Create<MaterialItem>(mLoopScrollMaterialList, mGoMaterialItemTemplate, ProvideMaterialItemData);
            }

            /// <summary>
            /// Both countdowns and the slider tween are stopped so no timer or tween callback
            /// touches the page while it is hidden; the material cells are cleared as well.
            /// </summary>
            protected override void OnHide()
            {
                base.OnHide();

                UIHelper.StopTiming(mTextTime);
            
                UIHelper.StopTiming(mTextAllowTime);

                ReleaseTween();
                
                mLoopScrollMaterialList.ClearCells();
            }
            
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                // Speed-up changes only rebuild the slider and soldier equipment changes only
                // re-check requirements; both handlers filter to the page's own building.
                EventMgr.I.RegisterEvent<int>(TEventType.BuildingSpeedUpTimeChanged, OnBuildingSpeedUpTimeChanged, this);
                EventMgr.I.RegisterEvent<int, int>(TEventType.SoldierEquipChanged, OnSoldierEquipChanged, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                // One call removes every handler this widget registered, because each was
                // registered with this as its owner.
                EventMgr.I.UnregisterEvent(this);
            }

            /// <summary>
            /// Entry point from the outer window. Callers pass the current building, the tab's
            /// upgrade type and the callbacks, and the page and its child widgets are shown again
            /// before anything is refreshed.
            /// </summary>
            public void RefreshView(
                int buildingID,
                BuildingConst.BuildingUpgradeType upgradeType,
                int upgradeQueueIdx,
                bool guideFlag,
                bool showRequirement,
                Action<bool> refreshUIAction,
                Action refreshBottomAction)
            {
                if (!IsActive)
                {
                    Show();
                }

                mUIRequirement.Show();
                mBuildingFuncInfo.Show();
                mBtnGemUnlock.Show();
                mBtnGemSpeedup.Show();
                
                
                
                // Countdowns from the previous building or tab are stopped before the new state is
                // stored, so a running timer never writes into the new view.
                UIHelper.StopTiming(mTextTime);
                
                UIHelper.StopTiming(mTextAllowTime);
                mBuildingID = buildingID;
                mUpgradeType = upgradeType;
                mUpgradeQueueIdx = upgradeQueueIdx;
                mShowRequirement = false;
                // 倒计时开始前必须刷新出来
                mGuideFlag = guideFlag;
                mShowRequirement = showRequirement;
                mRefreshUIAction = refreshUIAction;
                mRefreshBottomAction = refreshBottomAction;

                // Content state comes first, then cost and buttons, then the slider, and the
                // titles last. The slider's OnTimeEnd path calls RefreshBottom, which runs
                // RefreshUpgradeInfoUI a second time.
                RefreshPageInfoUI();
                RefreshUpgradeInfoUI();
                RefreshUpgradeSlider();
                RefreshInfoByUpgradeType();
            }

            public void RefreshInfoByUpgradeType()
            {
                // An upgrade already running decides the type; the stored tab type is used only
                // when GetBuildingUpgradeInfo returns null.
                DataModel.BuildingUpgradeInfo upgradeInfo = G.Player.GetMeta<BuildingMeta>().GetBuildingUpgradeInfo(mBuildingID);
                BuildingConst.BuildingUpgradeType type = upgradeInfo != null ? upgradeInfo.upgradeType : mUpgradeType;
                
                // The titles are given localization keys. The Level branch uses the same key for
                // the cost title and the requirement title.
                if (type == BuildingConst.BuildingUpgradeType.Level)
                {
                    mGARBEZOTextTxtUpgradingTitle.text = "Text_building_upgrading";
                    mGARBEZOTextTxtCostTitle.text = "Text_Build_Upgrade_cost_title";
                    mGARBEZOTextTxtRequirememtTitle.text = "Text_Build_Upgrade_cost_title";
                    mGARBEZOTextBtnUnlockTitle.text = "Text_Level_Up_Now_UI";
                    mGARBEZOTextBtnUpgradeTxt.text = "Text_Level_Up_UI";
                }
                else
                {
                    mGARBEZOTextTxtUpgradingTitle.text = "Text_Building_Star_Up_Now";
                    mGARBEZOTextTxtCostTitle.text = "Text_Building_Star_Up_Cost";
                    mGARBEZOTextTxtRequirememtTitle.text = "Text_Building_Star_Up_Condition";
                    mGARBEZOTextBtnUnlockTitle.text = "Text_Building_Star_Up_Btn";
                    mGARBEZOTextBtnUpgradeTxt.text = "Text_Building_Star_Up_Btn_2";
                }
            }
            
            
            /// <summary>
            /// Lets the outer mask click close the discount bubble of whichever page is showing.
            /// </summary>
            public void BuildingUpDiscountHideBubble()
            {
                mBuildingUpDiscount.HideBubble();
            }

            /// <summary>
            /// Events for other buildings are ignored. For this building only the slider and the
            /// countdown are rebuilt, since a new speed-up total changes the remaining time.
            /// </summary>
            private void OnBuildingSpeedUpTimeChanged(int buildingID)
            {
                if (buildingID != mBuildingID)
                {
                    return;
                }
                
                RefreshUpgradeSlider();
            }
            
            private void OnSoldierEquipChanged(int soldierEquipId, int level)
            {
                // Only buildings of config type 4 react. For them the cost and requirement view is
                // rebuilt, and that view includes the soldier equipment levels read in
                // RefreshUpgradeInfoUI.
                if (G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID).Type != 4)
                {
                    return;
                }
                
                RefreshUpgradeInfoUI();
            }
            

            /// <summary>
            /// Row 0 is the resource 1001 row when the value from GetBuildingUpgradeGoldCost is
            /// positive; the other rows map to pairs in the flat cost list [id, count, id, count,
            /// ...]. Example: cost [a, 3, b, 5] with a positive gold cost gives three rows, and
            /// index 2 becomes realIndex 1 and shows b with count 5.
            /// </summary>
            void ProvideMaterialItemData(MaterialItem item, int index)
            {
                item.OwnerName = "UIBuildingPopup.UIPageInfo";
                BuildingMeta buildingMeta = G.Player.GetMeta<BuildingMeta>();
                long goldCost = buildingMeta.GetBuildingUpgradeGoldCost(mBuildingID, mUpgradeType);
                if(index == 0 && goldCost > 0)
                {
                    item.RefreshUI(1001, goldCost);
                    return;
                }

                IReadOnlyList<int> cost = buildingMeta.GetBuildingUpgradeCostMaterial(mBuildingID, mUpgradeType);
                // Without the 1001 row, realIndex equals index, so index 0 reads cost[0] and
                // cost[1].
                int realIndex = index - (goldCost > 0 ? 1 : 0);
                item.RefreshUI(cost[realIndex * 2], cost[realIndex * 2 + 1]);
            }

            #region UpgradeBreak

            /// <summary>
            /// Fills the break content. The bubble text carries the current player level limit, and
            /// the countdown targets the next limit time that WorldTrendMeta returns for the
            /// current level of building 1426001.
            /// </summary>
            void RefreshBreakUI()
            {
                UIHelper.StopTiming(mTextAllowTime);
                int maxUnlockLevel = G.Player.GetMeta<WorldTrendMeta>().PlayerLvLimit;
                mBreakBubbleTipsBindInfo.dkDesc = LocalizationMgr.Format("Text_SeaLevel_Desc", maxUnlockLevel);
                int breakingBuildLevel = G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(1426001);
                long nextPlayerLevelLimitTime = G.Player.GetMeta<WorldTrendMeta>().GetNextPlayerLevelLimitTime(breakingBuildLevel);
                // Times use the same unit as GameTime.Time. A result of zero or less means the
                // next limit time has already passed, so the finish text is set and no countdown
                // starts.
                long leftTime = nextPlayerLevelLimitTime - GameTime.Time;
                if (leftTime <= 0)
                {
                    mTextTime.text = "Text_CountDown_Finish"; 
                    return;
                }
                mTextTime.text = LocalizationMgr.Format("Text_SeaLevel_Limit_Time", UIHelper.GetFormatTime(leftTime,
                    true, true, true));

                // The countdown runs to the absolute end time; OnUpdateBreakTimeFormat renders
                // each tick and OnBreakTimeEnd runs when it reaches zero.
                UIHelper.StartTiming(mTextAllowTime, 
                    nextPlayerLevelLimitTime, null, 
                    "Text_CountDown_Finish", 
                    true, 
                    OnBreakTimeEnd, 
                    OnUpdateBreakTimeFormat);
            }
           
            /// <summary>
            /// Calls the outer RefreshUI with showSpeech false, so the window redraws once the
            /// limit time passes.
            /// </summary>
            private void OnBreakTimeEnd()
            {
                mRefreshUIAction?.Invoke(false);
            }
           
            private string OnUpdateBreakTimeFormat(long leftTime)
            {
                return LocalizationMgr.Format("Text_SeaLevel_Limit_Time", UIHelper.GetFormatTime(leftTime,
                    true, true, true));
            }

            #endregion


            /// <summary>
            /// Hides the discount, the button root, the requirement block, the tips, the cost block
            /// and the condition switch first, then turns on only what the current state needs. At
            /// max level or star, everything stays hidden.
            /// </summary>
            private void RefreshUpgradeInfoUI()
            {
                BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
                bool isMax = buildMgr.CheckIsMax(mBuildingID, mUpgradeType);     
                mBuildingUpDiscount.Hide();
                mGoBtnsRoot.SetActive(false);
                mGoRequirement.SetActive(false);
                mGoTipsRequirement.SetActive(false);
                mGoCost.SetActive(false);
                mGoBtnConditionSwitch.SetActive(false);

                if (isMax)
                {
                    return;
                }

                // Three cases follow: idle and upgradable, idle but blocked, or already upgrading.
                bool isUpgrading = buildMgr.IsBuildingUpgrading(mBuildingID);
                if (!isUpgrading)
                {
                    IReadOnlyList<int> cost = buildMgr.GetBuildingUpgradeCostMaterial(mBuildingID, mUpgradeType);
                    int discount = buildMgr.GetBuildingUpgradeDiscount(mBuildingID, mUpgradeType);
                    long timeCost = buildMgr.GetBuildingUpgradeCfgTime(mBuildingID, mUpgradeType);
                    long goldCost = buildMgr.GetBuildingUpgradeGoldCost(mBuildingID, mUpgradeType);
                    // One row per [id, count] pair plus a leading 1001 row when the gold cost is
                    // positive. For example, six entries and a positive gold cost give 3 + 1 = 4
                    // rows.
                    mLoopScrollMaterialList.totalCount = cost.Count / 2 + (goldCost > 0 ? 1 : 0);
                    mLoopScrollMaterialList.RefreshCells();
                    mGoCost.SetActive(true);
                    if (discount > 0)
                    {
                        mBuildingUpDiscount.Show(mBuildingID);
                    }
                    else
                    {
                        mBuildingUpDiscount.Hide();
                    }

                    // The result converts to bool. True shows the upgrade and gem-unlock buttons;
                    // false shows the condition switch and, for the precondition error, the
                    // requirement list.
                    var errorCode = buildMgr.IsBuildingUpgradable(mBuildingID, mUpgradeType);
                    if (errorCode)
                    {
                        mGoBtnsRoot.SetActive(true);
                        mGoOr.SetActive(true);
                        mGoBtnGemUnlock.SetActive(true);
                        mGoBtnGemSpeedup.SetActive(false);
                        mGoBtnSpeedup.SetActive(false);
                        mGoBtnFinish.SetActive(false);
                        mGoBtnHelp.SetActive(false);
                        mGoBtnUpgrade.SetActive(true);

                        long cost1Sec = timeCost;
                        long leftTime = buildMgr.GetBuildingUpgradeTime(mBuildingID, mUpgradeType);
                        mBtnUpgrade.Refresh(cost1Sec,
                            leftTime);
                        // The gem price is the remaining time in minutes times the per-minute
                        // rate, rounded up. Example: 61,000 ms at 10 per minute gives 1.0167 × 10
                        // = 10.17, charged as 11.
                        long gemCost =(long)Math.Ceiling(leftTime / 60000f *
                            CConstCfg.Instance.BuildingLevelupDiamondPerMinute);
                        mBtnGemUnlock.ShowGem(gemCost, OnGemUnlock, null, true);

                        // With the guide flag set, a guide is started on the upgrade button,
                        // addressed by its hierarchy path relative to this page's root. It runs
                        // with CancellationToken.None and is not awaited.
                        if (mGuideFlag)
                        {
                            string btnPath = GARBEZO.Common.GetHierarchyPath(mBtnUpgrade.GameObject.transform, GameObject.transform);
                            var tmp = new CustomGuideActionCfg();
                            var targetCfg = new CustomerGuideTargetCfg()
                            {
                                ownerName = nameof(UIBuildingPopup),
                                targetPath = btnPath,
                                arrowDir = GuideArrowDir.Top,
                            };
                            UIHelper.GuideAsync(tmp, targetCfg, CancellationToken.None).Forget();
                        }
                    }
                    else
                    {
                        IReadOnlyList<int> requiredBuildingLevels = buildMgr.GetBuildingUpgradeBuildingLevel(mBuildingID, mUpgradeType);
                        IReadOnlyList<int> requiredBuildingStars = buildMgr.GetBuildingUpgradeBuildingStar(mBuildingID, mUpgradeType);
                        IReadOnlyList<int> requiredSoldierEquipLevel = buildMgr.GetBuildingUpgradeSoldierEquip(mBuildingID, mUpgradeType);
                        
                        mGoBtnConditionSwitch.SetActive(true);
                        // Other failure codes leave only the condition switch visible. For this
                        // code the requirement block appears only while mShowRequirement is true.
                        if (errorCode == ErrCode.ErrCodeBuildingPreConditionNotMet)
                        {
                            mGoRequirement.SetActive(mShowRequirement);
                            mUIRequirement.ShowRequirement(requiredBuildingLevels, null, requiredBuildingStars, requiredSoldierEquipLevel);
                        }
                    }
                }
                else
                {
                    mGoBtnsRoot.SetActive(true);
                    mBuildingUpDiscount.Hide();
                    mGoOr.SetActive(false);
                    mGoBtnGemUnlock.SetActive(false);
                    mGoBtnUpgrade.SetActive(false);

                    // A progress of 1 or more means the timer has run out, so only the finish
                    // button is offered.
                    if (buildMgr.GetBuildingUpgradeProgress(mBuildingID) >= 1)
                    {
                        mGoBtnGemSpeedup.SetActive(false);
                        mGoBtnSpeedup.SetActive(false);
                        mGoBtnFinish.SetActive(true);
                        mGoBtnHelp.SetActive(false);
                    }
                    else
                    {
                        mGoBtnGemSpeedup.SetActive(true);
                        mGoBtnFinish.SetActive(false);

                        // The type of the running upgrade, not the tab's type, picks the union
                        // help type.
                        UnionHelpType helpType = buildMgr.GetBuildingUpgradeInfo(mBuildingID).upgradeType
                                                 == BuildingConst.BuildingUpgradeType.Level
                            ? UnionHelpType.Building
                            : UnionHelpType.BuildingStar;
                        
                        // The help check is made for the building's current level plus one, with 0
                        // as the last argument.
                        var errCode = G.Player.GetMeta<UnionMeta>()
                            .CheckCanSeekUnionHelp(helpType,
                                mBuildingID, 
                                buildMgr.GetBuildingLevel(mBuildingID) + 1,
                                0);
                        string flag = buildMgr.GetUnionHelpBuildingUpgradeFlag(mBuildingID);
                        // Help shows when the union check succeeds, or when the player has not
                        // joined a union and this building's login flag is not set; otherwise the
                        // plain speed-up button shows. OnBtnHelpTrigger sets that flag, which is
                        // what moves a player without a union over to speed-up.
                        bool needHelp = errCode == ErrCodeCommon.ErrCodeSuccess ||
                                        (errCode == ErrCode.ErrCodePlayerHasNotJoinedUnion && !FlagUtils.HasLoginFlag(flag));
                        mGoBtnHelp.SetActive(needHelp);
                        mGoBtnSpeedup.SetActive(!needHelp);
                    } 
                }
            }

            /// <summary>
            /// Opens the speed-up window with type 2, the full upgrade duration (end minus start,
            /// not the remaining time), the per-minute gem rate and the building ID.
            /// </summary>
            private void OnBtnSpeedupTrigger(GameObject go, PointerEventData data)
            {
                BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
                long startTime = buildMgr.GetBuildingUpgradeStartTime(mBuildingID);
                long endTime = buildMgr.GetBuildingUpgradeEndTime(mBuildingID);
                WndMgr.Show<UISpeedupPopup>(new UISpeedupData()
                {
                    SpeedUpType = 2,
                    TotalTime = endTime - startTime,
                    GemCostPerMinute = CConstCfg.Instance.BuildingLevelupDiamondPerMinute, 
                    ExtraInfo = new SpeedUpExtraInfo()
                    {
                        buildingID = mBuildingID,
                    }
                });
            }

            /// <summary>
            /// Shows one of three content roots: max, break or the normal cost view. The functional
            /// info block is refreshed for the current level first in every case.
            /// </summary>
            public void RefreshPageInfoUI()
            {
                BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
                int level = buildMgr.GetBuildingLevel(mBuildingID);
                mBuildingFuncInfo.RefreshUI(mBuildingID, level, mUpgradeType, false, false);
                bool isMaxLevel = buildMgr.CheckIsMax(mBuildingID, mUpgradeType);
                if (isMaxLevel)
                {
                    mGoContentMaxLevel.SetActive(true);
                    mGoContentNotMax.SetActive(false);
                    mGoContentBreak.SetActive(false);
                }
                // 处于破限状态
                else if(mBuildingID == 1426001 
                        && mUpgradeType == BuildingConst.BuildingUpgradeType.Level
                        && level >= G.Player.GetMeta<WorldTrendMeta>().PlayerLvLimit 
                        && buildMgr.IsBuildingUpgradable(mBuildingID, BuildingConst.BuildingUpgradeType.Level))
                {
                    // The break state needs all four conditions: building 1426001, the Level tab,
                    // a level at or above the WorldTrendMeta player level limit, and an upgradable
                    // result. RefreshBreakUI then fills the text and starts its countdown.
                    mGoContentMaxLevel.SetActive(false);
                    mGoContentNotMax.SetActive(false);
                    mGoContentBreak.SetActive(true);
                    RefreshBreakUI();
                }
                else
                {
                    mGoContentNotMax.SetActive(true);
                    mGoContentMaxLevel.SetActive(false);
                    mGoContentBreak.SetActive(false);
                }
            }

            private void OnBtnUpgradeClick()
            {               
                StartUpgradeBuilding(false);
            }

            private void OnGemUnlock()
            {
                StartUpgradeBuilding(true);
            }

            /// <summary>
            /// The first call fills lockedInventoryIDs. When it returns the material-lock code, a
            /// tips dialog opens and its confirm action retries with the same arguments but a null
            /// list. The retry reads mBuildingID, mUpgradeType and mUpgradeQueueIdx when it runs,
            /// not when the dialog opened. Other results get no UI here.
            /// </summary>
            private void StartUpgradeBuilding(bool useGem)
            {
                List<long> lockedInventoryIDs = new List<long>();
                ErrorCode ret = G.Player.GetMeta<BuildingMeta>()
                    .StartUpgradeBuilding(
                        mBuildingID, 
                        useGem, 
                        mUpgradeType, 
                        mUpgradeQueueIdx,
                        lockedInventoryIDs);
                if (ret == ErrCode.ErrCodeBuildingMaterialLockTips)
                {
                    UIHelper.ShowItemLockOrHighQualityTips(lockedInventoryIDs, 
                        () =>
                        {
                            G.Player.GetMeta<BuildingMeta>().StartUpgradeBuilding(
                                mBuildingID, 
                                useGem, 
                                mUpgradeType,
                                mUpgradeQueueIdx, 
                                null);
                        });
                }
            }


            /// <summary>
            /// Runs when the countdown ends or when the slider finds the progress already at 1. It
            /// fills the slider, shows the finish text and rebuilds the buttons so the finish
            /// button appears.
            /// </summary>
            void OnTimeEnd()
            {
                ReleaseTween();
                mTextTime.text = "Text_CountDown_Finish";
                mSliderUpgrade.value = 1;
                RefreshBottom();
            }

            /// <summary>
            /// Rebuilds cost and buttons, then lets the outer window update its previous/next and
            /// skin buttons through the stored callback.
            /// </summary>
            public void RefreshBottom()
            {
                RefreshUpgradeInfoUI();
                mRefreshBottomAction?.Invoke();
            }


            /// <summary>
            /// Called on each countdown tick. Besides formatting the time, it reprices the gem
            /// speed-up button from the same remaining time, so the price drops as the time runs
            /// down.
            /// </summary>
            private string OnUpdateFormat(long leftTime)
            {
                long gemCost = (long)Math.Ceiling(leftTime / 60000f *
                                                  CConstCfg.Instance.BuildingLevelupDiamondPerMinute);
                mBtnGemSpeedup.ShowGem(gemCost, OnGemSpeedup, null, false);

                return UIHelper.FormatTimeStr(leftTime);
            }

            /// <summary>
            /// Kills the slider tween and clears the field; with no tween it does nothing.
            /// </summary>
            private void ReleaseTween()
            {
                if (mSliderUpgradeTween != null)
                {
                    mSliderUpgradeTween.Kill();
                    mSliderUpgradeTween = null;
                }
            }

            /// <summary>
            /// The tween and the timer are stopped first, so repeated calls, such as those from
            /// speed-up events, don't stack animations or timers.
            /// </summary>
            public void RefreshUpgradeSlider()
            {
                ReleaseTween();
                UIHelper.StopTiming(mTextTime);
                BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
                bool isUpgrading = buildMgr.IsBuildingUpgrading(mBuildingID);
                if (!isUpgrading)
                {
                    mSliderUpgrade.gameObject.SetActive(false);
                    return;
                }

                mSliderUpgrade.gameObject.SetActive(true);
                long startTime = buildMgr.GetBuildingUpgradeStartTime(mBuildingID);
                long endTime = buildMgr.GetBuildingUpgradeEndTime(mBuildingID);

                // Speed-up time moves the effective end earlier. Example: start 0, end 100,000,
                // speed-up 20,000 and now 30,000 give leftTimeBefore 80,000, leftTime 50,000 and
                // progress 1 − 50,000/100,000 = 0.5.
                long totalTime = endTime - startTime;
                long leftTimeBefore = endTime - buildMgr.GetBuildingSpeedUpTime(mBuildingID);
                long leftTime = leftTimeBefore - GameTime.Time;
                float progress = 1 - (float)leftTime / totalTime;
                // A progress of 1 or more goes straight to OnTimeEnd without starting a tween or a
                // timer.
                if (progress >= 1)
                {
                    OnTimeEnd();
                    return;
                }

                mSliderUpgrade.value = progress;
                // leftTime is divided by 1000 to get the tween's seconds, so the example above
                // animates from 0.5 to 1 over 50 seconds.
                float tweenTime = leftTime / 1000f;
                mSliderUpgradeTween = mSliderUpgrade.DOValue(1, tweenTime).SetEase(Ease.Linear);
                mTextTime.text = UIHelper.FormatTimeStr(leftTime);

                // The timer counts to leftTimeBefore, the end already moved by speed-up, so it
                // runs out at the same time the tween does.
                UIHelper.StartTiming(mTextTime,
                    leftTimeBefore, 
                    null, 
                    "Text_CountDown_Finish", 
                    true, 
                    OnTimeEnd, 
                    OnUpdateFormat);
            }
            
            /// <summary>
            /// Gem speed-up finishes the running upgrade at once through FinishUpgradeBuilding with
            /// the gem flag; the finish button makes the same call without it.
            /// </summary>
            private void OnGemSpeedup()
            {
                G.Player.GetMeta<BuildingMeta>().FinishUpgradeBuilding(mBuildingID, true);
            }

            private void OnBtnFinishTrigger(GameObject go, PointerEventData data)
            {
                G.Player.GetMeta<BuildingMeta>().FinishUpgradeBuilding(mBuildingID, false);
            }

            /// <summary>
            /// Requests union help for the target of the running upgrade, passing its end time.
            /// </summary>
            private void OnBtnHelpTrigger(GameObject go, PointerEventData data)
            {
                BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
                // As in RefreshUpgradeInfoUI, the upgrade in progress decides, not the tab's type.
                var upgradeType = buildMgr.GetBuildingUpgradeInfo(mBuildingID).upgradeType;
                // Level upgrades ask for the current level plus one; star upgrades ask for the
                // next star level from BuildingMeta.
                int buildingLevel = upgradeType == BuildingConst.BuildingUpgradeType.Level
                    ? buildMgr.GetBuildingLevel(mBuildingID) + 1
                    : buildMgr.GetBuildingNextStarLevel(mBuildingID);
                long endTime = buildMgr.GetBuildingUpgradeEndTime(mBuildingID);

                UnionHelpType helpType = upgradeType == BuildingConst.BuildingUpgradeType.Level
                    ? UnionHelpType.Building
                    : UnionHelpType.BuildingStar;
                
                var errCode = G.Player.GetMeta<UnionMeta>()
                    .ReqSeekUnionHelp(helpType, 
                        mBuildingID,
                        buildingLevel,
                        endTime);
                // The flag is set whatever the request returns, so after the first click
                // RefreshUpgradeInfoUI stops offering help to a player without a union.
                string flag = buildMgr.GetUnionHelpBuildingUpgradeFlag(mBuildingID);
                FlagUtils.SetFlag(flag);
                // On failure the error is shown. For the not-in-union error the buttons are
                // rebuilt at once, so help gives way to speed-up.
                if (!errCode)
                {
                    UIHelper.PopErrCodeTips(errCode);
                    if (errCode == ErrCode.ErrCodePlayerHasNotJoinedUnion)
                    {
                        RefreshBottom();
                    }
                }
            }

            private void OnBtnBreakTrigger(GameObject go, PointerEventData data)
            {
                WndMgr.Show<UIBuildingBreakPopup>();
            }

            private void OnBtnConditionSwitchTrigger(GameObject go, PointerEventData data)
            {
                // 开关条件和tips
                mShowRequirement = !mShowRequirement;
                // This toggle keeps the requirement list and the tips mutually exclusive.
                mGoRequirement.SetActive(mShowRequirement);
                mGoTipsRequirement.SetActive(!mShowRequirement);
            }

            /// <summary>
            /// Paths are relative to the page root and must match the prefab. Both the level and
            /// the star page run this, so both prefab nodes need the same child layout. Button
            /// clicks are wired here, once per load.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoBtnsRoot = mGo.FindByFullPath("ContentNotMax/BtnsRoot");
                mGoBtnFinish = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnFinish");
                mGoOr = mGo.FindByFullPath("ContentNotMax/BtnsRoot/Or");
                mGoUIBuildingFuncInfo = mGo.FindByFullPath("UIBuildingFuncInfo");
                mGoBtnGemSpeedup = mGo.FindByFullPath("ContentNotMax/BtnsRoot/UIBtnGemSpeedup");
                mGoDiscount = mGo.FindByFullPath("ContentNotMax/Cost/Discount");
                mGoBtnHelp = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnHelp");
                mGoBtnSpeedup = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnSpeedup");
                mGoUIRequirement = mGo.FindByFullPath("ContentNotMax/Requirement/UIRequirement");
                mGoContentNotMax = mGo.FindByFullPath("ContentNotMax");
                mGoContentMaxLevel = mGo.FindByFullPath("ContentMaxLevel");
                mGoRequirement = mGo.FindByFullPath("ContentNotMax/Requirement");
                mGoCost = mGo.FindByFullPath("ContentNotMax/Cost");
                mGoBtnUpgrade = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnUpgrade");
                mGoContentBreak = mGo.FindByFullPath("ContentBreak");
                mGoMaterialItemTemplate = mGo.FindByFullPath("ContentNotMax/Cost/MaterialList/Viewport/MaterialItem");
                mGoBtnGemUnlock = mGo.FindByFullPath("ContentNotMax/BtnsRoot/UIBtnGemUnlock");
                mGoBtnConditionSwitch = mGo.FindByFullPath("ContentNotMax/BtnConditionSwitch");
                mGoTipsRequirement = mGo.FindByFullPath("ContentNotMax/Cost/TipsRequirement");
                mSliderUpgrade = mGo.GetComponent<Slider>("ContentNotMax/SliderUpgrade");
                mTextTime = mGo.GetComponent<GARBEZOText>("ContentNotMax/SliderUpgrade/TimeTxt");
                mTextAllowTime = mGo.GetComponent<GARBEZOText>("ContentBreak/TextAllowTime");
                mBreakBubbleTipsBindInfo = mGo.GetComponent<UIBubbleTipsBind>("ContentBreak/TextAllowTime/Info");
                mLoopScrollMaterialList = mGo.GetComponent<LoopVerticalScrollRect>("ContentNotMax/Cost/MaterialList");
                mGARBEZOTextTxtUpgradingTitle = mGo.GetComponent<GARBEZOText>("ContentNotMax/SliderUpgrade/txttitle");
                mGARBEZOTextTxtCostTitle = mGo.GetComponent<GARBEZOText>("ContentNotMax/Cost/line/txttitle");
                mGARBEZOTextTxtRequirememtTitle = mGo.GetComponent<GARBEZOText>("ContentNotMax/Requirement/line/txttitle");
                mGARBEZOTextBtnUpgradeTxt = mGo.GetComponent<GARBEZOText>("ContentNotMax/BtnsRoot/BtnUpgrade/Root/Txt");
                mGARBEZOTextBtnUnlockTitle = mGo.GetComponent<GARBEZOText>("ContentNotMax/BtnsRoot/UIBtnGemUnlock/title");
                mBtnFinish = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnFinish");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnFinish, OnBtnFinishTrigger);
                mBtnHelp = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnHelp");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnHelp, OnBtnHelpTrigger);
                mBtnSpeedup = mGo.FindByFullPath("ContentNotMax/BtnsRoot/BtnSpeedup");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnSpeedup, OnBtnSpeedupTrigger);
                mBtnBreak = mGo.FindByFullPath("ContentBreak/BtnBreak");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnBreak, OnBtnBreakTrigger);
                mBtnConditionSwitch = mGo.FindByFullPath("ContentNotMax/BtnConditionSwitch");
                UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnConditionSwitch, OnBtnConditionSwitchTrigger);
            }
        }

        /// <summary>
        /// Each page is created from its own root. The level page starts as the shown page and the
        /// star page stays hidden until the star tab is chosen.
        /// </summary>
        protected override void OnLoad()
        {
            OnAutoLoad();

            mLevelPageInfo = (UIPageInfo)WidgetContainer.AddSingle<UIPageInfo>(mGoPageInfo);
            mStarPageInfo = (UIPageInfo)WidgetContainer.AddSingle<UIPageInfo>(mGoStarPageInfo);
            mShowPageInfo = mLevelPageInfo;
            mStarPageInfo.Hide();
            mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickMainTab);
            mTabGroupControllerStarTaps.AddAnyButtonClickEvent(OnClickLevelStarTab);
            
            // Blueprint cells are built from mGoItem and bound by ProvideData against mUnlockList.
            LoopScrollFactory.Create<UIRoleInfoBPItem>(mLoopVerticalScrollRectPageBluprints, mGoItem, ProvideData);
            // Initial tab indices: the info tab and the level tab.
            mCurTab = TAB_INFO;
            mTabGroupControllerTabs.SetTempTabIndex(mCurTab);

            mStarTapCurTab = STARTAP_LEVEL;
            mTabGroupControllerStarTaps.SetTempTabIndex(mStarTapCurTab);
            
            mBuildingUpRewardBubble = new UIBuildingUpRewardBubble(mGoRewardInfo);
            mWriterEffect = new UITypeWriterEffect(mTextSpeech);
            // The typewriter types 24 words per second; its completion callback is empty.
            mWriterEffect.completeCallback = OnSpeechCompleted;
            mWriterEffect.wordsPerSeconds = 24;
            
            // The full-screen mask cycles the speech bubble and closes the bubbles; see
            // OnClickMask.
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mGoUIMask, OnClickMask);

            // Each star-up child is bound through RefreshStarItem when RefreshChildCount rebuilds
            // the row.
            mChildGroupControllerStarUp.AddRefreshBarEvent<StarItem>(RefreshStarItem);
            
            mArmsSoldierType =  (SoldierType)WidgetContainer.AddSingle<SoldierType>(mGoArmsSoldierType);
            mArmorSoldierType = (SoldierType)WidgetContainer.AddSingle<SoldierType>(mGoArmorSoldierType);
            
            // May be null; OnShown then skips the top resource setup.
            mTopResourceActiveConfig = GetComponent<UITopResourceActiveConfig>();
        }

        /// <summary>
        /// Copies the open parameters, picks the starting star/level tab from Data.UpgradeType,
        /// sets up the top resources and red points, and runs the first full refresh with speech.
        /// </summary>
        protected override void OnShown()
        {
            base.OnShown();
            mShowRequirement = true;
            mBuildingID = Data.BuildingID;
            mCanSwitchUpgrade = Data.CanSwitchUpgrade;
            mUpgradeQueueIdx = Data.UpgradeQueueIdx;
            // A non-negative queue index is what turns on the upgrade guide for this first
            // refresh.
            mGuideFlag = mUpgradeQueueIdx >= 0;
            if (Data.UpgradeType == BuildingConst.BuildingUpgradeType.Level)
            {
                mStarTapCurTab = STARTAP_LEVEL;
            }
            else
            {
                mStarTapCurTab = STARTAP_STAR;
            }

            if (mTopResourceActiveConfig != null)
            {
                // The pooled list goes back to the pool when the using block ends, so it is only
                // used inside the block.
                using (ListPool<int>.Get(out var resIDs))
                {
                    resIDs.Add(1002);
                    resIDs.Add(1001);
                    // The star item is added under the same condition that shows the star tabs in
                    // RefreshUI: the building has a first-star entry and building 1429001 has a
                    // level above zero.
                    if(CBuildingStar.Instance.BuildingFirstStar.ContainsKey(mBuildingID) &&
                       G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(1429001) > 0)
                    {
                        resIDs.Add(CConstCfg.Instance.BuildingStarItem);
                    }
                    mTopResourceActiveConfig.SetResIDsAndTryShow(resIDs);
                }
            }

            var buildingCfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            // Red points for equipment slots 1 and 2 of the building's soldier type; buildings not
            // of config type 4 get RedPointType.None.
            mArmsSoldierType.GameObject.AddRedPoint(
                buildingCfg.Type == 4 ?
                RedPointType.SoldierEquip : RedPointType.None, 
                buildingCfg.SoldierType , 
                1,
                redPointMode : RedPointMode.Point);
            mArmorSoldierType.GameObject.AddRedPoint(
                buildingCfg.Type == 4 ?
                    RedPointType.SoldierEquip : RedPointType.None, 
                buildingCfg.SoldierType , 
                2,
                redPointMode : RedPointMode.Point);
            
            PlayBuildingAudio();
            RefreshUI(true);

            // Cleared after the first refresh, so later refreshes pass false and no second guide
            // starts.
            mGuideFlag = false;
        }
        
        /// <summary>
        /// Finishes the typewriter, releases the hero spine and hides the reward bubble before the
        /// base class hides the window.
        /// </summary>
        protected override void OnHidden()
        {
            mWriterEffect.SkipToEnd();
            mSpineHandler.Release(true);
            mBuildingUpRewardBubble.Hide();
            base.OnHidden();
        }
        
        protected override void RegisterEvent()
        {
            // Every handler is registered with this as its owner, so UnregisterEvent drops them
            // all with one call.
            EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
            EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.PlayerLevelChanged, OnPlayerLevelUpdated, this);
            EventMgr.I.RegisterEvent<int>(TEventType.BuildingUpgradeStarted, OnBuildingUpgradeStarted, this);
            EventMgr.I.RegisterEvent<int, BuildingConst.BuildingUpgradeType>(TEventType.BuildingUpgradeFinished, OnBuildingUpgradeFinished, this);
            EventMgr.I.RegisterEvent(TEventType.OnRefreshUnionHelpList, OnRefreshUnionHelpList, this);
            EventMgr.I.RegisterEvent<int, int>(TEventType.SoldierEquipChanged, OnSoldierEquipChanged, this);
            EventMgr.I.RegisterEvent(TEventType.CloseBuildingPopup, OnCloseBuildingPopup, this);
            EventMgr.I.RegisterEvent<ErrorCode, int, long>(TEventType.GainHero, OnGainHero, this);
            EventMgr.I.RegisterEvent<int, long>(TEventType.UpdateBuildingPackGift, OnUpdateBuildingPackGift, this);
            EventMgr.I.RegisterEvent<long>(TEventType.RefreshPackGiftUI, OnRefreshPackGiftUI, this);
            EventMgr.I.RegisterEvent<int, long>(TEventType.UpdateBuildingHeroGift, OnUpdateBuildingHeroGift, this);
            base.RegisterEvent();
        }
        
        protected override void UnregisterEvent()
        {
            EventMgr.I.UnregisterEvent(this);
            base.UnregisterEvent();
        }
        
        /// <summary>
        /// Redraws everything tied to the building ID. showSpeech is true on show and on
        /// previous/next, and false for refreshes driven by events.
        /// </summary>
        private void RefreshUI(bool showSpeech)
        {
            BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
            
            var buildCfg = buildMgr.GetBuildingCfg(mBuildingID);
            // The blur image is turned on and given the BG key even when the key is empty; only
            // the sharp image is hidden for an empty BG.
            mImageBuildingBGBlur.gameObject.SetActive(true);
            var uiTextureBlur = mImageBuildingBGBlur.gameObject.GetOrAddComponent<UITextureBlur>();
            uiTextureBlur.DisplayKey =  buildCfg.BG;
            
            if (string.IsNullOrEmpty(buildCfg.BG))
            {
                mImageBuildingBG.gameObject.SetActive(false);
            }
            else
            {
                mImageBuildingBG.gameObject.SetActive(true);
                mImageBuildingBG.SetImageWithDisplayKey(buildCfg.BG);
            }

            // The old spine is released before the new one is created, so switching buildings does
            // not leave the previous hero behind.
            mSpineHandler.Release(true);
            mSpineHandler = UIHelper.CreateHeroSpine(buildCfg.HeroID, mGoHeroSpine, mImageWorkerPortrait);

            mTextBuildingLevel.text = buildMgr.GetBuildingLevel(mBuildingID).ToString();
            // The same formatted title goes to the level header and the star header.
            mTextBuildingName.text = string.Format(LocalizationMgr.Get("Text_Building_Title"), 
                LocalizationMgr.Get(buildCfg.RoleName),
                LocalizationMgr.Get(buildCfg.Name));
            
            mGARBEZOTextBuildingName.text = string.Format(LocalizationMgr.Get("Text_Building_Title"), 
                LocalizationMgr.Get(buildCfg.RoleName),
                LocalizationMgr.Get(buildCfg.Name));
            
            mImageBuildingIcon.SetImageWithDisplayKey(GameCommon.Cfg.CHero.I(buildCfg.HeroID).DKHeadIcon);

            if (showSpeech)
            {
                PlaySpeech();
            }

            RefreshBuildingHeroGift();
            RefreshBuildingPackGift();

            // If this building has no first-star entry, or building 1429001 is at level 0 or
            // lower, the star tabs are hidden and the level page is forced; otherwise the
            // star/level tab already selected is kept.
            if (!CBuildingStar.Instance.BuildingFirstStar.ContainsKey(mBuildingID) ||
                buildMgr.GetBuildingLevel(1429001) <= 0)
            {
                mShowPageInfo = mLevelPageInfo;
                mStarPageInfo.Hide();
                // RefreshUI does not call the page refresh methods directly, so the content update
                // relies on what these tab switches trigger.
                mTabGroupControllerStarTaps.SwitchTab(STARTAP_LEVEL, true);
                mGoStarTaps.SetActive(false);
            }
            else
            {
                if (GetUpgradeType() == BuildingConst.BuildingUpgradeType.Level)
                {
                    mStarTapCurTab = STARTAP_LEVEL;
                }
                else
                {
                    mStarTapCurTab = STARTAP_STAR;
                }
                mGoStarTaps.SetActive(true);
                mTabGroupControllerStarTaps.SwitchTab(mStarTapCurTab, true);
            }
        }
        
        /// <summary>
        /// Handler for the info/blueprint tabs; any index other than TAB_INFO is treated as the
        /// blueprint tab.
        /// </summary>
        private void OnClickMainTab(int idx)
        {
            if (idx == TAB_INFO)
            {
                mCurTab = TAB_INFO;
                mGoPageInfo.SetActive(true);
                mGoPageBluprints.SetActive(false);
                RefreshBasicInfoUI();
            }
            else
            {
                mCurTab = TAB_BLUEPRINTS;
                mGoPageInfo.SetActive(false);
                mGoPageBluprints.SetActive(true);
                RefreshBluePrintsUI();
            }
        }
        
        /// <summary>
        /// Swaps both the visible root and mShowPageInfo before refreshing, so the refresh targets
        /// the page for the new tab.
        /// </summary>
        void OnClickLevelStarTab(int idx)
        {
            if (idx == STARTAP_LEVEL)
            {
                mStarTapCurTab = STARTAP_LEVEL;
                mGoStarInfo.SetActive(false);
                mGoLevelInfo.SetActive(true);
                mStarPageInfo.Hide();
                mShowPageInfo = mLevelPageInfo;
                mStarPageInfo.Hide();
                RefreshLevelInfoUI();
            }
            else
            {
                mStarTapCurTab = STARTAP_STAR;
                mGoStarInfo.SetActive(true);
                mGoLevelInfo.SetActive(false);
                mLevelPageInfo.Hide();
                mShowPageInfo = mStarPageInfo;
                mLevelPageInfo.Hide();
                RefreshStarInfoUI();
            }
        }

        /// <summary>
        /// Only buildings of config type 2 show the info/blueprint tabs; for all other types a
        /// blueprint tab is forced back to info.
        /// </summary>
        void RefreshLevelInfoUI()
        {
            BuildingMeta bm = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg buildingCfg = bm.GetBuildingCfg(mBuildingID);

            bool needRefreshPageInfo = false;
            if (buildingCfg.Type == 2)
            {
                mGoTabs.SetActive(true);
            }
            else
            {
                if (mCurTab != TAB_INFO)
                {
                    mCurTab = TAB_INFO;
                    mTabGroupControllerTabs.SwitchTab(mCurTab, true);
                    needRefreshPageInfo = true;
                }

                mGoTabs.SetActive(false);
            }

            // When the tab was forced above, the direct refresh is skipped and left to the
            // SwitchTab call.
            if (!needRefreshPageInfo)
            {
                if (mCurTab == TAB_INFO)
                {
                    RefreshBasicInfoUI();
                }
                else
                {
                    RefreshBluePrintsUI();
                }
            }
        }

        /// <summary>
        /// ParseStarInfo splits the stored star level into a star and a sub-star count. "Before"
        /// shows the star, and "after" shows star + 1 clamped to the configured maximum; for
        /// example, star 3 with a maximum of 3 shows 3 and 3.
        /// </summary>
        void RefreshStarInfoUI()
        {
            BuildingMeta bm = G.Player.GetMeta<BuildingMeta>();
            var level = BuildingConst.ParseStarInfo(bm.GetBuildingStarLevel(mBuildingID));
            mGARBEZOTextStarBefore.text = level.star.ToString();

            var nextLevel = level.star + 1;
            if (CBuildingStar.Instance.MaxLevels.TryGetValue(mBuildingID, out var maxLv))
            {
                var max = BuildingConst.ParseStarInfo(maxLv);
                if (nextLevel > max.star)
                {
                    nextLevel = max.star;
                }
            }
            mGARBEZOTextStarAfter.text = (nextLevel).ToString();
            
            // The sub-star count lights that many of the STAR_STEP_NUM marks; for example, 2
            // lights marks 0 and 1 and leaves marks 2 to 4 dark.
            mStarStep = level.subStar;
            mChildGroupControllerStarUp.RefreshChildCount(STAR_STEP_NUM);            
            RefreshBasicInfoUI();
        }

        /// <summary>
        /// Updates the shared building info, then refreshes the page in use and the outer bottom
        /// buttons.
        /// </summary>
        void RefreshBasicInfoUI()
        {
            BuildingMeta bm = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg cfg = bm.GetBuildingCfg(mBuildingID);
            // The description is shown only on the level tab.
            mTextBuildingDesc.gameObject.SetActive(
                GetUpgradeType() == BuildingConst.BuildingUpgradeType.Level);

            mTextBuildingDesc.text = cfg.Desc;
            
            mBtnBtnCityDefense.SetActive(false);
            mBtnBtnCrew.SetActive(cfg.Type == 9);
            
            // Types 4, 5, 6 and 8 show the switch button with their own icon, and type 8 also
            // shows the city defense button; OnBtnSwitchTrigger handles the same four types.
            if (cfg.Type == 4)
            {
                mGoBtnSwitch.SetActive(true);
                mImageSwitch.SetImageWithDisplayKey("DK_Icon_pier_attribute");
            }
            else if(cfg.Type == 5)
            {
                mGoBtnSwitch.SetActive(true);
                mImageSwitch.SetImageWithDisplayKey("DK_Icon_hospital_attribute");
            }
            else if (cfg.Type == 6)
            {
                mGoBtnSwitch.SetActive(true);
                mImageSwitch.SetImageWithDisplayKey("DK_icon_research");
            }
            else if (cfg.Type == 8)
            {
                mGoBtnSwitch.SetActive(true);
                mBtnBtnCityDefense.SetActive(true);
                mImageSwitch.SetImageWithDisplayKey("DK_img_cm_icon_gangkoukeji");
            }
            else
            {
                mGoBtnSwitch.SetActive(false);
            }

            // The reward button shows only when BuildingMeta returns a next reward config; its
            // bubble is closed on every refresh.
            var nextCfg = bm.GetNextRewardBuildingCfg(mBuildingID);
            mGoReward.SetActive(nextCfg != null);
            mBuildingUpRewardBubble.Hide();

            // The return-to-tavern button is only shown for building 1426001.
            mGoBtnReturnTavern.SetActive(mBuildingID == 1426001);
            
            RefreshEquipGroupUI();
            
            // Passes the outer RefreshUI and RefreshBottom as callbacks. The page calls them when
            // the break countdown ends and after its own bottom refresh.
            mShowPageInfo.RefreshView(mBuildingID,
                GetUpgradeType(), 
                mUpgradeQueueIdx, 
                mGuideFlag,
                mShowRequirement,
                RefreshUI,
                RefreshBottom);
            RefreshBottom();
        }

        /// <summary>
        /// Only buildings of config type 4 show the equipment group, and only when at least one of
        /// the two slots is unlocked.
        /// </summary>
        void RefreshEquipGroupUI()
        {
            BuildingMeta bm = G.Player.GetMeta<BuildingMeta>();
            CBuildingCfg cfg = bm.GetBuildingCfg(mBuildingID);
            if (cfg.Type != 4)
            {
                mGoEquipGroup.SetActive(false);
                return;
            }
            var isOpen = SoldierEquipUtils.CheckSoldierEquipUnlock(cfg.SoldierType);
            var (isArmsUnlock, isArmorUnlock) = isOpen;
            
            mGoEquipGroup.SetActive(isArmsUnlock || isArmorUnlock);
            if (!isArmsUnlock && !isArmorUnlock)
            {
                return;
            }
            mBtnEquipArmorBtn.SetActive(isArmorUnlock);
            mBtnEquipArmsBtn.SetActive(isArmsUnlock);
            
            // The slot 1 and slot 2 equipment IDs come from the soldier type. A missing level
            // entry reads as 0 through GetValueOrDefault, and that level is used for the config
            // lookup.
            int armsEquipId = SoldierConst.GetSoldierEquipID(cfg.SoldierType, 1);
            int armsEquipLevel = G.Player.GetMeta<SoldierEquipMeta>().EquipLevel.GetValueOrDefault(armsEquipId);
            CSoldierEquipLevelCfg armsCfg = CSoldierEquipLevel.
                I(SoldierConst.GetSoldierEquipCfgID(armsEquipId, armsEquipLevel));

            int armorEquipId = SoldierConst.GetSoldierEquipID(cfg.SoldierType, 2);
            int armorEquipLevel = G.Player.GetMeta<SoldierEquipMeta>().EquipLevel.GetValueOrDefault(armorEquipId);
            CSoldierEquipLevelCfg armorCfg = CSoldierEquipLevel.
                I(SoldierConst.GetSoldierEquipCfgID(armorEquipId, armorEquipLevel));
            
            mGARBEZOImageArmsEquipBG.SetImageWithDisplayKey(armsCfg.DKEquipIcon);
            mGARBEZOImageArmorEquipBG.SetImageWithDisplayKey(armorCfg.DKEquipIcon);
            mGARBEZOTextArmorText.text = LocalizationMgr.Format("Text_SoldierEquipLevel1", armorEquipLevel);
            mGARBEZOTextArmsText.text = LocalizationMgr.Format("Text_SoldierEquipLevel1", armsEquipLevel);
            mArmsSoldierType.ShowSoldierType(cfg.SoldierType);
            mArmorSoldierType.ShowSoldierType(cfg.SoldierType);
        }

        /// <summary>
        /// Sorts by item tier from high to low, then by blueprint ID from high to low. For example,
        /// tiers 3, 5 and 5 with IDs 10, 20 and 30 sort as 30, 20, 10. A blueprint whose item
        /// config is missing compares equal to any other.
        /// </summary>
        private void RefreshBluePrintsUI()
        {
            ManufactureMeta mm = G.Player.GetMeta<ManufactureMeta>();
            mUnlockList = mm.GetAllUnlockedBlueprintByBuildingID(mBuildingID);
            mUnlockList.Sort((b1, b2) =>
            {
                var cfg1 = CBlueprints.I(b1.cfgID);
                var cfg2 = CBlueprints.I(b2.cfgID);
                var itemCfg1 = CItem.I(cfg1.ItemLink);
                var itemCfg2 = CItem.I(cfg2.ItemLink);

                if (itemCfg1 == null || itemCfg2 == null)
                {
                    return 0;
                }
                if (itemCfg1.Tier != itemCfg2.Tier)
                {
                    return itemCfg2.Tier.CompareTo(itemCfg1.Tier);
                }
                
                return cfg2.ID.CompareTo(cfg1.ID);
            });
            mLoopVerticalScrollRectPageBluprints.totalCount = mUnlockList.Count;
            mLoopVerticalScrollRectPageBluprints.RefreshCells();
        }
        
        /// <summary>
        /// Each bound cell gets its blueprint plus the IDs of all unlocked blueprints; the ID list
        /// is rebuilt for every cell.
        /// </summary>
        private void ProvideData(UIRoleInfoBPItem item, int index)
        {
            BlueprintData cfg = mUnlockList[index];
            List<int> unlockList = mUnlockList.Select(b => b.cfgID).ToList();
            item.BindData(cfg, unlockList);
        }

        /// <summary>
        /// Marks with an index below mStarStep are lit.
        /// </summary>
        private void RefreshStarItem(int index, StarItem item)
        { 
            item.BindData(index < mStarStep);
        }

        /// <summary>
        /// Only buildings of config type 7 can show the skin button, and only when a next
        /// unlockable skin exists for the current level and the preview function is unlocked.
        /// </summary>
        private void RefreshCitySkinButton()
        {
            int buildLevel = G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(mBuildingID);
            bool isUnlock = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID).Type == 7;
            if (isUnlock)
            {
                isUnlock = SkinConst.GetNextUnlockSkin(1, buildLevel, out int nextLevel,
                    out int nextSkinID);
                bool isUnlockBtn = UIHelper.IsUnlock(FunctionType.TavernSkinPreviewBtn, false);
                mBtnBtnCitySkin.SetActive(isUnlockBtn && isUnlock);
            }
            else
            {
                mBtnBtnCitySkin.SetActive(false);
            }
        }

        /// <summary>
        /// Called by both pages after their own bottom refresh and by the resource and union-help
        /// events.
        /// </summary>
        void RefreshBottom()
        {
            mBtnPrevious.gameObject.SetActive(mCanSwitchUpgrade);
            mBtnNext.gameObject.SetActive(mCanSwitchUpgrade);
            RefreshCitySkinButton();
        }

        /// <summary>
        /// Picks a random line from the building's speech list. Random.Range with ints excludes the
        /// upper bound, so the index stays in range. A missing entry or an empty list hides the
        /// bubble.
        /// </summary>
        void PlaySpeech()
        {
            mGoSpeech.SetActive(true);
            var speeches = CBuildingSpeech.Instance.BuildingSpeeches.GetValueOrDefault(mBuildingID);
            if (speeches == null)
            {
                mGoSpeech.SetActive(false);
                return;
            }

            var vals = speeches.Vals;
            if (vals.Count == 0)
            {
                mGoSpeech.SetActive(false);
                return;
            }
            string text = LocalizationMgr.Get(vals[Random.Range(0, vals.Count)]);
            mWriterEffect.Play(text);
        }

        /// <summary>
        /// Assigned as the typewriter's completion callback; it does nothing.
        /// </summary>
        void OnSpeechCompleted()
        {
        }

        /// <summary>
        /// Cycles the speech: a click skips the typing if it is still running, otherwise it hides a
        /// visible bubble, otherwise it plays a new line. The discount and reward bubbles are
        /// closed on every click.
        /// </summary>
        void OnClickMask(GameObject arg0, PointerEventData arg1)
        {
            if (mWriterEffect.IsPlaying)
            {
                mWriterEffect.SkipToEnd();
            }
            else
            {
                if (mGoSpeech.activeSelf)
                {
                    mGoSpeech.SetActive(false);
                }
                else
                {
                    PlaySpeech();
                }
            }
            
            mShowPageInfo.BuildingUpDiscountHideBubble();
            mBuildingUpRewardBubble.Hide();
        }

        /// <summary>
        /// Ignored while the window is inactive; otherwise a full refresh without speech.
        /// </summary>
        private void OnPlayerLevelUpdated(int oldLevel, int level)
        {
            if (!IsActive)
            {
                return;
            }
            RefreshUI(false);
        }

        /// <summary>
        /// Resources 1001 and 1002 always refresh the bottom; any other resource does so only if it
        /// appears as an ID in the next level's cost list.
        /// </summary>
        private void OnResChanged(int resID, long resCount, string reason)
        {
            if (resID == 1001 || resID == 1002)
            {
                RefreshBottom();
                return;
            }
            
            BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
            var cfg = buildMgr.GetBuildingNextLevelCfg(mBuildingID);
            if (cfg == null)
            {
                return; // 到达顶级
            }
            
            // Cost entries are [id, count] pairs, so only even indices hold IDs; the first match
            // is enough.
            for (int i = 0; i < cfg.CostMaterial.Count; i += 2)
            {
                int itemCfgID = cfg.CostMaterial[i];
                if (resID == itemCfgID)
                {
                    RefreshBottom();
                    break;
                }
            }
        }
        
        /// <summary>
        /// The same cost-list check as OnResChanged, run against a set of changed item IDs.
        /// </summary>
        private void OnStorageChanged(HashSet<int> itemCfgIDs)
        {
            BuildingMeta buildMgr = G.Player.GetMeta<BuildingMeta>();
            var cfg = buildMgr.GetBuildingNextLevelCfg(mBuildingID);
            if (cfg == null)
            {
                return;
            }

            for (int i = 0; i < cfg.CostMaterial.Count; i += 2)
            {
                int itemCfgID = cfg.CostMaterial[i];
                if (itemCfgIDs.Contains(itemCfgID))
                {
                    RefreshBottom();
                    break;
                }
            }           
        }
        
        /// <summary>
        /// Start and finish events for this building trigger a full refresh without speech; events
        /// for other buildings are ignored.
        /// </summary>
        private void OnBuildingUpgradeStarted(int buildingID)
        {
            if (buildingID == mBuildingID)
            {
                RefreshUI(false);
            }
        }

        private void OnBuildingUpgradeFinished(int buildingID, BuildingConst.BuildingUpgradeType upgradeType)
        {
            if (buildingID == mBuildingID)
            {
                RefreshUI(false);
            }
        }

        /// <summary>
        /// Refreshes the outer bottom and the shown page's buttons, so the help/speed-up choice
        /// follows the new union help list.
        /// </summary>
        private void OnRefreshUnionHelpList()
        {
            RefreshBottom();
            mShowPageInfo.RefreshBottom();
        }
        
        /// <summary>
        /// Refreshes only the equipment group; the page's own handler re-checks the upgrade
        /// requirements.
        /// </summary>
        private void OnSoldierEquipChanged(int equipId, int equipLevel)
        {
            RefreshEquipGroupUI();
        }
        
        private void OnCloseBuildingPopup()
        {
            CloseSelf();
        }

        /// <summary>
        /// The gift ID is matched against this building's pack gift first, then against its hero
        /// gift.
        /// </summary>
        private void OnRefreshPackGiftUI(long giftId)
        {
            // 更新建筑礼包按钮
            if (G.Player.GetMeta<BuildingMeta>().GetBuildingPackGift(mBuildingID) == giftId)
            {
                RefreshBuildingPackGift();   
            }
            // 更新英雄属性加成按钮
            else if (G.Player.GetMeta<BuildingMeta>().GetBuildingHeroGift(mBuildingID) == giftId)
            {
                RefreshBuildingHeroGift();   
            }
        }

        private void OnUpdateBuildingPackGift(int buildingId, long giftId)
        {
            if (buildingId != mBuildingID)
            {
                return;
            }
            RefreshBuildingPackGift();
        }

        private void OnUpdateBuildingHeroGift(int buildingId, long giftId)
        {
            if (buildingId != mBuildingID)
            {
                return;
            }
            RefreshBuildingHeroGift();
        }

        /// <summary>
        /// Failed gains and heroes of another hero group are ignored.
        /// </summary>
        private void OnGainHero(ErrorCode errorCode, int heroCfgId, long heroId)
        {
            if (!errorCode)
            {
                return;
            }
            CBuildingCfg buildCfg = GameCommon.Cfg.CBuilding.I(mBuildingID);
            CHeroCfg heroCfg = GameCommon.Cfg.CHero.I(heroCfgId);
            if (buildCfg.HeroID != heroCfg.HeroGroup)
            {
                return;
            }
            // 英雄礼包的状态说明英雄数据加载完成
            RefreshBuildingHeroGift();
        }

        /// <summary>
        /// Previous/next move through unlocked buildings, reset the requirement visibility, play
        /// the new building's audio and refresh with speech.
        /// </summary>
        private void OnBtnPreviousTrigger(GameObject go, PointerEventData data)
        {
            mBuildingID = GetAnotherBuildingID(-1);
            PlayBuildingAudio();
            mShowRequirement = true;
            RefreshUI(true);
        }
        
        private void OnBtnNextTrigger(GameObject go, PointerEventData data)
        {
            mBuildingID = GetAnotherBuildingID(1);
            PlayBuildingAudio();
            mShowRequirement = true;
            RefreshUI(true);
        }

        /// <summary>
        /// A click audio of 0 means no sound is played.
        /// </summary>
        void PlayBuildingAudio()
        {
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            if (cfg.ClickAudio != 0)
            {
                GameAudio.PlaySound(cfg.ClickAudio);
            }
        }
        
        /// <summary>
        /// Steps through CBuilding.AllBuildings by delta, wrapping around, until it finds an
        /// unlocked ID. Example: with five buildings, the current one at index 0 and delta −1, the
        /// next index is 4. If the current ID is not in the list, IndexOf gives −1, so delta 1
        /// starts at index 0 and delta −1 wraps to the last entry.
        /// </summary>
        int GetAnotherBuildingID(int delta)
        {
            var idx = CBuilding.Instance.AllBuildings.IndexOf(mBuildingID);
            var buildMgr = G.Player.GetMeta<BuildingMeta>();
            int another;
            do
            {
                idx += delta;
                if (idx < 0)
                {
                    idx = CBuilding.Instance.AllBuildings.Count - 1;
                }
                else if (idx >= CBuilding.Instance.AllBuildings.Count)
                {
                    idx = 0;
                }
                another = CBuilding.Instance.AllBuildings[idx];
            } while (!buildMgr.IsBuildingUnlocked(another));
            return another;
        }

        /// <summary>
        /// The level tab maps to Level and any other value maps to Star.
        /// </summary>
        BuildingConst.BuildingUpgradeType GetUpgradeType()
        {
            if (mStarTapCurTab == STARTAP_LEVEL)
            {
                return BuildingConst.BuildingUpgradeType.Level;
            }
            return BuildingConst.BuildingUpgradeType.Star;
        }

        /// <summary>
        /// Called on every RefreshUI and by gift events that name this building or its pack gift
        /// ID.
        /// </summary>
        void RefreshBuildingPackGift()
        {
            long giftId = G.Player.GetMeta<BuildingMeta>().GetBuildingPackGift(mBuildingID);
            // 没开通或者购买完毕隐藏按钮 
            bool needShow = giftId > 0 && G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftId);
            mBtnBuildingPack.SetActive(needShow);
        }

        /// <summary>
        /// Hidden when the player lacks the building's hero or the attribute multiplier is not
        /// positive. Otherwise it is shown, and greyed until the hero gift has been bought at least
        /// once.
        /// </summary>
        void RefreshBuildingHeroGift()
        {
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            if (!G.Player.GetMeta<HeroMeta>().IsHaveHero(cfg.HeroID))
            {
                mBtnBuildingProp.SetActive(false);
                return;
            }
            if (cfg.TotalAttrMultiplier <= 0)
            {
                mBtnBuildingProp.SetActive(false);
                return;
            }
            
            mBtnBuildingProp.SetActive(true);
            
            long giftId = G.Player.GetMeta<BuildingMeta>().GetBuildingHeroGift(mBuildingID);
            bool haveBuyHero = giftId > 0 && G.Player.GetMeta<GiftMeta>().GetGiftPurchaseNum(giftId) > 0;
            
            mBtnBuildingProp.SetGray(!haveBuyHero);
        }

        /// <summary>
        /// Toggles the reward bubble for the current building.
        /// </summary>
        private void OnBtnRewardTrigger(GameObject go, PointerEventData data)
        {
            if (mBuildingUpRewardBubble.IsShow)
            {
                mBuildingUpRewardBubble.Hide();
            }
            else
            {
                mBuildingUpRewardBubble.Show(mBuildingID);
            }
        }
        
        /// <summary>
        /// Closes this popup before opening the target window for the building type. Types without
        /// a target only log an error and leave the popup open.
        /// </summary>
        private void OnBtnSwitchTrigger(GameObject go, PointerEventData data)
        {
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            
            if (cfg.Type == 4)
            {
                CloseSelf();
                WndMgr.Show<UISoldierBarrack>(new UISoldierBarrackData(){SoldierType = cfg.SoldierType, Reason = "UIBuildingPopup-BarrackSwitch"});
            }
            else if(cfg.Type == 5)
            {
                CloseSelf();
                WndMgr.Show<UISoldierHospital>();
            }
            else if (cfg.Type == 6)
            {
                CloseSelf();
                WndMgr.Show<UITech>();
            }
            else if (cfg.Type == 8)
            {
                CloseSelf();
                WndMgr.Show<UITechPort>();
            }
            else
            {
                D.I?.ErrorFormat("UIBuildingPopup.OnBtnSwitchTrigger: building type {0} not supported", cfg.Type);
            }
        }

        private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
        }

        /// <summary>
        /// Closes the popup, then enters home unless the game state module reports state 102 as
        /// already entered or pending.
        /// </summary>
        private void OnBtnReturnTavernTrigger(GameObject go, PointerEventData data)
        {
            CloseSelf();
            var gm = GameApp.I.GetModule<GameStateModule>();
            if (!gm.IsAlreadyOrWillEnterState(102))
            {
                gm.EnterHome();
            }
        }

        /// <summary>
        /// Shows a bubble with the next skin's unlock text and the first item of its item list,
        /// pointing at the clicked button. Nothing opens when no next skin exists or its item list
        /// is missing or empty.
        /// </summary>
        private void OnBtnBtnCitySkinTrigger(GameObject arg0, PointerEventData arg1)
        {
            int buildLevel = G.Player.GetMeta<BuildingMeta>().GetBuildingLevel(mBuildingID);
            if (!SkinConst.GetNextUnlockSkin(1, buildLevel, out int nextLevel, out int nextSkinID))
            {
                return;
            }
            
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            var text = LocalizationMgr.Format("Text_Building_upgrade_Unlock_Skin", 
                LocalizationMgr.Get(cfg.Name),
                nextLevel);
            
            // With the null-conditional, a missing entry compares as not greater than 0, so no
            // bubble opens.
            CItem.Instance.CitySkinIDs.TryGetValue(nextSkinID, out CListInt32InnerMessage itemCfgIDs);
            if (itemCfgIDs?.Vals.Count > 0)
            {
                int itemCfgID = itemCfgIDs.Vals[0];
                WndMgr.Show<UIBubbleTip>(new BubbleTipData()
                {
                    desc = text,
                    itemsData = new List<IIDVal>(){new IDValView(itemCfgID, 1)},
                    arrowDir = ArrowDir.Down,
                    rectTransform = arg0.transform as RectTransform,
                });
            }
        }
        
        /// <summary>
        /// A city ID of 0 or less opens nothing.
        /// </summary>
        private void OnBtnBtnCityDefenseTrigger(GameObject arg0, PointerEventData arg1)
        {
            long cityID = G.Player.CityID;
            if (cityID <= 0)
            {
                return;
            }
            WndMgr.Show<UIAllianceReinforceDetailed>(
                new UIAllianceReinforceDetailedData()
                {
                    cityUnitID = cityID
                });
        }
        
        private void OnBtnBtnCrewTrigger(GameObject arg0, PointerEventData arg1)
        {
            WndMgr.Show<UIPlayerTroops>();
        }

        /// <summary>
        /// Opens the level window for slot 1 equipment; like the slot 2 handler below, it does
        /// nothing for buildings not of config type 4.
        /// </summary>
        private void OnBtnEquipArmsBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            if (cfg.Type != 4)
            {
                return;
            }

            int equipId = SoldierConst.GetSoldierEquipID(cfg.SoldierType, 1);
            WndMgr.Show<UISoliderEquipLevel>(new UISoliderEquipLevelData(){equipId = equipId});
        }
        
        private void OnBtnEquipArmorBtnTrigger(GameObject arg0, PointerEventData arg1)
        {
            var cfg = G.Player.GetMeta<BuildingMeta>().GetBuildingCfg(mBuildingID);
            if (cfg.Type != 4)
            {
                return;
            }
            int equipId = SoldierConst.GetSoldierEquipID(cfg.SoldierType, 2);
            WndMgr.Show<UISoliderEquipLevel>(new UISoliderEquipLevelData(){equipId = equipId});
        }
        
        /// <summary>
        /// Re-checks the same condition as RefreshBuildingPackGift before opening the pack.
        /// </summary>
        private void OnBtnBuildingPackTrigger(GameObject arg0, PointerEventData arg1)
        {
            long giftId = G.Player.GetMeta<BuildingMeta>().GetBuildingPackGift(mBuildingID);
            if (giftId <= 0 || !G.Player.GetMeta<GiftMeta>().CheckCanBuyGift(giftId))
            {
                return;
            }
            UIHelper.ShowPackCommon(giftId);
        }
        
        /// <summary>
        /// Opens the hero pack popup for the building's hero; unlike RefreshBuildingHeroGift, it
        /// does not check hero ownership.
        /// </summary>
        private void OnBtnBuildingPropTrigger(GameObject arg0, PointerEventData arg1)
        {
            var cfg = GameCommon.Cfg.CBuilding.I(mBuildingID);
            WndMgr.Show<UIBuildPackPop>(new UIBuildPackData(){heroCfgId = cfg.HeroID});
            
        }

        /// <summary>
        /// Paths are relative to the window root and must match the prefab. Each AddListener call
        /// wires a click handler to the node at its path and returns that node through out, and
        /// later code uses these to toggle button visibility.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoSpeech = GameObject.FindByFullPath("Root/Dynamic/Speech");
            mGoUIMask = GameObject.FindByFullPath("Root/UIMask");
            mGoPageBluprints = GameObject.FindByFullPath("Root/Dynamic/Animation/LevelInfo/Pages/PageBluprints");
            mGoItem = GameObject.FindByFullPath("Root/Dynamic/Animation/LevelInfo/Pages/PageBluprints/ViewPort/item");
            mGoPageInfo = GameObject.FindByFullPath("Root/Dynamic/Animation/pageinfo");
            mGoReward = GameObject.FindByFullPath("Root/Dynamic/DownList/Reward");
            mGoRewardInfo = GameObject.FindByFullPath("Root/Dynamic/DownList/Reward/RewardInfo");
            mGoTabs = GameObject.FindByFullPath("Root/Dynamic/Animation/LevelInfo/Tabs");
            mGoBtnSwitch = GameObject.FindByFullPath("Root/Dynamic/DownList/SwitchBtn");
            mGoHeroSpine = GameObject.FindByFullPath("Root/HeroSpine");
            mGoBtnReturnTavern = GameObject.FindByFullPath("Root/Dynamic/DownList/BtnReturnTavern");
            mGoLevelInfo = GameObject.FindByFullPath("Root/Dynamic/Animation/LevelInfo");
            mGoStarTaps = GameObject.FindByFullPath("Root/Dynamic/Animation/StarTaps");
            mGoItem1 = GameObject.FindByFullPath("Root/Dynamic/Animation/StarInfo/Top/StarUp/Item");
            mGoStarInfo = GameObject.FindByFullPath("Root/Dynamic/Animation/StarInfo");
            mGoEquipGroup = GameObject.FindByFullPath("Root/EquipGroup");
            mGoArmsSoldierType = GameObject.FindByFullPath("Root/EquipGroup/EquipArmsBtn/SoldierType");
            mGoSoldier1 = GameObject.FindByFullPath("Root/EquipGroup/EquipArmsBtn/SoldierType/Soldier1");
            mGoArmorSoldierType = GameObject.FindByFullPath("Root/EquipGroup/EquipArmorBtn/SoldierType");
            mGoStarPageInfo = GameObject.FindByFullPath("Root/Dynamic/Animation/StarInfo/Pages/pageinfo");
            mImageWorkerPortrait = GameObject.GetComponent<GARBEZOImage>("Root/RolePage");
            mTextBuildingName = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Animation/LevelInfo/Top/BuildingName");
            mTextBuildingLevel = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Animation/LevelInfo/Top/level/TextBuildingLevel");
            mTextSpeech = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Speech/txt");
            mTextBuildingDesc = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Animation/BG/BuildingDesc");
            mImageBuildingIcon = GameObject.GetComponent<GARBEZOImage>("Root/Dynamic/Animation/LevelInfo/Top/BuildingName/BuildingIcon");
            mLoopVerticalScrollRectPageBluprints = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Dynamic/Animation/LevelInfo/Pages/PageBluprints");
            mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root");
            mImageBuildingBG = GameObject.GetComponent<GARBEZOImage>("Root/BuildingBG");
            mImageSwitch = GameObject.GetComponent<GARBEZOImage>("Root/Dynamic/DownList/SwitchBtn/img");
            mImageBuildingBGBlur = GameObject.GetComponent<GARBEZORawImage>("Root/BuildingBGBlur");
            mTabGroupControllerStarTaps = GameObject.GetComponent<TabGroupController>("Root/Dynamic/Animation/StarTaps");
            mChildGroupControllerStarUp = GameObject.GetComponent<ChildGroupController>("Root/Dynamic/Animation/StarInfo/Top/StarUp");
            mGARBEZOTextStarAfter = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Animation/StarInfo/Top/levelafter/Star");
            mGARBEZOTextBuildingName = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Animation/StarInfo/Top/BuildingName");
            mGARBEZOTextStarBefore = GameObject.GetComponent<GARBEZOText>("Root/Dynamic/Animation/StarInfo/Top/levelbefore/Star");
            mGARBEZOImageArmsEquipBG = GameObject.GetComponent<GARBEZOImage>("Root/EquipGroup/EquipArmsBtn/EquipBG");
            mGARBEZOImageArmorEquipBG = GameObject.GetComponent<GARBEZOImage>("Root/EquipGroup/EquipArmorBtn/EquipBG");
            mGARBEZOTextArmsText = GameObject.GetComponent<GARBEZOText>("Root/EquipGroup/EquipArmsBtn/Text");
            mGARBEZOTextArmorText = GameObject.GetComponent<GARBEZOText>("Root/EquipGroup/EquipArmorBtn/Text");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/Down/btn_close", OnBtnCloseTrigger, out mBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/BtnPrevious", OnBtnPreviousTrigger, out mBtnPrevious);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/BtnNext", OnBtnNextTrigger, out mBtnNext);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/DownList/Reward/BtnReward", OnBtnRewardTrigger, out mBtnReward);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/DownList/SwitchBtn", OnBtnSwitchTrigger, out mBtnSwitch);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/DownList/BtnReturnTavern", OnBtnReturnTavernTrigger, out mBtnReturnTavern);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/DownList/BtnCitySkin", OnBtnBtnCitySkinTrigger, out mBtnBtnCitySkin);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/DownList/BtnCityDefense", OnBtnBtnCityDefenseTrigger, out mBtnBtnCityDefense);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Dynamic/DownList/BtnCrew", OnBtnBtnCrewTrigger, out mBtnBtnCrew);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/EquipGroup/EquipArmsBtn", OnBtnEquipArmsBtnTrigger, out mBtnEquipArmsBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/EquipGroup/EquipArmorBtn", OnBtnEquipArmorBtnTrigger, out mBtnEquipArmorBtn);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BuildingPack", OnBtnBuildingPackTrigger, out mBtnBuildingPack);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/BuildingProp", OnBtnBuildingPropTrigger, out mBtnBuildingProp);
        }
    }
}
