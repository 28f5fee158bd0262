/*
 * Runs the troop-creation part of the map troop window: a list of selectable soldiers with count
 * inputs, soldier-type percentage bars, five template slots, power/load/arrival-time tips and the
 * action buttons. OnLoad binds nodes and list callbacks. OnShown takes the create data from the
 * part's data, sets which tip groups are visible, clears the template highlight and calls Refresh.
 * The selection lives in mCreateData.SelectSoldiers, which list cells, one-key buttons and
 * templates all write; each change is followed by refreshes that read it again. Event handlers
 * refresh the panel when soldiers, snapshots, path results or templates change, and the Go button
 * runs a chain of checks before SureCreateTroop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Pool;
using GameCommon.Troop;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Profiling;
using UnityEngine.UI;
using EventTriggerType = GARBEZO.EventTriggerType;
using SoldierType = GameCommon.Const.SoldierConst.SoldierType;
using TroopTemplateData = alteria.TroopTemplateData;


namespace UI
{
	/// <summary>
	/// Every path looked up in OnAutoLoad is resolved under this part's GameObject.
	/// </summary>
	[UINodeDescribe(typeof(UIMapCreateTroop), "Root/Animation/CreateRoot")]
	public class UIMapCreateTroopCreate : UIPart<UIMapCreateTroopCreateData>
	{

		protected GameObject mGoTimeTxt;
		protected GameObject mGoDown;
		protected GameObject mGoTxtTips;
		protected GameObject mUICreateSoldierUnit;
		protected GameObject mGoMinPower;
		protected GameObject mGoPredictTips;
		protected GameObject mGoLoad;
		protected GameObject mGoTime;
		protected GameObject mGoUISoldierTypePercent;
		protected GameObject mGoUICreateTroopOptionUnit;
		protected GameObject mGoEffect;
		protected GameObject mGoArenaTips;
		protected GameObject mGoExclusiveTips;
		protected GameObject mGoPresets;
		protected GARBEZOText mGARBEZOTextTimeTxt;
		protected GARBEZOText mButtonTitle;
		protected GARBEZOText mGARBEZOTextPower;
		protected LoopVerticalScrollRect mLoopSoldierList;
		protected GARBEZOText mSoldierNum;
		protected GARBEZOText mGARBEZOTextMinPower;
		protected GARBEZOText mOneKeyButtonTitle;
		protected GARBEZOText mGARBEZOTextPredictTips;
		protected GARBEZOText mGARBEZOTextLoad;
		protected ChildGroupController mChildGroupControllerOptions;
		protected ChildGroupController mChildGroupControllerList;
		protected GARBEZOText mGARBEZOTextExclusiveTips;
		protected GARBEZOText mGARBEZOTextDebuffTips;
		protected GameObject mBtnGo;
		protected GameObject mBtnRecruit;
		protected GameObject mBtnOnkeySoldier;
		protected GameObject mBtnOnkeyUnloadSoldier;
		protected GameObject mBtnUIBtnCommon0;
		protected GameObject mBtnPowerDetails;
		protected GameObject mBtnSoldierNumInfo;

		/// <summary>
		/// Holds the GameTime.Time of the last accepted Go click; OnBtnGoTrigger ignores clicks
		/// within 2000 of it, in the same units as GameTime.Time.
		/// </summary>
		private long lastClickTime;
		/// <summary>
		/// Template ID of the highlighted slot; CancelSoldierTemplateSelect sets it to 0 and only
		/// OnClickTroopTemplate sets it to a slot's ID.
		/// </summary>
		private int mCurSelectTemplateID = -1;

		#region Field

		/// <summary>
		/// 创建队伍的信息
		/// </summary>
		private UITroopCreateData mCreateData;

		/// <summary>
		/// 原始创建队伍的信息
		/// </summary>
		private UIMapCreateTroopData mData;

		/// <summary>
		/// 英雄技能起作用的场景
		/// </summary>
		private int mSkillTriggerScene;
		
		/// <summary>
		/// 点击编辑模版按钮的回调
		/// </summary>
		public Action onClickEditorTemplate;

		#endregion

		#region Ctrl生成的
		/// <summary>
		/// Resolves every node by its path under this part and attaches pointer-click handlers to
		/// seven buttons, returning each button's GameObject so RefreshGoButton can toggle it
		/// later; renaming a node in the prefab breaks the matching lookup.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoTimeTxt = GameObjectExtensions.FindByFullPath(GameObject, "Down/Go/Bg/TimeTxt");
			mGoDown = GameObjectExtensions.FindByFullPath(GameObject, "Down");
			mGoTxtTips = GameObjectExtensions.FindByFullPath(GameObject, "Txt_tips");
			mUICreateSoldierUnit = GameObjectExtensions.FindByFullPath(GameObject, "SoldierList/ViewPort/UICreateSoldierUnit");
			mGoMinPower = GameObjectExtensions.FindByFullPath(GameObject, "Down/PowerTips");
			mGoPredictTips = GameObjectExtensions.FindByFullPath(GameObject, "Down/Tips/PredictTips");
			mGoLoad = GameObjectExtensions.FindByFullPath(GameObject, "TroopInfo/Attr/Load");
			mGoTime = GameObjectExtensions.FindByFullPath(GameObject, "Down/Go/Bg");
			mGoUISoldierTypePercent = GameObjectExtensions.FindByFullPath(GameObject, "SoldType/List/UISoldierTypePercent");
			mGoUICreateTroopOptionUnit = GameObjectExtensions.FindByFullPath(GameObject, "Presets/Options/UICreateTroopOptionUnit");
			mGoEffect = GameObjectExtensions.FindByFullPath(GameObject, "TroopInfo/Attr/TroopPower/Effect");
			mGoArenaTips = GameObjectExtensions.FindByFullPath(GameObject, "Down/ArenaTips");
			mGoExclusiveTips = GameObjectExtensions.FindByFullPath(GameObject, "Down/Tips/ExclusiveTips");
			mGoPresets = GameObjectExtensions.FindByFullPath(GameObject, "Presets");
			mGARBEZOTextTimeTxt = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/Go/Bg/TimeTxt");
			mButtonTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/Go/ButtonTitle");
			mGARBEZOTextPower = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "TroopInfo/Attr/TroopPower/Power");
			mLoopSoldierList = GameObjectExtensions.GetComponent<LoopVerticalScrollRect>(GameObject, "SoldierList");
			mSoldierNum = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "TroopInfo/SoldierNum");
			mGARBEZOTextMinPower = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/PowerTips");
			mOneKeyButtonTitle = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/OnkeySoldier/ButtonTitle");
			mGARBEZOTextPredictTips = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/Tips/PredictTips");
			mGARBEZOTextLoad = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "TroopInfo/Attr/Load");
			mChildGroupControllerOptions = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "Presets/Options");
			mChildGroupControllerList = GameObjectExtensions.GetComponent<ChildGroupController>(GameObject, "SoldType/List");
			mGARBEZOTextExclusiveTips = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/Tips/ExclusiveTips");
			mGARBEZOTextDebuffTips = GameObjectExtensions.GetComponent<GARBEZOText>(GameObject, "Down/DebuffTips");
			
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Down/Go", OnBtnGoTrigger, out mBtnGo);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Down/Recruit", OnBtnRecruitTrigger, out mBtnRecruit);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Down/OnkeySoldier", OnBtnOnkeySoldierTrigger, out mBtnOnkeySoldier);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Down/OnkeyUnloadSoldier", OnBtnOnkeyUnloadSoldierTrigger, out mBtnOnkeyUnloadSoldier);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Presets/SetBtn/UIBtnCommon", OnBtnUIBtnCommon0Trigger, out mBtnUIBtnCommon0);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "TroopInfo/Attr/TroopPower/Power/Details", OnBtnPowerDetailsTrigger, out mBtnPowerDetails);
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "TroopInfo/SoldierNum/btn_SoldierNumInfo", OnBtnSoldierNumInfoTrigger, out mBtnSoldierNumInfo);
		}

		protected override void OnLoad()
		{
			// Must run first, because the list factory and the child group controllers below use
			// the fields it fills.
			OnAutoLoad();

			// The list only gets a cell template and a fill callback here; its cell count is set
			// in RefreshSoldiersSelectUI.
			LoopScrollFactory.Create<UICreateSoldierUnit>(mLoopSoldierList, mUICreateSoldierUnit, OnRefreshSoldierUnit);
			mChildGroupControllerList.AddRefreshBarEvent<UISoldierTypePercent>(OnRefreshSoldierType);
			mChildGroupControllerOptions.AddRefreshBarEvent<UICreateTroopOptionUnit>(OnRefreshSoldierOptions);
		}
		
		protected override void OnShown()
		{
			base.OnShown();
			mCreateData = Data.CreateData;
			mData = Data.Data;
			// Route creation hides the template presets, and only arena creation shows the arena
			// tip.
			mGoPresets.SetActive(!(Data.CreateData is UITroopCreateDataRoute));
			mGoArenaTips.SetActive(Data.CreateData is UITroopCreateDataArena);
			mGoExclusiveTips.SetActive(mCreateData.IsForceRecommendHero);
			// With a forced recommended hero, the tip names the first ID in RecommendHeroCfgIds;
			// FirstOrDefault yields 0 when that list is empty.
			if (mCreateData.IsForceRecommendHero)
			{
				CHeroCfg heroCfg = CHero.I(mCreateData.RecommendHeroCfgIds.FirstOrDefault());
				mGARBEZOTextExclusiveTips.text = LocalizationMgr.Format("Text_Exclusive_Rally_Need_Hero", LocalizationMgr.Get(heroCfg.Name));
			}
			else
			{
				mGoExclusiveTips.SetActive(false);
			}
			mSkillTriggerScene = mCreateData.SkillTriggerScene;
			// Clears any highlight left from an earlier showing before Refresh draws the slots.
			CancelSoldierTemplateSelect();
			Refresh();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
		}
		#endregion

		#region 刷新代码

		/// <summary>
		/// Order of sub-refreshes: time, soldier list, count and buttons, power (which also redraws
		/// load, prediction and buff tips), type bars, template slots.
		/// </summary>
		private void Refresh()
		{
			RefreshTime();
			RefreshSoldiersSelectUI();
			RefreshSoldierCount();
			RefreshPower();
			RefreshSoldierTypeCount();
			RefreshSoldierTemplate();
		}

		/// <summary>
		/// 刷新战力
		/// </summary>
		private void RefreshPower()
		{
			long power = mCreateData.CurPower();
			mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(power);

			RefreshLoadCapacityTips();
			RefreshPredictionPower();
			RefreshBuffTips();

			// The power effect is shown only while the troop has a recommended hero.
			mGoEffect.SetActive(mCreateData.HasRecommendHero);
		}
		
		/// <summary>
		/// 刷新负重相关提示
		/// </summary>
		private void RefreshLoadCapacityTips()
		{
			// 特殊处理，采集能力针对气泡
			if (mCreateData.Cfg is Extend.GatheringCircleConfig && ((Extend.GatheringCircleConfig)mCreateData.Cfg).GatheringCfg is { } gathering)
			{
				// Only gathering-circle configs with a gathering config show load; e.g. load 800
				// against MinWeight 1000 shows the minimum 1,000 in red, while load 1500 shows the
				// item count from TroopUtils.GetMaxGatherNum(1500, gathering.ID).
				long loadCapacityPower = mCreateData.CurLoadCapacity();

				mGoLoad.SetActive(true);
				mGARBEZOTextLoad.text = UIHelper.ThreeDigitsCommaSeparated(loadCapacityPower);

				mGoMinPower.SetActive(true);
				int minLoad = gathering.MinWeight;
				if (loadCapacityPower < minLoad)
				{
					string minLoadStr = UIHelper.ThreeDigitsCommaSeparated(minLoad);
					minLoadStr = loadCapacityPower < minLoad ? UIHelper.AddColor(minLoadStr, "FF0000FF") : UIHelper.AddColor(minLoadStr, "1BFF00FF");
					mGARBEZOTextMinPower.text = LocalizationMgr.Get("Text_Exploring_Load") + minLoadStr;
				}
				else
				{
					var refreshCount = TroopUtils.GetMaxGatherNum(loadCapacityPower, gathering.ID);
					mGARBEZOTextMinPower.text = LocalizationMgr.Get("Text_Exploring_Get_Item_Num") + refreshCount;
				}
			}
			else
			{
				// Every other config hides both the load line and the minimum tip, though the load
				// text is still written.
				long loadCapacityPower = mCreateData.CurLoadCapacity();

				mGoLoad.SetActive(false);
				mGARBEZOTextLoad.text = UIHelper.ThreeDigitsCommaSeparated(loadCapacityPower);

				mGoMinPower.SetActive(false);
			}
		}
		

		/// <summary>
		/// Shows the prediction tip only when TipContent is non-empty, otherwise hides it.
		/// </summary>
		private void RefreshPredictionPower()
		{
			string content = mCreateData.TipContent;
			if (string.IsNullOrEmpty(content))
			{
				mGoPredictTips.SetActive(false);
			}
			else
			{
				mGoPredictTips.SetActive(true);
				mGARBEZOTextPredictTips.text = content;
			}
		}

		/// <summary>
		/// Shows the buff tip only when BuffContent is non-empty.
		/// </summary>
		private void RefreshBuffTips()
		{
			string content = mCreateData.BuffContent;
			if (string.IsNullOrEmpty(content))
			{
				mGARBEZOTextDebuffTips.gameObject.SetActive(false);
			}
			else
			{
				mGARBEZOTextDebuffTips.gameObject.SetActive(true);
				mGARBEZOTextDebuffTips.text = content;
			}
		}
		
		private void RefreshSoldierTypeCount()
		{
			// Must run before RefreshChildCount, since OnRefreshSoldierType reads the
			// soldierTypePer values it computes.
			mCreateData.CalculateSoldierTypePer();
			// One bar per player soldier type, in AllPlayerSoldierTypes order.
			mChildGroupControllerList.RefreshChildCount(SoldierConst.SoldierType.AllPlayerSoldierTypes.Count);
		}

		private void OnRefreshSoldierType(int index, UISoldierTypePercent unit)
		{
			int soldierType = SoldierConst.SoldierType.AllPlayerSoldierTypes[index];
			// A soldier type with no entry shows 0 percent.
			int per = mCreateData.soldierTypePer.GetValueOrDefault(soldierType);
			unit.Refresh(soldierType, per);
		}

		private void RefreshSoldierTemplate()
		{
			// 固定显示5个
			mChildGroupControllerOptions.RefreshChildCount(5);
		}

		private void OnRefreshSoldierOptions(int index, UICreateTroopOptionUnit unit)
		{
			int templateID = TroopConst.IndexToTroopTemplateID(index);
			// An empty slot has null template data and is drawn with icon index 0.
			TroopTemplateData templateData = Logic.G.Player.GetMeta<TroopMeta>().GetTroopTemplateData(templateID);
			unit.Refresh(templateID, templateData?.templateIconIndex ?? 0);
			unit.SetSelected(mCurSelectTemplateID == templateID);
			// The click callback is assigned on every refresh of the slot.
			unit.onClick = OnClickTroopTemplate;
		}

		/// <summary>
		/// Called whenever the selection changes by any route other than a template click, so no
		/// slot stays highlighted after a manual edit.
		/// </summary>
		private void CancelSoldierTemplateSelect()
		{
			mCurSelectTemplateID = 0;
			RefreshSoldierTemplate();
		}

		private void RefreshSoldierCount()
		{
			// The label shows selected over MaxTroopCapacity, but fullness is tested against
			// CurTroopCapacity.
			int curSoldier = mCreateData.SelectSoldiers.Values.Sum();
			int curTroopCapacity = mCreateData.CurTroopCapacity();
			int maxTroopCapacity = mCreateData.MaxTroopCapacity();
			int maxSoldierNum = mCreateData.CanSelectSoldierIDs.Sum(mCreateData.GetSoldierCount);
			mSoldierNum.text = UIHelper.ThreeDigitsCommaSeparated(curSoldier) + "/" + UIHelper.ThreeDigitsCommaSeparated(maxTroopCapacity);

			// Full means the selection reaches current capacity or every available soldier is
			// selected; e.g. capacity 1000 with only 600 soldiers owned, all 600 selected, counts
			// as full and shows the unload button.
			RefreshGoButton(curSoldier <= 0, curSoldier >= curTroopCapacity || maxSoldierNum == curSoldier);
		}


		/// <summary>
		/// 刷新选兵界面
		/// </summary>
		private void RefreshSoldiersSelectUI()
		{
			mLoopSoldierList.totalCount = mCreateData.CanSelectSoldierIDs.Count;
			// Cell count equals the number of selectable soldier IDs; RefreshCells(true) redraws
			// the visible cells through OnRefreshSoldierUnit.
			mLoopSoldierList.RefreshCells(true);
		}

		/// <summary>
		/// 刷新士兵选择项
		/// </summary>
		/// <param name="unit"></param>
		/// <param name="index"></param>
		private void OnRefreshSoldierUnit(UICreateSoldierUnit unit, int index)
		{
			// Guards against a cell index past the current soldier list.
			if (mCreateData.CanSelectSoldierIDs.Count > index)
			{
				int soldierID = mCreateData.CanSelectSoldierIDs[index];
				int curCount = mCreateData.SelectSoldiers.GetValueOrDefault(soldierID);
				int maxCount = mCreateData.GetSoldierCount(soldierID);
				unit.Refresh(soldierID, curCount, maxCount, 0, 0);
				// The cell receives the callback's return value as the count to display.
				unit.OnValueChangeEvent = OnSoldiersSelectValueChange;
			}
		}
		
		/// <summary>
		/// 输入的计数发生变化的时候刷新
		/// </summary>
		/// <param name="unit"></param>
		/// <param name="inputVal"></param>
		/// <returns>由原来的输入值转换之后应该赋予的值</returns>
		private int OnSoldiersSelectValueChange(UICreateSoldierUnit unit, int inputVal)
		{
			// Clamps the input so the total stays within current capacity; e.g. capacity 1000,
			// total 900 of which this soldier has 200, input 500: 900-200+500=1200 exceeds 1000,
			// so input becomes max(1000-900+200, 0)=300.
			int capacity = mCreateData.CurTroopCapacity();
			int soldierID = unit.showSoldierID;
			int originalTotalCnt = mCreateData.SelectSoldiers.Values.Sum();
			//原始兵数
			int originalCnt = mCreateData.SelectSoldiers.GetValueOrDefault(soldierID);
			// 输入的总数不能超过最大可携带量
			// 算法：原总数（包含正在增加的兵的原始值） - 原兵数 + 新加的兵 <= 承载量
			if (capacity < originalTotalCnt - originalCnt + inputVal)
			{
				inputVal = Mathf.Max(capacity - originalTotalCnt + originalCnt, 0);
			}

			// The value is written before capacity is read again, because the code below allows
			// capacity to change with the new selection.
			mCreateData.SelectSoldiers[soldierID] = inputVal;
			// 变化后的承载量
			int newCapacity = mCreateData.CurTroopCapacity();
			// If capacity dropped, the excess is taken from other soldiers first; e.g. new
			// capacity 900 and total 1000 leave 100 to remove, so a soldier with 60 goes to 0 and
			// the remaining 40 come from the next one.
			if (newCapacity < capacity)
			{
				// 总兵的数量可能超过当前的最大可携带数量
				int totalCount = mCreateData.SelectSoldiers.Values.Sum() - newCapacity;
				if (totalCount > 0)
				{
					// Keys are copied into a pooled list first so the dictionary can be written
					// while iterating; the pooled list is returned when the scope ends.
					using var usedIndex = ListPool<int>.Get(out List<int> index);
					index.AddRange(mCreateData.SelectSoldiers.Keys);
					foreach (var i in index)
					{
						// 确保不是设置的值对应兵种,而且数量大于0的，可以通过减少这个兵种来完成当前修改的数量
						if (i != soldierID)
						{
							int count = mCreateData.SelectSoldiers.GetValueOrDefault(i);
							if (count > 0)
							{
								int n = Mathf.Min(count, totalCount);
								mCreateData.SelectSoldiers[i] = count - n;
								totalCount -= n;
								if (totalCount <= 0)
								{
									break;
								}
							}
						}
					}

					// 还是没兵发的，减自己的数量
					if (totalCount > 0)
					{
						int selfCount = mCreateData.SelectSoldiers.GetValueOrDefault(soldierID);
						mCreateData.SelectSoldiers[soldierID] = Mathf.Max(0, selfCount - totalCount);
					}
				}

				// Other soldiers' counts may have changed, so the whole list is redrawn as well as
				// the totals.
				CancelSoldierTemplateSelect();

				RefreshPower();
				RefreshSoldierCount();
				RefreshSoldierTypeCount();
				RefreshLoadCapacityTips();
				RefreshSoldiersSelectUI();

				// The tip fires only when some soldier type has a positive extra capacity and this
				// soldier ended at 0.
				bool needTips = false;
				foreach (var kv in mData.createData.SoldierTypeExtraCapacities)
				{
					if (kv.Value > 0)
					{
						needTips = true;
						break;
					}
				}

				int selfNewCount = mCreateData.SelectSoldiers.GetValueOrDefault(soldierID);
				if (needTips && selfNewCount <= 0)
				{
					UIHelper.PopTips("Text_Hero_Skill_Capacity_Create_Tips");
				}

				// Returns the trimmed count so the edited cell shows what was actually kept.
				return selfNewCount;
			}
			else
			{
				// Capacity stayed the same or grew, so nothing is trimmed and only the totals are
				// redrawn, not the list.
				CancelSoldierTemplateSelect();
				RefreshPower();
				RefreshSoldierCount();
				RefreshSoldierTypeCount();
				return inputVal;
			}
		}

		private void RefreshGoButton(bool isMin, bool isMax)
		{
			// 确认按钮
			UIHelper.SetEventEnabled(mBtnGo, !isMin);
			int troopCount = mCreateData.CanSelectSoldierIDs.Count;
			mBtnGo.SetActive(troopCount > 0);
			// One-key fill shows while not full and one-key unload while full, both only when
			// NeedOneKey holds.
			mBtnOnkeySoldier.SetActive(troopCount > 0 && !isMax && mCreateData.NeedOneKey);
			mBtnOnkeyUnloadSoldier.SetActive(troopCount > 0 & isMax && mCreateData.NeedOneKey);
			// Recruit shows only with no selectable soldiers, at least one unlocked soldier
			// building and NeedRecruit.
			mBtnRecruit.SetActive(HasUnlockedSoldier() && troopCount <= 0 && mCreateData.NeedRecruit);
			mGoTxtTips.SetActive(troopCount <= 0);
			mButtonTitle.text = mCreateData.NeedTime ? "Text_Create_Troop_Btn" : "Text_Create_Troop_title";
		}

		/// <summary>
		/// True if any player soldier type maps to an unlocked building; an unmapped type is looked
		/// up as building ID 0.
		/// </summary>
		private bool HasUnlockedSoldier()
		{
			BuildingMeta buildingMeta = Logic.G.Player.GetMeta<BuildingMeta>();
			foreach (var soldierType in SoldierConst.SoldierType.AllPlayerSoldierTypes)
			{
				int buildingId = CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(soldierType);
				if ((bool)buildingMeta.IsBuildingUnlocked(buildingId))
				{
					return true;
				}
			}

			return false;
		}
		
		/// <summary>
		/// 刷新倒计时
		/// </summary>
		private void RefreshTime()
		{
			// The duration depends on mCreateData.Distance, which OnGetMeshPathsAck updates before
			// calling this again.
			bool needTime = mCreateData.NeedTime;
			mGoTime.SetActive(needTime);
			if (needTime)
			{
				mGARBEZOTextTimeTxt.text = UIHelper.GetFormatTime(mCreateData.GetArriveDuration(), true, true, true);
			}
		}

		/// <summary>
		/// 检查到达时间
		/// </summary>
		/// <returns></returns>
		private bool CheckArriveTs(bool tips = true, Action sureEvent = null)
		{
			// Runs only when a deadline is set; tips=false suppresses the popups and leaves only
			// the result.
			if (mData.needArriveTs.HasValue)
			{
				// A union ship target farther than TroopPursueDistance always fails.
				if (mCreateData is UITroopCreateDataMapUnit unitCreateData
					&& unitCreateData.UnitType == CUnitType.UNION_SHIP
					&& mCreateData.Distance > CConstCfg.Instance.TroopPursueDistance)
				{
					if (tips)
						UIHelper.PopTips("Text_FlagShip_garrison_failed");
					return false;
				}
				
				// E.g. now 100, duration 50, deadline 140: 150 exceeds 140, so the box is shown
				// and its confirm runs sureEvent.
				if (GameTime.Time + mCreateData.GetArriveDuration() > mData.needArriveTs.Value)
				{
					if (tips)
						UIHelper.ShowMsgBoxOptions(null, "Text_Rally_Run_More_Than_The_Wait", sureEvent);
					return false;
				}
			}

			return true;
		}
		
		#endregion

		#region 点击事件

		private void OnBtnGoTrigger(GameObject arg0, PointerEventData arg1)
		{
			//隔一段时间间隔才能再次点击，防止服务器未响应或延迟导致发送多个创建队伍协议的情况
			if (lastClickTime + 2000 > GameTime.Time)
				return;
			// The timestamp is set before the checks, so a click that fails a check also blocks
			// the next one for the interval.
			lastClickTime = GameTime.Time;
			
			// Each check shows its own tip on failure; the order decides which tip the player sees
			// first.
			if (!mCreateData.CheckTask(true))
			{
				return;
			}

			if (!mCreateData.CheckForceRecommendHero(true))
			{
				return;
			}

			if (!mCreateData.CheckSoldiersSum(true))
			{
				return;
			}

			if (mCreateData is UITroopCreateDataMapUnit unitCreateData)
			{
				if (!unitCreateData.CheckGatherTroop(true))
					return;
				if (!mCreateData.CheckFreeTroop(true))
				{
					return;
				}
				// The confirm of the late-arrival box calls SureCreateTroop, so the player can
				// still create the troop after this returns false.
				if (!CheckArriveTs(true, SureCreateTroop))
				{
					return;
				}
			}

			SureCreateTroop();
		}

		private void SureCreateTroop()
		{
			mCreateData?.SureCreateTroop(true);
		}

		private void OnBtnRecruitTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Returns early unless the create data allows recruiting, then requires the Town
			// function to be unlocked.
			if (!mCreateData.NeedRecruit)
			{
				return;
			}

			if (!UIHelper.IsUnlock(FunctionType.Town, true))
			{
				return;
			}

			bool hasArmyToRecruit = false;
			SoldierMeta soldierMeta = Logic.G.Player.GetMeta<SoldierMeta>();
			BuildingMeta buildingMeta = Logic.G.Player.GetMeta<BuildingMeta>();
			int defaultSoldierType = 0;
			// Opens the barracks for the first unlocked type with no recruit info; if there is
			// none, it opens the first unlocked type.
			foreach (var soldierType in SoldierConst.SoldierType.AllPlayerSoldierTypes)
			{
				int buildingId = CBuilding.Instance.SoldierTypeToBuildingID.GetValueOrDefault(soldierType);
				if ((bool)buildingMeta.IsBuildingUnlocked(buildingId))
				{
					if (defaultSoldierType == 0)
					{
						defaultSoldierType = soldierType;
					}
					if (soldierMeta.GetSoldierRecruitInfo(soldierType) == null)
					{
						WndMgr.Show<UISoldierBarrack>(new UISoldierBarrackData { SoldierType = soldierType, Reason = "UIMapCreateTroopCreate-RecruitInfoNull" });
						// The flag starts false, so this sets it to true and the fallback below is
						// skipped.
						hasArmyToRecruit = !hasArmyToRecruit;
						break;
					}
				}
			}

			if (!hasArmyToRecruit && defaultSoldierType > 0)
			{
				WndMgr.Show<UISoldierBarrack>(new UISoldierBarrackData { SoldierType = defaultSoldierType ,Reason = "UIMapCreateTroopCreate-RecruitIdle" });
			}
		}

		private void OnBtnOnkeySoldierTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Fills the selection in the create data, then redraws everything from it.
			mCreateData.OnKeySelectSoldiers();
			Refresh();
		}

		private void OnBtnOnkeyUnloadSoldierTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Empties the selection and redraws; the counts fall to 0, which disables Go.
			mCreateData.SelectSoldiers.Clear();
			Refresh();
		}

		private void OnBtnUIBtnCommon0Trigger(GameObject go, PointerEventData data)
		{
			onClickEditorTemplate?.Invoke();
		}

		private void OnClickTroopTemplate(UICreateTroopOptionUnit unit)
		{
			var troopMeta = Logic.G.Player.GetMeta<TroopMeta>();
			TroopTemplateData troopTemplateData = troopMeta.GetTroopTemplateData(unit.mTemplateID);
			// A slot without saved data reports the not-exist error and leaves the selection
			// unchanged.
			if (troopTemplateData == null)
			{
				UIHelper.CheckErrorCode(ErrCode.ErrCodeTroopTemplateNotExist, true);
				return;
			}

			// Fill's returned code is passed to CheckErrorCode for display before the panel is
			// redrawn from the filled selection.
			UIHelper.CheckErrorCode(mCreateData.Fill(troopTemplateData), true);
			Refresh();
			// The ID is set after Refresh and the slots are redrawn once more so the clicked slot
			// is highlighted.
			mCurSelectTemplateID = unit.mTemplateID;
			RefreshSoldierTemplate();
		}

		private void OnBtnPowerDetailsTrigger(GameObject arg0, PointerEventData arg1)
		{
			var data = new UIMapTroopPowerData
			{
				heroIDs = mCreateData.SelectHeroIDs.Values.ToList(),
				soldiers = mCreateData.SelectSoldiers,
				shipId = mCreateData.CurSelectShipID,
				skillTriggerScene = mSkillTriggerScene,
				recommendSceneType = mCreateData.RecommendSceneType,
				includeTryOutHero=mCreateData.IncludeCanTryOutHero,
				includeOtherNumeric = mCreateData.IncludeOtherNumeric,
				useSeasonNumeric = mCreateData.UseSeasonNumeric,
				extraData = mCreateData.ExtraData
			};
			
			// Drops empty hero slots; e.g. [12, 0, 7] becomes [12, 7].
			data.heroIDs.RemoveAll(heroID => heroID <= 0);
			WndMgr.Show<UIMapTroopPower>(data);
		}
		
		private void OnBtnSoldierNumInfoTrigger(GameObject arg0, PointerEventData arg1)
		{
			// Hands the whole part data to the capacity window.
			WndMgr.Show<UIHeroSkillCapacity>(Data);
		}
		#endregion

		#region 注册事件

		private void OnSoldierCountChanged(IDictionary<int, int> changed)
		{
			// Acts only while no soldiers are selectable, so newly gained soldiers can appear
			// without overwriting an existing selection.
			if (mCreateData.CanSelectSoldierIDs.Count == 0)
			{
				mCreateData.GenerateSelectSoldiers(0, false);
				Refresh();
			}
		}
		
		private void OnGetTroopSnapshot(alteria.GetTroopSnapshotAck ack)
		{
			// Activity creation ignores snapshot acks whose uniqueId is not its activity ID.
			if (mData.createData is UITroopCreateDataActivity activityCreateData)
			{
				if (ack.uniqueId != activityCreateData.ActivityID)
				{
					return;
				}
			}

			// A failed snapshot closes the whole troop window instead of only this part.
			if ((ErrorCode)ack.errCode != ErrCodeCommon.ErrCodeSuccess)
			{
				WndMgr.Hide<UIMapCreateTroop>(false);
				return;
			}

			mCreateData.GenerateSelectSoldiers(0, false);
			Refresh();
		}

		/// <summary>
		/// 获取寻路的结果
		/// </summary>
		/// <param name="ack"></param>
		private void OnGetMeshPathsAck(alteria.GetMeshPathsAck ack)
		{
			// Builds the path from the ack's points in a pooled list that is returned when the
			// method exits.
			using var pooledObj = UnityEngine.Pool.CollectionPool<List<Vector3>, Vector3>.Get(out List<Vector3> pointSet);
			foreach (var pos in ack.points)
			{
				pointSet.Add(pos.Pos3);
			}
			mCreateData.Distance = Map.TroopUnitHelper.CalculatePointSetLength(pointSet);
			// In the expedition scene, targets of an expedition type get
			// ExpdMapTroopCreateDistance added to the path length.
			if (mCreateData.SceneId == Logic.G.Player.GetMeta<ExpdMeta>().ExpdSceneID)
			{
				if (mCreateData is UITroopCreateDataMapUnit { UnitType: var tp } && CUnitType.TroopExpdTargetTypes.Contains(tp))
				{
					mCreateData.Distance += CConstCfg.Instance.ExpdMapTroopCreateDistance;
				}
			}

			// Only the time display depends on distance, so only it is redrawn.
			RefreshTime();
		}

		private void OnModifyTroopTemplate(TroopTemplateData obj)
		{
			// A saved or edited template changes slot icons, so only the slots are redrawn.
			RefreshSoldierTemplate();
		}
		#endregion

		#region Override

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Each handler is registered with this part as owner, so UnregisterEvent can remove
			// all of them with one call.
			EventMgr.I.RegisterEvent<IDictionary<int, int>>(TEventType.SoldierCountChanged, OnSoldierCountChanged, this);
			EventMgr.I.RegisterEvent<alteria.GetTroopSnapshotAck>(TEventType.RefreshTroopSnapshot, OnGetTroopSnapshot, this);
			EventMgr.I.RegisterEvent<alteria.GetMeshPathsAck>(TEventType.OnGetMeshPathsAck, OnGetMeshPathsAck, this);
			EventMgr.I.RegisterEvent<TroopTemplateData>(TEventType.OnModifyTroopTemplate, OnModifyTroopTemplate, this);
		}


		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		#endregion

	}
}
