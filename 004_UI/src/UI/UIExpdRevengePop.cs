/*
 * Shows one player's transport troops as a revenge list. The header fills name, avatar and score
 * from the player cache, and each row widget shows a troop's ship icon, countdown, combat power
 * and revenge rewards. The window data's troop list is copied in on show, and the vertical loop
 * list is sized only once the cache callback has supplied the player name that rows pass on. A
 * row's buttons open team details or start a plunder troop. The window closes itself when notified
 * that this player was removed from this activity's revenge targets.
 */
using UI;
using System;
using System.Collections.Generic;
using System.Linq;
using GARBEZO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Activity;
using Logic;
using GameEvent;
using TGS;
using GARBEZO.UI;
using Map;

namespace UI
{
public class UIExpdRevengePopData : UIData
{
	public long activityId;
	public long playerId;
	/// <summary>
	/// Starts empty, so OnShown can add from it even if the opener leaves it untouched.
	/// </summary>
	public List<ServerActivityTransportPlayerTroopInfo> troopInfos = new ();
};

[Identifier(-552159312)]
[UIDescribe("Assets/Res/UI/Prefab/ActvExpdTransport/UIExpdRevengePop.prefab", "Window", (UILabel)0)]
public class UIExpdRevengePop : UIBase<UIExpdRevengePopData>
{
	/// <summary>
	/// This window's own copy of the opener's troops; rows index into it, so the scroll list's
	/// totalCount is set from its Count.
	/// </summary>
	private List<ServerActivityTransportPlayerTroopInfo> mTroopInfos = new ();
	private long mActivityId;
	private long mPlayerId;
	/// <summary>
	/// Filled asynchronously from the player cache and handed to every row bound after that.
	/// </summary>
	private string mPlayerName;
	private UIPlayerAvatar mPlayerAvatar;
	protected GameObject mGoUIPlayerAvatar;
	protected GameObject mGoPlunderShip;
	protected GARBEZOText mGARBEZOTextName;
	protected GARBEZOText mGARBEZOTextScore;
	protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
	protected GameObject mBtnBtnClose;
	[UINodeDescribe(typeof(UIExpdRevengePop), "Root/Content/Loop Vertical Scroll Rect/Viewport/Content/PlunderShip")]
	private class PlunderShip : UIWidget
	{
		private ServerActivityTransportPlayerTroopInfo mTroopInfo;
		private string mPlayerName;
		private long mActivityId;
		private LoopHorizontalScrollRect mLoopHorizontalScrollRectLoopHorizontalScrollRect;
		private ItemUnitView mItemUnitViewUIItemTemplate;
		private GARBEZOText mGARBEZOTextPower;
		private GARBEZOText mGARBEZOTextTime;
		private GARBEZOImage mGARBEZOImageIcon;
		private GameObject mBtnDetails;
		private GameObject mBtnUIBtnCommon;

		public PlunderShip()
		{
		}

		public PlunderShip(GameObject go)
		{
			GameObject = go;
		}

		public LoopHorizontalScrollRect LoopHorizontalScrollRectLoopHorizontalScrollRect
		{
			get { return mLoopHorizontalScrollRectLoopHorizontalScrollRect; }
		}

		public ItemUnitView ItemUnitViewUIItemTemplate
		{
			get { return mItemUnitViewUIItemTemplate; }
		}

		public GARBEZOText GARBEZOTextPower
		{
			get { return mGARBEZOTextPower; }
		}

		public GARBEZOText GARBEZOTextTime
		{
			get { return mGARBEZOTextTime; }
		}

		public GARBEZOImage GARBEZOImageIcon
		{
			get { return mGARBEZOImageIcon; }
		}

		public GameObject BtnDetails
		{
			get { return mBtnDetails; }
		}

		public GameObject BtnUIBtnCommon
		{
			get { return mBtnUIBtnCommon; }
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
		}

		protected override void OnHide()
		{
			base.OnHide();
			// Stops the countdown started in BindPlunderShipData, so a hidden or recycled row no
			// longer updates its time text.
			UIHelper.StopTiming(mGARBEZOTextTime);
		}

