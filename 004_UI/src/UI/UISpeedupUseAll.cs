/*
 * Lists the item set that SpeedUpMeta's one-key selection proposes for the remaining time of the
 * task in Data, and spends that set in one step. RefreshUI computes the set once when the window
 * shows. The repeating timer only updates the remaining-time label and closes the window once the
 * time has run out, so the list is not recomputed while the window is open.
 */
using System.Collections.Generic;
using GameCommon;
using GameEvent;
using GARBEZO;
using GARBEZO.Localization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;
using GARBEZO.UI;

using static UI.UIHelper;
using static UI.WndMgr;


namespace UI {
	[UIDescribe("Assets/Res/UI/Prefab/Common/UISpeedupUseAll.prefab", "Window")]
	public class UISpeedupUseAll : UIBase<UISpeedupData> {
		// 注意：本类由工具自动生成，且会在再次生成中覆盖变量声明，请不要修改本类
		protected GameObject mGoUIItemTemplate;
		protected GARBEZOText mTextLeftTime;
		protected LoopVerticalScrollRect mLoopVerticalScroll;
		protected Toggle mToggle;
		protected GameObject mBtnClose;
		protected GameObject mBtnUse;
		
		private void OnAutoLoad() {
			mGoUIItemTemplate = GameObjectExtensions.FindByFullPath(GameObject, "Root/Animation/ItemList/Scroll/ViewPort/UIItemTemplate");
			mTextLeftTime = GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject, "Root/Animation/txt_time");
			mLoopVerticalScroll = GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject, "Root/Animation/ItemList/Scroll");
			mToggle = GameObjectExtensions.GetComponent<UnityEngine.UI.Toggle>(GameObject, "Root/Animation/Toggle");
			AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/btn_close", OnBtnCloseTrigger, out mBtnClose);
			AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Btns/BtnUse", OnBtnUseTrigger, out mBtnUse);
		}
		protected override void OnLoad() {
			OnAutoLoad();
			LoopScrollFactory.Create(mLoopVerticalScroll, mGoUIItemTemplate, ProvideData, WidgetContainer);
		}

		protected override void OnShown() {
			base.OnShown();
			// A zero id means no timer exists. OnHidden deletes the timer and resets the id, so
			// each show adds exactly one timer.
			if (mRefreshTimerID == 0) {
				mRefreshTimerID = G.Timer.AddRepeatForeverTimer(0, 300, OnRepeatRefresh);
			}
			RefreshUI();
		}

		protected override void OnHidden() {
			if (mRefreshTimerID > 0) {
				G.Timer.DelTimer(mRefreshTimerID);
				mRefreshTimerID = 0;
			}
			base.OnHidden();
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void RefreshUI() {
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			// OnBtnUseTrigger spends this same list, so what the list shows is exactly what is
			// submitted.
			mSelectedItems = G.Player.GetMeta<SpeedUpMeta>().GetOneKeySpeedUpItems(Data.SpeedUpType, leftTime);
			
			mLoopVerticalScroll.totalCount = mSelectedItems.Count;
			mLoopVerticalScroll.RefreshCells();
		}
		
		private long mRefreshTimerID = 0;
		private List<(long cfgID, int useCount)> mSelectedItems = new List<(long, int)>();
		
		private void OnRepeatRefresh(float dt) {
			var leftTime = G.Player.GetMeta<SpeedUpMeta>().GetLeftTime(Data.SpeedUpType, Data.ExtraInfo);
			if (leftTime <= 0) {
				CloseSelf();
				return;
			}
			mTextLeftTime.text = LocalizationMgr.Format("Text_Speedup_left_time", UIHelper.FormatTimeStr(leftTime));
		}
		
		/// <summary>
		/// Shows each pair from mSelectedItems as an item with its use count.
		/// </summary>
		private void ProvideData(Transform trans, int index) {
			var itemView = trans.GetComponentInChildren<ItemUnitView>();
			if (itemView == null) {
				return;
			}
			var tuple = mSelectedItems[index];
			itemView.Refresh(tuple.cfgID, tuple.useCount);
			itemView.showTips = true;
		}
		
		/// <summary>
		/// On failure the error tip is shown and the window stays open. On success, a ticked toggle
		/// sets the ONE_KEY_SPEED_UP flag, which makes the UISpeedupPopup Use All button spend
		/// directly next time instead of opening this window.
		/// </summary>
		private void OnBtnUseTrigger(GameObject go, PointerEventData data) {
			var errorCode = G.Player.GetMeta<SpeedUpMeta>().TryItemSpeedUp(Data.SpeedUpType, mSelectedItems, Data.ExtraInfo);
			if (errorCode != ErrCodeCommon.ErrCodeSuccess) {
				PopErrCodeTips(errorCode);
				return;
			}

			if (mToggle.isOn) {
				Utils.FlagUtils.SetFlag("ONE_KEY_SPEED_UP");
			}
			CloseSelf();
		}
		
		private void OnBtnCloseTrigger(GameObject go, PointerEventData data) {
			CloseSelf();
		}
	}
}
