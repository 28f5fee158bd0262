/*
 * Shows a popup for spending speed-up items or gems against one timed task, described by Data's
 * SpeedUpType, ExtraInfo, TotalTime and GemCostPerMinute. On show, RefreshSelectItems loads the
 * available items, preselects one and fills the scroll list. A repeating timer then redraws the
 * remaining time, the gem price and both progress sliders, and closes the window once the time
 * runs out. mSpeedupItems, mSelectingIdx and mSelectingCount are the shared selection state read
 * by the timer, the list cells and the use buttons. Storage changes and finished speed-ups re-run
 * RefreshSelectItems, so the list and selection follow the inventory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using static UI.UIHelper;
using static UI.WndMgr;


namespace UI {
	[UIDescribe("Assets/Res/UI/Prefab/Common/UISpeedupPopup.prefab", "Window")]
	public class UISpeedupPopup : UIBase<UISpeedupData> {
		// 注意：本类由工具自动生成，且会在再次生成中覆盖变量声明，请不要修改本类
		protected GameObject mBtnGem;
		protected GameObject mBtnUseAll;
		protected GameObject mBtnUse;
		protected GameObject mGoUseCount;
		protected GameObject mGoContentEmpty;
		protected GameObject mGoBtns;
		protected GameObject mGoContent;
		protected GameObject mGoUIItemTemplate;
		protected Slider mSliderTimeAfter;
		protected Slider mSliderTimeBefore;
		protected GARBEZOText mTextTimeLeft;
		protected GARBEZOText mTextTimeSpeedUp;
		protected LoopScrollRect mLoopScrollRect;
		protected GameObject mBtnClose;
		
		private void OnAutoLoad() {
			mBtnGem = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Btns/UIBtnGem");
			mGoUseCount = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/UseCount");
			mGoContentEmpty = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/ContentEmpty");
			mGoBtns = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Btns");
			mGoContent = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content");
			mGoUIItemTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/Content/ItemList/Scroll/ViewPort/UIItemTemplate");
			mSliderTimeAfter = GameObjectExtensions.GetComponent<UnityEngine.UI.Slider>(GameObject, "Root/Animation/TimeSliderAfter");
			mSliderTimeBefore = GameObjectExtensions.GetComponent<UnityEngine.UI.Slider>(GameObject, "Root/Animation/TimeSliderBefore");
			mTextTimeLeft = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/TimeSliderBefore/TimeLeft");
			mTextTimeSpeedUp = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/Content/TimeSpeedUp");
			mLoopScrollRect = GameObjectExtensions.GetComponent<UnityEngine.UI.LoopScrollRect>(GameObject, "Root/Animation/Content/ItemList/Scroll");
			AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
			AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnUseAll", OnBtnUseAllTrigger, out mBtnUseAll);
			AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnUse", OnBtnUseTrigger, out mBtnUse);
		}
		protected override void OnLoad() {
			OnAutoLoad();
			// ProvideData binds each cell the list asks for and records its view in
			// mItemUnitViews.
			LoopScrollFactory.Create(mLoopScrollRect, mGoUIItemTemplate, ProvideData, WidgetContainer);
			mCommonUseCount = new UICommonUseCount(mGoUseCount) {
				OnValueCheck = OnItemSelectCountChanged
			};
			mBtnDiamond = new UIBtnGemUnlock(mBtnGem);
		}

		protected override void RegisterEvent() {
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<HashSet<int>>(TEventType.OnStorageChanged, OnStorageChanged, this);
			EventMgr.I.RegisterEvent<ErrorCode, int, int>(TEventType.OnSpeedUpFinished, OnSpeedUpFinished, this);
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}
		
		/// <summary>
		/// Index into mSpeedupItems of the highlighted item. -1 means nothing is selected, which
		/// GetSpeedUpTime and the Use button treat as zero speed-up.
		/// </summary>
		private int mSelectingIdx = -1;
		/// <summary>
		/// Maps a cell index to the view last bound to it, so selection changes can flip highlights
		/// without redrawing the list. It is cleared whenever the item list is emptied or the
		/// window hides.
		/// </summary>
		private Dictionary<int, ItemUnitView> mItemUnitViews = new Dictionary<int, ItemUnitView>();
		/// <summary>
		/// Zero means no timer is running. OnShown adds a timer only when this is zero and OnHidden
		/// resets it, so repeated shows never stack timers.
		/// </summary>
		private long mRefreshTimerID = 0;
		private UICommonUseCount mCommonUseCount;

		private List<ItemData> mSpeedupItems;
		private int mSelectingCount;
		private UIBtnGemUnlock mBtnDiamond;

		protected override void OnShown() {
			base.OnShown();
			RefreshSelectItems();
			if (mRefreshTimerID == 0) {
				mRefreshTimerID = G.Timer.AddRepeatForeverTimer(0, 300, OnRepeatRefresh);
			}
		}
		
		/// <summary>
		/// Runs every 300 timer units while shown. Example with TotalTime 100000 and leftTime
		/// 40000: the before slider shows 1 - 0.4 = 0.6. If the selection speeds up 30000, leftTime
		/// becomes 10000 and the after slider shows 0.9.
		/// </summary>
		private void OnRepeatRefresh(float dt) {
			var totalTime = Data.TotalTime;
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			// Once the task has finished there is nothing to speed up, so the popup closes itself.
			if (leftTime <= 0) {
				CloseSelf();
				return;
			}
			//UI表现
			var progress = System.Math.Clamp(1f - 1f * leftTime / totalTime, 0, 1f);
			mSliderTimeBefore.value = progress;
			mTextTimeLeft.text = LocalizationMgr.Format("Text_Speedup_left_time", UIHelper.FormatTimeStr(leftTime));
			// Treats leftTime as milliseconds and charges per started minute. 150000 is 2.5
			// minutes, and at 4 gems per minute that is 10 gems; 130000 gives 8.67, rounded up to
			// 9.
			var gemCost = (long)Math.Ceiling(1f * leftTime / 60 / 1000 * Data.GemCostPerMinute);
			mBtnDiamond.ShowGem(gemCost, OnGemSpeedupTrigger, null, false);
				
			var speedUpTime = GetSpeedUpTime();
			leftTime = System.Math.Max(0, leftTime - speedUpTime);
			progress = System.Math.Clamp(1f - 1f * leftTime / totalTime, 0, 1f);
			mSliderTimeAfter.value = progress;
		}

		/// <summary>
		/// Returns the time the current selection would remove: the item's UseParameter[0] scaled
		/// by GameTime.ONE_SEC, times the chosen count. It returns zero when the list is empty,
		/// nothing is selected or the count is zero.
		/// </summary>
		private long GetSpeedUpTime() {
			if (mSpeedupItems == null || mSpeedupItems.Count == 0) {
				return 0;
			}
			if (mSelectingIdx < 0 || mSelectingCount == 0) {
				return 0;
			}
			return CItem.I(mSpeedupItems[mSelectingIdx].cfgID).UseParameter[0] * GameTime.ONE_SEC * mSelectingCount;
		}

		protected override void OnHidden() {
			if (mRefreshTimerID > 0) {
				G.Timer.DelTimer(mRefreshTimerID);
				mRefreshTimerID = 0;
			}

			// Dropping the list and the views here means the next OnShown rebuilds everything from
			// the current inventory.
			mSpeedupItems = null;
			mItemUnitViews.Clear();
			mBtnDiamond.Hide();
			base.OnHidden();
		}

		private void RefreshSelectItems() {
			mSpeedupItems = G.Player.GetMeta<SpeedUpMeta>().GetSortedAvailableSpeedUpItems(Data.SpeedUpType);
			// With no usable items, the content and both use buttons are hidden, the empty hint is
			// shown and the selection is reset. The gem button is still driven by the timer.
			if (mSpeedupItems.Count == 0) {
				mGoContentEmpty.SetActive(true);
				mGoContent.SetActive(false);
				mBtnUse.SetActive(false);
				mBtnUseAll.SetActive(false);
				mLoopScrollRect.ClearCells();
				mItemUnitViews.Clear();
				mSelectingIdx = -1;
				return;
			}
			
			mGoContentEmpty.SetActive(false);
			mGoContent.SetActive(true);
			mBtnUse.SetActive(true);
			mBtnUseAll.SetActive(true);
			// 推荐使用范围内的最大的碎片
			var selectIdx = -1;
			var existFragment = mSpeedupItems.Any(item => CItem.I(item.cfgID).SubType == Data.SpeedUpType);
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			foreach (var item in mSpeedupItems)
			{
				var cfg = CItem.I(item.cfgID);
				if (existFragment && cfg.SubType == (int)ItemSubType.SpeedupType)
				{
					break;
				}

				if (cfg.UseParameter[0] * GameTime.ONE_SEC > leftTime)
				{
					break;
				}
				
				selectIdx++;
			}
			// If even the first item stops the scan, the first item is still selected, so a
			// non-empty list always starts with a choice.
			if (selectIdx < 0) {
				selectIdx = 0;
			}
			// The selection is set before RefreshCells so that ProvideData highlights the right
			// cell while it rebinds the views.
			OnSelectedItemIdxChanged(selectIdx);
			
			mLoopScrollRect.totalCount = mSpeedupItems.Count;
			mLoopScrollRect.RefreshCells(selectIdx);
		}

		/// <summary>
		/// Moves the highlight, then derives the counter range from the chosen item. With leftTime
		/// 150000 and a 60-second item, 150000 / 60 / 1000 = 2.5, so the maximum is 3 (one item may
		/// overshoot) and the default count is 2. Both are capped by the number owned, and the
		/// default is at least 1.
		/// </summary>
		private void OnSelectedItemIdxChanged(int selectIdx) {
			mItemUnitViews.GetValueOrDefault(mSelectingIdx)?.SetSelected(false);
			mSelectingIdx = selectIdx;
			mItemUnitViews.GetValueOrDefault(mSelectingIdx)?.SetSelected(true);
			
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			var cfg = CItem.I(mSpeedupItems[mSelectingIdx].cfgID);
			var maxCountByTime = (int)Math.Ceiling(1f * leftTime / cfg.UseParameter[0] / 1000);
			mCommonUseCount.SetMinMax(0, System.Math.Min(maxCountByTime, mSpeedupItems[mSelectingIdx].itemNum));

			var suitCount = (int)Math.Floor(1f * leftTime / cfg.UseParameter[0] / 1000);
			mSelectingCount = System.Math.Clamp(suitCount, 1, mSpeedupItems[mSelectingIdx].itemNum);
			mCommonUseCount.Cur = mSelectingCount;
			RefreshSpeedUpTimeInfo();
		}

		/// <summary>
		/// Uses the overtime text when the chosen items exceed the remaining time, so the label
		/// flags the overshoot.
		/// </summary>
		private void RefreshSpeedUpTimeInfo() {
			var speedUpTime = GetSpeedUpTime();
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			if (speedUpTime > leftTime) {
				mTextTimeSpeedUp.text = LocalizationMgr.Format("Text_Speedup_time_overtime", UIHelper.FormatTimeStr(speedUpTime));
			} else {
				mTextTimeSpeedUp.text = LocalizationMgr.Format("Text_Speedup_time", UIHelper.FormatTimeStr(speedUpTime));
			}
		}

		/// <summary>
		/// Called by the scroll list for a cell. It binds the item, its click handler and its
		/// highlight, and records the view under its index for OnSelectedItemIdxChanged.
		/// </summary>
		private void ProvideData(Transform trans, int index) {
			var itemView = trans.GetComponentInChildren<ItemUnitView>();
			if (itemView == null) {
				return;
			}
			itemView.onClick = OnItemUnitClick;
			itemView.SetSelected(index == mSelectingIdx);
			itemView.Refresh(mSpeedupItems[index]);
			itemView.showTips = true;
			mItemUnitViews[index] = itemView;
		}

		/// <summary>
		/// Returns every count the counter reports without changing it. Only a real change
		/// recomputes the speed-up label.
		/// </summary>
		private int OnItemSelectCountChanged(int count) {
			if (mSelectingCount != count) {
				mSelectingCount = count;
				RefreshSpeedUpTimeInfo();
			}
			return count;
		}

		/// <summary>
		/// Rebuilds the list only when an updated config is an ITEM whose subtype is this task's
		/// type or the generic speed-up subtype. Other storage changes are ignored.
		/// </summary>
		private void OnStorageChanged(HashSet<int> updateItemCfgIDs) {
			var changed = false;
			foreach (var updateItemCfgID in updateItemCfgIDs) {
				var cfg = CItem.I(updateItemCfgID);
				if (cfg.Type != (int)ItemType.ITEM) {
					continue;
				}
				if (cfg.SubType == Data.SpeedUpType || cfg.SubType == (int)ItemSubType.SpeedupType) {
					changed |= true;
					break;
				}
			}
			if (!changed) {
				return;
			}
			RefreshSelectItems();
		}
		
		/// <summary>
		/// Finds the clicked view's item by its ID in mSpeedupItems. Clicks on unknown items or on
		/// the current selection do nothing, so the chosen count is not reset.
		/// </summary>
		private void OnItemUnitClick(ItemUnitView obj) {
			var itemID = obj.tempIDValView.ID;
			var idx = -1;
			for (int i = 0; i < mSpeedupItems.Count; i++) {
				if (mSpeedupItems[i].ID == itemID) {
					idx = i;
					break;
				}
			}
			if (idx < 0) {
				return;
			}
			if (mSelectingIdx == idx) {
				return;
			}
			OnSelectedItemIdxChanged(idx);
		}
		
		private void OnBtnCloseTrigger(GameObject go, PointerEventData data) {
			CloseSelf();
		}
		
		private void OnBtnUseAllTrigger(GameObject go, PointerEventData data) {
			// When the ONE_KEY_SPEED_UP flag is set, the one-key item set is spent at once.
			// Otherwise UISpeedupUseAll opens with the same Data.
			if (Utils.FlagUtils.HasLoginFlag("ONE_KEY_SPEED_UP")) {
				var speedUpMeta = G.Player.GetMeta<SpeedUpMeta>();
				var leftTime = speedUpMeta.GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
				var items = speedUpMeta.GetOneKeySpeedUpItems(Data.SpeedUpType, leftTime);
				var errorCode = speedUpMeta.TryItemSpeedUp(Data.SpeedUpType, items, Data.ExtraInfo);
				if (errorCode != ErrCodeCommon.ErrCodeSuccess) {
					PopErrCodeTips(errorCode);
				}
				return;
			}
			
			Show<UISpeedupUseAll>(Data);
		}

		private void OnBtnUseTrigger(GameObject go, PointerEventData data) {
			if (mSelectingIdx < 0 || mSelectingCount == 0) {
				return;
			}
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			var speedUpTime = GetSpeedUpTime();
			// If the selection overshoots the remaining time by more than
			// SpeedupOvertimeThreshold, the player must confirm in a message box whose action
			// calls TryItemSpeedUp. Smaller overshoots are spent straight away.
			if (speedUpTime - leftTime > CConstCfg.Instance.SpeedupOvertimeThreshold) {
				var content = LocalizationMgr.Get("Text_Speedup_overtime_tip");
				UIHelper.ShowMsgBoxOptions(null, content, TryItemSpeedUp, new OpenSecondData(OpenSecondEnum.SpeedUp, OpenSecondVerifyType.CHECKED_INVOKE_BTN2_RETURN));
				return;
			}
			TryItemSpeedUp();
		}

		private void TryItemSpeedUp() {
			// The confirm box can answer after the window is hidden, when OnHidden has already
			// cleared mSpeedupItems, so an inactive window does nothing.
			if (!IsActive) {
				return;
			}
			var items = new List<(long, int)>() {
				(mSpeedupItems[mSelectingIdx].ID, mSelectingCount),
			};
			var errorCode = G.Player.GetMeta<SpeedUpMeta>().TryItemSpeedUp(Data.SpeedUpType, items, Data.ExtraInfo);
			if (errorCode != ErrCodeCommon.ErrCodeSuccess) {
				PopErrCodeTips(errorCode);
			}
		}
		
		/// <summary>
		/// Failures are ignored here. On success a tip is shown, plus a second tip when an item is
		/// given back (a nonzero config id), and the list is rebuilt for the new inventory.
		/// </summary>
		private void OnSpeedUpFinished(ErrorCode errorCode, int returnItemCfgId, int returnItemCount) {
			if (errorCode != ErrCodeCommon.ErrCodeSuccess) {
				return;
			}
			PopTips(LocalizationMgr.Get("Text_speedup_use_success"));
			if (returnItemCfgId != 0) {
				var item = CItem.I(returnItemCfgId);
				PopTips(LocalizationMgr.Format("Text_Speedup_return_tip", LocalizationMgr.Get(item.Name), returnItemCount));
			}
			RefreshSelectItems();
		}
		
		/// <summary>
		/// Spends gems for the remaining time. On success the popup closes; on failure the error
		/// tip is shown and the popup stays open.
		/// </summary>
		private void OnGemSpeedupTrigger() {
			var errorCode = G.Player.GetMeta<SpeedUpMeta>().TryGemSpeedUp(Data.SpeedUpType, Data.ExtraInfo);
			if (errorCode != ErrCodeCommon.ErrCodeSuccess) {
				PopErrCodeTips(errorCode);
				return;
			}
			CloseSelf();
		}
	}
}
