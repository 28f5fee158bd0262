/*
 * Lists visitors who liked the player within a validity period and lets the player claim each
 * visit's energy reward or visit back. On show, RefreshList copies unexpired records from
 * ThumbsUpMeta into records, sorts them and sizes the recycling scroll. RefreshVisitGiftNum then
 * shows the remaining gift likes and toggles the member-list button. OnRefreshUnit fills each
 * cell, a nested UIVisitedRewardUnit, and OnVisitedRewardReceive redraws the cells after a claim.
 * If union info is missing, the member-list button pulls it first and opens the panel when the
 * union-info update arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using alteria;
using Cysharp.Threading.Tasks;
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
using EventTriggerType = GARBEZO.EventTriggerType;
using Random = GameCommon.Random.RandomUtils;

namespace UI
{
	[Identifier(-78636151)]
	[UIDescribe("Assets/Res/UI/Prefab/VisitLike/UIVisitLike.prefab", "Window", UILabel.None)]
	public partial class UIVisitLike : UIBase
	{
		/// <summary>
		/// One row of the list. It shows a visitor's avatar, message and time, and switches between
		/// a receive button with the energy amount and a return-visit button.
		/// </summary>
		[UINodeDescribe(typeof(UIVisitLike), "Root/Content/LoopVertical/Viewport/Content/UIVisitedRewardUnit")]
		private class UIVisitedRewardUnit : UIWidget
		{
			private GameObject mGoUIPlayerAvatar;
			private GameObject mGoReceived;
			private GARBEZOText mGARBEZOTextDesc;
			private GARBEZOText mGARBEZOTextTime;
			private GARBEZOText mGARBEZOTextEnergyNum;
			private GameObject mBtnBtnReceive;
			private GameObject mBtnBtnReturnVisit;
			private UIPlayerAvatar mPlayerAvatar;
			private VisitorThumbsUpData mData;

			public UIVisitedRewardUnit() { }

			public UIVisitedRewardUnit(GameObject go) { GameObject = go; }
			public GameObject GoUIPlayerAvatar => mGoUIPlayerAvatar;
			public GameObject GoReceived => mGoReceived;
			public GARBEZOText GARBEZOTextDesc => mGARBEZOTextDesc;
			public GARBEZOText GARBEZOTextTime => mGARBEZOTextTime;
			public GARBEZOText GARBEZOTextEnergyNum => mGARBEZOTextEnergyNum;
			public GameObject BtnBtnReceive => mBtnBtnReceive;
			public GameObject BtnBtnReturnVisit => mBtnBtnReturnVisit;
			private void OnAutoLoad()
			{
				mGoUIPlayerAvatar = mGo.FindByFullPath("UIPlayerAvatar");
				mGoReceived = mGo.FindByFullPath("Received");
				mGARBEZOTextDesc = mGo.GetComponent<GARBEZOText>("Desc");
				mGARBEZOTextTime = mGo.GetComponent<GARBEZOText>("Time");
				mGARBEZOTextEnergyNum = mGo.GetComponent<GARBEZOText>("BtnReceive/EnergyNum");
				mBtnBtnReceive = mGo.FindByFullPath("BtnReceive");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnReceive, OnBtnBtnReceiveTrigger);
				mBtnBtnReturnVisit = mGo.FindByFullPath("BtnReturnVisit");
				UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnReturnVisit, OnBtnBtnReturnVisitTrigger);
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
				mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
				mPlayerAvatar.OnClick += OnClickAvatar;
			}

			public void Refresh(VisitorThumbsUpData data)
			{
				mData = data;
				// The shared helper fills the description first. Its callback, given the cached
				// player info p, then replaces it with a localized line naming the visitor and the
				// like count.
				UIHelper.ShowPlayerBasicCacheInfo(data.visitorPlayerID, mGARBEZOTextDesc, mPlayerAvatar, null, null, "",
				                                  true,
				                                  p =>
				                                  {
					                                  mGARBEZOTextDesc.text = LocalizationMgr.Format("Text_Like_Energy_Receive",
					                                                                             p.playerName,
					                                                                             data.counts);
				                                  });

				mGARBEZOTextTime.text = UIHelper.FormatTimestamp(data.timeStamp, "-", detail: 3);

				// The received marker and return-visit button show only once the reward is taken;
				// the receive button shows only before that.
				mGoReceived.SetActive(data.isReward);
				mBtnBtnReceive.SetActive(!data.isReward);
				mBtnBtnReturnVisit.SetActive(data.isReward);

				mGARBEZOTextEnergyNum.text = data.EnergyCount.ToString();
			}

			private void OnBtnBtnReceiveTrigger(GameObject go, PointerEventData data)
			{
				var resMeta = G.Player.GetMeta<ResMeta>();
				var num = resMeta.GetRes(1003);
				var maxNum = resMeta.GetResMaxCount(1003);
				// Resource 1003 has a cap, and a claim that would go over it asks first. For
				// example, with 90 held, a cap of 100 and a reward of 15, 105 > 100, so a dialog
				// appears and the request is sent only from its callback.
				if (num + mData.EnergyCount > maxNum)
				{
					UIHelper.ShowMsgBoxOptions(null, LocalizationMgr.Get("Text_Like_Energy_Overflow"), () =>
						                           UIHelper.CheckErrorCode(
							                           G.Player.GetMeta<ThumbsUpMeta>()
							                            .OnVisitedRewardReceiveReq(mData.ID)));
					return;
				}

				UIHelper.CheckErrorCode(G.Player.GetMeta<ThumbsUpMeta>().OnVisitedRewardReceiveReq(mData.ID));
			}

			private void OnBtnBtnReturnVisitTrigger(GameObject arg0, PointerEventData arg1)
			{
				// No return visit happens without a bound record, or when the visitor is the local
				// player.
				if (null == mData
				    || mData.visitorPlayerID == G.PlayerID)
					return;
				// The predicate matches only the visitor's id. Forget discards the task, so the
				// click handler returns at once.
				UIHelper.GoToVisitPlayerAsync(mData.visitorPlayerID, -1, playerId => playerId == mData.visitorPlayerID)
				        .Forget();
			}

			private void OnClickAvatar()
			{
				if (null == mData)
					return;
				UIHelper.ShowPlayerInfo(mData.visitorPlayerID);
			}
		}

		protected override void OnLoad()
		{
			OnAutoLoad();
			LoopScrollFactory.Create<UIVisitedRewardUnit>(mLoopVertical, mGoUIVisitedRewardUnit, OnRefreshUnit, null);
		}

		/// <summary>
		/// Cell data source. OnRefreshUnit indexes it by cell index, so totalCount must equal its
		/// Count.
		/// </summary>
		private readonly List<VisitorThumbsUpData> records = new List<VisitorThumbsUpData>();

		private void RefreshList()
		{
			records.Clear();
			// Records stamped at or before GameTime.Time minus the validity period are dropped.
			// For example, time 1000 with a period of 300 keeps only stamps above 700.
			var expiredTime = GameTime.Time - CConstCfg.Instance.LikeInformationValidityPeriod;
			foreach (var record in G.Player.GetMeta<ThumbsUpMeta>().VisitedRecords.Where(record =>
				         record.timeStamp > expiredTime))
				records.Add(record);

			records.Sort(VisitorThumbsUpDataSorter.Default);
			mLoopVertical.totalCount = records.Count;
			mLoopVertical.RefreshCells(true);

			// The empty-state node shows only when no record survives the filter.
			mGoEmpty.SetActive(records.Count == 0);
		}

		private void RefreshVisitGiftNum()
		{
			// Remaining gift likes are the configured maximum minus those already used. For
			// example, a maximum of 5 with 2 used shows 3 of 5.
			var residueNum =
				CConstCfg.Instance.LikeGiftNumMax - G.Player.GetMeta<ThumbsUpMeta>().VisitorGiftThumbsUpCounts;
			mGARBEZOTextGiftNum.text = LocalizationMgr.Format("Text_Visit_Reward_times", residueNum,
			                                              CConstCfg.Instance.LikeGiftNumMax);
			// The member-list button appears only while the player belongs to a union.
			mBtnBtnMemberList.SetActive(G.Player.GetMeta<UnionMeta>()
			                             .HaveUnion); 
		}

		private void OnRefreshUnit(UIVisitedRewardUnit unit, int index)
		{
			unit.Refresh(records[index]);
		}

		protected override void OnShown()
		{
			base.OnShown();
			RefreshList();
			RefreshVisitGiftNum();
		}

		protected override void OnHidden()
		{
			base.OnHidden();
			// Hiding cancels a pending member-panel open.
			mOpenedMemberPanel = false;
		}

		private void OnVisitedRewardReceive(long obj)
		{
			// Records are not reloaded here. The current list is redrawn as it stands.
			mLoopVertical.totalCount = records.Count;
			mLoopVertical.RefreshCells();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long>(TEventType.OnVisitedRewardReceive, OnVisitedRewardReceive, this);
			EventMgr.I.RegisterEvent<UnionInfo>(TEventType.OnUpdateUnionInfo, OnUpdateUnionInfo, this);
		}

		private void OnUpdateUnionInfo(UnionInfo obj)
		{
			// Acts only when the member list was requested while union info was missing. The flag
			// is cleared before opening, so a later update does not reopen the panel.
			if (!mOpenedMemberPanel)
				return;

			mOpenedMemberPanel = false;
			OpenMemberPanel();
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnBtnCloseBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}

		private void OnBtnBtnMemberListTrigger(GameObject arg0, PointerEventData arg1)
		{
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			// If the player is in a union but its info has not been pulled yet, this requests it
			// and defers the panel to OnUpdateUnionInfo. Otherwise the panel opens now.
			if (unionMeta.HaveUnion && unionMeta.UnionInfo == null)
			{
				unionMeta.PullUnionInfo();
				mOpenedMemberPanel = true;
				return;
			}

			OpenMemberPanel();
		}

		private void OpenMemberPanel()
		{
			var unionMeta = G.Player.GetMeta<UnionMeta>();
			WndMgr.Show<UIAllianceMember>(new UIAllianceMemberData { UnionInfo = unionMeta.UnionInfo });
		}
	}
}
