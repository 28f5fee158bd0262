/*
 * Shows the purchase window of a wishing-pool pack for one activity. OnShown follows the
 * activity's config id to its content id and looks up the CActvWishingPool entry to get the pack
 * id. It then reads the pack config and shows the remaining purchase count, the purchase button
 * and the pack's reward list. A successful purchase closes the window.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using DG.Tweening;
using UI;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO.UI;
using Color = UnityEngine.Color;
using Random = UnityEngine.Random;
using EventTriggerType = GARBEZO.EventTriggerType;



namespace UI
{
public class UIActvWishingPackData : UIData
{
    /// <summary>
    /// Id of the activity whose pack is shown; it is the only value this window reads from its
    /// data.
    /// </summary>
    public long ActivityId { get; set; }
}

// BlockContentStart
[Identifier(-780005999)]
[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWishingPack.prefab", "Window", UILabel.ModelNone)]
public class UIActvWishingPack : UIBase<UIActvWishingPackData>
{
	#region 自动标记的属性
	long mActivityId;
	int mGiftCfgId;
	UIBtnPurchase mUIBtnPurchase;
	protected GameObject mGoUIBtnPurchase;


	protected GARBEZOText mGARBEZOTextTextTitle1;

	protected LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
	protected GameObject mBtnReturn;
	#endregion
	

	#region 自动标记的函数
	protected override void OnLoad()
	{
		this.OnAutoLoad();
		mUIBtnPurchase = this.WidgetContainer.AddSingle<UIBtnPurchase>(mGoUIBtnPurchase);
	}
	
	protected override void OnShown()
	{
		base.OnShown();

		mActivityId = base.Data.ActivityId;
		var activityItem = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
		// If the activity data or the pack config is missing, OnShown returns early and the
		// widgets keep whatever they showed before.
		if (activityItem == null) return;

		int disCountPackId = CActvOnline.I(activityItem.cfgID).ContentID;
		// A missing pool entry gives pack id 0 instead of throwing; the CPack lookup below then
		// decides whether to stop.
		mGiftCfgId = CActvWishingPool.I(disCountPackId)?.PackID ?? 0;
		CPackCfg cPackCfg = CPack.I(mGiftCfgId);
		if (cPackCfg == null) return;
		mGARBEZOTextTextTitle1.text = LocalizationMgr.Format("Text_Actv_WishingPool_PackBuy",Logic.G.Player.GetMeta<GiftMeta>().GetGiftLeftPurchaseNum(mActivityId));
		// Removing before adding keeps exactly one CloseSelf subscription, even if the window is
		// shown again without being hidden in between. OnHidden removes it again.
		mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
		mUIBtnPurchase.OnBuySuccessEvent += CloseSelf;
		mUIBtnPurchase.Show(mActivityId);
		ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectRewardList.gameObject, cPackCfg.Content);
	}
	
	protected override void OnHidden()
	{
		base.OnHidden();
		mUIBtnPurchase.OnBuySuccessEvent -= CloseSelf;
	}
	
	protected override void RegisterEvent()
	{
		base.RegisterEvent();
	}
	
	protected override void UnregisterEvent()
	{
		base.UnregisterEvent();
		EventMgr.I.UnregisterEvent(this);
	}

	
	//<<--编辑器标记开始，请不要删除或修改此行
	private void OnBtnReturnTrigger(GameObject go, PointerEventData data)
	{
		this.CloseSelf();
	}

	private void OnAutoLoad()
	{
		this.mGoUIBtnPurchase = this.GameObject.FindByFullPath("Root/UIBtnPurchase");
		this.mGARBEZOTextTextTitle1 = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Top/text_title (1)");
		this.mLoopHorizontalScrollRectRewardList = this.GameObject.GetComponent<UnityEngine.UI.LoopHorizontalScrollRect>("Root/Reward/RewardList");
		UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/BG/Return", this.OnBtnReturnTrigger, out this.mBtnReturn );
	}


	#endregion
}
// BlockContentEnd
}
