/*
 * Shows one wonder in an activity list: its name, icon, distance, coordinates, owner alliance,
 * status countdown and the buttons that depend on its status. BindData fills the fixed fields,
 * then the owner, the countdown and the status-based part. That status-based part is worked out
 * again when the countdown reports a phase change, and when a sign-up event changes whether the
 * union has signed up. Register and cancel send union requests; the location and go buttons share
 * one travel path, which closes the activity panels first.
 */
using System;
using Cysharp.Threading.Tasks;
using Framework;
using Logic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Scripting;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Object = System.Object;
using EventTriggerType = GARBEZO.EventTriggerType;
using GameEvent;

namespace UI
{
	// generate by ugui tools: ActvWonderSlotItem,
	public class ActvWonderSlotItem : UIWidget
	{
		/// <summary>
		/// The bound wonder; its unionSignUp flag is overwritten by sign-up events and then drives
		/// the status-based buttons.
		/// </summary>
		private ActivityWonderInfo mData;

		private GameObject mGoSelect;
		private GARBEZOText mGARBEZOTextTxtName;
		private GARBEZOText mGARBEZOTextTxtOwner;
		private GARBEZOImage mGARBEZOImageWonderIcon;
		private GARBEZOText mGARBEZOTextLocation;
		private GARBEZOText mGARBEZOTextTime;
		private GARBEZOText mGARBEZOTextDistance;
		private GARBEZOText mTxtStatus;
		private GameObject mBtnBtnTransport;
		private GameObject mBtnInfo;
		private GameObject mBtnCancel;
		private GameObject mBtnLocation;
		private GameObject mBtnGo;

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnHide()
		{
			base.OnHide();
			// Stops the countdown so it no longer updates this widget's text after it is hidden.
			UIHelper.StopTiming(mGARBEZOTextTime);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Registered with this widget as owner, so the unregister-by-owner call removes it.
			EventMgr.I.RegisterEvent(TEventType.OnUpdateUnionSignUpWonderIds, OnUpdateUnionSignUpWonderIds, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		public void BindData(ActivityWonderInfo data)
		{
			mData = data;

			var wonderConfig = CUnitConfigWonder.I(data.typeId);

			// 奇观名称和等级
			UIHelper.ShowWonderLevelAndName(mGARBEZOTextTxtName, data.typeId);

			// 奇观图标
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageWonderIcon, wonderConfig.DKHead);

			// 距离
			mGARBEZOTextDistance.text = UIHelper.MetreToNauticalMile(mData.distance);

			// 位置，距离，状态，时间
			mGARBEZOTextLocation.text = UIHelper.FormatCoord(data.pos);

			ShowOwnerUnionName();
			ShowWonderTime();
			RefreshStatusBasedInfo();
		}

		/// <summary>
		/// The select icon and status text follow unionSignUp. Register and cancel show only while
		/// sign-up is open, with exactly one visible, and both turn gray when the union cannot
		/// register. The go button shows only when sign-up is closed. For example, an open sign-up
		/// that has not been joined shows only the transport button.
		/// </summary>
		private void RefreshStatusBasedInfo()
		{
			mGoSelect.SetActive(mData.unionSignUp);
			mTxtStatus.text = mData.unionSignUp ? "Text_Actv_Wonder_Applied" : "Text_Actv_Wonder_Not_Applied";

			// Sign-up counts as closed when its end time is equal to or earlier than
			// GameTime.Time.
			if (mData.wonderStatus == (int) WonderState.SignUp && mData.signUpEndTime > GameTime.Time)
			{
				var unionMeta = G.Player.GetMeta<UnionMeta>();

				mBtnCancel.SetActive(mData.unionSignUp);
				mBtnBtnTransport.SetActive(!mData.unionSignUp);

				UIHelper.SetGray(mBtnBtnTransport, !unionMeta.CheckCanWonderRegister());
				UIHelper.SetGray(mBtnCancel, !unionMeta.CheckCanWonderRegister());

				mBtnGo.SetActive(false);
			}
			else
			{
				mBtnCancel.SetActive(false);
				mBtnBtnTransport.SetActive(false);
				mBtnGo.SetActive(true);
			}
		}

		private void ShowOwnerUnionName()
		{
			UIHelper.ShowWonderOwnerUnionName(mData.ownerUnionId, mGARBEZOTextTxtOwner);
		}

		private void ShowWonderTime()
		{
			// All the phase times are passed together with OnStateChanged, so the countdown can
			// move across phases and report each change.
			UIHelper.ShowWonderStatusTime(mGARBEZOTextTime, mData.typeId, (WonderState) mData.wonderStatus,
				mData.signUpStartTime, mData.signUpEndTime, mData.battleStartTime,
				mData.battleEndTime, mData.protectEndTime, mData.signUpTimeCycle, OnStateChanged);
		}

		private void OnStateChanged(WonderState state)
		{
			RefreshStatusBasedInfo(); // wonder 在倒计时结束后，部分状态会进行刷新
		}

		private void GoToWonder()
		{
			// While the player is crossing, travel is refused with an error tip.
			if (G.Player.GetMeta<SceneMeta>().IsCrossing)
			{
				UIHelper.PopErrCodeTips(ErrCode.ErrCodeForbiddenWhenCrossing);
				return;
			}
			WndMgr.Hide<UIActvMainPanel>(); // 一键传送的时候保证关掉界面
			WndMgr.Hide<UIActvWonderList>();
			WndMgr.Hide<UIAllianceMainPanel>();
			UIHelper.GoToWorldByPosition(mData.pos.V3);
		}

		private void OnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			// The bubble is anchored to the clicked button's rect, with its arrow pointing down.
			WndMgr.Show<UIWonderBuffBubble>(new UIWonderBuffBubbleData
			{
				typeId = mData.typeId,
				clickRect = go.GetComponent<RectTransform>(),
				arrowDirection = ArrowDir.Down
			});
		}

