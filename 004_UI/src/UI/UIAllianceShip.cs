/*
 * Shows an alliance ship window in three situations: no ship yet (a build panel with a cost
 * button), ship destroyed or under repair (a repair panel with a countdown and gem speed-ups), and
 * ship active (an upgrade tab and a crew tab). OnLoad resolves the prefab children and wraps the
 * buttons in two nested widget classes. OnShown asks UnionMeta to pull ship data and calls
 * RefreshUI, and the handlers registered in RegisterEvent redraw parts of the window as UnionMeta
 * reports changes. Values are read from UnionMeta and the CUnionShipLevel table at each redraw,
 * and mLastIndex, the open tab, decides which events redraw anything.
 */
using System;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameEvent;
using Logic;
using Map;
using Red;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using EventTriggerType = GARBEZO.EventTriggerType;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Input for the window, carrying only the tab to open first.
    /// </summary>
    public class UIAllianceShipData : UIData
    {
        /// <summary>
        /// Copied into mLastIndex in OnShown. 0 opens the upgrade tab and 1 the crew tab; any other
        /// value leaves every content panel hidden, because OnClickTab has no case for it.
        /// </summary>
        public int SelectIndex;
    }

    /// <summary>
    /// The ship window, with its nested widgets, child references and all of its handlers.
    /// </summary>
    [Identifier(1748598911)]
    [UIDescribe("Assets/Res/UI/Prefab/Alliance/UIAllianceShip.prefab", "Window", UILabel.Alliance)]
    public class UIAllianceShip: UIBase<UIAllianceShipData>
    {
        /// <summary>
        /// Wraps one attribute row of the upgrade panel and shows a current value, plus an arrow
        /// and the next-level value when the ship can still level up.
        /// </summary>
        private class UIAllianceShipAttrSlotItem : UIWidget
        {
            private GameObject mGoValueAfter0;
    private GameObject mGoArrow0;
    private GARBEZOText mGARBEZOTextValueBefore0;
    private GARBEZOText mGARBEZOTextValueAfter0;
    private GARBEZOImage mGARBEZOImageImg;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            /// <summary>
            /// On max level the arrow and after-value are hidden and afterVal is ignored, so the
            /// old after text stays in the hidden object. Only the before text is always written.
            /// </summary>
            public void BindData(string preVal, string afterVal, bool isMaxLevel)
            {
                mGARBEZOTextValueBefore0.text = preVal;
                mGoArrow0.SetActive(!isMaxLevel);
                mGoValueAfter0.SetActive(!isMaxLevel);
                if (!isMaxLevel)
                {
                    mGARBEZOTextValueAfter0.text = afterVal;
                }
            }

            public UIAllianceShipAttrSlotItem()
            {
                
            }

            /// <summary>
            /// Binds the wrapper to an existing row object. OnLoad/OnAutoLoad then resolve the
            /// children under it.
            /// </summary>
            public UIAllianceShipAttrSlotItem(GameObject go)
            {
                GameObject = go;
            }
        
            public GameObject GoValueAfter0
            {
                get
                {
                    return mGoValueAfter0;
                }
            }
        
            public GameObject GoArrow0
            {
                get
                {
                    return mGoArrow0;
                }
            }
        
            public GARBEZOText GARBEZOTextValueBefore0
            {
                get
                {
                    return mGARBEZOTextValueBefore0;
                }
            }
        
            public GARBEZOText GARBEZOTextValueAfter0
            {
                get
                {
                    return mGARBEZOTextValueAfter0;
                }
            }
        
            public GARBEZOImage GARBEZOImageImg
            {
                get
                {
                    return mGARBEZOImageImg;
                }
            }
        
            /// <summary>
            /// Paths are relative to this row's root, so every row in the prefab must have the same
            /// Value/ValueBefore, Value/arrow, Value/ValueAfter and Img layout.
            /// </summary>
            private void OnAutoLoad()
            {
                mGoValueAfter0 = mGo.FindByFullPath("Value/ValueAfter");
                mGoArrow0 = mGo.FindByFullPath("Value/arrow");
                mGARBEZOTextValueBefore0 = mGo.GetComponent<GARBEZOText>("Value/ValueBefore");
                mGARBEZOTextValueAfter0 = mGo.GetComponent<GARBEZOText>("Value/ValueAfter");
                mGARBEZOImageImg = mGo.GetComponent<GARBEZOImage>("Img");
            }
        }

        /// <summary>
        /// A cost button shared by the build, upgrade and repair actions. It shows an amount of one
        /// resource, turns it red when the player lacks it, and runs a callback on click only when
        /// the resource check passes.
        /// </summary>
        private class UIAllianceShipCostBtn : UIWidget
        {
            /// <summary>
            /// Resource id, amount and callback are set together by Show and read by Refresh and
            /// the click handler. Before the first Show they hold their defaults.
            /// </summary>
            private int mResID;
            private long mNum;
            private Action mCallBack;
            private GameObject mGoCost;
	private GARBEZOText mGARBEZOTextTitle;
            protected override void OnLoad()
            {
                OnAutoLoad();
            }
            
            
            protected override void RegisterEvent()
            {
                // Redraws when the resource whose id is carried by the event changes. Otherwise a
                // cost stays red or white after the player gains or spends it while the window is
                // open.
                EventMgr.I.RegisterEvent<int>(TEventType.UpdateUnionRes, OnUnionResChanged, this);
            }

            protected override void UnregisterEvent()
            {
                EventMgr.I.UnregisterEvent(this);
            }
            
            /// <summary>
            /// Stores the cost before Refresh runs, because Refresh and later resource events read
            /// these fields. Calling Show again replaces the previous cost and callback.
            /// </summary>
            public void Show(int resID, long num, Action callBack)
            {
                base.Show();
                this.mResID = resID;
                this.mNum = num;
                this.mCallBack = callBack;
                Refresh();
                
            }

            private void OnUnionResChanged(int unionResID)
            {
                // Events for other resources are ignored.
                if (unionResID == mResID)
                {
                    Refresh();
                }
            }

            private void Refresh()
            {
                // Formats the amount with thousands separators. For example, 1500000 shows as
                // 1,500,000.
                mGARBEZOTextTitle.text =
                    UIHelper.ThreeDigitsCommaSeparated(mNum);

                // The colour is only a hint. The click handler repeats the check before acting.
                if (G.Player.GetMeta<ResMeta>().IsResEnough(mResID, mNum))
                {
                    UIHelper.SetColorToWhite(mGARBEZOTextTitle);
                }
                else
                {
                    UIHelper.SetColorToRed(mGARBEZOTextTitle);
                }
            }


            /// <summary>
            /// Passes true as a third argument to IsResEnough here but not in Refresh. The callback
            /// runs only if this check returns true, and a null callback is skipped.
            /// </summary>
            private void OnBtnBtnBuildTrigger(GameObject go, PointerEventData data)
            {
                var resMeta = G.Player.GetMeta<ResMeta>();
                if (resMeta.IsResEnough(mResID, mNum, true))
                {
                    mCallBack?.Invoke();
                }
            }

            public UIAllianceShipCostBtn()
            {
            }

            public UIAllianceShipCostBtn(GameObject go)
            {
                GameObject = go;
            }


            public GameObject GoCost
            {
                get
                {
                    return mGoCost;
                }
            }

            public GARBEZOText GARBEZOTextTitle
            {
                get
                {
                    return mGARBEZOTextTitle;
                }
            }

            private void OnAutoLoad()
            {
                mGoCost = mGo.FindByFullPath("Cost");
                mGARBEZOTextTitle = mGo.GetComponent<GARBEZOText>("Cost/Item/title");
                // The click listener is attached to the button's root object, so a click anywhere
                // on the button counts, not just on the cost label.
                UIHelper.AddListener(EventTriggerType.PointerClick, mGo,OnBtnBtnBuildTrigger);
            }
        }
        /// <summary>
        /// The five attribute row objects, in order Range, Spd, SoldierCap, AtkBonus, DefBonus.
        /// mAttrSlots is built from this list in the same order, and a slot's position is the index
        /// handed to GetAttrVal, so reordering this list changes which value each row shows.
        /// </summary>
        private List<GameObject> mAttrGameObjects = new List<GameObject>();
        private List<UIAllianceShipAttrSlotItem> mAttrSlots = new List<UIAllianceShipAttrSlotItem>();

        /// <summary>
        /// Tab indexes as reported by the bottom tab controller and stored in mLastIndex.
        /// </summary>
        public const int UPGRADE_SLOT_INDEX = 0;
        public const int CREW_SLOT_INDEX = 1;

        /// <summary>
        /// Three instances of the cost button, one per action. Each gets its own amount and
        /// callback through Show.
        /// </summary>
        private UIAllianceShipCostBtn mBuildCostBtn;
        private UIAllianceShipCostBtn mUpgradeCostBtn;
        private UIAllianceShipCostBtn mRepairCostBtn;
        /// <summary>
        /// Two gem buttons belong to the upgrade progress panel (one finishes, one speeds up by a
        /// fixed step). The two recycle buttons do the same for the repair countdown.
        /// </summary>
        private UIBtnGemUnlock mBtnGemSpeedUpFinish;
        private UIBtnGemUnlock mBtnGemSpeedup;
        private UIBtnGemUnlock mBtnGemRecycleSpeedUpFinish;
        private UIBtnGemUnlock mBtnGemRecycleSpeedup;
        /// <summary>
        /// Currently open tab. Event handlers compare it with the tab constants so only the visible
        /// tab is redrawn. RefreshUI forces it to the upgrade tab while the ship is invalid.
        /// </summary>
        private int mLastIndex = 0;

        
		protected GameObject mGoBtnBuild;
		protected GameObject mGoContentBuild;
		protected GameObject mGoContentBuildCd;
		protected GameObject mGoContentCrew;
		protected GameObject mGoContentUpgrade;
		protected GameObject mGoBtnUpgrade;
		protected GameObject mGoBtnList;
		protected GameObject mGoBottomTab;
		protected GameObject mGoAnimation;
		protected GameObject mGoValueAfter;
		protected GameObject mGoSpd;
		protected GameObject mGoRange;
		protected GameObject mGoSoldierCap;
		protected GameObject mGoTroopCap;
		protected GameObject mGoAtkBonus;
		protected GameObject mGoDefBonus;
		protected GameObject mGoArrow;
		protected GameObject mGoMaxLv;
		protected GameObject mGoRequirement;
		protected GameObject mGoProgress;
		protected GameObject mGoBtnDiamond;
		protected GameObject mGoUIBtnSpeedup;
		protected GameObject mGoAttribute;
		protected GameObject mGoPower;
		protected GameObject mGoRecycleBtnFinish;
		protected GameObject mGoRecycleBtnSpeedUp;
		protected GameObject mGoTime;
		protected GameObject mGoBtnRepair;
		protected GameObject mGoTxtDesc;
		protected ModelDisplayConfig mModelDisplayConfigShipModel;
		protected TabGroupController mTabGroupControllerBottomTab;
		protected GARBEZOText mGARBEZOTextValueBefore;
		protected GARBEZOText mGARBEZOTextValueAfter;
		protected GARBEZOText mGARBEZOTextTxtRequire;
		protected Slider mSliderSlider;
		protected GARBEZOText mGARBEZOTextTxtTime;
		protected GARBEZOText mGARBEZOTextTextLeaderName;
		protected GARBEZOText mGARBEZOTextTextSoldierCount;
		protected GARBEZOText mGARBEZOTextTxtValue;
		protected GARBEZOText mGARBEZOTextPower;
		protected Slider mSliderRecycleSlider;
		protected GARBEZOText mGARBEZOTextRecycleTime;
		protected GARBEZOText mTextSoldierSalary;
		protected GameObject mBtnBtnInfo;
		protected GameObject mBtnBtnClose;
		protected GameObject mBtnBtnTeleport;
		protected GameObject mBtnBtnGo;
		protected GameObject mBtnBtnTroopList;
		protected GameObject mBtnRecruit;
		
		public override bool IsInputDataRequired
		{
			get
			{
				return false;
			}
		}
		
		/// <summary>
		/// Order matters: OnAutoLoad must fill the GameObject fields before they are wrapped in
		/// widgets or added to the attribute list below.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			
			mBuildCostBtn = new UIAllianceShipCostBtn(mGoBtnBuild);
			mUpgradeCostBtn = new UIAllianceShipCostBtn(mGoBtnUpgrade);
			mRepairCostBtn = new UIAllianceShipCostBtn(mGoBtnRepair);
			mBtnGemSpeedUpFinish = new UIBtnGemUnlock(mGoBtnDiamond);
			mBtnGemSpeedup = new UIBtnGemUnlock(mGoUIBtnSpeedup);
			mBtnGemRecycleSpeedUpFinish = new UIBtnGemUnlock(mGoRecycleBtnFinish);
			mBtnGemRecycleSpeedup = new UIBtnGemUnlock(mGoRecycleBtnSpeedUp);

			// Tab clicks go to OnClickTab, which records the tab and draws its panel.
			mTabGroupControllerBottomTab.AddAnyButtonClickEvent(OnClickTab);
			
			// Both lists are cleared before refilling, so a repeated OnLoad does not duplicate
			// rows.
			mAttrGameObjects.Clear();
			mAttrGameObjects.Add(mGoRange);
			mAttrGameObjects.Add(mGoSpd);
			mAttrGameObjects.Add(mGoSoldierCap);
			mAttrGameObjects.Add(mGoAtkBonus);
			mAttrGameObjects.Add(mGoDefBonus);
			mAttrSlots.Clear();
			foreach (var go in mAttrGameObjects)
			{
				mAttrSlots.Add(new UIAllianceShipAttrSlotItem(go));
			}
		}
		
		protected override void OnShown()
		{
			base.OnShown();
			// Red points are attached to the build and upgrade buttons each time the window is
			// shown.
			mGoBtnBuild.AddRedPoint(RedPointType.UnionShipCreate);
			mGoBtnUpgrade.AddRedPoint(RedPointType.UnionShipUpgrade);
			
			// Asks for fresh ship data. The reply is expected through the GetUnionShipInfos event,
			// which calls RefreshUI again with the new data, while the RefreshUI below draws from
			// what UnionMeta already holds.
			G.Player.GetMeta<UnionMeta>().ReqPullUnionShipInfos();

			mLastIndex = Data.SelectIndex;
			
			// Sets the tab controller's autoSwitch to false, so RefreshUI chooses the tab
			// explicitly through SwitchTab.
			mTabGroupControllerBottomTab.autoSwitch = false;
			
			mBtnGemSpeedUpFinish.Show();
			mBtnGemSpeedup.Show();
			RefreshUI();
		}
		
		/// <summary>
		/// Stops both countdowns before the widgets are hidden so the timers no longer write to
		/// this window's text and sliders.
		/// </summary>
		protected override void OnHidden()
		{
			base.OnHidden();
			UIHelper.StopTiming(mGARBEZOTextTxtTime);
			UIHelper.StopTiming(mGARBEZOTextRecycleTime);
			
			mBuildCostBtn.Hide();
			mUpgradeCostBtn.Hide();
			mRepairCostBtn.Hide();
			mBtnGemSpeedUpFinish.Hide();
			mBtnGemSpeedup.Hide();
			mBtnGemRecycleSpeedUpFinish.Hide();
			mBtnGemRecycleSpeedup.Hide();
			
		}
		
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent(TEventType.GetUnionShipInfos, OnGetUnionShipInfos, this);
			EventMgr.I.RegisterEvent(TEventType.UpdateUnionShipLevel, OnUpdateUnionShipLevel, this);
			EventMgr.I.RegisterEvent(TEventType.UpdateUpgradeUnionFinishTime, OnUpdateUpgradeUnionFinishTime, this);
			EventMgr.I.RegisterEvent(TEventType.UpdateRecycleUnionFinishTime, OnUpdateRecycleUnionFinishTime, this);
			EventMgr.I.RegisterEvent(TEventType.UnionTotalTechScoreChanged, OnUnionTotalTechScoreChanged, this);
			// Soldier count changes carry a dictionary that OnShipSoldierCountChanged ignores; it
			// only uses the event as a signal to redraw totals.
			EventMgr.I.RegisterEvent<IDictionary<int,int>>(TEventType.ShipSoldierCountChanged, OnShipSoldierCountChanged, this);
			// State change events carry the unit id, the previous state and the new state, in that
			// order.
			EventMgr.I.RegisterEvent<long, UnionShipState, UnionShipState>(TEventType.UnionShipStateChanged, OnUnionShipStateChanged, this);
			EventMgr.I.RegisterEvent(TEventType.UnionFreeSpeedUpCountChanged, OnUnionFreeSpeedUpCountChanged, this);
		}
		
		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// One call removes every handler this window registered, because each was registered
			// with this as owner.
			EventMgr.I.UnregisterEvent(this);
		}
		
        private void OnClickTab(int index)
        {
            // The index is recorded before drawing so later events know which tab is visible.
            mLastIndex = index;

            // All four content panels are hidden first, so only the selected tab's panel ends up
            // visible.
            mGoContentCrew.SetActive(false);
            mGoContentUpgrade.SetActive(false);
            mGoContentBuildCd.SetActive(false);
            mGoContentBuild.SetActive(false);
            switch (index)
            {
                // The upgrade tab does not activate a panel itself; ShowShipLevelInfo picks the
                // upgrade panel or the repair panel depending on whether the ship is invalid.
                case UPGRADE_SLOT_INDEX:
                    ShowShipLevelInfo();
                    break;
                case CREW_SLOT_INDEX:
                    mGoContentCrew.SetActive(true);
                    ShowCrewInfo();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Redraws the whole window from UnionMeta. bPlay is forwarded to the model so a state
        /// change can play its animation once, while other redraws pass false.
        /// </summary>
        private void RefreshUI(bool bPlay = false)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // The level config of the current level is read even when no ship exists, because its
            // BuildCost is the build price.
            var levelCfg = CUnionShipLevel.I(meta.UnionShipLevel);

            ShowShipModelInfo(true, bPlay);
            // Every panel, the button list and the tab bar are hidden first, and each branch below
            // reveals only what it needs.
            mGoContentBuild.SetActive(false);
            mGoContentCrew.SetActive(false);
            mGoBtnList.SetActive(false);
            mGoContentUpgrade.SetActive(false);
            mGoContentBuildCd.SetActive(false);
            mGoBottomTab.SetActive(false);
            // A ship id of 0 means no ship exists. Only the build panel is shown, with no tabs or
            // travel buttons.
            if (meta.UnionShipId == 0)
            {
                mGoContentBuild.SetActive(true);
                // The same resource id 1024 is used for the build, upgrade and repair costs.
                mBuildCostBtn.Show(1024, levelCfg.BuildCost, OnBuildBtnClick);
				return;
            }
            
            
            mGoBtnList.SetActive(true);
            mGoBottomTab.SetActive(true);

            // An invalid ship can only show the upgrade tab, whose panel then shows repair info,
            // so the crew tab is not restored.
            if (meta.UnionShipIsInvalid)
            {
	            mLastIndex = UPGRADE_SLOT_INDEX;
            }
            
            // The tab controller is handed the remembered index. OnClickTab, attached to this
            // controller in OnLoad, is the code in this window that fills a tab's panel.
            mTabGroupControllerBottomTab.SwitchTab(mLastIndex, true);
        }

        /// <summary>
        /// Applies the current level's model scale and display key to the ship model. Animation is
        /// changed only when needRefreshAnimation is true, so calls from the upgrade panel leave
        /// the playing animation alone.
        /// </summary>
        private void ShowShipModelInfo(bool needRefreshAnimation = false, bool bPlay = false)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            var levelCfg = CUnionShipLevel.I(meta.UnionShipLevel);
            mModelDisplayConfigShipModel.ExtraScale = levelCfg.ModelScale;
            mModelDisplayConfigShipModel.DisplayKey = levelCfg.DKPrefab;
            mModelDisplayConfigShipModel.UpdateModelParams();
            if (needRefreshAnimation)
            {
	            // A ship that exists but is invalid shows the Dead animation. The second argument
	            // is 0 when bPlay is set and 1 otherwise.
	            if (meta.UnionShipId > 0 && meta.UnionShipIsInvalid)
	            {
		            mModelDisplayConfigShipModel.PlayAnimation(UnitAnimationState.Dead, bPlay ? 0 : 1);
	            }
	            else
	            {
		            // A working ship plays Rise when bPlay is set (after repair finishes) and
		            // otherwise idles.
		            mModelDisplayConfigShipModel.PlayAnimation(bPlay ? UnitAnimationState.Rise : UnitAnimationState.Idle);
	            }
            }
            
        }

        private void ShowCrewInfo()
        {
            // Shows the leader's name from the cached player info for the alliance leader id.
            UIHelper.ShowPlayerBasicCacheInfo(G.Player.GetMeta<UnionMeta>().UnionLeaderID,mGARBEZOTextTextLeaderName);
            RefreshSoldierInfo();
        }

        /// <summary>
        /// Fills the crew panel from UnionMeta. For example, 1200 soldiers with a capacity of 5000
        /// shows "1,200/5,000".
        /// </summary>
        private void RefreshSoldierInfo()
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            var count = UIHelper.ThreeDigitsCommaSeparated(meta.TotalSoldierCount);
            var capacity = UIHelper.ThreeDigitsCommaSeparated(meta.GetSoldierCapacity());
            mGARBEZOTextTextSoldierCount.text = $"{count}/{capacity}";
            mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(meta.UnionShipCombatPower);
            
            mTextSoldierSalary.text = UIHelper.ThreeDigitsCommaSeparated(meta.GetCurrentSoldierSalary());
        }

        private void OnShipSoldierCountChanged(IDictionary<int, int> changed)
        {
            // Soldier changes only matter when the crew tab is visible; the crew tab redraws them
            // when it is next opened.
            if (mLastIndex == CREW_SLOT_INDEX)
            {
                RefreshSoldierInfo();
            }
        }
        
        private void OnUnionShipStateChanged(long unitID, UnionShipState last,UnionShipState state)
        {

            // A switch into Repair changes which panels and buttons exist, so the whole window is
            // redrawn instead of just the level info.
            if (state == UnionShipState.Repair)
            {
	            //维修状态特殊处理
	            RefreshUI();
	            return;
            }
            
            // On the upgrade tab the panels are hidden and the level info is rebuilt for the new
            // state. On the crew tab nothing is redrawn here.
            if (mLastIndex == UPGRADE_SLOT_INDEX)
            {
                mGoContentBuild.SetActive(false);
                mGoContentBuildCd.SetActive(false);
                mGoContentUpgrade.SetActive(false);
                ShowShipLevelInfo();
            }
            
	        // Only a real transition into Die triggers the animated redraw. A repeated Die with an
	        // unchanged state does not replay it.
	        if (last != state && state == UnionShipState.Die )
			{
				RefreshUI(true);
				return;
			}
      
	        // Leaving Repair for any state other than Die redraws with bPlay true, which plays the
	        // Rise animation.
	        if (last == UnionShipState.Repair)
		    {
			    RefreshUI(true);
				return;
		    }
        }
        
        private void OnUnionFreeSpeedUpCountChanged()
        {
            // A change in free speed-up count alters the price shown on the speed-up button, so
            // the upgrade panel is redrawn to restart its countdown formatter.
            if (mLastIndex == UPGRADE_SLOT_INDEX)
            {
                ShowShipLevelInfo();
            }
        }

        /// <summary>
        /// Draws the upgrade tab. An invalid ship gets the repair panel, a ship with a pending
        /// level finish time gets the progress panel, and any other ship gets the attribute list
        /// with the next-level cost.
        /// </summary>
        private void ShowShipLevelInfo()
        {
            // Both countdowns are stopped first, so a timer started by an earlier call cannot keep
            // writing while this call may start another.
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
            UIHelper.StopTiming(mGARBEZOTextRecycleTime);
            
            var meta = G.Player.GetMeta<UnionMeta>();
            // The level is read once and passed down, so all sub-panels in one redraw use the same
            // level.
            int oldLevel = meta.UnionShipLevel;
            
            mGoContentBuildCd.SetActive(false);
            mGoContentUpgrade.SetActive(false);

            if (meta.UnionShipIsInvalid)
            {
                mGoContentBuildCd.SetActive(true);
                ShowRepairInfo(oldLevel);
                return;
            }
            
            mGoContentUpgrade.SetActive(true);

            // For example, level 9 with MaxLevel 10 is not max and shows "Lv.9" → "Lv.10", while
            // level 10 shows only "Lv.10".
            var isMaxLevel = oldLevel >= CUnionShipLevel.Instance.MaxLevel;
            // Attribute, progress, arrow and after-value start hidden, and the branches below
            // reveal the ones that apply.
            mGoAttribute.SetActive(false);
            mGoProgress.SetActive(false);
            mGoArrow.SetActive(false);
            mGoValueAfter.SetActive(false);

            mGARBEZOTextValueBefore.text = string.Format("Lv.{0}", oldLevel);

            if (!isMaxLevel)
            {
                mGARBEZOTextValueAfter.text = string.Format("Lv.{0}", oldLevel + 1);
                mGoArrow.SetActive(true);
                mGoValueAfter.SetActive(true);
            }
            
            
            // A finish time above 0 selects the progress panel; otherwise the attribute panel and
            // cost button are shown.
            if (meta.UnionShipFinishLevelTime > 0)
            {
                //升级中
                mGoProgress.SetActive(true);
                ShowShipUpgradeProgressInfo(oldLevel);

            }
            else
            {
                mGoAttribute.SetActive(true);
                ShowShipUpgradeInfo(oldLevel, isMaxLevel);
            }
            
        }
        
        /// <summary>
        /// Draws the repair panel for the given level. A ship in the Die state offers the repair
        /// button, and any other invalid state shows the repair countdown.
        /// </summary>
        private void ShowRepairInfo(int level)
        {
            var meta = G.Player.GetMeta<UnionMeta>();

            // The timer row and the description start hidden, and each branch turns on the one it
            // uses.
            mGoTime.SetActive(false);
            mGoTxtDesc.SetActive(false);

            // Stops a previous repair countdown before this call may start a new one.
            UIHelper.StopTiming(mGARBEZOTextRecycleTime);

            if (meta.ShipState == UnionShipState.Die)
            {
	            //可维修状态

				mGoBtnRepair.SetActive(true);
	            mGoTxtDesc.SetActive(true);
				// The recycle speed-up buttons apply only while a repair runs, so they are hidden
				// while the repair can still be started.
				mBtnGemRecycleSpeedup.Hide();
				mBtnGemRecycleSpeedUpFinish.Hide();

				var levelCfg = CUnionShipLevel.I(level);
				// Repair is priced at the current level's BuildCost, the same field the build
				// panel uses.
				mRepairCostBtn.Show(1024, levelCfg.BuildCost, OnRepairClick);
			}
			else
			{
	            //维修中
				mGoBtnRepair.SetActive(false);
	            mGoTime.SetActive(true);
				// The repair cost button is hidden while a repair runs, so no second repair can be
				// paid for.
				mRepairCostBtn.Hide();
				
				var levelCfg = CUnionShipLevel.I(level);
				var finishAt = G.Player.GetMeta<UnionMeta>().UnionShipRepairFinishTime;
	            // Remaining time is the finish time minus GameTime.Time, in the unit those two
	            // values share. OnRecycleProgressFormat divides it by 60000 to get minutes.
	            var leftTime = finishAt - GameTime.Time;

	            // Progress is the elapsed part of RebuildCD. For example, 30000 left of a
	            // RebuildCD of 120000 gives 1 - 0.25 = 0.75. A zero or negative leftTime gives 1
	            // or more.
	            var val = 1-((float)leftTime / levelCfg.RebuildCD);
	            if (val >= 1)
	            {
		            // Repair time already used up: the slider is filled and no timer is started.
		            OnRecycleTimeEnd();
	            }
	            else
	            {
		            mSliderRecycleSlider.value = val;
		            mGARBEZOTextRecycleTime.text = UIHelper.GetFormatTime(leftTime);
		            // The timer calls OnRecycleTimeEnd when it expires and OnRecycleProgressFormat
		            // to format each tick, which also updates the slider and the gem prices.
		            UIHelper.StartTiming(mGARBEZOTextRecycleTime,finishAt,
			            "Text_Ship_recycle_time",
			            null,
			            true,OnRecycleTimeEnd,OnRecycleProgressFormat);
	            }
			}
        }

        /// <summary>
        /// Shared end state for the repair countdown: the time text is emptied and the slider
        /// filled.
        /// </summary>
        private void OnRecycleTimeEnd()
        {
            mGARBEZOTextRecycleTime.text = "";
            mSliderRecycleSlider.value = 1;
        }
        
        /// <summary>
        /// Runs on each tick of the repair countdown. It recomputes the slider value, re-prices the
        /// speed-up buttons from the remaining minutes, and returns the time text to show.
        /// </summary>
        private string OnRecycleProgressFormat(long leftTime)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            var levelCfg = CUnionShipLevel.I(meta.UnionShipLevel);
            var val = 1-((float)leftTime / levelCfg.RebuildCD);
            mSliderRecycleSlider.value = val;
            var perCost = CConstCfg.Instance.FlagShipRecyclePerMinuteCost;
            var freeSpeedUpMinutes = CConstCfg.Instance.FlagShipRecyclePerTime;
            // Milliseconds are rounded up to whole minutes, so any partial minute counts in full.
            // For example, 90000 ms gives 1.5, which rounds to 2 minutes.
            var leftMinute = (long)Math.Ceiling(leftTime / 60.0f / 1000.0f);
            // When the remaining minutes fit in one speed-up step, only the finish button is
            // shown. For example, with a step of 5 minutes, a cost of 2 per minute and 4 minutes
            // left, the finish button costs ceil(4 × 2) = 8.
            if (leftMinute <= freeSpeedUpMinutes)
            {
                mGoRecycleBtnSpeedUp.SetActive(false);
                var leftGem = (long)Math.Ceiling(leftMinute * perCost);
                mBtnGemRecycleSpeedUpFinish.ShowGem(leftGem,OnRecycleGemSpeedupFinish);
            }
            else
            {
                // With more time left than one step, the step button costs 0 when UnionMeta says a
                // free speed-up is available, otherwise the step's minutes times the per-minute
                // cost, rounded up (5 × 2 = 10 in the example above).
                var perTimeCost = meta.CheckCanFreeSpeedUp() ? 0 : (long)Math.Ceiling(freeSpeedUpMinutes * perCost);
                mGoRecycleBtnSpeedUp.SetActive(true);
                var format = LocalizationMgr.Format("Text_Btn_Member_Speedup",freeSpeedUpMinutes);
                mGoRecycleBtnSpeedUp.AddRedPoint(RedPointType.UnionFreeSpeedUp);
                mBtnGemRecycleSpeedup.ShowGem(perTimeCost,OnRecycleGemSpeedup, null,false, format);
                
                // The finish button always shows the price of all remaining minutes. For example,
                // 12 minutes at 2 per minute costs 24.
                var allCost = (long)Math.Ceiling(leftMinute * perCost);
                mBtnGemRecycleSpeedUpFinish.ShowGem(allCost,OnRecycleGemSpeedupFinish);
            }
            
            return UIHelper.GetFormatTime(leftTime);
        }

        private void OnRecycleGemSpeedup()
        {
            RecycleSpeedUpImp(false);
        }
        
        private void OnRecycleGemSpeedupFinish()
        {
            RecycleSpeedUpImp(true);
        }
        
        /// <summary>
        /// Sends the repair speed-up request. finished selects finishing the repair instead of one
        /// step. The returned count is used only on success, for the fly animation starting at the
        /// button that was pressed.
        /// </summary>
        private void RecycleSpeedUpImp(bool finished)
        {
	        var errInfo = G.Player.GetMeta<UnionMeta>().ReqRepairSpeedUpUnionShip(finished);
	        // On failure the error tip is shown and no animation plays.
	        if (errInfo.Item1 != ErrCodeCommon.ErrCodeSuccess)
	        {
		        UIHelper.PopErrCodeTips(errInfo.Item1);
		        return;
	        }

	        var count = errInfo.Item2;
	        var fromPos = finished ? mGoRecycleBtnFinish.transform.position : mGoRecycleBtnSpeedUp.transform.position;
	        UIHelper.FlyUnionSliverBySpeedUp(count, fromPos);
        }

        /// <summary>
        /// Fills the attribute panel. At max level the rows show only current values; otherwise
        /// each row shows current and next-level values, and the upgrade cost is offered only when
        /// the alliance tech score meets the next level's condition.
        /// </summary>
        private void ShowShipUpgradeInfo(int level, bool isMaxLevel)
        {
            var nextLevel = level + 1;
            mGoMaxLv.SetActive(false);
            mGoRequirement.SetActive(false);
            

            // The cost button is hidden up front, so at max level it stays hidden.
            mUpgradeCostBtn.Hide();
            var levelCfg = CUnionShipLevel.I(level);
            
            // Refreshes model scale and key without touching the animation, since
            // needRefreshAnimation defaults to false.
            ShowShipModelInfo();

            if (isMaxLevel)
            {
                mGoMaxLv.SetActive(true);
                var attrIndex = 0;
                foreach (var attrSlot in mAttrSlots)
                {
                    // attrIndex follows the order of mAttrSlots, which is the same as
                    // mAttrGameObjects, so GetAttrVal gets 0 for Range through 4 for DefBonus.
                    var preVal = GetAttrVal(levelCfg, attrIndex);
                    attrSlot.BindData(preVal, "", true);
                    attrIndex++;
                }
            }
            else
            {
                var levelNextCfg = CUnionShipLevel.I(nextLevel);
                var techScore = G.Player.GetMeta<UnionMeta>().TotalTechScore;
                // For example, a tech score of 8000 against a condition of 10000 shows the
                // requirement line with "10,000" and the value "8,000" instead of the cost button.
                if (techScore >= levelNextCfg.UpgradeCondition)
                {
                    mGoRequirement.SetActive(false);
                    mUpgradeCostBtn.Show(1024,levelNextCfg.UpgradeCost,OnUpgradeClick);
                }
                else
                {
                    mUpgradeCostBtn.Hide();
                    mGoRequirement.SetActive(true);
                    mGARBEZOTextTxtRequire.text = LocalizationMgr.Format("Text_Guild_Ship_Upgrade_requirement",UIHelper.ThreeDigitsCommaSeparated(levelNextCfg.UpgradeCondition));
                    mGARBEZOTextTxtValue.text = UIHelper.ThreeDigitsCommaSeparated(techScore);
                }

                var attrIndex = 0;
                foreach (var attrSlot in mAttrSlots)
                {
                    var preVal = GetAttrVal(levelCfg, attrIndex);
                    var afterVal = GetAttrVal(levelNextCfg, attrIndex);
                    attrSlot.BindData(preVal, afterVal, false);
                    attrIndex++;
                }
            }
        }

        /// <summary>
        /// Shows the upgrade countdown. The next level's UpgradeTime is the full duration, and the
        /// slider shows the elapsed part of it.
        /// </summary>
        private void ShowShipUpgradeProgressInfo(int level)
        {
            var levelNextCfg = CUnionShipLevel.I(level + 1);
            UIHelper.StopTiming(mGARBEZOTextTxtTime);
            var finishAt = G.Player.GetMeta<UnionMeta>().UnionShipFinishLevelTime;
            var leftTime = finishAt - GameTime.Time;
            // For example, 60000 left of an UpgradeTime of 240000 gives 0.75. A finish time
            // already passed gives 1 or more and ends the countdown at once.
            var val = 1-((float)leftTime / levelNextCfg.UpgradeTime);
            if (val >= 1)
            {
                OnUpgradeTimeEnd();
            }
            else
            {
                mSliderSlider.value = val;
                mGARBEZOTextTxtTime.text = UIHelper.GetFormatTime(leftTime);
                // Unlike the repair timer, this call also passes the slider and UpgradeTime to
                // StartTiming, along with OnUpgradeTimeEnd and OnUpgradeProgressFormat.
                UIHelper.StartTiming(mGARBEZOTextTxtTime,finishAt,
                    null,
                    null,
                    true,OnUpgradeTimeEnd,OnUpgradeProgressFormat,true,1,mSliderSlider,levelNextCfg.UpgradeTime);
            }
        }
        
        private void OnUpgradeTimeEnd()
        {
            mGARBEZOTextTxtTime.text = "";
            mSliderSlider.value = 1;
        }
        /// <summary>
        /// Runs on each tick of the upgrade countdown. It re-prices the speed-up buttons from the
        /// remaining whole minutes in the same way as the repair formatter, but with the upgrade
        /// step and per-minute cost from CConstCfg.
        /// </summary>
        private string OnUpgradeProgressFormat(long leftTime)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            // Rounds up, so 61000 ms counts as 2 minutes.
            var leftMinute = (long)Math.Ceiling(leftTime / 60.0f / 1000.0f);

            //不能免费加速
            if (leftMinute <= CConstCfg.Instance.FlagShipUpgradePerTime)
            {
                mGoUIBtnSpeedup.SetActive(false);
                var leftGem = (long)Math.Ceiling(leftMinute * CConstCfg.Instance.FlagShipUpgradePerMinuteCost);
                mBtnGemSpeedUpFinish.ShowGem(leftGem,OnGemSpeedupFinish);
            }
            else
            {
                // The step button is free when UnionMeta reports a free speed-up is available.
                // Otherwise it costs the step minutes times the per-minute cost, rounded up.
                var perTimeCost = meta.CheckCanFreeSpeedUp() ? 0 : (long)Math.Ceiling(CConstCfg.Instance.FlagShipUpgradePerTime * CConstCfg.Instance.FlagShipUpgradePerMinuteCost);
                mGoUIBtnSpeedup.SetActive(true);
                var format = LocalizationMgr.Format("Text_Btn_Member_Speedup",CConstCfg.Instance.FlagShipUpgradePerTime);
                mGoUIBtnSpeedup.AddRedPoint(RedPointType.UnionFreeSpeedUp);
                mBtnGemSpeedup.ShowGem(perTimeCost,OnGemSpeedup, null,false, format);
                
                // The finish price covers all remaining minutes. For example, 12 minutes at 2 per
                // minute costs 24.
                var allCost = (long)Math.Ceiling(leftMinute * CConstCfg.Instance.FlagShipUpgradePerMinuteCost);
                mBtnGemSpeedUpFinish.ShowGem(allCost,OnGemSpeedupFinish);
            }
            
            return UIHelper.GetFormatTime(leftTime);
        }

        
        private void OnGemSpeedup()
        {
            UpgradeSpeedUpImp(false);
        }
        
        private void OnGemSpeedupFinish()
        {
            UpgradeSpeedUpImp(true);
        }

        /// <summary>
        /// Upgrade counterpart of RecycleSpeedUpImp. The fly animation starts from the diamond
        /// button when finishing and from the speed-up button otherwise.
        /// </summary>
        private void UpgradeSpeedUpImp(bool finished)
        {
            var errInfo = G.Player.GetMeta<UnionMeta>().ReqSpeedUpUnionShipLevel(finished);
            if (errInfo.Item1 != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errInfo.Item1);
                return;
            }

            var count = errInfo.Item2;
            var fromPos = finished ? mGoBtnDiamond.transform.position : mGoUIBtnSpeedup.transform.position;
            UIHelper.FlyUnionSliverBySpeedUp(count, fromPos);
        }
        
		
		/// <summary>
		/// Returns the display text of one attribute row. Index 0 reads BonusRangeRadius directly,
		/// indices in sIndex2AffixIds read that affix from the level's AffixInfos (the default
		/// value when the affix is absent), and any other index yields an empty string.
		/// </summary>
		private string GetAttrVal(CUnionShipLevelCfg cfg, int index)
		{
			if (index == 0)
			{
				return UIHelper.ThreeDigitsCommaSeparated(cfg.BonusRangeRadius);
			}
			if (sIndex2AffixIds.TryGetValue(index, out var affixId))
			{
				var val = cfg.AffixInfos.GetValueOrDefault(affixId);
				return UIHelper.GetAffixShowVal(affixId, val);
			}
			
			return "";
		}
		
		/// <summary>
		/// Maps attribute row indexes 1 to 4 to affix ids. It must stay in step with the order of
		/// mAttrGameObjects, since the key is the row's position in that list.
		/// </summary>
		private static Dictionary<int,int> sIndex2AffixIds = new Dictionary<int, int>
		{
			{1,11013},
			{2,13006},
			{3,220000},
			{4,220010},
		};
		
		/// <summary>
		/// Ship data has arrived from the request sent in OnShown, so the whole window is redrawn.
		/// </summary>
		private void OnGetUnionShipInfos()
        {
            RefreshUI();
        }

        /// <summary>
        /// The tech score decides whether the upgrade cost or the requirement line shows, so only
        /// the upgrade tab needs a redraw.
        /// </summary>
        private void OnUnionTotalTechScoreChanged()
        {
            if (mLastIndex == UPGRADE_SLOT_INDEX)
            {
                ShowShipLevelInfo();
            }
        }
		
        private void OnUpdateUnionShipLevel()
        {
            
            if (mLastIndex == UPGRADE_SLOT_INDEX)
            {
                ShowShipLevelInfo();
            }
		
        }

        /// <summary>
        /// A new upgrade finish time switches between the progress panel and the attribute panel,
        /// so the upgrade tab is rebuilt.
        /// </summary>
        private void OnUpdateUpgradeUnionFinishTime()
        {

            if (mLastIndex == UPGRADE_SLOT_INDEX)
            {
                ShowShipLevelInfo();
            }
        }

        /// <summary>
        /// Redraws only the repair panel for the current level, and only while the upgrade tab
        /// (which hosts it) is open. Panel visibility is left as it is.
        /// </summary>
        private void OnUpdateRecycleUnionFinishTime()
        {
            if (mLastIndex == UPGRADE_SLOT_INDEX)
		    {
			    var oldLevel = G.Player.GetMeta<UnionMeta>().UnionShipLevel;
			    ShowRepairInfo(oldLevel);
			    return;
		    }
        }

        private void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
            UIHelper.ShowRuleTips(TableConst.UnionShipRuleTips);
        }

        /// <summary>
        /// Checks in UnionMeta whether a ship may be created, then closes this window and the
        /// alliance main panel and starts placement at the player's city position. The create
        /// request is sent from the placement callback only if a position was chosen.
        /// </summary>
        private void OnBuildBtnClick()
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            var errCode = meta.CheckCanCreateUnionShip();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
                return;
            }

            var baseCoord = G.Player.GetMeta<SceneMeta>().CityPos;
            var level = meta.UnionShipLevel;
            WndMgr.Hide<UIAllianceShip>();
            WndMgr.Hide<UIAllianceMainPanel>();
            // 16 and the current ship level are passed to the placement helper. On failure a tip
            // is shown and no request is sent.
            UIHelper.StartCreateBuilding(baseCoord.Pos3, 16, level,
                (isSuccess, pos) =>
                {
                    if (isSuccess is false)
                    {
                        UIHelper.PopTips("Text_Unable_Building");
                        return;
                    }
                    G.Player.GetMeta<UnionMeta>().ReqCreateUnionShip(pos);
                });
        }

        private void OnUpgradeClick()
        {
            // Sends the upgrade request. Only errors are handled here, and success is reflected
            // through the level and finish-time events.
            var errCode = G.Player.GetMeta<UnionMeta>().ReqUpgradeUnionShipLevel();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        private void OnRepairClick()
        {
            // Sends the repair request. Only errors are handled here, and the panel changes when
            // the state and repair-time events arrive.
            var errCode = G.Player.GetMeta<UnionMeta>().ReqRepairUnionShip();
            if (errCode != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(errCode);
            }
        }

        /// <summary>
        /// Teleports the city to the ship. A missing ship and a locked alliance effect 7 both show
        /// the same tip. When the player's scene does not match the ship's server and scene, the
        /// crossing error is shown, and only after all checks pass are the windows closed.
        /// </summary>
        private void OnBtnBtnTeleportTrigger(GameObject go, PointerEventData data)
        {
            var meta = G.Player.GetMeta<UnionMeta>();
            var unitID = meta.UnionShipId;

            if (unitID == 0)
            {
                UIHelper.PopTips("Text_Ship_transport_tip1");
                return;
            }
            
            if (!meta.IsUnlockUnionEffect(7))
            {
                UIHelper.PopTips("Text_Ship_transport_tip1");
                return;
            }

            if (!G.Player.GetMeta<SceneMeta>().IsSceneMatched(meta.UnionShipServerId, meta.UnionShipSceneId))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
                return;
            }
            
            WndMgr.Hide<UIAllianceShip>();
            WndMgr.Hide<UIAllianceMainPanel>();
            UIHelper.GoToWorldByUnitIDAndTeleportCity(CConstCfg.Instance.GuildTeleportItemID, unitID);

        }

        /// <summary>
        /// Jumps to the ship on the world map and selects it, after the same existence and scene
        /// checks as teleport but without the effect check.
        /// </summary>
        private void OnBtnBtnGoTrigger(GameObject go, PointerEventData data)
        {
        	var meta = G.Player.GetMeta<UnionMeta>();
            if (meta.UnionShipId == 0)
            {
                UIHelper.PopTips("Text_Ship_not_exist");
                return;
            }
            
            if (!G.Player.GetMeta<SceneMeta>().IsSceneMatched(meta.UnionShipServerId, meta.UnionShipSceneId))
            {
                UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
                return;
            }
            
            WndMgr.Hide<UIAllianceShip>();
        	WndMgr.Hide<UIAllianceMainPanel>();
        	UIHelper.GoToWorldByUnitIDAndSelectUnit(meta.UnionShipId);
        }

	    /// <summary>
	    /// Opens the garrison list for the ship, addressed by its server id, scene id and unit id.
	    /// Without a ship nothing happens and no tip is shown.
	    /// </summary>
	    private void OnBtnBtnTroopListTrigger(GameObject go, PointerEventData data)
	    {
		    
		    var meta = G.Player.GetMeta<UnionMeta>();
		    var unitID = meta.UnionShipId;
		    if (unitID == 0)
		    {
			    return;
		    }

		    var uiData = new UIAllianceGarrisonDetailedData()
		    {
			    unitID = unitID,
			    unitType = 16,
			    mailBox = new EntityUnitMailBox()
			    {
				    serverId = meta.UnionShipServerId,
				    sceneId = meta.UnionShipSceneId,
				    id = meta.UnionShipId
			    }
		    };
		    WndMgr.Show<UIAllianceGarrisonDetailed>(uiData);
	    }

	    /// <summary>
	    /// Opens the soldier barracks in its Union mode with a reason string naming this window.
	    /// </summary>
	    private void OnBtnRecruitTrigger(GameObject go, PointerEventData data)
	    {
		    WndMgr.Show<UISoldierBarrack>(new UISoldierBarrackData()
		    {
			    SoldierBarrackType = UISoldierBarrackType.Union,
			    Reason = "UIAllianceShip-Recruit"
		    });
	    }

	    private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
	    {
		    CloseSelf();
	    }
		
		/// <summary>
		/// Resolves every child by its full path under the window root. Renaming or moving a child
		/// in the prefab leaves the matching field unset. The six AddListener calls attach click
		/// handlers and return the button objects.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoBtnBuild = mGameObject.FindByFullPath("Root/Animation/ContentBuild/BtnBuild");
			mGoContentBuild = mGameObject.FindByFullPath("Root/Animation/ContentBuild");
			mGoContentBuildCd = mGameObject.FindByFullPath("Root/Animation/ContentBuildCd");
			mGoContentCrew = mGameObject.FindByFullPath("Root/Animation/ContentCrew");
			mGoContentUpgrade = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade");
			mGoBtnUpgrade = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/BtnUpgrade");
			mGoBtnList = mGameObject.FindByFullPath("Root/Animation/BtnList");
			mGoBottomTab = mGameObject.FindByFullPath("Root/Animation/Down/BottomTab");
			mGoAnimation = mGameObject.FindByFullPath("Root/Animation");
			mGoValueAfter = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Level/Value/ValueAfter");
			mGoSpd = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Content/Spd");
			mGoRange = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Content/Range");
			mGoSoldierCap = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Content/SoldierCap");
			mGoTroopCap = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Content/TroopCap");
			mGoAtkBonus = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Content/AtkBonus");
			mGoDefBonus = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Content/DefBonus");
			mGoArrow = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Level/Value/arrow");
			mGoMaxLv = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/MaxLv");
			mGoRequirement = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute/Requirement");
			mGoProgress = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Progress");
			mGoBtnDiamond = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Progress/Btn/BtnDiamond");
			mGoUIBtnSpeedup = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Progress/Btn/UIBtnSpeedup");
			mGoAttribute = mGameObject.FindByFullPath("Root/Animation/ContentUpgrade/Attribute");
			mGoPower = mGameObject.FindByFullPath("Root/Animation/ContentCrew/Power");
			mGoRecycleBtnFinish = mGameObject.FindByFullPath("Root/Animation/ContentBuildCd/Btn/UIBtnFinish");
			mGoRecycleBtnSpeedUp = mGameObject.FindByFullPath("Root/Animation/ContentBuildCd/Btn/UIBtnSpeedup");
			mGoTime = mGameObject.FindByFullPath("Root/Animation/ContentBuildCd/Time");
			mGoBtnRepair = mGameObject.FindByFullPath("Root/Animation/ContentBuildCd/Btn/BtnRepair");
			mGoTxtDesc = mGameObject.FindByFullPath("Root/Animation/ContentBuildCd/txt_desc");
			mModelDisplayConfigShipModel = mGameObject.GetComponent<ModelDisplayConfig>("Root/Animation/ShipModel");
			mTabGroupControllerBottomTab = mGameObject.GetComponent<TabGroupController>("Root/Animation/Down/BottomTab");
			mGARBEZOTextValueBefore = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentUpgrade/Level/Value/ValueBefore");
			mGARBEZOTextValueAfter = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentUpgrade/Level/Value/ValueAfter");
			mGARBEZOTextTxtRequire = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentUpgrade/Attribute/Requirement/txt_Require");
			mSliderSlider = mGameObject.GetComponent<Slider>("Root/Animation/ContentUpgrade/Progress/TimeSlider/Slider");
			mGARBEZOTextTxtTime = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentUpgrade/Progress/TimeSlider/txt_time");
			mGARBEZOTextTextLeaderName = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentCrew/Content/Captain/TextRight");
			mGARBEZOTextTextSoldierCount = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentCrew/Content/Soldir/TextRight");
			mGARBEZOTextTxtValue = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentUpgrade/Attribute/Requirement/TechPoint/txt_value");
			mGARBEZOTextPower = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentCrew/Power/Power");
			mSliderRecycleSlider = mGameObject.GetComponent<Slider>("Root/Animation/ContentBuildCd/Time/ExpSlider");
			mGARBEZOTextRecycleTime = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentBuildCd/Time/ExpSlider/time/txt");
			mTextSoldierSalary = mGameObject.GetComponent<GARBEZOText>("Root/Animation/ContentCrew/Content/Maintain/TextSoldierSalary");
			UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/BtnInfo", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
			UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/Down/BtnClose", OnBtnBtnCloseTrigger, out mBtnBtnClose);
			UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/BtnList/BtnTeleport", OnBtnBtnTeleportTrigger, out mBtnBtnTeleport);
			UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/BtnList/BtnGo", OnBtnBtnGoTrigger, out mBtnBtnGo);
			UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/ContentCrew/Content/QuarterList/BtnTroopList", OnBtnBtnTroopListTrigger, out mBtnBtnTroopList);
			UIHelper.AddListener(EventTriggerType.PointerClick, mGameObject, "Root/Animation/ContentCrew/BtnRecruit", OnBtnRecruitTrigger, out mBtnRecruit);
		}
	}
}
