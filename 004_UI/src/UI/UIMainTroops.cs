/*
 * Drives the troops panel shown over the main view: a two-tab part that lists either the player's
 * own troops or the battle and attack-warning rows, plus the row widget used in that battle list.
 * Troop, warning, wonder-battle and level events all lead to UpdateVisible, which uses
 * ShowBattleTab and ShowTroopTab to decide whether the part is active, whether the Battle tab is
 * forced, and which animation plays. PanelTabRecord.TabIndex.ShowTroopPanel holds the open or
 * collapsed state and is flipped by the toggle button. Each UIMainWonderRankSlotItem is rebound
 * per row and rebuilds its occupancy bar from the live scene unit or from SceneMeta.
 */
using System;
using System.Collections.Generic;
using alteria;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using GameCommon;
using GameCommon.Const;
using GameCommon.Unit;
using GameEvent;
using Logic;
using Map;
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;

namespace UI
{
	[UINodeDescribe(null, "Assets/Res/UI/Prefab/Map/Troops.prefab")]
	public class UIMainTroops : UIPart<UIMainRankListData>
	{
		protected GameObject mGoUIMainRankList;
		protected GameObject mGoUIMainTroopList;
		protected TabGroupController mTabGroupControllerTabs;
		protected GARBEZO.UI.GARBEZOText mTroopTabTitleText1;
		protected GARBEZO.UI.GARBEZOText mTroopTabTitleText2;
		protected GameObject mBtnToggleBtn;
		private UIMainTroopList mUIMainTroopList;
		private UIMainRankList mUIMainRankList;
		/// <summary>
		/// Marks that the open or closed animation already ran. OnShown clears it, and so does a
		/// forced open in UpdateVisible, which lets the animation replay once after each.
		/// </summary>
		private bool mIsResetAnimation;
		/// <summary>
		/// Largest battle count ShowBattleTab has seen, starting at 0. Because it never decreases,
		/// only a count above every earlier one is reported as new.
		/// </summary>
		private int mLastCount;
		/// <summary>
		/// The tabs in TabGroupController order; the code gives no values, so they follow in order.
		/// </summary>
		private enum MainRanksTab
		{
			Troop,
			Battle,
		}
        private UIAnimation mUIAnimationTroops;
        /// <summary>
        /// Assigned through SetPirateInvasionRoot. UpdateVisible calls Hide on it without a null
        /// check, so it must be set before the part is shown or any registered event fires.
        /// </summary>
        private UIPirateInvasionWarning mUIPirateInvasionWarning;

        /// <summary>
        /// Both title texts belong to tab 0, one for its Normal state and one for its Select state.
        /// The toggle button is wired to pointer down.
        /// </summary>
        private void OnAutoLoad()
		{
			mGoUIMainRankList = GameObject.FindByFullPath("Root/UIMainRankList");
			mGoUIMainTroopList = GameObject.FindByFullPath("Root/UIMainTroopList");
			mTabGroupControllerTabs = GameObject.GetComponent<TabGroupController>("Root/Tabs/tabs");
			mTroopTabTitleText1 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Tabs/tabs/0/Normal/Text");
			mTroopTabTitleText2 = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Tabs/tabs/0/Select/Text");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/ToggleBtn", OnBtnToggleBtnTrigger, out  mBtnToggleBtn);
		}

