/*
 * Shows the black-market shop-score leaderboard. The UIRankBase base draws the scrolling rank list
 * and the player's own row, and this class adds a header for the all-time top entry with its
 * avatar, name and score. OnLoad binds the prefab nodes and widgets once. Each OnShown fixes the
 * rank type, sets the hide-name toggle from RankMeta and pulls the list, after which ShowRankInfo
 * fills the header. The toggle only sends a request, and the view redraws when the
 * OnChangeRankTypeShowName event arrives for this rank type.
 */
using System.Collections.Generic;
using EventTriggerType = GARBEZO.EventTriggerType;
using GARBEZO;
using UnityEngine;
using UI;
using alteria;
using GameEvent;
using GameCommon;
using GameCommon.Cfg;
using GARBEZO.UI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Logic;

namespace UI
{

    [UIDescribe("Assets/Res/UI/Prefab/BlackMarket/UIBlackMarketRank.prefab", "Window", UILabel.Window)] 
    [Identifier(1322093488)]
	public class UIBlackMarketRank : UIRankBase<UIData>
	{
		#region 自动生成
		protected GameObject mGoImgSelect;
		protected GameObject mGoUIRankTemplate;
		protected GameObject mGoMyRank;
		protected GameObject mGoUIPlayerAvatar;
		protected GameObject mGoPrice;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
		protected GARBEZOText mGARBEZOTextName;
		protected GARBEZOText mGARBEZOTextPrice;
		protected Toggle mToggleBtn;
		protected GARBEZOImage mGARBEZOImageTopImg;
		protected GameObject mBtnReturnBtn;
		protected GameObject mBtnBtnReward;

		private void OnAutoLoad()
		{
			mGoImgSelect = GameObject.FindByFullPath("Root/Animation/Set/Btn/Img1");
			mGoUIRankTemplate = GameObject.FindByFullPath("Root/Animation/Page/Content/List/Viewport/UIRankTemplate");
			mGoMyRank = GameObject.FindByFullPath("Root/Animation/Down/MyRank");
			mGoUIPlayerAvatar = GameObject.FindByFullPath("Root/Animation/Page/Top/UIPlayerAvatar");
			mGoPrice = GameObject.FindByFullPath("Root/Animation/Page/Top/Price");
			mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/Content/List");
			mGARBEZOTextName = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Top/Name");
			mGARBEZOTextPrice = GameObject.GetComponent<GARBEZOText>("Root/Animation/Page/Top/Price");
			mToggleBtn = GameObject.GetComponent<Toggle>("Root/Animation/Set/Btn");
			mGARBEZOImageTopImg = GameObject.GetComponent<GARBEZOImage>("Root/Animation/Page/Top/Price/Img");
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/Bottom/ReturnBtn", OnBtnReturnBtnTrigger, out mBtnReturnBtn);
			UIHelper.AddListener(EventTriggerType.Click, GameObject, "Root/Animation/BtnReward", OnBtnBtnRewardTrigger, out mBtnBtnReward);
		}
		#endregion
		// 重写属性
		public override bool IsInputDataRequired { get { return false; } }
		private UIPlayerAvatar mPlayerAvatar;
		protected override void OnLoad()
		{
			// The fields are assigned in OnAutoLoad, so it has to run before the toggle listener
			// and the avatar widget use them.
			OnAutoLoad();
			mToggleBtn.onValueChanged.AddListener(OnToggleToggleTrigger);
			mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			mPlayerAvatar.OnClick += OnPlayerHeadClicked;
			// Hands the list, row template and own-rank node to the base class, which uses them
			// later when it shows rank rows.
			InitRankInfo(mLoopVerticalScrollRectList, mGoUIRankTemplate, mGoMyRank);
		}

		protected override void OnShown()
		{
			// The base runs first, and then mRankType is set to the shop-score type, so everything
			// after this line and the base helpers read that type.
			base.OnShown();
			mRankType = (int)ERankType.RANK_TYPE_SHOP_SCORE;
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageTopImg, CRankCfg.I(mRankType).RankScoreIcon);
			// An on toggle means the name is hidden. It starts from the player's stored RankMeta
			// setting for this rank type.
			mToggleBtn.isOn = G.Player.GetMeta<RankMeta>().IsNeedHideName(mRankType);
			PullRankList();
		}

		protected override void OnDestroyed()
		{
			// Removes the avatar click handler that OnLoad added, before the base tears the window
			// down.
			mPlayerAvatar.OnClick -= OnPlayerHeadClicked;
			base.OnDestroyed();
		}

		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			// Only this event is added. UnregisterEvent drops every handler registered with this
			// window as owner.
			EventMgr.I.RegisterEvent<int>(TEventType.OnChangeRankTypeShowName, OnChangeRankTypeShowName, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}
		
		protected override void ShowRankInfo(bool needRefill = true)
		{
			base.ShowRankInfo(needRefill);
			// The header shows the historical first place, not the current list top. With no such
			// entry, the else branch clears the name and hides the price and the avatar.
			var head = GetHistoryTop1SlotItemData(mRankType);
			if (head != null)
			{
				mGoUIPlayerAvatar.SetActive(true);
				mGoPrice.SetActive(true);
				mGARBEZOTextPrice.text = UIHelper.ThreeDigitsCommaSeparated(head.score);
				UIHelper.ShowPlayerRankInfo(mRankType, head.id, mGARBEZOTextName, mPlayerAvatar);
			}
			else
			{
				mGARBEZOTextName.text = "";
				mGoPrice.SetActive(false);
				mGoUIPlayerAvatar.SetActive(false);
			}
		}

		private void OnPlayerHeadClicked()
		{
			var extra = GetHistoryTop1ExtraData(mRankType);
			var head = GetHistoryTop1SlotItemData(mRankType);
			// The detail popup needs both the extra data and the slot data, so a click does
			// nothing if either is missing.
			if (extra != null && head != null)
			{
				UIHelper.ShowBlackMarketRankInfo(mRankType, head.id, extra);
			}
		}
		
		private void OnChangeRankTypeShowName(int rankType)
		{
			// This event can fire for any rank type, so updates meant for other leaderboards are
			// ignored.
			if (rankType != mRankType) return;
			// Passing false asks the base to redraw without refilling the list, and then the
			// player's own row is refreshed so it shows the new name setting.
			ShowRankInfo(false);
			RefreshShowSelfRank();
		}
		
		private void OnToggleToggleTrigger(bool isOn)
		{  
			// The toggle's on state means hide, so the request's show-name flag is its inverse.
			G.Player.GetMeta<RankMeta>().ReqChangeRankTypeShowName(mRankType, !isOn);
		}
		
		private void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		
		private void OnBtnBtnRewardTrigger(GameObject go, PointerEventData data)
		{
			// The reward window is opened for the shop-score rank type only.
			WndMgr.Show<UIRankReward>(new UIRankRewardData()
			{
				RankTypes = new List<int>() { (int)ERankType.RANK_TYPE_SHOP_SCORE }
			});
		}
	}

}