		private void OnBtnBtnTransportTrigger(GameObject go, PointerEventData data)
		{
			var errorCode = G.Player.GetMeta<UnionMeta>().ReqWonderRegister(mData.wonderId);
			// The result is tested with !, and a result that tests false is shown as an error tip.
			if (!errorCode)
			{
				UIHelper.PopErrCodeTips(errorCode);
			}
		}

		private void OnBtnCancelTrigger(GameObject go, PointerEventData data)
		{
			var error = G.Player.GetMeta<UnionMeta>().ReqCancelWonderRegister(mData.wonderId, mData.typeId);
			if (!error)
			{
				UIHelper.PopErrCodeTips(error);
			}
		}

		private void OnBtnLocationTrigger(GameObject go, PointerEventData data)
		{
			GoToWonder();
		}

		private void OnBtnGoTrigger(GameObject go, PointerEventData data)
		{
			GoToWonder();
		}

		private void OnUpdateUnionSignUpWonderIds()
		{
			var oldUnionSignUp = mData.unionSignUp;
			var newUnionSignUp = G.Player.GetMeta<UnionMeta>().IsWonderSignUp(mData.wonderId);
			// An unchanged flag returns early, so only a real change redraws the buttons.
			if (oldUnionSignUp == newUnionSignUp)
				return;

			mData.unionSignUp = newUnionSignUp;
			RefreshStatusBasedInfo();
		}

		#region ugui auto generate

		public ActvWonderSlotItem()
		{
		}

		public ActvWonderSlotItem(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoSelect = mGo.FindByFullPath("Main/TxtCheck/Icon");
			mGARBEZOTextTxtName = mGo.GetComponent<GARBEZOText>("Main/TxtName");
			mGARBEZOTextTxtOwner = mGo.GetComponent<GARBEZOText>("Main/TxtOwner");
			mGARBEZOImageWonderIcon = mGo.GetComponent<GARBEZOImage>("Main/mask/WonderIcon");
			mGARBEZOTextLocation = mGo.GetComponent<GARBEZOText>("Main/Location/TxtLocation");
			mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Main/State/Text");
			mGARBEZOTextDistance = mGo.GetComponent<GARBEZOText>("Main/Location/TxtDistance");
			mTxtStatus = mGo.GetComponent<GARBEZOText>("Main/TxtCheck/TxtStatus");
			mBtnBtnTransport = mGo.FindByFullPath("Main/BtnTransport");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnTransport, OnBtnBtnTransportTrigger);
			mBtnInfo = mGo.FindByFullPath("Main/BtnInfo");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnInfo, OnBtnInfoTrigger);
			mBtnCancel = mGo.FindByFullPath("Main/BtnCancel");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnCancel, OnBtnCancelTrigger);
			// The whole Location node acts as a button that travels to the wonder.
			mBtnLocation = mGo.FindByFullPath("Main/Location");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLocation, OnBtnLocationTrigger);
			mBtnGo = mGo.FindByFullPath("Main/BtnGo");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnGo, OnBtnGoTrigger);
		}

		#endregion
	}
}