		/// <summary>
		/// The widget containers and tab callbacks below need the fields OnAutoLoad fills, so it
		/// runs first. The controller reports clicks to OnClickTab, asks OnCheckTab for the Hide
		/// style, and calls OnInitTab as each tab is created.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
            mUIAnimationTroops = GameObject.GetComponent<UIAnimation>();
			mUIMainTroopList = WidgetContainer.AddSingle<UIMainTroopList>(mGoUIMainTroopList);
			mUIMainRankList = WidgetContainer.AddSingle<UIMainRankList>(mGoUIMainRankList);
			mTabGroupControllerTabs.AddAnyButtonClickEvent(OnClickTab);
			mTabGroupControllerTabs.AddStyleEvent(ButtonStyle.Hide, OnCheckTab);
			mTabGroupControllerTabs.AddInitItemEvent(OnInitTab);
		}

        public void SetPirateInvasionRoot(UIPirateInvasionWarning root)
        {
            mUIPirateInvasionWarning = root;
        }

		private void OnInitTab(int index, GameObject obj)
		{
			// The red point goes on the Battle tab only.
			if (index == (int)MainRanksTab.Battle)
			{
				RedPointComponentHelper.AddRedPoint(obj, Red.RedPointType.MainBattleInfo, redPointMode: Red.RedPointMode.Point);
			}
		}

		/// <summary>
		/// Both state labels of tab 0 get identical text, so the title does not change when the tab
		/// is selected. For example, 2 troops out of 4 queues formats the key with 2 and 4.
		/// </summary>
		private void RefreshTroopTitle()
		{
			var troopMeta = G.Player.GetMeta<TroopMeta>();
			var troopOccupiedCount = troopMeta.TroopOccupiedCount;
			var troopMaxCount = troopMeta.TroopQueueNum;
			mTroopTabTitleText1.text = GARBEZO.Localization.LocalizationMgr.Format("Text_UIMain_Troop_Tab1",troopOccupiedCount,troopMaxCount);
			mTroopTabTitleText2.text = GARBEZO.Localization.LocalizationMgr.Format("Text_UIMain_Troop_Tab1",troopOccupiedCount,troopMaxCount);
		}

		/// <summary>
		/// The part shows when there is any battle row or any troop. ShowTroopTab is reached only
		/// when ShowBattleTab returns false.
		/// </summary>
		private bool IsShow(out bool isHaveNew)
		{
			if (ShowBattleTab(out  isHaveNew))
			{
				return true;
			}

			return ShowTroopTab();

		}
		private bool ShowTroopTab()
		{
			// Neither on the world map nor in an expedition scene means the troop tab never shows.
			if (!G.InMap && G.ExpdScene == null)
			{
				return false;
			}

			// 如果有部队,也显示
			var troopMeta = G.Player.GetMeta<TroopMeta>();
			return troopMeta.TroopOccupiedCount > 0;
		}

		/// <summary>
		/// Counts battle rows: wonder battle infos in the current sea area, filtered by scene type,
		/// plus all attack warnings. It also raises mLastCount, so the first caller to see a higher
		/// count, whether IsShow or OnCheckTab, receives isHaveNew. For example, counts of 3 then 3
		/// then 5 give true, false, true.
		/// </summary>
		private bool ShowBattleTab(out bool isHaveNew)
		{
			isHaveNew = false;
			var  count = 0;
			var sceneMeta = G.Player.GetMeta<SceneMeta>();
			var inExpdScene = G.ExpdScene != null;
			var wonderBattleInfos = sceneMeta.WonderBattleInfos;
			var isInKvk= sceneMeta.InKvkWonderAndThrone();
			var isInKvKBattle = sceneMeta.IsInKvK;
			var inMap  = G.InMap;
			//判定是不是有战事
			foreach (var wonderBattleInfo in wonderBattleInfos.Values)
			{
				if (!SeaAreaConst.IsMatched(G.CurSeaArea, wonderBattleInfo.seaArea))
				{
					continue;
				}

				// In an expedition scene, every matched info counts except those of unit type
				// EXPD_MONUMENT.
				if (inExpdScene)
				{
					if (wonderBattleInfo.unitType == CUnitType.EXPD_MONUMENT)
					{
						continue;
					}

					count++;
					continue;
				}

				// On the world map, types in RightShowBuildingBattleInfos are left out unless the
				// player is in a KvK wonder or throne, or in KvK.
				if (inMap && !isInKvk && !isInKvKBattle && CUnitType.RightShowBuildingBattleInfos.Contains(wonderBattleInfo.unitType))
				{
					continue;
				}

				count++;

			}
			// Every attack warning counts, with no sea-area filter.
			count += sceneMeta.WarningInfos.Count;
			if (count > mLastCount)
			{
				isHaveNew = true;
				mLastCount = count;
			}

			return  count > 0;

		}

		/// <summary>
		/// Resetting mIsResetAnimation lets UpdateVisible replay the stored open or closed
		/// animation. Because SwitchTab(0) runs after UpdateVisible, showing the part always ends
		/// with tab 0 selected.
		/// </summary>
		protected override void OnShown()
		{
			base.OnShown();
			mIsResetAnimation = false;
			UpdateVisible();
			RefreshTroopTitle();
			// 这个有特殊逻辑,看起来有的提示和界面不一致
			mTabGroupControllerTabs.RefreshButtonVisible();
			mTabGroupControllerTabs.SwitchTab(0, true);
		}

		/// <summary>
		/// Sets the whole part active or inactive, always hiding the pirate warning first. Only a
		/// hidden part whose Data.status is Shop binds the warning again.
		/// </summary>
		private void UpdateVisible()
		{

			var isShow =IsShow(out var isHaveNew) ;
			GameObject.SetActive(isShow);
            mUIPirateInvasionWarning.Hide();
            if (isShow)
			{
                mTabGroupControllerTabs.RefreshButtonVisible();
				//改变之后就不允许再第二次改变了吧
				if (isHaveNew && !PanelTabRecord.TabIndex.ShowTroopPanel)
				{
					//这个是强制改变
					PanelTabRecord.TabIndex.ShowTroopPanel = true;
					// Forcing the panel open also clears the animation flag, so the block below
					// plays the show animation now.
					mIsResetAnimation = false;
					mTabGroupControllerTabs.SwitchTab( (int)MainRanksTab.Battle, true);
				}

				mTabGroupControllerTabs.SwitchTab(mTabGroupControllerTabs.ActivaIndexGet(), true);

				// At most one animation per reset, chosen by the stored flag. The destroy-bound
				// token cancels it with the GameObject, and Forget lets it run unawaited.
				if (!mIsResetAnimation)
				{
					mIsResetAnimation = true;
					if (PanelTabRecord.TabIndex.ShowTroopPanel)
					{
						mUIAnimationTroops.PlayShowAsync(GameObject.GetCancellationTokenOnDestroy()).Forget();
					}
					else
					{
						mUIAnimationTroops.PlayHideAsync(GameObject.GetCancellationTokenOnDestroy()).Forget();
					}
				}
			}

            else if (Data.status == UIMainStatus.Shop)
            {
                mUIPirateInvasionWarning.BindData();
            }
        }

		/// <summary>
		/// Used for ButtonStyle.Hide and applies the same per-tab tests as UpdateVisible. Any
		/// unknown index returns false, and tips is unused.
		/// </summary>
		private bool OnCheckTab(int index, bool tips)
		{
			switch ((MainRanksTab)index)
			{
				case MainRanksTab.Troop:
					return ShowTroopTab();
				case MainRanksTab.Battle:
					return ShowBattleTab(out _);
				default:
					return false;
			}
		}

		/// <summary>
		/// Exactly one sub-list is shown. The troop list receives Data.sceneHandle, while the rank
		/// list receives Data itself.
		/// </summary>
		private void OnClickTab(int index)
		{
			switch ((MainRanksTab)index)
			{
				case MainRanksTab.Troop:
					mUIMainTroopList.Show(Data.sceneHandle);
					mUIMainRankList.Hide();
					break;
				case MainRanksTab.Battle:
					mUIMainTroopList.Hide();
					mUIMainRankList.Show(Data);
					break;
			}
		}
		/// <summary>
		/// Flips the stored flag and plays the matching animation. Because the flag is kept in
		/// PanelTabRecord, it carries into UpdateVisible and later showings.
		/// </summary>
		private void OnBtnToggleBtnTrigger(GameObject arg0, PointerEventData arg1)
		{
			if (PanelTabRecord.TabIndex.ShowTroopPanel)
			{
				PanelTabRecord.TabIndex.ShowTroopPanel = false;
				mUIAnimationTroops.PlayHideAsync(GameObject.GetCancellationTokenOnDestroy()).Forget();
			}
			else
			{
				PanelTabRecord.TabIndex.ShowTroopPanel = true;
				mUIAnimationTroops.PlayShowAsync(GameObject.GetCancellationTokenOnDestroy()).Forget();
			}
		}



		/// <summary>
		/// Each handler ends in UpdateVisible, and the two troop events also refresh the tab title.
		/// The event's argument type selects the OnTroopChanged overload.
		/// </summary>
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long>(TEventType.OnCreateTroop, OnTroopChanged, this);
			EventMgr.I.RegisterEvent<List<long>>(TEventType.OnRemoveTroop, OnTroopChanged, this);
			EventMgr.I.RegisterEvent<List<BeAttackWarningInfo>>(TEventType.OnBeAttackWarningChanged, OnBeAttackWarningChanged, this);
			EventMgr.I.RegisterEvent(TEventType.OnWonderBattleInfoChanged, OnWonderBattleInfoChanged, this);
			EventMgr.I.RegisterEvent<int,int>(TEventType.PlayerLevelChanged, OnPlayerLevelChanged, this);
		}

		private void OnPlayerLevelChanged(int arg1, int arg2)
		{
			UpdateVisible();
		}

		private void OnWonderBattleInfoChanged()
		{
			UpdateVisible();
		}

		private void OnBeAttackWarningChanged(List<BeAttackWarningInfo> warningInfos)
		{
			UpdateVisible();
		}

		private void OnTroopChanged(long obj)
		{
			UpdateVisible();
			RefreshTroopTitle();
		}

		private void OnTroopChanged(List<long> obj)
		{
			UpdateVisible();
			RefreshTroopTitle();
		}

		
		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// This instance is the owner passed in every RegisterEvent call, so it is also the key
			// used to unregister them.
			EventMgr.I.UnregisterEvent(this);
		}

		/// <summary>
		/// 部队列表
		/// </summary>
		[UINodeDescribe(typeof(UIMainTroops), "Root/UIMainTroopList")]
		private class UIMainTroopList : UIWidget
		{
			private GameObject mGoUIUnlockTroopSlotItem;
			private UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectTroopList;
			private GARBEZO.UI.GARBEZOText mGARBEZOTextTextEmpty;
			/// <summary>
			/// Rebuilt by RefreshItems and read by ProviderData. The scroll view's totalCount
			/// always matches its count after a refresh.
			/// </summary>
			private readonly List<TroopInfoData> TroopInfos = new List<TroopInfoData>();
			/// <summary>
			/// Passed to every row. Show stores it before rebuilding the list.
			/// </summary>
			private MapSceneHandle mSceneHandle;

			public UIMainTroopList()
			{ 
			}
			public UIMainTroopList(GameObject go)
			{
				GameObject = go;	
			}


			public GameObject GoUIUnlockTroopSlotItem
			{
				get
				{
					return mGoUIUnlockTroopSlotItem;
				}
			}

			public UnityEngine.UI.LoopVerticalScrollRect LoopVerticalScrollRectTroopList
			{
				get
				{
					return mLoopVerticalScrollRectTroopList;
				}
			}

			public GARBEZO.UI.GARBEZOText GARBEZOTextTextEmpty
			{
				get
				{
					return mGARBEZOTextTextEmpty;
				}
			}
			private void OnAutoLoad()
			{
				mGoUIUnlockTroopSlotItem = GameObject.FindByFullPath("TroopList/Viewport/UIUnlockTroopSlotItem");

				mLoopVerticalScrollRectTroopList = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("TroopList");

				mGARBEZOTextTextEmpty = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Text_empty");

			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				// Rows come from the template and are recycled by the loop scroll, with
				// ProviderData filling each visible index.
				LoopScrollFactory.Create<UIUnlockTroopSlotItem>(mLoopVerticalScrollRectTroopList, mGoUIUnlockTroopSlotItem, ProviderData, WidgetContainer);
			}
			public void Show(MapSceneHandle sceneHandle)
			{
				base.Show();
				mSceneHandle = sceneHandle;
				RefreshItems();
			}

			protected override void OnHide()
			{
				base.OnHide();
			}

			protected override void RegisterEvent()
			{
				base.RegisterEvent();
				EventMgr.I.RegisterEvent<long>(TEventType.OnCreateTroop, OnCreateTroop, this);
				EventMgr.I.RegisterEvent<List<long>>(TEventType.OnRemoveTroop, OnRemoveTroop, this);
			}

			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}

			/// <summary>
			/// Gathers every troop from TroopMeta and sorts by ascending startTime; equal times
			/// have no fixed order under List.Sort. It then shows the empty text when the count is
			/// 0, sets totalCount and refreshes the cells.
			/// </summary>
			private void RefreshItems()
			{
				TroopInfos.Clear();
				foreach (var troopInfo in G.Player.GetMeta<TroopMeta>().EnumerateData())
				{
					TroopInfos.Add(troopInfo);
				}

				TroopInfos.Sort((q1, q2) => q1.startTime.CompareTo(q2.startTime));

				var num = TroopInfos.Count;

				GARBEZOTextTextEmpty.gameObject.SetActive(num <= 0);
				mLoopVerticalScrollRectTroopList.totalCount = num;
				mLoopVerticalScrollRectTroopList.RefreshCells();
			}

			private void ProviderData(UIUnlockTroopSlotItem item, int index)
			{
				// Any index outside the snapshot is skipped. For example, with 2 troops only
				// indices 0 and 1 are filled.
				if (index >= TroopInfos.Count)
				{
					return;
				}

				item.Show(TroopInfos[index], index, mSceneHandle);
			}

			/// <summary>
			/// Any troop creation or removal rebuilds the full list, and the ids passed in are
			/// ignored.
			/// </summary>
			private void OnCreateTroop(long troopID)
			{
				RefreshItems();
			}

			private void OnRemoveTroop(List<long> ids)
			{
				RefreshItems();
			}

		}
	}

	/// <summary>
	/// Row of the battle list. The same instance draws either a wonder battle row or an attack
	/// warning row, based on mData.Type. BindData wipes the shared children first, and OnHide stops
	/// the slider tween and both countdowns.
	/// </summary>
	[UINodeDescribe(typeof(UIMainRankList), "ScrollRect/Viewport/TemplateList")]
	public class UIMainWonderRankSlotItem : UIWidget
	{
		private GameObject mGoTxtTime;
		private GameObject mGoTextOccupy;
		private GameObject mGoUIAllianceSymbolUnit;
		private GameObject mGoState;
		private GameObject mGoWarning;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextTxtName;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextTime;
		private Slider mSliderSlider;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextOccupy;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextUnionName;
		/// <summary>
		/// Last bound row data. Occupancy handlers compare its UnitID with each event's id.
		/// </summary>
		private UIMainRankSlotData mData;
		/// <summary>
		/// Slider fill tween, killed and cleared on hide and before each new tween.
		/// </summary>
		private Tweener mSliderTweener;
		private UIAllianceSymbolUnit mSymbolUnit;

		public UIMainWonderRankSlotItem()
		{

		}
		public UIMainWonderRankSlotItem(GameObject go)
		{
			GameObject = go;
		}




		/// <summary>
		/// State/txt backs both mGoTextOccupy and mGARBEZOTextOccupy, and Top/txt_time backs both
		/// mGoTxtTime and mGARBEZOTextTime. A pointer down on the row calls
		/// OnBtnTemplateListTrigger.
		/// </summary>
		private void OnAutoLoad()
		{

			mGoTxtTime = GameObject.FindByFullPath("Top/txt_time");

			mGoTextOccupy = GameObject.FindByFullPath("State/txt");

			mGoUIAllianceSymbolUnit = GameObject.FindByFullPath("Content/UIAllianceSymbolUnit");

			mGoState = GameObject.FindByFullPath("State");

			mGoWarning = GameObject.FindByFullPath("Content/Warning");

			mGARBEZOTextTxtName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Top/txt_name");

			mGARBEZOTextTime = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Top/txt_time");

			mSliderSlider = GameObject.GetComponent<Slider>("State/Slider");

			mGARBEZOTextOccupy = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("State/txt");

			mGARBEZOTextUnionName = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Content/txt_name");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, OnBtnTemplateListTrigger);

		}
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			mSymbolUnit = WidgetContainer.AddSingle<UIAllianceSymbolUnit>(mGoUIAllianceSymbolUnit);
		}

		protected override void UnregisterEvent()
		{
			EventMgr.I.UnregisterEvent(this);
		}

		protected override void OnHide()
		{
			base.OnHide();

			mSliderTweener?.Kill();
			mSliderTweener = null;
			UIHelper.StopTiming(mGARBEZOTextOccupy);
			UIHelper.StopTiming(mGARBEZOTextTime);

		}
		
		/// <summary>
		/// Three event sources can redraw occupancy: live defend-union changes, changes SceneMeta
		/// records outside the map, and expedition monument changes. Each is filtered by unit id.
		/// </summary>
		protected override void RegisterEvent()
		{
			EventMgr.I.RegisterEvent<long, long>(TEventType.OnUnitDefendUnionIDChanged, OnWonderOccupyStatusChanged,
				this);

			EventMgr.I.RegisterEvent<long>(TEventType.OnWonderOccupyStatusChangedInHome, OnWonderOccupyStatusChangedInHome, this);

			EventMgr.I.RegisterEvent<long, long>(TEventType.OnExpdMonumentDefendUnionChanged, OnExpdMonumentDefendUnionChanged, this);


		}

		/// <summary>
		/// The reset happens before the switch so a recycled row never keeps the previous row's
		/// warning, symbol, time or countdowns. Any other Type leaves it blank.
		/// </summary>
		public void BindData(UIMainRankSlotData data)
		{
			mData = data;
			//隐藏部分入侵警报相关的组件
			mGoWarning.SetActive(false);

			mGoUIAllianceSymbolUnit.SetActive(false);
			UIHelper.StopTiming(mGARBEZOTextTime);
			mGoTxtTime.SetActive(false);
			UIHelper.StopTiming(mGARBEZOTextOccupy);
			switch (mData.Type)
			{
				case MainRankType.Wonder:
				{
					ShowWonderInfo(mData.RankWonderData);
					break;
				}
				case MainRankType.Warning:
				{
					ShowWarningInfo(mData.WarningInfo);
					break;
				}
			}

		}

		/// <summary>
		/// The title gets the bare identifier string produced by nameof. UIHelper.ShowWarningInfo
		/// fills the union and State texts, given an empty string and the warning time key.
		/// </summary>
		private void ShowWarningInfo(BeAttackWarningInfo data)
		{
			mGoWarning.SetActive(true);
			mGoState.SetActive(true);
			mSliderSlider.value = 0;
			mGARBEZOTextTxtName.text = nameof(Text_ID.Text_Atk_Warning_desc);
			UIHelper.ShowWarningInfo(data,mGARBEZOTextUnionName,mGARBEZOTextOccupy, "", "Text_Atk_Warning_time");
		}

		/// <summary>
		/// The countdown runs only for a future BattleEndTime. Occupancy is read from the live unit
		/// when on the map outside an expedition and the unit is in the current scene; otherwise it
		/// is read from SceneMeta.
		/// </summary>
		private void ShowWonderInfo(UIMainRankWonderData data)
		{
			//当前在大世界活在本城里面
			mGARBEZOTextUnionName.AsyncReqId=0; 
			mGoTxtTime.SetActive(true);
			mGoUIAllianceSymbolUnit.SetActive(true);
			
			mGARBEZOTextTxtName.text = GetUnitName(data);
			if(  data.BattleEndTime >GameTime.Time)
			{
				mGARBEZOTextTime.gameObject.SetActive(true);
				UIHelper.StartTiming(mGARBEZOTextTime, data.BattleEndTime);
			}
			else
			{
				mGARBEZOTextTime.gameObject.SetActive(false);
			}
			
			//因为动态主城都会被销毁
			if (Logic.G.InMap && G.ExpdScene == null)
			{
				if (G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(data.UnitID) != null)
				{
					ShowOccupyInfo(data.UnitID);
				}
				else
				{

					ShowOccupyInfoInHome(data.UnitID);
				}
			}
			else
			{
				//远征里面也会显示的
				ShowOccupyInfoInHome(data.UnitID);

			}
		}

		/// <summary>
		/// KvkWonder and KvkThrone names come from CKVKWonder by TypeID, with an empty string if
		/// the entry is missing. Other types are named through UnitUtils.
		/// </summary>
		private string GetUnitName(UIMainRankWonderData data)
		{
			// kvk_wonder 特殊处理
			switch (data.UnitType)
			{
				case CUnitType.T.KvkWonder:
				case CUnitType.T.KvkThrone:
					return GameCommon.Cfg.CKVKWonder.I(data.TypeID)?.Name ?? "";
			}
			return GameCommon.Unit.UnitUtils.GetUnitName(data.UnitType, data.TypeID);
		}

		/// <summary>
		/// Only reached once ShowWonderInfo has found the unit, so nothing here is null-checked
		/// except the component. Without the component, the display stays as it was.
		/// </summary>
		private void ShowOccupyInfo(long unitID)
		{
			var unitBase = G.CurScene.GetSystem<UnitSystem>().GetUnit(unitID)
				.GetComponent<BuildingBattleTroopComp>();

			if (unitBase == null)
			{
				return;
			}

			OnWonderOccupyStatusChanged(unitID, unitBase.DefendUnionId);
		}

		private void ShowOccupyInfoInHome(long unitID)
		{
			var sceneMeta = G.Player.GetMeta<SceneMeta>();

			var defendUnionId = sceneMeta.DefendUnionId(unitID);

			OnWonderOccupyStatusChanged(unitID, defendUnionId);

		}

		/// <summary>
		/// Also bound to OnUnitDefendUnionIDChanged. Warning rows and other unit ids are ignored.
		/// </summary>
		private void OnWonderOccupyStatusChanged(long wonderId, long defendUnionId)
		{
			// 根据 unit type 筛选一下
			switch (mData.Type)
			{
				case MainRankType.Wonder:
					if (wonderId != mData.RankWonderData.UnitID)
					{
						break;
					}

					ShowUnionOccupyInfo(wonderId, defendUnionId);
					break;

			}
		}

		/// <summary>
		/// Only the id arrives with this event, so the defend union is fetched from SceneMeta.
		/// </summary>
		private void OnWonderOccupyStatusChangedInHome(long wonderId)
		{
			// 根据 unit type 筛选一下
			switch (mData.Type)
			{
				case MainRankType.Wonder:
					if (wonderId != mData.RankWonderData.UnitID)
					{
						break;
					}

					var sceneMeta = G.Player.GetMeta<SceneMeta>();

					var defendUnionId = sceneMeta.DefendUnionId(wonderId);

					ShowUnionOccupyInfo(wonderId, defendUnionId);
					break;

			}
		}

		private void OnExpdMonumentDefendUnionChanged(long unitID, long defendUnionId)
		{
			// 根据 unit type 筛选一下
			switch (mData.Type)
			{
				case MainRankType.Wonder:
					if (unitID != mData.RankWonderData.UnitID)
					{
						return;
					}

					ShowUnionOccupyInfo(unitID, defendUnionId);
					break;

			}
		}
		/// <summary>
		/// Yields the remaining time and total occupy time for the slider. On the map outside an
		/// expedition it uses the live unit, returning (0, 0) when the unit or its component is
		/// missing. Unit types 20 and 4 return the battle end time and the time left until it, on
		/// either branch.
		/// </summary>
		private (long RemainderTime, long OccupyTime) GetUnionRemainderTime(long unitID)
		{
			if (Logic.G.InMap && Logic.G.ExpdScene == null)
			{
				var unit = G.CurScene?.GetSystem<UnitSystem>()?.GetUnit(unitID);

				var unitBase = unit?.GetComponent<BuildingBattleTroopComp>();

				if (unitBase == null)
				{
					return (0,0);
				}
				if (unit.UnitType is 20 or 4)
				{
					return (unitBase.BattleEndTime, unitBase.BattleEndTime - GameTime.Time) ;
				}

				return (unitBase.UnionRemainderDefendTime, unitBase.OccupyTime);
			}
			else
			{
				var sceneMeta = G.Player.GetMeta<SceneMeta>();

				var battleInfo = sceneMeta.WonderBattleInfos.GetValueOrDefault(unitID);
				if (battleInfo?.unitType is 20 or 4)
				{
					return (battleInfo.battleEndTime, battleInfo.battleEndTime - GameTime.Time);
				}

				var occupyTime = sceneMeta.GetWonderOccupyTime(unitID);

				// Without a defender the remainder is 0, and occupyTime is returned unchanged.
				if (sceneMeta.DefendUnionId(unitID) == 0)
				{
					return (0, occupyTime);
				}

				var occupyStartTime = sceneMeta.DefendOccupyStartTime(unitID);
				// The remainder is the total minus the time elapsed since the start, floored at 0.
				// For example, total 300, start 500 and now 900 give max(300 - 900 + 500, 0) = 0.
				return (Math.Max(occupyTime-GameTime.Time+occupyStartTime, 0),occupyTime);
			}
		}

		private void ShowUnionOccupyInfo(long unitID, long defendUnionId)
		{
			// 不管怎样，都先把进度条和进度条文本给停掉
			mSliderTweener?.Kill();
			mSliderTweener = null;
			UIHelper.StopTiming(mGARBEZOTextOccupy);

			var (remainderTime, occupyTime) = GetUnionRemainderTime(unitID);
			// No defender or a zero occupyTime shows the unoccupied text and hides the bar and
			// symbol.
			if (defendUnionId == 0 || occupyTime==0)
			{
				mGoState.SetActive(false);
				mGoUIAllianceSymbolUnit.SetActive(false);
				mSliderSlider.value = 0;
				mGARBEZOTextUnionName.text = nameof(Text_ID.Text_wonder_occupy_state_1);

				return;
			}

			// EXPD_MONUMENT wonder rows hide the symbol node and pass no symbol unit, so only the
			// union name is drawn.
			var showSymbol = !(mData.Type == MainRankType.Wonder && mData.RankWonderData.UnitType == CUnitType.EXPD_MONUMENT);
			mGoUIAllianceSymbolUnit.SetActive(showSymbol);
			UIHelper.ShowUnionBasicCacheInfo(defendUnionId, mGARBEZOTextUnionName, showSymbol ? mSymbolUnit : null);

			//王城战(王城里 UnitType== CUnitType.KvkWonder) & 王座战 & 修陵墓 现在这个行为比较奇怪，要额外另外判断
			if (mData.Type == MainRankType.Wonder)
			{
				// 0x14 is 20, matching the two types GetUnionRemainderTime treats as battles.
				// Their state bar is hidden after the union is shown.
				if (mData.RankWonderData.UnitType is 0x14 or 4)
				{
					mGoState.SetActive(false);
					return;
				}
			}

			if (occupyTime > 0)
			{
				mGoState.SetActive(true);
				// A zero remainder means occupation is finished, so the bar is set full with no
				// tween or timer.
				if (remainderTime == 0)
				{
					//这样可以保证都是满的
					mSliderSlider.value = 1;
					return;
				}
				// The bar starts at the elapsed fraction, computed in float, and fills linearly to
				// full. DOValue's duration is in seconds, hence the division by 1000. For example,
				// occupyTime 400000 with remainder 100000 starts at 0.75 and fills over 100
				// seconds.
				mSliderSlider.value = 1f - 1f * remainderTime / occupyTime;
				mSliderTweener = mSliderSlider.DOValue(1, remainderTime/1000f).SetEase(Ease.Linear);

				// The countdown ends at now plus the remainder, together with the tween.
				UIHelper.StartTiming(mGARBEZOTextOccupy, GameTime.Time + remainderTime,
					"Text_wonder_occupy_state");
				
			}
			else
			{
				mSliderSlider.value = 0;
				mGoState.SetActive(false);
			}
		}

		/// <summary>
		/// Wonder rows either jump to the unit or request the KvK or expedition battle first.
		/// Warning rows open the attacker's troop.
		/// </summary>
		private void OnBtnTemplateListTrigger(GameObject go, PointerEventData data)
		{
			switch (mData.Type)
			{
				case MainRankType.Wonder:
					{
						//王座战传送的时候需要开启报名
						if (mData.RankWonderData.UnitType == CUnitType.T.KvkThrone)
						{
							var sceneMeta = G.Player.GetMeta<SceneMeta>();
							// Already in the KvK wonder with this TypeID, so a direct jump
							// replaces the start request.
							if (sceneMeta.IsInKvkWonder && sceneMeta.CrossKvkWonderID == mData.RankWonderData.TypeID)
							{
								UIHelper.GoToWorldByUnitID(mData.RankWonderData.UnitID);
								return;
							}
							var errCode = G.Player.GetMeta<ExpdMeta>().ReqStartExpdWonderBattle(mData.RankWonderData.TypeID);
							if (errCode != ErrCodeCommon.ErrCodeSuccess)
							{
								UIHelper.PopErrCodeTips(errCode);
							}
						}
						else if (mData.RankWonderData.UnitType is CUnitType.T.KvkWonder or 4)
						{
							var sceneMeta = G.Player.GetMeta<SceneMeta>();
							// Already in KvK or in a KvK wonder or throne, so the row jumps
							// directly.
							if (sceneMeta.IsInKvK || sceneMeta.InKvkWonderAndThrone())
							{
								UIHelper.GoToWorldByUnitID(mData.RankWonderData.UnitID);
								return;
							}
							var activityMeta = G.Player.GetMeta<ActivityMeta>();
							var activity = activityMeta.GetKvkActivityData();
							// Without KvK activity data, id 0 is checked, and a non-success code
							// ends the click with a tip.
							var errorCode = activityMeta.CheckCanStartKvkCrossActivity(activity?.activityId??0);
							if (errorCode != ErrCodeCommon.ErrCodeSuccess)
							{
								UIHelper.PopErrCodeTips(errorCode);
								return;
							}
							//传送之前需要弹出弹出确认框, 因为 王城战 & 修陵墓 传送后需要准备，体验不好
							var content =
								GARBEZO.Localization.LocalizationMgr.Format(nameof(Text_ID
									.Text_KVK_Fast_Go_tip),
									GARBEZO.Localization.LocalizationMgr.Get(GetUnitName(mData.RankWonderData)));
							UIHelper.ShowMsgBoxOptions("",content,()=>
							{
								// The confirm callback may run later, so it does nothing if the
								// player no longer exists.
								if(G.Player==null)
								{
									return;
								}
								errorCode = activityMeta.ReqStartKvkCrossActivity(activity?.activityId??0);
								if(errorCode!= ErrCodeCommon.ErrCodeSuccess)
								{
									UIHelper.PopErrCodeTips(errorCode);
								}
							});
						}
						else
						{
                            UIHelper.GoToWorldByUnitID(mData.RankWonderData.UnitID);
                        }
						
						break;
					}
				case MainRankType.Warning:
					{
						// Shows the attacking unit in the attacker's own scene.
						UIHelper.ViewTroop(mData.WarningInfo.attackerMailbox.sceneId, mData.WarningInfo.attackerUnitId);
					}
					break;
			}
		}


	}


}
