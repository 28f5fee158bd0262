/*
 * Drives the rally entry button on the main screen and a timed invite bubble attached to it. The
 * whole widget is visible only while the player can join at least one rally and Rally is unlocked.
 * That check runs on show, when Rally opens, and when the joinable count changes. A rally-tip
 * notification stores its text parameters and an end time five seconds ahead. An async delay then
 * clears the bubble when that time passes. Each start replaces the CancellationTokenSource, and
 * hiding the widget cancels it.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using Red;
using UnityEngine.EventSystems;

namespace UI
{
	[UINodeDescribe(typeof(UI.UIMain), "content/Right_list/Content/Rally")]
	public class UIMainRallyBtn : UIWidget
	{
		private GameObject mGoUIRallyBubble;
		private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt0;
		private GameObject mBtnRoot;

		/// <summary>
		/// End of the bubble window on the GameTime clock; a value at or before the current time
		/// means the bubble is hidden.
		/// </summary>
		private long mShowEndTime;
		/// <summary>
		/// The difference is passed to UniTask.Delay as milliseconds, so 5000 gives five seconds.
		/// </summary>
		private const int SHOW_TIPS_DURATION = 5000;//显示5秒

		/// <summary>
		/// At most one is held at a time; CancelToken cancels it, disposes it and clears it before
		/// any replacement.
		/// </summary>
		private CancellationTokenSource mCts;
		/// <summary>
		/// Filled from the last accepted notification; the bubble text is rebuilt only when exactly
		/// two entries are present.
		/// </summary>
		readonly private List<string> tipParams = new List<string>();

		public UIMainRallyBtn() { }
		public UIMainRallyBtn(UnityEngine.GameObject go){
			this.GameObject = go;
		}

		private void OnAutoLoad() {
			mGoUIRallyBubble = this.mGo.FindByFullPath("Root/UIRallyBubble");
			mGARBEZOTextTxt0 = this.mGo.GetComponent<GARBEZO.UI.GARBEZOText>("Root/UIRallyBubble/Root/Txt");
			mBtnRoot = mGo.FindByFullPath("Root");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnRoot, OnBtnRootTrigger, false);
		}
		
		protected override void OnLoad() {
			OnAutoLoad();
			// Attaches a count-style UnionRally red point to the Root button.
			RedPointComponentHelper.AddRedPoint(mBtnRoot, RedPointType.UnionRally, RedPointMode.Count, true);
		}
		protected override void OnShow()
		{
			base.OnShow();
			RefreshRallyBtnVisible();
			// If a tip arrived earlier and its end time has not passed, the bubble reappears for
			// the remaining time; otherwise it is hidden.
			StartShowTips();
		}
		
		protected override void OnHide() {
			base.OnHide();
			// mShowEndTime is left as it is, so showing again resumes the same window.
			CancelToken();
		}

		private void OnFunctionStateChange(int functionID, bool open ) {
			// Only an unlock triggers a refresh here.
			if(functionID == (int)GameCommon.Const.FunctionType.Rally && open ) {
				RefreshRallyBtnVisible();
			}
		}

		private void RefreshTipsVisible() {
			//判断显示
			if(GameCommon.GameTime.Time < mShowEndTime) {
				mGoUIRallyBubble.SetActive(true);
				if(tipParams.Count == 2) {
					// The first parameter is inserted as is; the second is treated as a
					// localization key and looked up with Get.
					mGARBEZOTextTxt0.text = GARBEZO.Localization.LocalizationMgr.Format("Text_Rally_Invite_Pop_To_Player", tipParams[0], GARBEZO.Localization.LocalizationMgr.Get(tipParams[1]));
				}
			} else {
				mGoUIRallyBubble.SetActive(false);
			}
		}

		private void CancelToken() {
			if(mCts != null) {
				mCts.Cancel();
				mCts.Dispose();
				mCts = null;
			}
		}

		private void StartShowTips() {
			// Cancelling first keeps an older delay from clearing a newer tip.
			CancelToken();

			mCts = new CancellationTokenSource();
			_ = StartShowTips(mCts.Token);
		}
		
		private async UniTaskVoid StartShowTips(CancellationToken cancellationToken)
		{
			RefreshTipsVisible();
			
			// An expired window has just been hidden by RefreshTipsVisible, so no timer is needed.
			if(mShowEndTime <= GameCommon.GameTime.Time) {
				return;
			}
			
			// Example: end time 10000 and current time 7000 gives a 3000 ms wait.
			await UniTask.Delay((int)(mShowEndTime - GameCommon.GameTime.Time), false, cancellationToken:cancellationToken);
			
			if(cancellationToken.IsCancellationRequested) {
				return;
			}
			
			// Resetting the end time lets the next notification be accepted at once.
			mShowEndTime = 0;
			tipParams.Clear();
			RefreshTipsVisible();
		}
		
		private void OnCreateRallyTipNtf(List<string> obj) {
			// Example: a tip at time 1000 sets the end to 6000; a second tip at 4000 is ignored,
			// and one at 6001 starts a new window.
			if(GameCommon.GameTime.Time > mShowEndTime) {
				//开始计时
				tipParams.Clear();
				tipParams.AddRange(obj);
				mShowEndTime = GameCommon.GameTime.Time + SHOW_TIPS_DURATION;
				StartShowTips();
			}
		}

		protected override void RegisterEvent() {
			base.RegisterEvent();
			GameEvent.EventMgr.I.RegisterEvent<int, bool>(GameEvent.TEventType.FunctionStateChange, OnFunctionStateChange, this);
			GameEvent.EventMgr.I.RegisterEvent<List<string>>(GameEvent.TEventType.OnCreateRallyTipNtf, OnCreateRallyTipNtf, this);
			GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnCanJoinRallyCountChanged, OnCanJoinRallyCountChanged, this);
		}

		private void OnCanJoinRallyCountChanged(int obj) {
			RefreshRallyBtnVisible();
		}

		protected override void UnregisterEvent() {
			base.UnregisterEvent();
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}
		private void OnBtnRootTrigger(GameObject arg0, PointerEventData arg1) {
			// 打开联盟集结界面
			WndMgr.Show<UIAllianceRally>();
		}

		private void RefreshRallyBtnVisible()
		{
			var count = Logic.G.Player.GetMeta<Logic.UnionMeta>().CanJoinRallyCount;
			// Toggles the whole widget GameObject, not only the button.
			GameObject.SetActive(count > 0 && UIHelper.IsUnlock(GameCommon.Const.FunctionType.Rally, false));
		}
	}
}
