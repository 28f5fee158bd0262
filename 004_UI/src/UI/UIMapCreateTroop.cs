/*
 * Runs a troop-assembly window in which the player picks a ship, fills its hero slots and, for GvG
 * data, picks a road tab, and which switches between a create part and a template-editor part. Two
 * data sets feed it: the create data carried in the window's Data and an editor data object the
 * window owns, and CurData picks between them by mCurType. Most actions change that data and then
 * call Refresh, which redraws hero slots, ship info, the active part, the arena memory block and
 * the road tabs. Hero-slot clicks open UIMapSelectHero, whose result returns through
 * OnCompleteHeroEditor. Game events close the window on a created troop or on some failures.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using Spine.Unity;
using GameCommon;
using GameCommon.Const;
using DataModel;
using GameEvent;
using Logic;
using Red;
using Cfg = GameCommon.Cfg;
using GARBEZO;
using GARBEZO.Localization;
using ShipID = Utils.ShipID;

namespace UI
{
	[Identifier(653807582)]
	[UIDescribe("Assets/Res/UI/Prefab/Map/UIMapCreateTroop.prefab", "Window", UILabel.Window)]
	public class UIMapCreateTroop : UIBase<UIMapCreateTroopData>
	{
		#region Auto-generated UI nodes && Unity UI callbacks

		/// <summary>
		/// These nodes are set by path in OnAutoLoad, so each path there must match the prefab
		/// hierarchy.
		/// </summary>
		protected GameObject mGoTemplateQuest;
		protected GameObject mGoShipModel;
		protected GameObject mGoCreateRoot;
		protected GameObject mGoEditorRoot;
		protected GameObject mGoMemory;
		protected GameObject mGoUIDateMemoryNode;
		protected GameObject mGoShipSelect;
		protected GameObject mGoHadSkill;
		protected GameObject mGoUIBattleTags;
		protected GameObject mGoTroopRoad1;
		protected GameObject mGoRoadGroupContent;
		protected ChildGroupController mChildGroupControllerContent;
		protected GARBEZO.UI.GARBEZOText mTextShipID;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextShipName;
		protected GARBEZO.UI.GARBEZOText mGARBEZOTextMemoryLockTxt;
		protected ChildGroupController mChildGroupControllerShipEquip;
		protected GARBEZO.UI.GARBEZOImage mGARBEZOImageShipIcon;
		protected GARBEZO.UI.GARBEZOImage mGARBEZOImageSkillIcon;
		protected TabGroupController mTabGroupControllerRoadGroupContent;
		protected GameObject mBtnUIShipSlot;
		protected GameObject mBtnIllustrate;
		protected GameObject mBtnClose;

		/// <summary>
		/// One road tab. The tab group creates one per GvG troop id and fills it through
		/// OnRefreshTroopRoad.
		/// </summary>
		[UINodeDescribeAttribute(typeof(UIMapCreateTroop), "Root/Top/RoadGroupContent/TroopRoad1")]
		class TroopRoadSlotItem : UIWidget
		{
			GARBEZO.UI.GARBEZOText mGARBEZOTextNormalText;
			GARBEZO.UI.GARBEZOText mGARBEZOTextSelectText;
			public TroopRoadSlotItem(){}
			public TroopRoadSlotItem(UnityEngine.GameObject go){ this.GameObject = go; }
			public GARBEZO.UI.GARBEZOText GARBEZOTextNormalText{ get{ return mGARBEZOTextNormalText;} }

			public GARBEZO.UI.GARBEZOText GARBEZOTextSelectText{ get{ return mGARBEZOTextSelectText;} }
			void OnAutoLoad()
			{
				mGARBEZOTextNormalText = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Normal/Text");
				mGARBEZOTextSelectText = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo, "Select/Text");
			}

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
				// Besides the base cleanup, this drops every EventMgr registration owned by this
				// item.
				EventMgr.I.UnregisterEvent(this);
			}

			long mActivityID = 0;
			long mTroopID = 0;
			/// <summary>
			/// The label uses a 1-based position and the localized direction name, so index 0
			/// facing Left reads as position 1 with the Left name. The selected-state text copies
			/// the normal text, so both tab states show the same words.
			/// </summary>
			public void Show(long activityID, int index, alteria.GvGDir dir, long troopID)
			{
				Show();
				mActivityID = activityID;
				mTroopID = troopID;

				var dirName = Utils.GvGUtils.GetGvGDirName(dir);
				this.mGARBEZOTextNormalText.text = LocalizationMgr.Format("Text_GvG_TroopPosition", (index + 1), LocalizationMgr.Get(dirName));
				this.mGARBEZOTextSelectText.text = mGARBEZOTextNormalText.text;
			}
		}



		/// <summary>
		/// Binds every node and click listener. OnLoad calls it first because all later wiring
		/// reads these fields.
		/// </summary>
		protected void OnAutoLoad()
		{
			mGoTemplateQuest = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/Content/3");
			mGoShipModel = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/ShipModel");
			mGoCreateRoot = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/CreateRoot");
			mGoEditorRoot = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Animation/EditorRoot");
			mGoMemory = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/Memory");
			mGoUIDateMemoryNode = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/Memory/UIDateMemoryNode");
			mGoShipSelect = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/ShipSelect");
			mGoHadSkill = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/ShipSelect/ShipSlot/ShipIcon/ShipSkill");
			mGoUIBattleTags = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/UIBattleTags");
			mGoTroopRoad1 = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/RoadGroupContent/TroopRoad1");
			mGoRoadGroupContent = GameObjectExtensions.FindByFullPath(this.GameObject, "Root/Top/RoadGroupContent");
			mChildGroupControllerContent = GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Root/Top/Content");
			mTextShipID = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/ShipSelect/ShipSlot/Level/Txt");
			mGARBEZOTextShipName = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/ShipSelect/ShipSlot/ShipName/ShipName");
			mGARBEZOTextMemoryLockTxt = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(this.GameObject, "Root/Top/Memory/MemoryLockTxt");
			mChildGroupControllerShipEquip = GameObjectExtensions.GetComponent<ChildGroupController>(this.GameObject, "Root/Top/ShipSelect/ShipEquip");
			mGARBEZOImageShipIcon = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/Top/ShipSelect/ShipSlot/ShipIcon");
			mGARBEZOImageSkillIcon = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOImage>(this.GameObject, "Root/Top/ShipSelect/ShipSlot/ShipIcon/ShipSkill/SkillIcon");
			mTabGroupControllerRoadGroupContent = GameObjectExtensions.GetComponent<TabGroupController>(this.GameObject, "Root/Top/RoadGroupContent");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Top/ShipSelect/ShipSlot", OnBtnUIShipSlotTrigger, out mBtnUIShipSlot);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Top/illustrate", OnBtnIllustrateTrigger, out mBtnIllustrate);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Close/CloseBtn", OnBtnCloseTrigger, out mBtnClose);
		}

		#endregion
		#region Custom ui nodes && Unity & 3rd party plugin callbacks
		UIBattleTags mUIBattleTags;

		/// <summary>
		/// Wires the refresh callbacks of the three child groups, builds both parts under their
		/// roots and sends the editor's close back to SwitchToCreatePanel. The editor data's
		/// onRefresh is bound once here, while the create data's onRefresh is bound in OnShown and
		/// cleared in OnHidden.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			mChildGroupControllerContent.AddRefreshBarEvent<UICreateTroopUnit>(OnRefreshHeroUnit);
			mChildGroupControllerShipEquip.AddRefreshBarEvent<UIShipPartUnit>(OnRefreshShipEquipUnit);
			mTabGroupControllerRoadGroupContent.AddRefreshBarEvent<TroopRoadSlotItem>(OnRefreshTroopRoad);
			mTabGroupControllerRoadGroupContent.AddAnyButtonClickEvent(OnClickTroopRoadSlot);
			// The part is added immediately so that GetPart on the next line finds it and can take
			// the callback.
			AddPartImmediately<UIMapCreateTroopCreate>(mGoCreateRoot);
			GetPart<UIMapCreateTroopCreate>().onClickEditorTemplate = OnClickEditorTemplate;
			AddPartImmediately<UIMapCreateTroopEditor>(mGoEditorRoot);
			GetPart<UIMapCreateTroopEditor>().mOnCloseEvent = SwitchToCreatePanel;
			this.mUITroopEditorData.onRefresh = OnRefreshPanel;
			this.mUIDateMemoryNode = new UIDateMemoryNode(mGoUIDateMemoryNode);
			this.mUIDateMemoryNode.OnMemorySelected += OnMemorySelected;
			mUIBattleTags = (UIBattleTags)WidgetContainer.AddSingle<UIBattleTags>(mGoUIBattleTags);
		}

		/// <summary>
		/// Refuses to open, with the queue-full tip, when this create data asks for a ship check
		/// and the player has no free ship.
		/// </summary>
		protected override bool ShowCheck(UIMapCreateTroopData data)
		{
			if (data.createData.IsNeedCheckShipInTroop && !G.Player.GetMeta<ShipMeta>().HaveFreeShip)
			{
				UIHelper.PopErrCodeTips(ErrCode.ErrCodeTroopQueueFull);
				return false;
			}
			return base.ShowCheck(data);
		}

		protected override void OnShown()
		{
			base.OnShown();

			// Bound again on every show because OnHidden sets it to null.
			mUITroopCreateData.onRefresh = OnRefreshPanel;
			//编辑数据用同一逻辑处理
			mUITroopEditorData.FillHeroType = mUITroopCreateData.FillHeroType;

			// The create data is set up only while its IsCompleteDataGenerate flag is false.
			if (!mUITroopCreateData.IsCompleteDataGenerate)
			{
				GenerateCreateTroopData();
			}

			// A function template id opens the window straight into the editor, and id -1 also
			// marks the troop-edit red point as read. Any other id starts in create mode, with the
			// first empty hero slot highlighted.
			if(TroopConst.IsFunctionTemplateID(Data.editorTemplateId))
			{
				OnClickEditorTemplate();
				if(Data.editorTemplateId == -1)
				{
					RedPointManager.Instance.Read(RedPointType.CityTroopEdit);
				}
			}
			else
			{
				mCurType = CreateTroopType.Create;
				MoveNextCanAddHeroIndex();
				Refresh();

				if(mUITroopCreateData.ShowTroopRoad)
				{
					// For GvG data with a remembered troop, the road tab jumps to that troop's
					// position in TroopIds. A selected id of 0, or one missing from the list,
					// leaves the tab as it is.
					var selectId = (mUITroopCreateData as UITroopCreateDataActivityGvG)?.SelectTroopId ?? 0;
					if(selectId != 0)
					{
						var index = (mUITroopCreateData as UITroopCreateDataActivityGvG)?.TroopIds.IndexOf(selectId) ?? -1;
						if(index >= 0)
						{
							mTabGroupControllerRoadGroupContent.SwitchTab(index, true);
						}
					}
				}


			}
			mUIBattleTags.Show(mUITroopCreateData.GetTroopBattleType(), mUITroopCreateData.IsAttack);

		}

		/// <summary>
		/// Runs the create data's setup steps in sequence. For map-unit data it also requests mesh
		/// paths toward the target.
		/// </summary>
		void GenerateCreateTroopData()
		{
			mUITroopCreateData.SetCurShip();
			mUITroopCreateData.GenerateSelectHeroIDs();
			mUITroopCreateData.GenerateSelectSoldiers();

			if(base.Data.createData is UITroopCreateDataMapUnit dataTU)
			{
				ReqGetMeshPaths(dataTU.Target);
			}
		}

		/// <summary>
		/// Does nothing when there is no target.
		/// </summary>
		void ReqGetMeshPaths(alteria.TargetInfoData target)
		{
			if(target == null)
			{
				return;
			}

			// City-owned targets use unit id 0, and a positive expdTpUnitID replaces either
			// choice. A city target with expdTpUnitID 0 sends 0; any target with expdTpUnitID 42
			// sends 42.
			long unitID = (target.ownerUnitType == GameCommon.Const.CUnitType.CITY) ? 0 : target.unitID;
			unitID = (target.expdTpUnitID > 0) ? target.expdTpUnitID : unitID;

			// With a city present the request goes through its CityComp, otherwise through the
			// player's SceneMeta. A missing targetPos is sent as Vector3.zero.
			if(G.City != null)
			{
				G.City.GetComponent<Map.CityComp>().ReqGetMeshPaths(unitID, target.targetPos?.V3 ?? UnityEngine.Vector3.zero, target.resIndex);
			}
			else
			{
				G.Player.GetMeta<SceneMeta>().ReqGetMeshPaths(unitID, target.targetPos?.V3 ?? UnityEngine.Vector3.zero, target.resIndex);
			}
		}

		/// <summary>
		/// Clearing onRefresh stops the create data from calling back into a hidden panel, and the
		/// hero picker is closed with it.
		/// </summary>
		protected override void OnHidden()
		{
			base.OnHidden();
			mUITroopCreateData.onRefresh = null;
			WndMgr.Hide<UIMapSelectHero>(false);
		}

		protected override void OnDestroyed()
		{

		}
		/// <summary>
		/// Read through Data on each access, so it always follows the data given at the latest
		/// show.
		/// </summary>
		UITroopCreateData mUITroopCreateData { get { return base.Data.createData; } }
		/// <summary>
		/// A lighter refresh driven by the data objects: only slot count and ship info, not the
		/// parts, memory or road tabs.
		/// </summary>
		void OnRefreshPanel()
		{
			RefreshHeroCount();
			RefreshShipInfo();
		}

		/// <summary>
		/// Owned by the window and created once. OnClickEditorTemplate and OnRemoveTroopTemplate
		/// refill it.
		/// </summary>
		UITroopEditorData mUITroopEditorData = new UITroopEditorData();
		public enum CreateTroopType
		{
			Create,
			Editor
		}
		CreateTroopType mCurType = CreateTroopType.Create;
		/// <summary>
		/// Road-tab clicks pass true so the road tabs are not recounted while one of them is being
		/// selected.
		/// </summary>
		void Refresh(bool skipShowTroopRoad = false)
		{
			RefreshHeroCount();
			RefreshShipInfo();
			RefreshPart();
			RefreshMemory();

			if(!skipShowTroopRoad)
			{
				ShowTroopRoad();
			}
		}

		/// <summary>
		/// Called when the editor part closes. It returns to create mode only when the window was
		/// not opened straight into a function template; otherwise the whole window closes.
		/// </summary>
		void SwitchToCreatePanel()
		{
			if((!TroopConst.IsFunctionTemplateID(Data.editorTemplateId)))
			{
				mCurType = CreateTroopType.Create;
				Refresh();
			}
			else
			{
				CloseSelf();
			}
		}

		/// <summary>
		/// Every slot, ship and selection handler reads and writes through this, so the same code
		/// serves both modes.
		/// </summary>
		UITroopCreateDataBase CurData
		{
			get
			{
				if(mCurType == CreateTroopType.Create) return mUITroopCreateData;
				else return mUITroopEditorData;
			}
		}

		/// <summary>
		/// Exactly one part is visible at a time, and each call hands the shown part a fresh data
		/// wrapper.
		/// </summary>
		void RefreshPart()
		{
			switch(mCurType)
			{
				case CreateTroopType.Create:
					HidePart<UIMapCreateTroopEditor>(false);
					ShowPart<UIMapCreateTroopCreate>(new UIMapCreateTroopCreateData(){CreateData = mUITroopCreateData, Data = base.Data});
					break;
				case CreateTroopType.Editor:
					HidePart<UIMapCreateTroopCreate>(false);
					ShowPart<UIMapCreateTroopEditor>(new UIMapCreateTroopEditorData(){troopEditorData = mUITroopEditorData});
					break;
			}
		}

		/// <summary>
		/// With no ship selected, the ship panel and model are hidden. Route data still shows a
		/// model, taken from a fixed skin entry. With a ship, the skill badge appears only when
		/// equippedShipSkillId is positive, and the model comes from the troop unit config of the
		/// ship's skin.
		/// </summary>
		void RefreshShipInfo()
		{
			var shipData = G.Player?.GetMeta<ShipMeta>()?.GetShipData(CurData.CurSelectShipID);
			if(shipData == null)
			{
				mGoShipSelect.SetActive(false);
				mGoShipModel.SetActive(false);
				if(mUITroopCreateData is UITroopCreateDataRoute)
				{
					mGoShipModel.SetActive(true);
					var shipCfg = Cfg.CUnitConfigTroop.I(Cfg.CShipSkin.I(1).UnitTroopID);
					UIHelper.GetAddComponent<ModelDisplayConfig>(mGoShipModel).DisplayKey = shipCfg.DKPrefab;
				}
				return;
			}

			mGoShipSelect.SetActive(true);
			mGoShipModel.SetActive(true);

			RefreshEquipList();
			mGoHadSkill.SetActive(shipData.equippedShipSkillId > 0);
			Cfg.CHeroSkillInfoCfg shipSkillCfg = Cfg.CHeroSkillInfo.I(shipData.equippedShipSkillId);
			if(shipSkillCfg != null)
			{
				UIHelper.SetImageWithDisplayKey(mGARBEZOImageSkillIcon, shipSkillCfg.DKIcon);
			}

			this.mTextShipID.text = LocalizationMgr.Format("Text_HeroEquipPop_Level", shipData.lv);
			UIHelper.RefreshShipNameLabel(shipData.ID, mGARBEZOTextShipName);
			UIHelper.RefreshShipIcon(shipData.skinId, mGARBEZOImageShipIcon);
			var shipCfg1 = Cfg.CUnitConfigTroop.I(Cfg.CShipSkin.I(shipData.skinId).UnitTroopID);
			UIHelper.GetAddComponent<ModelDisplayConfig>(mGoShipModel).DisplayKey = shipCfg1.DKPrefab;
		}

		UIDateMemoryNode mUIDateMemoryNode;
		/// <summary>
		/// Only arena create data shows the memory block, and a negative buff config id hides it.
		/// The lock text is chosen by whether that memory is already claimed.
		/// </summary>
		void RefreshMemory()
		{
			if(mUITroopCreateData is UITroopCreateDataArena arenaData)
			{
				int cfgId =  arenaData.ArenaBuffCfgID;
				if(cfgId < 0)
				{
					mGoMemory.SetActive(false);
					return;
				}
				mGoMemory.SetActive(true);
				var CfgArenaBuff = Cfg.CArenaBuff.I(cfgId);
				mUIDateMemoryNode.RefreshArenaMemoryUI(CfgArenaBuff.MemoryID);
				var state = G.Player.GetMeta<DateMemoryMeta>().GetMemoryState(CfgArenaBuff.MemoryID);
				mGARBEZOTextMemoryLockTxt.text = state != DateMemoryState.Claimed ? "Text_Vip_buff_list_title_1" : "Text_Memory_Group_ActivationEnd";
			}
			else
			{
				mGoMemory.SetActive(false);
			}
		}

		/// <summary>
		/// The road group is visible only when the data asks for roads and is GvG data. It then
		/// gets one tab per troop id.
		/// </summary>
		void ShowTroopRoad()
		{
			var showTroopRoad = Data.createData.ShowTroopRoad;
			mGoRoadGroupContent.SetActive(showTroopRoad);
			if(showTroopRoad)
			{
				var creatDataActivityGvG = Data.createData as UITroopCreateDataActivityGvG;
				if(creatDataActivityGvG == null)
				{
					mGoRoadGroupContent.SetActive(false);
					return;
				}
				mTabGroupControllerRoadGroupContent.RefreshChildCount(creatDataActivityGvG.TroopIds.Count);
			}
		}

		/// <summary>
		/// The slot count comes from the ship id's MaxHeroNum, so locked slots are drawn too;
		/// OnRefreshHeroUnit decides each slot's lock.
		/// </summary>
		void RefreshHeroCount()
		{
			var maxHeroNum = ((ShipID)CurData.CurSelectShipID).MaxHeroNum;
			mChildGroupControllerContent.RefreshChildCount(maxHeroNum);
		}

		/// <summary>
		/// A slot with no entry in SelectHeroIDs gets hero id 0 from TryGetValue. With no ship data
		/// the ship level counts as 1.
		/// </summary>
		void OnRefreshHeroUnit(int index, UICreateTroopUnit unit)
		{
			var shipData = G.Player.GetMeta<Logic.ShipMeta>().GetShipData(CurData.CurSelectShipID);
			int shipLevel = shipData?.lv ?? 1;

			CurData.SelectHeroIDs.TryGetValue(index, out var heroID);
			unit.Refresh(heroID, mUITroopCreateData.RecommendSceneType, mUITroopCreateData.IncludeCanTryOutHero, mUITroopCreateData.IncludeInInjured);

			int tmpHeroUnLockLevel = 0;

			bool unLock;
			// In Unlock mode, each slot unlocks by ship level, and slots are 1-based here, so
			// index 0 asks about slot 1. With no ship, ship type 0's thresholds are compared
			// against level 1.
			if(CurData.FillHeroType == UITroopCreateDataBase.HeroNumType.Unlock)
			{
				var heroSlotIndex = index + 1;

				if(shipData != null)
				{
					var shipID = shipData.ShipID;
					tmpHeroUnLockLevel = shipID.HeroUnLockLevel(heroSlotIndex);
					unLock = shipData.IsHeroSlotUnlocked(heroSlotIndex);
				}
				else 
				{
					tmpHeroUnLockLevel = ((ShipID)0).HeroUnLockLevel(heroSlotIndex);
					unLock = tmpHeroUnLockLevel <= shipLevel;
				}
			}
			else
			{
				// Outside Unlock mode a slot is open when its index is below the max hero count.
				// With a max of 3, indexes 0 to 2 are open and 3 onward are locked; a max of 0
				// locks every slot. The unlock level stays 0 here.
				var maxHeroNum = CurData.GetMaxHeroNum(shipData?.ID ?? 0);
				unLock = (maxHeroNum > 0) && (maxHeroNum > index);
			}
			unit.RefreshUnLock(tmpHeroUnLockLevel, !unLock);



			// The highlight follows mCurAddHeroIndex, so after MoveNextCanAddHeroIndex it marks
			// the first empty slot.
			unit.SetSelected(index == mCurAddHeroIndex);
			unit.Index = index;
			unit.OnClickAdd = OnClickHeroUnit;
		}

		void RefreshEquipList()
		{
			// One child per ship part in the config.
			mChildGroupControllerShipEquip.RefreshChildCount(Cfg.CShipPart.Instance.PartCount);
		}

		/// <summary>
		/// Gives up quietly when roads are off, when the data is not GvG, or when the index is
		/// outside TroopIds. A troop with no stored direction is labelled Left.
		/// </summary>
		void OnRefreshTroopRoad(int index, TroopRoadSlotItem unit)
		{
			if(!Data.createData.ShowTroopRoad)
			{
				return;
			}

			var creatDataActivityGvG = Data.createData as UITroopCreateDataActivityGvG;
			if(creatDataActivityGvG == null)
			{
				return;
			}
			var troopIds = creatDataActivityGvG.TroopIds;

			if(troopIds == null || index >= troopIds.Count || index < 0)
			{
				return;
			}

			var troopId = troopIds[index];
			var dir = creatDataActivityGvG.TroopDirs.GetValueOrDefault(troopId, alteria.GvGDir.Left);

			unit.Show(creatDataActivityGvG.ActivityID, index, dir, troopId);
		}

		/// <summary>
		/// Uses the same guards as OnRefreshTroopRoad, stores the chosen troop id and redraws
		/// everything except the road tabs.
		/// </summary>
		void OnClickTroopRoadSlot(int index)
		{
			if(!Data.createData.ShowTroopRoad)
			{
				return;
			}

			var creatDataActivityGvG = Data.createData as UITroopCreateDataActivityGvG;
			if(creatDataActivityGvG == null)
			{
				return;
			}

			var troopIds = creatDataActivityGvG.TroopIds;
			if(troopIds == null || index >= troopIds.Count || index < 0)
			{
				return;
			}

			creatDataActivityGvG.SetSelectTroopId(troopIds[index]);
			Refresh(true);
		}

		/// <summary>
		/// The child index maps to a part id through AllIDs. Locked parts hide their unit.
		/// </summary>
		void OnRefreshShipEquipUnit(int index, UIShipPartUnit unit)
		{
			int partID = Cfg.CShipPart.Instance.AllIDs[index];
			var shipData = G.Player.GetMeta<ShipMeta>().GetShipData(CurData.CurSelectShipID);
			bool unlock = G.Player.GetMeta<ShipMeta>().IsShipPartUnlock(shipData.ID, partID);
			if(unlock)
			{
				var part = G.Player.GetMeta<ShipMeta>().GetShipPartEquipData(shipData.ID, partID);
				unit.Refresh(part, shipData.ID, partID);
			}
			else
			{
				unit.Hide();
			}
		}

		/// <summary>
		/// First re-sets the slot to the hero it already holds, so the data can reject the click;
		/// an error shows its tip and nothing else happens. Otherwise the slot becomes current, the
		/// panel redraws, and the hero picker opens or, if already open, takes the new data.
		/// </summary>
		void OnClickHeroUnit(UICreateTroopUnit unit)
		{
			var err = CurData.SetSelectHeroID(unit.Index, CurData.SelectHeroIDs.GetValueOrDefault(unit.Index));
			if(err != ErrCode.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(err);
				return;
			}

			mCurAddHeroIndex = unit.Index;
			Refresh();

			bool isTroopTemplate = TroopConst.IsFunctionTemplateID(Data.editorTemplateId);
			var shipID = (ShipID)CurData.CurSelectShipID;
			// For a function template the cap is the ship type's MaxHeroNum; otherwise the
			// player's ShipMeta gives the hero count for this ship.
			var maxNum = isTroopTemplate ? shipID.MaxHeroNum : G.Player.GetMeta<ShipMeta>().GetHeroNum(CurData.CurSelectShipID);
			var dataSelect = new UIMapSelectHeroData()
			{
				alreadySelectedHeroIDs = CurData.SelectHeroIDs.Values.ToList(),
				OnSelectHeroEvent = OnCompleteHeroEditor,
				maxCount = maxNum,
				clickIndex = unit.Index,
				HeroIsInTroop = CurData.CheckHeroIsInTroop,
				heroRecommendSceneType = mUITroopCreateData.RecommendSceneType,
				heroRecommendCfgIds = mUITroopCreateData.RecommendHeroCfgIds,
				includeInInjured = mUITroopCreateData.IncludeInInjured,
				includeCanTryOutHero = mUITroopCreateData.IncludeCanTryOutHero,
				limitHeroSoldierType = Data.createData.LimitHeroSoldierType,
				cheekIncludeInTroop = Data.createData.IsNeedCheckHeroInTroop,
			};

			// The picker's soldier-type filter comes from the slot 0 hero. It applies that hero's
			// soldier type unless the hero has the recommended scene skill. In that case the slot
			// 1 hero, if any, sets the filter instead. Try-out heroes the player lacks are looked
			// up through GetMaxHeroData.
			bool sameSoldierType = false;
			// 第一个英雄要特殊处理上小兵种限制
			var lastIndexHeroId = CurData.SelectHeroIDs.GetValueOrDefault(0);
			if(lastIndexHeroId != 0)
			{
				var heroMeta = G.Player.GetMeta<HeroMeta>();
				var lastIndexHeroData = heroMeta.GetHeroWithID(lastIndexHeroId);
				if(lastIndexHeroData != null || mUITroopCreateData.IncludeCanTryOutHero)
				{
					if(lastIndexHeroData == null) lastIndexHeroData = GameCommon.Hero.HeroUtils.GetMaxHeroData((int)lastIndexHeroId, mUITroopCreateData.IncludeCanTryOutHero);
					int lastIndexFirstSoldierType = lastIndexHeroData.SoldierType;
					sameSoldierType = heroMeta.IsContainRecommendSceneSkill(lastIndexHeroData.cfgID, (int)mUITroopCreateData.RecommendSceneType);
					if(!sameSoldierType)
						dataSelect.firstIndexHeroSoldierType = lastIndexFirstSoldierType;
				}
			}

			if(sameSoldierType)
			{
				var firstIndexHeroId = CurData.SelectHeroIDs.GetValueOrDefault(1);
				if(firstIndexHeroId != 0)
				{
					var firstIndexHeroData = G.Player.GetMeta<HeroMeta>().GetHeroWithID(firstIndexHeroId);
					if(firstIndexHeroData != null || mUITroopCreateData.IncludeCanTryOutHero)
					{
						if(firstIndexHeroData == null) firstIndexHeroData = GameCommon.Hero.HeroUtils.GetMaxHeroData((int)firstIndexHeroId, mUITroopCreateData.IncludeCanTryOutHero);
						int firstIndexHeroSoldierType = firstIndexHeroData.SoldierType;
						dataSelect.firstIndexHeroSoldierType = firstIndexHeroSoldierType;
					}
				}
			}

			var ui = WndMgr.Get<UIMapSelectHero>();
			if(ui != null && ui.IsActive)
				ui.RefreshData(dataSelect);
			else
				WndMgr.Show<UIMapSelectHero>(dataSelect);
		}

		/// <summary>
		/// Stores the picker's whole list, moves the highlight to the next empty slot and redraws.
		/// </summary>
		void OnCompleteHeroEditor(List<long> list)
		{
			CurData.SetSelectHeroIDs(list);
			MoveNextCanAddHeroIndex();
			Refresh();
		}

		/// <summary>
		/// -1 means no slot is highlighted, which is also the result when every slot is filled.
		/// </summary>
		int mCurAddHeroIndex = -1;
		/// <summary>
		/// Scans the slots from 0 below GetCurHeroNum and stops at the first with hero id 0. With
		/// slot 0 holding a hero and slot 1 empty, the index becomes 1.
		/// </summary>
		void MoveNextCanAddHeroIndex()
		{
			mCurAddHeroIndex = -1;
			var maxHeroNum = CurData.GetCurHeroNum(CurData.CurSelectShipID);
			for(int i = 0; i < maxHeroNum; i++)
			{
				if(CurData.SelectHeroIDs.GetValueOrDefault(i) == 0)
				{
					mCurAddHeroIndex = i;
					return;
				}
			}
		}

		void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}


		void OnBtnUIShipSlotTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			//防止跨界面 展开后遮挡英雄列表
			WndMgr.Hide<UIMapSelectHero>(false);
			// The ship picker gets the current ship and the data's in-troop check, and its choice
			// comes back through OnSelectShipEvent.
			WndMgr.Show<UIMapSelectShip>(new UIMapSelectShipData()
			{
				OnSelectShipEvent = OnSelectShipEvent,
				ShipIsInTroop = CurData.CheckShipIsInTroop,
				curPlaceShipID = CurData.CurSelectShipID,
				showShipStatus = CurData.ShowShipStatus,
			});
		}

		/// <summary>
		/// The data applies the new ship, and a full Refresh redraws the slot count and locks to
		/// match it.
		/// </summary>
		void OnSelectShipEvent(int shpId)
		{
			CurData.OnSelectShipEvent(shpId);
			Refresh();
		}

		void OnBtnIllustrateTrigger(UnityEngine.GameObject arg0, UnityEngine.EventSystems.PointerEventData arg1)
		{
			// Template id -1 shows one rule tip and every other id shows the other.
			if(Data.editorTemplateId == -1)
				UIHelper.ShowRuleTips(7004);
			else
				UIHelper.ShowRuleTips(12001);
		}


		/// <summary>
		/// Template id 0 is treated as 1. The editor is filled from the create mode's current
		/// heroes and ship, so an edit starts from what is on screen.
		/// </summary>
		void OnClickEditorTemplate()
		{
			var template = Data.editorTemplateId == 0 ? 1 : Data.editorTemplateId;
			mUITroopEditorData.Fill(template, mUITroopCreateData.SelectHeroIDs, mUITroopCreateData.CurSelectShipID);
			HidePart<UIMapCreateTroopCreate>(false);
			mCurType = CreateTroopType.Editor;
			Refresh();
		}

		/// <summary>
		/// The buff config id is read from ArenaMeta, not from the create data, and a negative id
		/// shows no tip.
		/// </summary>
		void OnMemorySelected(int obj)
		{
			int cfgId = G.Player.GetMeta<ArenaMeta>().ArenaBuffCfgID;
			if(cfgId < 0)
			{
				return;
			}
			UIHelper.ShowArenaBuffTips(mGoUIDateMemoryNode.transform as RectTransform, cfgId, ArrowDir.Right);
		}
		#endregion
		#region GameEvent
		/// <summary>
		/// Each handler is registered with this window as owner, so UnregisterEvent can remove all
		/// of them in one call.
		/// </summary>
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long>(TEventType.OnCreateTroop, OnCreateTroop, this);
			EventMgr.I.RegisterEvent<GameCommon.ErrorCode>(TEventType.OnCreateTroopFailed, OnCreateTroopFailed, this);
			EventMgr.I.RegisterEvent<int, int>(TEventType.NewDateMemoryClaimed, OnNewDateMemoryClaimed, this);
			EventMgr.I.RegisterEvent<int>(TEventType.OnRemoveTroopTemplate, OnRemoveTroopTemplate, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}
		#endregion

		#region UI Callbacks
		/// <summary>
		/// Any created troop closes the window; the troop id is not checked.
		/// </summary>
		void OnCreateTroop(long troopID)
		{
			CloseSelf();
		}

		/// <summary>
		/// Only the listed activity and intelligence-task errors close the window. Any other
		/// failure leaves it open.
		/// </summary>
		void OnCreateTroopFailed(GameCommon.ErrorCode errCode)
		{
			if(errCode == ErrCode.ErrCodeActivityIsNotOpened
				|| errCode == ErrCode.ErrCodeActivityCfgNotFound
				|| errCode == ErrCode.ErrCodeIntelligenceTaskNotExists
				|| errCode == ErrCode.ErrCodeIntelligenceTaskStatusNotMatch
				|| errCode == ErrCode.ErrCodeIntelligenceTaskCfgNotExists)
			{
				CloseSelf();
			}
		}

		/// <summary>
		/// Redraws only when the claimed memory belongs to the current arena buff, so the lock text
		/// can change to its claimed form.
		/// </summary>
		void OnNewDateMemoryClaimed(int memoryId, int arg2)
		{
			int? arenaId = G.Player?.GetMeta<ArenaMeta>()?.ArenaBuffCfgID;
			if(!arenaId.HasValue || arenaId < 0)
			{
				return;
			}
			if(Cfg.CArenaBuff.I(arenaId.Value).MemoryID == memoryId)
			{
				Refresh();
			}
		}
		/// <summary>
		/// When the template being edited is removed, the create data is regenerated and the editor
		/// is refilled under the same template id from that fresh selection.
		/// </summary>
		void OnRemoveTroopTemplate(int templateID)
		{
			if(mCurType == CreateTroopType.Editor && templateID == mUITroopEditorData.TemplateID)
			{
				GenerateCreateTroopData();
				mUITroopEditorData.Fill(mUITroopEditorData.TemplateID, mUITroopCreateData.SelectHeroIDs, mUITroopCreateData.CurSelectShipID);
				Refresh();
			}
		}
		#endregion
	}
}
