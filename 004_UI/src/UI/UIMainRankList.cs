/*
 * Fills the main screen's right-side list with battle entries for wonders and buildings, followed
 * by be-attack warnings, in one loop scroll view. Battle entries come either from live scene
 * units, when on the world map and in map, or from WonderBattleInfos stored in the player's
 * SceneMeta, filtered by sea area. Warnings are copied from SceneMeta and then replaced by change
 * events. ShowWonderInfos rebuilds the flat row list, sets the scroll count and refreshes;
 * ProviderData then binds rows to cells by index. Data must be set through Show(data), because
 * OnShow and RegisterEvent both branch on it.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using alteria;
using GameCommon.Const;
using Map;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
	[UINodeDescribe("Assets/Res/UI/Prefab/Map/UIMainRankList.prefab")]
	public class UIMainRankList : UIWidget
	{
		private GameObject mGoTemplateList;
		private LoopVerticalScrollRect mLoopVerticalScrollRectScrollRect;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextTextEmpty;

		/// <summary>
		/// Assigned only in Show(data).
		/// </summary>
		private UIMainRankListData Data;
		private bool mOpen;
		/// <summary>
		/// Flattened rows whose indices match the scroll cell indices handed to ProviderData.
		/// </summary>
		private List<UIMainRankSlotData> mSlotDatas = new List<UIMainRankSlotData>();
		/// <summary>
		/// The scene-unit handlers keep one entry per UnitID by removing any existing entry before
		/// adding.
		/// </summary>
		private List<UIMainRankWonderData> mRankWonderDatas = new List<UIMainRankWonderData>();
		private List<BeAttackWarningInfo> mWarningInfos = new(); // 战争警报

		private long mPullRankTimer = 0;

		public UIMainRankList() { }
		
		public UIMainRankList(GameObject go)
		{
			this.GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoTemplateList = mGo.FindByFullPath("ScrollRect/Viewport/TemplateList");
			mLoopVerticalScrollRectScrollRect = this.mGo.GetComponent<LoopVerticalScrollRect>("ScrollRect");
			mGARBEZOTextTextEmpty = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Text_empty");
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The scroll calls ProviderData for each cell index it needs filled.
			LoopScrollFactory.Create<UIMainWonderRankSlotItem>(mLoopVerticalScrollRectScrollRect, mGoTemplateList, ProviderData, this.WidgetContainer);
		}

		protected override void OnShow()
		{
			base.OnShow();
			// Cleared so every show rebuilds from the current state.
			mRankWonderDatas.Clear();

			var warningInfos = Logic.G.Player.GetMeta<Logic.SceneMeta>().WarningInfos;
			mWarningInfos.Clear();
			// Copies the elements into the widget's own list; later updates arrive through
			// OnBeAttackWarningChanged.
			mWarningInfos.AddRange(warningInfos);
			
			if(Data.sceneMode != alteria.SceneMode.Expd) {
				//大地图时，先拉取怪物数据，城市数据
				if(Data != null && Data.status == UIMainStatus.WordMap && Logic.G.InMap) {
					var wonders = Logic.G.CurScene?.GetSystem<UnitSystem>()?.GetUnitsByUnitType((int)alteria.UnitType.Wonder);
					if(wonders != null) {
						foreach(var wonder in wonders) {
							OnWonderEnterSceneImp(wonder.ID, wonder.GetComponent<WonderComp>().WonderStatus, true);
						}
					}
					// Each unit type in RightShowBuildingBattleInfos is queried; units without a
					// BuildingBattleTroopComp are skipped.
					foreach(var buildType in CUnitType.RightShowBuildingBattleInfos) {
						var monuments = Logic.G.CurScene?.GetSystem<UnitSystem>()?.GetUnitsByUnitType(buildType);
						if(monuments != null) {
							foreach(var monument in monuments) {
								OnMonumentEnterSceneImp(monument.ID);
							}
						}
					}
				} else {
					OnWonderBattleInfoChangedInHome();
				}
			} else {
				OnWonderBattleInfoChangedInHome();
			}

			ShowWonderInfos();
            var redPointMgr = Red.RedPointManager.Instance;
			// Showing the list marks the MainBattleInfo red point as read.
			redPointMgr.Read(Red.RedPointType.MainBattleInfo);
		}

		protected override void OnHide() {
			base.OnHide();
			mRankWonderDatas.Clear();
			mWarningInfos.Clear();
		}

		private void ShowWonderInfos() {
			mSlotDatas.Clear();

			// Outside Expd every battle entry is kept; in Expd only unit types in
			// sExpdBuildingTypes get a row.
			if(Data.sceneMode != alteria.SceneMode.Expd) {
				foreach(var data in mRankWonderDatas) {
					mSlotDatas.Add(new UIMainRankSlotData() {
						Type = MainRankType.Wonder, RankWonderData = data
					});
				}
			} else {
				foreach(var data in mRankWonderDatas) {
					if(CUnitType.sExpdBuildingTypes.Contains(data.UnitType))
					{
						mSlotDatas.Add(new UIMainRankSlotData() {
							Type = MainRankType.Wonder, RankWonderData = data
						});
					}
				}
			}

			// Warnings come after battle entries. Example: two wonders and one warning give rows 0
			// and 1 as wonders, row 2 as the warning, and a total count of 3.
			foreach(var warning in mWarningInfos) {
				mSlotDatas.Add(new UIMainRankSlotData() {
					Type = MainRankType.Warning, WarningInfo = warning
				});
			}

			// The empty text shows only when there are no rows.
			mGARBEZOTextTextEmpty.gameObject.SetActive(mSlotDatas.Count <= 0);
			
			mLoopVerticalScrollRectScrollRect.totalCount = mSlotDatas.Count;
			mLoopVerticalScrollRectScrollRect.RefreshCells();
		}

		public void Show(UIMainRankListData data) { 
			// Data is assigned before Show(), because OnShow reads it.
			Data = data;
            Show();
        }

		private void ProviderData(UIMainWonderRankSlotItem item,int index) {
			// An out-of-range index leaves the cell unbound.
			if(index >= mSlotDatas.Count || index < 0)
				return;

			item.BindData(mSlotDatas[index]);
		}

		protected override void RegisterEvent() {
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent<List<BeAttackWarningInfo>>(GameEvent.TEventType.OnBeAttackWarningChanged, OnBeAttackWarningChanged, this);
			// Handlers are chosen by Data.status at registration time. Off the world map, one
			// meta-change event reloads everything; on it, per-unit enter, leave and status events
			// update entries one by one.
			if(Data == null || Data.status != UIMainStatus.WordMap) {
				GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.OnWonderBattleInfoChanged, OnWonderBattleInfoChangedInHome, this);
			} else {
				GameEvent.EventMgr.I.RegisterEvent<long, WonderState>(GameEvent.TEventType.OnWonderEnterScene, OnWonderEnterScene, this);
				GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnWonderLeaveScene, OnWonderLeaveScene, this);
				GameEvent.EventMgr.I.RegisterEvent<long, WonderState>(GameEvent.TEventType.OnWonderStatusChanged, OnWonderStatusChanged, this);

				GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnUnionChanged, OnUnionChanged, this);
				GameEvent.EventMgr.I.RegisterEvent(GameEvent.TEventType.SeaAreaChanged, OnSeaAreaChanged, this);
			}
		}
		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}

		private void OnUnionChanged(long unionID) {
			// Only a union ID of 0 clears the battle entries; other IDs change nothing here.
			if(unionID == 0) {
				mRankWonderDatas.Clear();
				ShowWonderInfos();
			}
		}

		private void OnSeaAreaChanged() {
			OnWonderBattleInfoChangedInHome();
		}

		private void OnBeAttackWarningChanged(List<BeAttackWarningInfo> warningInfos) {
			mWarningInfos.Clear();
			mWarningInfos.AddRange(warningInfos);
			ShowWonderInfos();
		}

		//世界地图中的要塞更新
		private void OnWonderBattleInfoChangedInHome() {
			// In map without an expedition scene the list is left untouched, so this reload acts
			// at home or when an expedition scene exists.
			if(Logic.G.InMap && Logic.G.ExpdScene == null) {
				return;
			}

			mRankWonderDatas.Clear();
			
			//主城的要塞数据
			foreach(var data in Logic.G.Player.GetMeta<Logic.SceneMeta>().WonderBattleInfos.Values) {
				// Entries from other sea areas are dropped.
				if(!SeaAreaConst.IsMatched(Logic.G.CurSeaArea, data.seaArea))
					continue;
				
				long unitID = data.unitID;
				int typeID = data.typeID;
				long endTime = data.battleEndTime;
				int unitType = data.unitType;
				UIMainRankWonderData rankData = new UIMainRankWonderData() {
					UnitID = unitID, UnitType = unitType, TypeID = typeID, BattleEndTime = endTime
				};
				mRankWonderDatas.Add(rankData);
			}
			ShowWonderInfos();
		}

		private void OnWonderEnterScene(long id,WonderState state) {
			// A non-battle state removes the unit's entry and refreshes only if something was
			// removed; a Battle state adds or replaces it.
			if(state != alteria.WonderState.Battle) {
				if(mRankWonderDatas.RemoveAll(data => {
					return data.UnitID == id;
				}) > 0) {
					ShowWonderInfos();
				}
				return;
			}
			OnWonderEnterSceneImp(id, state);
		}
		
		private void OnWonderEnterSceneImp(long id,WonderState state,bool needUpdate = true) {
			if(state != alteria.WonderState.Battle) {
				return;
			}
			var wonder = Logic.G.CurScene.GetSystem<UnitSystem>().GetUnit(id);
			if(wonder == null)
				return;
			var comp = wonder.GetComponent<WonderComp>();
			
			UIMainRankWonderData data = new UIMainRankWonderData() {
				UnitID = wonder.ID, UnitType = wonder.UnitType,
				TypeID = wonder.TypeID, BattleEndTime = comp.BattleEndTime
			};
			// Replacing instead of appending keeps repeated events from duplicating a unit.
			mRankWonderDatas.RemoveAll(data => {
				return data.UnitID == wonder.ID;
			});
			mRankWonderDatas.Add(data);

			if(needUpdate) {
				ShowWonderInfos();
			}
		}

		private void OnMonumentEnterSceneImp(long id, bool needUpdate = true) {
			var monument = Logic.G.CurScene.GetSystem<UnitSystem>().GetUnit(id);
			// A missing unit gives a null comp and returns the same way as a unit without the
			// component.
			var comp = monument?.GetComponent<BuildingBattleTroopComp>();
			if(comp == null) {
				return;
			}

			UIMainRankWonderData data = new UIMainRankWonderData() {
				UnitID = monument.ID, UnitType = monument.UnitType,
				TypeID = comp.BattleTypeID, BattleEndTime = comp.BattleEndTime
			};
			mRankWonderDatas.RemoveAll(data => {
				return data.UnitID == monument.ID;
			});
			mRankWonderDatas.Add(data);

			if(needUpdate) {
				ShowWonderInfos();
			}
		}

		private void OnWonderLeaveScene(long id) {
			// With no entries there is nothing to remove, so the refresh is skipped.
			if(mRankWonderDatas.Count == 0) {
				return;
			}

			mRankWonderDatas.RemoveAll(data => {
				return data.UnitID == id;
			});
			ShowWonderInfos();
		}

		private void OnWonderStatusChanged(long id,WonderState state) {
			// Handled like entering: Battle adds or replaces the entry, and any other state
			// removes it.
			OnWonderEnterScene(id, state);
		}
	}
}