		public void BindPlunderShipData(ServerActivityTransportPlayerTroopInfo troopInfo ,string playerName,long activityId)
		{
			mTroopInfo = troopInfo;
			mPlayerName = playerName;
			mActivityId = activityId;
			var actvTransportShipCfg = CActvTransportShip.I(mTroopInfo.transportShipId);
			// With no ship config, the row keeps its earlier icon, timer, power and rewards,
			// though mTroopInfo is already replaced for the buttons.
			if (actvTransportShipCfg == null)
			{
				return;
			}
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, actvTransportShipCfg.Icon);
			// Counts down to the troop's endTime with no completion callback.
			UIHelper.StartTiming(mGARBEZOTextTime, troopInfo.endTime, null);
			mGARBEZOTextPower.text = UIHelper.ThreeDigitsCommaSeparated(troopInfo.combatPower);
			ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectLoopHorizontalScrollRect.gameObject,ActivityHotfixUtils.GetRevengeReward(mTroopInfo.transportShipId));
		}
		#region 交互事件
		private void OnBtnDetailsTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowTransportTeamInfo(mTroopInfo, mPlayerName);
		}
		private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
		{
			// The troop-queue check runs first, and the plunder troop is created only if it
			// passes.
			if (!TroopUnitHelper.CheckTroopQueue(true)) return;
			UIHelper.CreateTransportPlunderShipTroop(mActivityId,mTroopInfo.troopId,mTroopInfo.combatPower,true);
		}
		#endregion

		private void OnAutoLoad()
		{
			mLoopHorizontalScrollRectLoopHorizontalScrollRect = mGo.GetComponent<LoopHorizontalScrollRect>("Reward/Loop Horizontal Scroll Rect");
			mItemUnitViewUIItemTemplate = mGo.GetComponent<ItemUnitView>("Reward/Loop Horizontal Scroll Rect/Viewport/UIItemTemplate");
			mGARBEZOTextPower = mGo.GetComponent<GARBEZOText>("Power");
			mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Time");
			mGARBEZOImageIcon = mGo.GetComponent<GARBEZOImage>("Icon");
			mBtnDetails = mGo.FindByFullPath("Details");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnDetails, OnBtnDetailsTrigger, false);
			mBtnUIBtnCommon = mGo.FindByFullPath("UIBtnCommon");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnUIBtnCommon, OnBtnUIBtnCommonTrigger, false);
		}
	}
	protected override void OnLoad()
	{
		OnAutoLoad();
		// The avatar widget must exist before RegisterEvent subscribes to its OnClick.
		mPlayerAvatar = (UIPlayerAvatar)WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
		LoopScrollFactory.Create<PlunderShip>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoPlunderShip, BindPlunderShipData);
	}
	
	protected override void OnShown()
	{
		base.OnShown();
		
		mActivityId = Data.activityId;
		mPlayerId = Data.playerId;
		mTroopInfos.Clear();
		mTroopInfos.AddRange(Data.troopInfos);
		// The list is sized inside the callback, so no row binds before mPlayerName is set.
		UIHelper.ShowPlayerBasicCacheInfo(mPlayerId, mGARBEZOTextName, mPlayerAvatar, mGARBEZOTextScore, null, "", true,
			(cache) =>
			{
				mPlayerName = cache.ShowRankName;
				mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mTroopInfos.Count;
				mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells(true);
			});
	}

	protected override void OnHidden()
	{
		base.OnHidden();
	}

	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		mPlayerAvatar.OnClick += OnPlayerHeadClicked;
		// Lets the window close when its player stops being a revenge target.
		EventMgr.I.RegisterEvent<long, long>(TEventType.RefreshActivityRemoveRevengePlayer, RefreshActivityRemoveRevengePlayer, this);
	}

	protected override void UnregisterEvent()
	{
		base.UnregisterEvent();
		
		mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
		EventMgr.I.UnregisterEvent(this);
	}
	private void BindPlunderShipData(PlunderShip plunderShip, int index)
	{
		// Ignores indexes outside the copied troop list.
		if (index < 0 || index >= mTroopInfos.Count)
		{
			return;
		}

		plunderShip.BindPlunderShipData(mTroopInfos[index], mPlayerName, mActivityId);
	}
	#region 交互事件
	private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
	{
		CloseSelf();
	}
	

	#endregion

	private void RefreshActivityRemoveRevengePlayer(long activity, long playerId)
	{
		// Both the activity and the player must match; a notice for another player in the same
		// activity is ignored.
		if (activity != mActivityId || playerId != mPlayerId)
		{
			return;
		}
		
		CloseSelf();
	}

	#region 系统函数
	/// <summary>
	/// 玩家头像被点击
	/// </summary>
	private void OnPlayerHeadClicked()
	{
		UIHelper.ShowPlayerInfo(mPlayerId);
	}
	private void OnAutoLoad()
	{
		mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Top/UIPlayerAvatar");
		mGoPlunderShip = GameObject.FindByFullPath("Root/Content/Loop Vertical Scroll Rect/Viewport/Content/PlunderShip");
		mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Root/Top/Name ");
		mGARBEZOTextScore = GameObject.GetComponent<GARBEZOText>("Root/Top/Prestige/Score");
		mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Content/Loop Vertical Scroll Rect");
		UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
	}
	#endregion
}
}
