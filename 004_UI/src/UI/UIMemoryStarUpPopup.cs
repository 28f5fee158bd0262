/*
 * Confirmation popup for raising a memory by one star. RefreshView compares the live record with a
 * clone set to the next star, capped at 7. It shows power caps, level caps from both stars' break
 * cost rows, the star display and the item cost of the next break. It runs on show and again
 * whenever resource 1021 changes. The Break button asks DateMemoryMeta to upgrade the star, and
 * the popup closes only on success.
 */
using alteria;
using DataModel;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.DateMemory;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	public class UIMemoryStarUpPopupData : UIData
	{
		public int memoryID;
	}

	[UIDescribe("Assets/Res/UI/Prefab/Memory/UIMemoryStarUpPopup.prefab", "Window", UILabel.None)]
	[Identifier(-530515863)]
	public class UIMemoryStarUpPopup : UIBase<UIMemoryStarUpPopupData>
	{
		private UIMemoryStars mUIMemoryStars;
		protected GameObject mGoUIMemoryStars;
		protected ItemUnitView mItemUnitViewBreak;
		protected GARBEZOText mTextPowerBefore;
		protected GARBEZOText mTextPowerAfter;
		protected GARBEZOText mTextLevelAfter;
		protected GARBEZOText mTextLevelBefore;
		protected GameObject mBtnReturn;
		protected GameObject mBtnBreak;

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The star widget is built once per load around the child object found by OnAutoLoad.
			mUIMemoryStars = new UIMemoryStars(mGoUIMemoryStars);
		}
		

		protected override void OnShown()
		{
			base.OnShown();
			RefreshView();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<int, long, string>(TEventType.ResChanged, OnResChanged, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnResChanged(int resID, long resCount, string reason)
		{
			// Only this resource id triggers a redraw; other resource changes are ignored.
			if (resID == 1021)
			{
				RefreshView();
			}
		}

		private void RefreshView()
		{
			CMemoryCfg memoryCfg = CMemory.I(Data.memoryID);
			if (memoryCfg == null)
			{
				return;
			}
			DateMemory curData = G.Player.GetMeta<DateMemoryMeta>().GetMemory(Data.memoryID);
			if (curData == null)
			{
				return;
			}
			// The clone serves as the after-state, so the live record is not modified.
			DateMemory breakBeforeData = curData.Clone();
			int toStar = curData.star + 1;
			// Star is clamped at 7. Star 3 previews 4, while star 7 previews 7, so both columns
			// then show the same values.
			if (toStar > 7)
			{
				toStar = 7;
			}
			breakBeforeData.star = toStar;
			UIHelper.SetLongText(mTextPowerBefore, curData.PowerCap);
			UIHelper.SetLongText(mTextPowerAfter, breakBeforeData.PowerCap);
			// The star display shows the target star, not the current one.
			mUIMemoryStars.Refresh(toStar, true);
			CMemoryBreakCostCfg cost = CMemoryBreakCost.I(DateMemoryUtils.GenMemoryBreakID(memoryCfg.BreakData, curData.star));
			if (cost != null)
			{
				mTextLevelBefore.text = $"{cost.LevelCap}";
			}
			// The next cost row is keyed by toStar. If it is absent, the after-level text and the
			// cost item keep their previous values.
			CMemoryBreakCostCfg nextCost = CMemoryBreakCost.I(DateMemoryUtils.GenMemoryBreakID(memoryCfg.BreakData, toStar));
			if (nextCost != null)
			{
				mTextLevelAfter.text = $"{nextCost.LevelCap}";
				mItemUnitViewBreak.Refresh(nextCost.CostItem, nextCost.ItemNum, 0);
			}
		}
		private void OnBtnBreakTrigger(GameObject go, PointerEventData data)
		{
			// On failure the error tip is shown and the popup stays open.
			ErrorCode errorCode = G.Player.GetMeta<DateMemoryMeta>().UpgradeStar(Data.memoryID, true);
			// The ErrorCode is used directly as a condition; a false value takes the failure path.
			if (!errorCode)
			{
				UIHelper.PopErrCodeTips(errorCode);
				return;
			}
			CloseSelf();
		}

		private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		#region -> OnAutoLoad [UIAutoCode]

		private void OnAutoLoad()
		{
			mGoUIMemoryStars = GameObject.FindByFullPath("Root/UIMemoryStars");
			mItemUnitViewBreak = GameObject.GetComponent<ItemUnitView>("Root/Btns/Btn_Break/NeedItem/Item");
			mTextPowerBefore = GameObject.GetComponent<GARBEZOText>("Root/UIHeroAttributeUpItem1/Buff/Value/FuncValueBefore");
			mTextPowerAfter = GameObject.GetComponent<GARBEZOText>("Root/UIHeroAttributeUpItem1/Buff/Value/FuncValueAfter");
			mTextLevelAfter = GameObject.GetComponent<GARBEZOText>("Root/UIHeroAttributeUpItem2/Buff/Value/FuncValueAfter");
			mTextLevelBefore = GameObject.GetComponent<GARBEZOText>("Root/UIHeroAttributeUpItem2/Buff/Value/FuncValueBefore");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/UITitle/Return", OnBtnReturnTrigger, out mBtnReturn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btns/Btn_Break", OnBtnBreakTrigger, out mBtnBreak);
		}

		#endregion
	}
}
