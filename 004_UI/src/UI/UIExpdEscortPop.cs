/*
 * Popup for one escort transport ship slot in an activity, chosen by the activity id and slot
 * index in UIExpdEscortPopData. OnShown reads the slot's ActivityTransportInfo from ActivityMeta.
 * RefreshView then switches the layout between three states based on startTime and endTime: not
 * yet sent, finished and claimable, or escorting with a live countdown. Pushed updates arrive
 * through the RefreshActivityTransportInfo event, which re-runs RefreshView for the matching slot
 * and replays the effect. Plunder records appear in a child group whose cells BindAllItemData
 * fills from plunderedIds, a snapshot of keys taken in RefreshView.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Activity;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using System;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
	/// <summary>
	/// Open arguments: the activity id and the ship slot index within that activity.
	/// </summary>
	public class UIExpdEscortPopData : UIData
	{
		public long activityId;
		public int index;
	}

	[UIDescribe("Assets/Res/UI/Prefab/ActvExpdTransport/UIExpdEscortPop.prefab", "Window", UILabel.None)]
	[Identifier(-559661556)]
	public class UIExpdEscortPop : UIBase<UIExpdEscortPopData>
	{
		private long mActivityId;
		private int mContentID;
		private int mIndex;
		private UIBtnGemUnlock mBtnGemUnlock;
		/// <summary>
		/// Info passed to the latest RefreshView; the Details button shows team info from it.
		/// </summary>
		private ActivityTransportInfo mTransportInfo;

		/// <summary>
		/// Snapshot of the plunderedInfos keys in dictionary order. Child cell i maps to
		/// plunderedIds[i], so this list must be refilled before RefreshChildCount.
		/// </summary>
		private List<long> plunderedIds = new List<long>();
		protected GameObject mGoRefresh;
		protected GameObject mGoUIBtnGemUnlock;
		protected GameObject mGoPlunderReward;
		protected GameObject mGoUIPlunderReward;
		protected GameObject mGoTips;
		protected GameObject mGoBtn;
		protected GameObject mGoEffect;
		protected GARBEZOText mGARBEZOTextTxt;
		protected GARBEZOText mGARBEZOTextTimeTxt;
		protected LoopHorizontalScrollRect mLoopHorizontalScrollRectReward;
		protected ItemUnitView mItemUnitViewUIItemTemplate;
		protected GARBEZOText mGARBEZOTextTips;
		protected ChildGroupController mChildGroupControllerContent;
		protected GARBEZOImage mGARBEZOImageIcon;
		protected GARBEZOText mGARBEZOTextPower;
		protected ChildGroupController mChildGroupControllerStar;
		protected GameObject mBtnBtnClose;
		protected GameObject mBtnUIBtnGoto;
		protected GameObject mBtnUIBtnReward;
		protected GameObject mBtnDetails;

		protected override void OnLoad()
		{
			OnAutoLoad();
			// The gem button is created once per load; RefreshView only sets its cost and
			// callback.
			mBtnGemUnlock = (UIBtnGemUnlock)WidgetContainer.AddSingle<UIBtnGemUnlock>(mGoUIBtnGemUnlock);
			// Cells of the content group are bound through BindAllItemData, which uses the cell
			// index into plunderedIds.
			mChildGroupControllerContent.AddRefreshBarEvent<UIPlunderReward>(BindAllItemData);
		}

		protected override void OnShown()
		{
			base.OnShown();
			mActivityId = Data.activityId;
			ActivityMeta actvMeta = G.Player.GetMeta<ActivityMeta>();
			mContentID = actvMeta.GetContentId(mActivityId);
			mIndex = Data.index;
			ActivityTransportInfo escortShipInfo = actvMeta.GetTransportEscortShipInfo(mActivityId, mIndex);
			// The effect starts hidden when the popup opens and is replayed only by a pushed
			// refresh.
			mGoEffect.SetActive(false);
			RefreshView(escortShipInfo);
		}

		private void RefreshView(ActivityTransportInfo escortShipInfo)
		{
			// Current game time, used to decide whether the escort has ended.
			long time = GameTime.Time;
			CActvTransportCfg cfg = CActvTransport.I(mContentID);
			// Without the content config nothing is reset, so the previous layout stays on screen.
			if (cfg == null)
			{
				return;
			}

			mTransportInfo = escortShipInfo;
			// Every optional element is hidden first, so each state branch below only turns on
			// what it needs.
			mGARBEZOTextTimeTxt.gameObject.SetActive(false);
			mGoBtn.SetActive(false);
			mBtnUIBtnGoto.SetActive(false);
			mGoRefresh.SetActive(false);
			mBtnUIBtnReward.SetActive(false);
			mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(mTransportInfo.combatPower);
			// Power is shown only after the ship has started, meaning startTime > 0.
			mGARBEZOTextPower.gameObject.SetActive(escortShipInfo.startTime > 0);
			mGoTips.SetActive(false);
			// A startTime of 0 or less takes this branch whatever endTime holds.
			if (escortShipInfo.startTime <= 0)
			{
				// 未出征
				mGoPlunderReward.SetActive(false);
				mGoBtn.SetActive(true);
				mBtnUIBtnGoto.SetActive(true);
				mGoRefresh.SetActive(true);
				mGARBEZOTextTimeTxt.gameObject.SetActive(true);
				mGARBEZOTextTimeTxt.text = LocalizationMgr.Format(
					"Text_KVK_Transport_Sailing_Time",
					UIHelper.GetFormatTime(G.Player.GetMeta<ActivityMeta>().GetTransportEscortTimesConSume(mContentID), true, true, true)
					);
				// A refresh costs cfg.ShipQualityRefreshCost gems. The click goes to
				// RefreshTransportEscortShipReq, which may ask for confirmation first.
				mBtnGemUnlock.ShowGem(cfg.ShipQualityRefreshCost, RefreshTransportEscortShipReq);
				mGARBEZOTextTxt.text = LocalizationMgr.Get("Text_KVK_Transport_Wait_Open");
			}
			else if (escortShipInfo.endTime <= time)
			{
				// 已完成可领取
				mGoPlunderReward.SetActive(true);
				mGoTips.SetActive(escortShipInfo.plunderedInfos.Count <= 0);
				mGoBtn.SetActive(true);
				mBtnUIBtnReward.SetActive(true);
				mGARBEZOTextTxt.text = LocalizationMgr.Get("Text_KVK_Transport_Escort_Over");
			}
			else
			{
				// 护送中
				mGoPlunderReward.SetActive(true);
				mGoBtn.SetActive(false);
				mGoTips.SetActive(escortShipInfo.plunderedInfos.Count <= 0);
				mGARBEZOTextTimeTxt.gameObject.SetActive(true);
				// StartTiming keeps the countdown text updating toward endTime; OnHidden stops it.
				UIHelper.StartTiming(mGARBEZOTextTimeTxt, escortShipInfo.endTime, "Text_KVK_Transport_Escort_Time");
				mGARBEZOTextTxt.text = LocalizationMgr.Get("Text_KVK_Transport_Escorting");
			}

			// If the ship config is missing, the icon, stars, plunder list and rewards keep their
			// previous content.
			CActvTransportShipCfg transportCfg = CActvTransportShip.I(escortShipInfo.transportShipId);
			if (transportCfg == null)
			{
				return;
			}
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, transportCfg.Icon);
			// One star child is shown per quality level.
			mChildGroupControllerStar.RefreshChildCount(transportCfg.Quality);
			plunderedIds.Clear();
			plunderedIds.AddRange(escortShipInfo.plunderedInfos.Keys);
			mChildGroupControllerContent.RefreshChildCount(plunderedIds.Count);

			// The reward preview depends on the plunder count, so it is recomputed on every
			// refresh.
			List<EndowItemData> rewards = ActivityHotfixUtils.GetEscortReward(escortShipInfo.transportShipId, escortShipInfo.plunderedInfos.Count);
			ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectReward.gameObject, rewards);
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Stops the countdown that the escorting state started.
			UIHelper.StopTiming(mGARBEZOTextTimeTxt);
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Listens for pushed transport info; RefreshActivityTransportInfo filters it by
			// activity and slot.
			GameEvent.EventMgr.I.RegisterEvent<long, int, ActivityTransportInfo>(TEventType.RefreshActivityTransportInfo, RefreshActivityTransportInfo, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			// Removes the handlers registered with this window as owner.
			GameEvent.EventMgr.I.UnregisterEvent(this);
		}


		private void RefreshTransportEscortShipReq()
		{
			// Remaining free refresh count. At zero or below, the player must confirm before the
			// paid refresh is sent.
			int count = G.Player.GetMeta<ActivityMeta>().GetTransportEscortLimit(mActivityId, mContentID);
			// 没有刷新次数 需要花费钻石刷新
			if (count <= 0)
			{
				// The first callback is empty, so that choice does nothing; only the second
				// callback sends the request.
				UIHelper.ShowMsgBoxOptions("Text_System_Promot_title", "Text_KVK_Transport_Redresh_Escort", () => { }, () =>
				{
					HandleRefreshTransportEscortShipReq();
				});
			}
			else
			{
				HandleRefreshTransportEscortShipReq();
			}
		}

		private void HandleRefreshTransportEscortShipReq()
		{
			// Only failure is handled here. On success this method changes no view; the display
			// updates only through RefreshView, for example when the event handler runs.
			ErrorCode result = G.Player.GetMeta<ActivityMeta>().ReqRefreshTransportShipReq(mActivityId, mIndex);
			if (result != ErrCodeCommon.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(result);
				return;
			}
		}

		private void BindAllItemData(int index, UIPlunderReward model)
		{
			if (index < 0 || index >= plunderedIds.Count)
			{
				return;
			}
			// Reads the slot info from ActivityMeta again instead of using mTransportInfo.
			// GetValueOrDefault yields the default value if the id is no longer a key.
			ActivityTransportInfo escortShipInfo = G.Player.GetMeta<ActivityMeta>().GetTransportEscortShipInfo(mActivityId, mIndex);
			long playId = plunderedIds[index];
			model.RefreshReward(escortShipInfo.plunderedInfos.GetValueOrDefault(playId), mActivityId);
		}

		private void RefreshActivityTransportInfo(long activityId, int index, ActivityTransportInfo transportInfo)
		{
			if (activityId != mActivityId || index != mIndex)
			{
				return;
			}
			// Turning the effect off and then on restarts it for each matching push.
			mGoEffect.SetActive(false);
			mGoEffect.SetActive(true);
			RefreshView(transportInfo);
		}

		#region -> OnBtnBtnCloseTrigger [ClickHandler]

		private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		#endregion

		#region -> OnBtnUIBtnGotoTrigger [ClickHandler]

		private void OnBtnUIBtnGotoTrigger(GameObject go, PointerEventData data)
		{
			// The troop setup does not open when the escort troop queue check fails.
			if (!G.Player.GetMeta<ActivityMeta>().CheckEscortTroopQueue(mActivityId))
			{
				return;
			}

			UIHelper.CreateTransportEscortShipTroop(mActivityId, mIndex);
		}

		#endregion

		#region -> OnBtnUIBtnRewardTrigger [ClickHandler]

		private void OnBtnUIBtnRewardTrigger(GameObject go, PointerEventData data)
		{
			// Sends the claim request; its result is not checked here.
			G.Player.GetMeta<ActivityMeta>().ReqGetEscortRewardReq(mActivityId, mIndex);
		}

		#endregion

		#region -> OnBtnDetailsTrigger [ClickHandler]

		private void OnBtnDetailsTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowTransportTeamInfo(mTransportInfo);
		}

		#endregion

		#region -> OnAutoLoad [UIAutoCode]

		private void OnAutoLoad()
		{
			mGoRefresh = GameObject.FindByFullPath("Root/Top/Refresh");
			mGoUIBtnGemUnlock = GameObject.FindByFullPath("Root/Top/Refresh/UIBtnGemUnlock");
			mGoPlunderReward = GameObject.FindByFullPath("Root/PlunderReward");
			mGoUIPlunderReward = GameObject.FindByFullPath("Root/PlunderReward/UIPlunderReward");
			mGoTips = GameObject.FindByFullPath("Root/PlunderReward/Tips");
			mGoBtn = GameObject.FindByFullPath("Root/Btn");
			mGoEffect = GameObject.FindByFullPath("Root/Top/Effect");
			mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Root/Top/State/Txt");
			mGARBEZOTextTimeTxt = GameObject.GetComponent<GARBEZOText>("Root/Top/Time/Txt");
			mLoopHorizontalScrollRectReward = GameObject.GetComponent<LoopHorizontalScrollRect>("Root/EscortReward/Reward");
			mItemUnitViewUIItemTemplate = GameObject.GetComponent<ItemUnitView>("Root/EscortReward/Reward/Viewport/UIItemTemplate");
			mGARBEZOTextTips = GameObject.GetComponent<GARBEZOText>("Root/PlunderReward/Tips");
			mChildGroupControllerContent = GameObject.GetComponent<ChildGroupController>("Root/PlunderReward/Content");
			mGARBEZOImageIcon = GameObject.GetComponent<GARBEZOImage>("Root/Top/Icon");
			mGARBEZOTextPower = GameObject.GetComponent<GARBEZOText>("Root/Top/Power");
			mChildGroupControllerStar = GameObject.GetComponent<ChildGroupController>("Root/Top/Star");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnGoto", OnBtnUIBtnGotoTrigger, out mBtnUIBtnGoto);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn/UIBtnReward", OnBtnUIBtnRewardTrigger, out mBtnUIBtnReward);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Top/Power/Details", OnBtnDetailsTrigger, out mBtnDetails);
		}

		#endregion


	}
}
