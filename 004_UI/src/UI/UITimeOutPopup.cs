/*
 * Shows a confirmation popup whose title, body, confirm label and optional buttons come from the
 * bound data. An optional countdown keeps the confirm button disabled and the close button hidden
 * until it ends. The confirm and close buttons both just close the window. On hide, the current
 * game time is compared with the stored deadline to decide whether the data's confirm or cancel
 * callback runs.
 */
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using GameCommon;
using GARBEZO;
using Network;
using UnityEngine.EventSystems;

namespace UI
{
	[Identifier(-1411328987)]
	[UIDescribe("Assets/Res/UI/Prefab/UILogin/UITimeOutPopup.prefab", "Window", UILabel.Window)]
	public class UITimeOutPopup : UIBase<UILoginConfirmData>
	{
		protected GameObject mGoBtnClose;
		protected EmojiText mEmojiTextTxtDesc;
		protected GARBEZOText mGARBEZOTextTitle;
		protected GARBEZOText mGARBEZOTextConfirm;
		protected GameObject mBtnBtnClose;
		protected GameObject mBtnBtnConfirm;
		protected GameObject mBtnBtnRole;
		protected GameObject mBtnAICS;
		protected GameObject mBtnBtnAnn;

		/// <summary>
		/// Game-time deadline of the current countdown, or 0 when none is running; it is read on
		/// hide to choose between confirm and cancel.
		/// </summary>
		private long mCountDownTime;
		
		private void OnAutoLoad()
		{
			this.mGoBtnClose = base.GameObject.FindByFullPath("Root/Top/btn_close");
			this.mEmojiTextTxtDesc = base.GameObject.GetComponent<EmojiText>("Root/Txt_Desc");
			this.mGARBEZOTextTitle = base.GameObject.GetComponent<GARBEZOText>("Root/Top/Title");
			this.mGARBEZOTextConfirm = base.GameObject.GetComponent<GARBEZOText>("Root/Btn/btn_confirm/text");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Top/btn_close", this.OnBtnBtnCloseTrigger, out mBtnBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Btn/btn_confirm", this.OnBtnBtnConfirmTrigger, out mBtnBtnConfirm);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Btn/btn_Role", this.OnBtnBtnRoleTrigger, out mBtnBtnRole);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Btn/AICS", this.OnBtnAICSTrigger, out mBtnAICS);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, base.GameObject, "Root/Btn/btn_Ann", this.OnBtnBtnAnnTrigger, out mBtnBtnAnn);
		}
		protected override void OnLoad()
		{
			this.OnAutoLoad();
		}

		protected override void OnShown()
		{
			base.OnShown();
			this.mGARBEZOTextTitle.text = Data.Title;
			this.mGARBEZOTextConfirm.text = Data.ConfirmText;
			this.mEmojiTextTxtDesc.text = Data.Content;
			
			mBtnAICS.SetActive(Data.ShowAICS);
			mBtnBtnRole.SetActive(Data.ShowRoleBtn);
			mBtnBtnAnn.SetActive(Data.ShowAnnouncement);
			RefreshCountdown();
		}
		
		protected override void OnHidden()
		{
			base.OnHidden();
			UIHelper.StopTiming(mGARBEZOTextConfirm);
			// Runs on every hide, whatever closed the window, so the outcome depends only on
			// whether the deadline has passed.
			HandleConfirmEvent();
		}

		protected override void RegisterEvent()
		{
			// A change to the data's countdown re-runs the refresh, which restarts the timer from
			// the current game time.
			Data.countdownTimeChangedCallback += RefreshCountdown;
		}

		protected override void UnregisterEvent()
		{
			Data.countdownTimeChangedCallback -= RefreshCountdown;
		}
		
		private void RefreshCountdown()
		{
			// Clears any timing left on the confirm label, so a repeated refresh restarts the
			// countdown instead of running a second one.
			UIHelper.StopTiming(mGARBEZOTextConfirm);
			if (Data.CountDownTime > 0)
			{
				// Example: at game time 100 with a countdown of 5, the deadline is 105; hiding at
				// 103 runs OnCancel, while hiding at 105 or later runs OnConfirm.
				mCountDownTime = GameTime.Time + Data.CountDownTime;
				// Writes to the shared data and is never set back to true here, so the close
				// button stays hidden on later refreshes even without a countdown.
				Data.ShowCloseBtn = false;
				UIHelper.StartTiming(mGARBEZOTextConfirm, mCountDownTime, onEnd: OnEnd);
				UIHelper.SetEventEnabled(mBtnBtnConfirm, false);
			}
			else
			{
				// A zero deadline makes the check on hide pick OnConfirm for any non-negative game
				// time.
				mCountDownTime = 0;
				UIHelper.SetEventEnabled(mBtnBtnConfirm, true);
				mGARBEZOTextConfirm.text = Data.ConfirmText;
			}
			
			mGoBtnClose.SetActive(Data.ShowCloseBtn);
		}
		
		/// <summary>
		/// Called when the timer ends: puts back the plain confirm text and re-enables the button,
		/// while the deadline is left as it is because it has already passed.
		/// </summary>
		private void OnEnd()
		{
			mGARBEZOTextConfirm.text = Data.ConfirmText;
			UIHelper.SetEventEnabled(mBtnBtnConfirm, true);
		}
		
		private void OnBtnAICSTrigger(GameObject go, PointerEventData data)
		{
			TGS.SDK.AICS.SDKAicsManager.Instance.ShowAllFaqSections();
		}

		private void OnBtnBtnRoleTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIRoleSwitch>();
		}

		private void OnBtnBtnAnnTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIBulletinBoard>();
		}

		private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			this.CloseSelf();
		}

		private void OnBtnBtnConfirmTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void HandleConfirmEvent()
		{
			// Each callback is cleared after it runs, so a later hide with the same data does not
			// fire it again.
			if (GameTime.Time >= mCountDownTime)
			{
				Data.OnConfirm?.Invoke();
				Data.OnConfirm = null;
			}
			else
			{
				Data.OnCancel?.Invoke();
				Data.OnCancel = null;
			}
		}
	}
}
