/*
 * Popup that lets the player choose which hero a piece of furniture displays, and previews the
 * furniture with that hero in a model view. It keeps two caches: mSelectHero, the sorted list of
 * candidate heroes, and mCfgIdToFurniture, which maps each displayed hero value to the furniture
 * showing it. OnShown rebuilds both caches, picks the initial selection, then refreshes the list,
 * the cancel button, the model and the confirm area. The same refresh steps run again after a unit
 * click and after the add-display and cancel-display events. A positive Data.furnitureId targets a
 * placed furniture; otherwise Data.furnitureCfgId previews a config only, and the confirm button
 * is hidden.
 */
using System;
using System.Collections.Generic;
using alteria;
using DataModel;
using GameCommon.Cfg;
using GameCommon.Hero;
using Logic;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
	/// <summary>
	/// 家具英雄展示界面数据
	/// </summary>
	public class FurnitureHeroShowData : UIData
	{
		/// <summary>
		/// 家具服务端数据的Id。
		/// </summary>
		public long furnitureId;
		/// <summary>
		/// 家具配置数据的Id。
		/// 仅当家具服务端数据的Id为空时使用
		/// </summary>
		public int furnitureCfgId;
	}
	[GameCommon.Identifier(-350099700)]
	[UIDescribe(
		"Assets/Res/UI/Prefab/Furniture/FurnitureHeroShow.prefab", 
		nameof(UILayer.Window),
		UILabel.Popup
	)]
	public class FurnitureHeroShow : UIBase<FurnitureHeroShowData>
	{
		/// <summary>
		/// 当前选择的英雄配置id
		/// </summary>
		private int mSelectHeroCfgId;
		/// <summary>
		/// 可展示的英雄
		/// </summary>
		private List<HeroData> mSelectHero = new List<HeroData>();
		/// <summary>
		/// 已展示的英雄配置Id对应的家具
		/// </summary>
		private Dictionary<int, Furniture> mCfgIdToFurniture = new Dictionary<int, Furniture>();
		/// <summary>
		/// UIPrefab
		/// </summary>
		protected UnityEngine.GameObject mGoUIFurnitureHeroShowUnit;
		protected UnityEngine.GameObject mGoSelectTips;
		protected UnityEngine.GameObject mGoEmptyTips;
		/// <summary>
		/// 模型展示控制组件。
		/// </summary>
		protected ModelDisplayConfig mModelDisplayConfigModel;
		/// <summary>
		/// 可选用的英雄
		/// </summary>
		protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectContent;
		/// <summary>
		/// 提示文本_已展示英雄、可展示英雄
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextSelectTips;
		/// <summary>
		/// 展示所需好感度提示
		/// </summary>
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextTips;
		protected UnityEngine.GameObject mBtnUIBtnCancel;
		protected UnityEngine.GameObject mBtnUIBtnCommon;

		protected UnityEngine.GameObject mBtnReturn;
		
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Binds the unit prefab and OnRefreshUnit to the loop scroll; the number of rows is
			// set later by RefreshList through totalCount.
			LoopScrollFactory.Create<UIFurnitureHeroShowUnit>(
				this.mLoopVerticalScrollRectContent,
				mGoUIFurnitureHeroShowUnit,
				this.OnRefreshUnit);
		}
		protected override void OnShown()
		{
			base.OnShown();
			// Both caches are rebuilt before the selection is chosen and before RefreshList,
			// because OnRefreshUnit reads both of them.
			RefreshDisplayData();
			RefreshHeroData();
			//小屋则为选择已展示的项目
			mSelectHeroCfgId = Data.furnitureId > 0 ?
				G.Player.GetMeta<FurnitureMeta>().FurnitureIndexToHeroCfgId.GetValueOrDefault(
					Data.furnitureId, 0) :
				CConstCfg.Instance.BarHeroShowDefault;
		
			// mSelectHeroCfgId has just been set to the value FurnitureMeta maps to this furniture
			// (0 if there is none), or to BarHeroShowDefault when there is no furniture id; each
			// of the four calls below reads it.
			RefreshList();
			SetCancelVisible();
			RefreshModel();
			RefreshBtnCommon();
		}
		
		protected override void OnHidden()
		{
			base.OnHidden();
		}
		
		#region Data
		private void RefreshHeroData()
		{
			mSelectHero.Clear();
			HeroesData data = G.Player.GetMeta<HeroMeta>().GetHeroesData();
			bool hasCommon = false;
			// Common mode applies to furniture config 11101001 or to a popup opened without a
			// furniture id, and it guarantees that the BarHeroShowDefault group can always be
			// chosen.
			bool isCommonFurnitureBar = FurnitureCfgID == 11101001 ||
				Data.furnitureId <= 0; // 小屋展示也是通用逻辑
			foreach (var item in data.heroes)
			{
				if (isCommonFurnitureBar
				    && HeroUtils.GetHeroGroupIDByCfgID(item.Value.cfgID) == CConstCfg.Instance.BarHeroShowDefault)
				{
					hasCommon = true;
					// In common mode, a hero of the default group whose favor level is below the
					// threshold is listed as a clone raised to the threshold, so the list treats
					// it as unlocked and selectable.
					if (item.Value.favorLevel < CConstCfg.Instance.FurnitureHeroShowFavorLevel)
					{
						var faked = item.Value.Clone();
						faked.favorLevel = CConstCfg.Instance.FurnitureHeroShowFavorLevel;
						mSelectHero.Add(faked);
						continue;
					}
				}
				mSelectHero.Add(item.Value);
			}

			// If the player owns no hero of the default group, a placeholder with id -1 and cfgID
			// BarHeroShowDefault is added at the threshold favor level.
			if (isCommonFurnitureBar && !hasCommon)
			{
				var faked = new HeroData
				{
					id = -1,
					cfgID = CConstCfg.Instance.BarHeroShowDefault,
					favorLevel = CConstCfg.Instance.FurnitureHeroShowFavorLevel
				};
				mSelectHero.Add(faked);
			}
			mSelectHero.Sort(CompareByHeroData);
		}

		/// <summary>
		/// Sort order: heroes at or above the favor threshold come first, then higher Quality, then
		/// lower Soldier, then lower ID. A null hero or a hero with no config compares equal to the
		/// other. For example, two qualified heroes of Quality 5 and 4 sort with the Quality 5 hero
		/// first.
		/// </summary>
		private static int CompareByHeroData(HeroData item1, HeroData item2)
		{
			if (item1 == null || item2 == null)
			{
				return 0;
			}

			bool favored1 = item1.favorLevel
			>= CConstCfg.Instance.FurnitureHeroShowFavorLevel;
			bool favored2 = item2.favorLevel
			>= CConstCfg.Instance.FurnitureHeroShowFavorLevel;
			if (favored1 != favored2)
			{
				return favored1 ? -1 : 1;
			}
			CHeroCfg cat1 = CHero.I(item1.cfgID);
			CHeroCfg cat2 = CHero.I(item2.cfgID);
			if (cat1 == null || cat2 == null)
			{
				return 0;
			}
			if (cat1.Quality != cat2.Quality)
			{
				// The operands are swapped so that higher quality sorts earlier.
				return cat2.Quality.CompareTo(cat1.Quality);
			}
			if (cat1.Soldier != cat2.Soldier)
			{
				return cat1.Soldier.CompareTo(cat2.Soldier);
			}
			return (cat1.ID.CompareTo(cat2.ID));
		}

		private void RefreshDisplayData()
		{
			this.mCfgIdToFurniture.Clear();
			FurnitureMeta furnitureMeta = G.Player.GetMeta<FurnitureMeta>();
			foreach (var item in furnitureMeta.FurnitureIndexToHeroCfgId)
			{
				Furniture funiture = furnitureMeta.GetFurniture(item.Key);
				// Keyed by the value FurnitureMeta stores for each furniture; if two furniture map
				// to the same value, the last one enumerated wins.
				this.mCfgIdToFurniture[item.Value] = funiture;
			}
		}

		#endregion
		
		#region ListControl
		private void RefreshList(bool refill = true)
		{
			// totalCount has to match mSelectHero before RefreshCells asks for rows; an empty list
			// shows the empty tips instead.
			mLoopVerticalScrollRectContent.totalCount = mSelectHero.Count;
			mGoEmptyTips.SetActive(mSelectHero.Count <= 0);
			//不清除重邻近Cell得Scroll移动效果
			mLoopVerticalScrollRectContent.RefreshCells(refill);
		}

		/// <summary>
		/// Called once per visible row, with the index inside 0 to totalCount minus 1, so the index
		/// always maps to an entry in mSelectHero.
		/// </summary>
		private void OnRefreshUnit(UIFurnitureHeroShowUnit unit, int index)
		{
			HeroData hero = this.mSelectHero[index];
			unit.Refresh(hero);
			unit.RefreshSelected(hero.cfgID == this.mSelectHeroCfgId);
			// The lookup uses the hero's group id; when nothing displays that group, furnitureData
			// is null and 0 is passed, which hides the icon.
			this.mCfgIdToFurniture.TryGetValue(HeroUtils.GetHeroGroupIDByCfgID(hero.cfgID),
				out var furnitureData);
			unit.SetDisplayFurniture(furnitureData?.cfgID?? 0);
			// Rows are reused, so the click handler is set again on every refresh.
			unit.onClick = OnUnitClick;
		}
		#endregion
		
		#region Control
		/// <summary>
		/// The cancel button appears only for a placed furniture that already displays a hero, when
		/// the selected hero's group matches that hero, and when the furniture is not config
		/// 11101001.
		/// </summary>
		private void SetCancelVisible()
		{
			if (Data.furnitureId > 0)
			{
				int heroCfgId = G.Player.GetMeta<FurnitureMeta>().FurnitureIndexToHeroCfgId
					.GetValueOrDefault(
						Data.furnitureId, 0);
				mBtnUIBtnCancel.SetActive(heroCfgId > 0
					 && heroCfgId == HeroUtils.GetHeroGroupIDByCfgID(mSelectHeroCfgId)
					 && FurnitureCfgID != 11101001
					 );
			}
			else
			{
				mBtnUIBtnCancel.SetActive(false);
			}
		}
		private void RefreshModel()
		{
			var furnitureCfg = CFurnitureDecorate.I(FurnitureCfgID);
			// With no config for the furniture, the method returns and the model view keeps its
			// previous state.
			if(furnitureCfg == null)return;
			mModelDisplayConfigModel.DisplayKey = furnitureCfg.DKPrefabs;
			
			if (mSelectHeroCfgId > 0)
			{
				// A hero the player does not own, such as the placeholder, takes its skin from the
				// hero cfg id; an owned hero uses its DressID.
				HeroData heroData = G.Player.GetMeta<HeroMeta>().GetHeroWithCfgID(mSelectHeroCfgId);
				string heroModelKey = heroData == null
					? CHeroSkin.I(mSelectHeroCfgId).DKModel
					: CHeroSkin.I(heroData.DressID).DKModel;
				mModelDisplayConfigModel.AddExtraModel("HeroShow", "HeroShow", heroModelKey, furnitureCfg.HeroShow);
			}
			else
			{
				// Passing nulls under the same key removes the hero model when no hero is
				// selected.
				mModelDisplayConfigModel.AddExtraModel("HeroShow", "HeroShow", null, null);
			}
		}

		private void RefreshBtnCommon()
		{
			// isShow reports whether any furniture already displays the selected hero; it controls
			// both the tip text and the confirm button.
			bool isShow = G.Player.GetMeta<FurnitureMeta>()
				.IsAnyFurnitureDisplayHero(mSelectHeroCfgId);
			mGARBEZOTextSelectTips.text =  isShow ?
				GARBEZO.Localization.LocalizationMgr.Format("Text_Furniture_Hero_Show")
				: GARBEZO.Localization.LocalizationMgr.Format("Text_Furniture_Hero_Show_Choose");
			mGARBEZOTextTips.text =  GARBEZO.Localization.LocalizationMgr.Format(
				"Text_Furniture_Hero_Show_Need_Favor", 
				GameCommon.Cfg.CConstCfg.Instance.FurnitureHeroShowFavorLevel);
			// Config-only previews hide both the confirm button and the selection tips.
			if(Data.furnitureCfgId > 0) 
			{
				//展示不支持操作
				mBtnUIBtnCommon.SetActive(false);
				mGoSelectTips.SetActive(false);
			}
			else
			{
				// The confirm button and the tips are opposites: confirm shows when a hero is
				// selected that no furniture displays yet, and the tips show otherwise.
				mBtnUIBtnCommon.SetActive(mSelectHeroCfgId > 0 && !isShow);
				mGoSelectTips.SetActive(mSelectHeroCfgId <= 0 || isShow);
			}
		}
		#endregion
		
		#region Util
		/// <summary>
		/// An explicit config id takes priority; otherwise the config comes from the placed
		/// furniture, and 0 is returned when the player, meta or furniture is missing.
		/// </summary>
		private int FurnitureCfgID
		{
			get
			{
				if (Data.furnitureCfgId > 0)
				{
					return Data.furnitureCfgId;
				}
				var furnituer = G.Player?.GetMeta<FurnitureMeta>()?.GetFurniture(Data.furnitureId);
				if(furnituer==null)return 0;
				return furnituer.cfgID;
			}
		}
		#endregion
		
		#region Net
		/// <summary>
		/// The selection stays as it was after an add; the list is refreshed without refill so the
		/// scroll position is kept.
		/// </summary>
		private void OnAddFurnitureHeroDisplay(long furnitureId, int heroCfgId)
		{
			RefreshDisplayData();
			RefreshList(false);
			RefreshModel();
			SetCancelVisible();
			RefreshBtnCommon();
		}

		private void OnCancelFurnitureHeroDisplay(long furnitureId, int heroCfgId)
		{
			// If the hero that was removed is the current selection, clearing it to 0 lets
			// RefreshModel remove the hero model and hides the confirm button.
			if (this.mSelectHeroCfgId == heroCfgId)
			{
				this.mSelectHeroCfgId = 0;
			}

			RefreshDisplayData();
			RefreshList(false);
			RefreshModel();
			SetCancelVisible();
			RefreshBtnCommon();
		}
		
		
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent<long, int>(
				GameEvent.TEventType.OnCancelFurnitureHeroDisplay,
				OnCancelFurnitureHeroDisplay, 
				this);
			GameEvent.EventMgr.I.RegisterEvent<long, int>(
				GameEvent.TEventType.OnAddFurnitureHeroDisplay,
				OnAddFurnitureHeroDisplay, 
				this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}
		#endregion
	
		#region Event
		private void OnBtnUIBtnCancelTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if(Data.furnitureId <= 0) return;
			// Only the request is sent here; the window updates when the
			// OnCancelFurnitureHeroDisplay event arrives.
			UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>().OnCancelFurnitureHeroDisplayReq(Data.furnitureId));
		}

		private void OnBtnUIBtnCommonTrigger(UnityEngine.GameObject go, UnityEngine.EventSystems.PointerEventData data)
		{
			if(mSelectHeroCfgId <= 0) return;
			if(Data.furnitureId <= 0) return;
			
			// The request sends the group id of the selected hero, not its cfg id; the window
			// updates on the OnAddFurnitureHeroDisplay event.
			UIHelper.CheckErrorCode(G.Player.GetMeta<FurnitureMeta>()
				.OnChangeFurnitureDisplayHeroReq(Data.furnitureId, HeroUtils.GetHeroGroupIDByCfgID(mSelectHeroCfgId)));
		}

		private void OnUnitClick(UIFurnitureHeroShowUnit unit)
		{
			// Clicking the hero that is already selected does nothing; a hero below the favor
			// threshold shows a tip and leaves the selection unchanged.
			if (this.mSelectHeroCfgId != unit.mHero.cfgID)
			{
				if (unit.mHero.favorLevel
				     < CConstCfg.Instance.FurnitureHeroShowFavorLevel)
				{
					UIHelper.PopTips(GARBEZO.Localization.LocalizationMgr.Format(
						"Text_Furniture_Hero_Show_Favor_Not_Enough", 
						GameCommon.Cfg.CConstCfg.Instance.FurnitureHeroShowFavorLevel));
					return;
				}
				// The selection is stored first, because each of the refresh calls that follow
				// reads it.
				this.mSelectHeroCfgId = unit.mHero.cfgID;
				SetCancelVisible();
				RefreshList(false);
				RefreshBtnCommon();
				RefreshModel();
			}
		}

		private void OnBtnReturnTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			CloseSelf();
		}

		#endregion
		private void OnAutoLoad()
		{
			mGoUIFurnitureHeroShowUnit = GameObject.FindByFullPath("Root/Down/Content/Viewport/Content/UIFurnitureHeroShowUnit");
			mGoSelectTips = GameObject.FindByFullPath("Root/Down/Down/SelectTips");
			mGoEmptyTips = GameObject.FindByFullPath("Root/Down/EmptyTips");
			mModelDisplayConfigModel = GameObject.GetComponent<ModelDisplayConfig>("Root/Top/Model");
			mLoopVerticalScrollRectContent = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Down/Content");
			mGARBEZOTextSelectTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Down/Down/SelectTips");
			mGARBEZOTextTips = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Down/Tips");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Down/UIBtnCancel", OnBtnUIBtnCancelTrigger, out mBtnUIBtnCancel);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Down/Down/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerDown, GameObject, "Root/Down/BG/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
		}

		/// <summary>
		/// 节点 UI家具英雄展示单元 的代理
		/// </summary>
		private class UIFurnitureHeroShowUnit : UIWidget
		{
			/// <summary>
			/// 物体UIHeroTemplate
			/// </summary>
			private UnityEngine.GameObject mGoUIHeroTemplate;
			/// <summary>
			/// 物体Select，
			/// </summary>
			private UnityEngine.GameObject mGoSelect;
			private UIHeroCardUnit mUIHeroCardUnit;
			public HeroData mHero;
			/// <summary>
			/// 物体locked
			/// </summary>
			private UnityEngine.GameObject mGoLocked;
			/// <summary>
			/// /Icon/FurnitureIcon
			/// </summary>
			private GARBEZO.UI.GARBEZOImage mmGARBEZOImageFurnitureIcon;

			public Action<UIFurnitureHeroShowUnit> onClick;
			protected override void OnLoad()
			{
				OnAutoLoad();
				mUIHeroCardUnit = new UIHeroCardUnit(mGoUIHeroTemplate);
				mUIHeroCardUnit.onClick = OnClickHero;
			}

			public void Refresh(HeroData heroData)
			{
				this.mHero = heroData;
				mUIHeroCardUnit.Refresh(heroData.cfgID);
				// The card's own lock is always cleared; the lock state is shown by the separate
				// locked overlay, which follows the favor threshold.
				mUIHeroCardUnit.SetLocked(false);
				mGoLocked.SetActive(heroData.favorLevel
				                    < CConstCfg.Instance.FurnitureHeroShowFavorLevel);
			}

			public void RefreshSelected(bool selected)
			{
				mGoSelect.SetActive(selected);
			}
			
			public void SetDisplayFurniture(int furnitureCfgID)
			{
				if (furnitureCfgID <= 0)
				{
					mGARBEZOImageFurnitureIcon.gameObject.SetActive(false);
				}

				// The icon is shown only when the id resolves to a config with an icon display
				// key.
				CFurnitureDecorateCfg furnitureCfg =
					CFurnitureDecorate.I(furnitureCfgID);
				if (furnitureCfg == null)
				{
					mGARBEZOImageFurnitureIcon.gameObject.SetActive(false);
					return;
				}
				mGARBEZOImageFurnitureIcon.gameObject.SetActive(true);
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageFurnitureIcon, 
					furnitureCfg.Icon);
			}

			private void OnClickHero(UIHeroCardUnit unit)
			{
				// The card's click is forwarded as this unit, so the window can read mHero from
				// it.
				onClick?.Invoke(this);
			}
			
			#region Auto

			public UIFurnitureHeroShowUnit()
			{
			}
			public UIFurnitureHeroShowUnit(UnityEngine.GameObject go)
			{
				GameObject = go;
			}

			public UnityEngine.GameObject GoUIHeroTemplate
			{
				get
				{
					return mGoUIHeroTemplate;
				}
			}

			public UnityEngine.GameObject GoSelect
			{
				get
				{
					return mGoSelect;
				}
			}

			public UnityEngine.GameObject GoLocked
			{
				get
				{
					return mGoLocked;
				}
			}

			/// <summary>
			/// SetDisplayFurniture reaches the icon through this property, which returns the
			/// mm-prefixed field.
			/// </summary>
			public GARBEZO.UI.GARBEZOImage mGARBEZOImageFurnitureIcon
			{
				get
				{
					return mmGARBEZOImageFurnitureIcon;
				}
			}

			private void OnAutoLoad()
			{
				// Paths here are relative to the unit's own root, not to the popup root.
				mGoUIHeroTemplate = GameObject.FindByFullPath("UIHeroTemplate");
				mGoSelect = GameObject.FindByFullPath("Select");
				mGoLocked = GameObject.FindByFullPath("locked");
				mmGARBEZOImageFurnitureIcon = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Icon/FurnitureIcon");
			}

			#endregion
		}
	
	}
	
}
