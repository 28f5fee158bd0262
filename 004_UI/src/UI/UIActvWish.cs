/*
 * Shows a staged wishing activity: the reward and cost of the current stage, read from the
 * CActvWishing config, and a button that sends a wish request. OnLoad creates the gift, property
 * and daily-gift widgets. OnShown resolves the content id from the activity config and calls
 * RefreshView. RefreshView runs again whenever OnUpdateActivityStage reports a stage change for
 * this activity. The button sends ActivityWish with the stage stored by the last refresh that
 * found a remaining stage.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO;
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
using Spine.Unity;

namespace UI
{
// BlockContentStart
[Identifier(611227722)]
[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWish.prefab", "Window", UILabel.MoreInfo)]
public class UIActvWish : UIBase<UIActivityData>
{
	#region 自动标记的属性
	long  mActivityId;
	int mActivityCfgId;
	int mContentId;
	/// <summary>
	/// Stage index stored by RefreshView when a stage remains. It is sent with the wish request, so
	/// the request matches the reward and cost on screen.
	/// </summary>
	int mStageId;
	UIBtnGift mUIBtnGift;
	UIBtnProperty mUIBtnProperty;
	DailyGift mDailyGift;
	protected GameObject mGoUIBtnGift;
	protected GameObject mGoTime;
	protected GameObject mGoUIBtnProperty;
	protected GameObject mGoRole;
	protected GameObject mGoReward;
	protected GameObject mGoCost;
	protected GameObject mGoNoMoreTime;
	protected GameObject mGoDailyGift;


	protected GARBEZOImage mGARBEZOImageBG;


	protected GARBEZOText mGARBEZOTextTxtTitle;

	protected GARBEZOText mGARBEZOTextTxtDesc;

	protected GARBEZOText mGARBEZOTextTxt;

	protected GARBEZOText mGARBEZORewardNum;

	protected GARBEZOText mGARBEZOCostNum;

	protected GARBEZOImage mGARBEZORewardIcon;

	protected GARBEZOImage mGARBEZOCostIcon;

	protected GARBEZOText mGARBEZOTextTitle;

	protected Utils.EffectDisplay mEffectDisplaySpine;
	protected GameObject mBtnUIBtnCommon;
	#endregion
	

	#region 自动标记的函数
	protected override void OnLoad()
	{
		this.OnAutoLoad();
		mUIBtnGift = this.WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
		mUIBtnProperty = this.WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
		mDailyGift = this.WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
	}
	
	protected override void OnShown()
	{
		base.OnShown();

		mActivityId = base.Data.ActivityId;
		mActivityCfgId = base.Data.CfgId;
		// ContentID picks the stage list in CActvWishing.Content2Ids. It is read once per show,
		// before RefreshView uses it.
		mContentId = CActvOnline.I(mActivityCfgId).ContentID;
		RefreshView();
	}
	
	protected override void OnHidden()
	{
		base.OnHidden();
		mUIBtnGift.Hide();
		mUIBtnProperty.Hide();
		// Stops the timing on the time text so it is not left running while the window is hidden.
		UIHelper.StopTiming(mGARBEZOTextTxt);
	}
	
	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		EventMgr.I.RegisterEvent<long,int>(TEventType.OnUpdateActivityStage, OnUpdateActivityStage, this);
	}
	
	protected override void UnregisterEvent()
	{
		base.UnregisterEvent();
		EventMgr.I.UnregisterEvent(this);
	}

	
	//<<--编辑器标记开始，请不要删除或修改此行
	public void RefreshView()
	{
		mUIBtnGift.ShowGift(mActivityId);
		mDailyGift.Show(mActivityId);
		mUIBtnProperty.ShowProperty(mActivityId, global::ArrowDir.Left);
		UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTxt,
		 mGARBEZOImageBG, null, null, mGoTime,null,mEffectDisplaySpine);

		var activityData = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);

		// Content2Ids maps a content id to its ordered list of stage config ids. Without an entry,
		// the reward, cost and button keep their previous state.
		CListInt32InnerMessage ids;
		if (!GameCommon.Cfg.CActvWishing.Instance.Content2Ids.TryGetValue(mContentId, out ids))
			return;
		// The current stage is compared with the list length. With 3 ids, stages 0 to 2 show a
		// reward and cost. Stage 3 or higher shows the no-more text and hides the reward, cost and
		// button.
		var isLastReward = ids.Vals.Count <= activityData.stage;
		mGoNoMoreTime.SetActive(isLastReward);
		mGoReward.SetActive(!isLastReward);
		mGoCost.SetActive(!isLastReward);
		mBtnUIBtnCommon.SetActive(!isLastReward);
		// Returning here leaves mStageId at its earlier value, but the button that would send it
		// is hidden.
		if(isLastReward)
			return;
		mStageId = activityData.stage;
		// Reaching this line means the stage is below the id count, so the index stays inside the
		// list; for example, stage 1 of 3 reads the second id.
		int cfgId = ids.Vals[activityData.stage];
		int rewardId = CActvWishing.I(cfgId).Reward;
		int costId = CActvWishing.I(cfgId).Cost;
		// The icons come from the item configs named by this stage's reward and cost ids, and both
		// amounts are shown with digit grouping.
		UIHelper.SetImageWithDisplayKey(mGARBEZORewardIcon, UIHelper.GetItemCfgByID(rewardId).DKIcon);
		UIHelper.SetImageWithDisplayKey(mGARBEZOCostIcon, UIHelper.GetItemCfgByID(costId).DKIcon);
		mGARBEZORewardNum.text = UIHelper.ThreeDigitsCommaSeparated(CActvWishing.I(cfgId).RewardNum);
		mGARBEZOCostNum.text = UIHelper.ThreeDigitsCommaSeparated(CActvWishing.I(cfgId).CostNum);
	}

	private void OnUpdateActivityStage(long activityId,int stage)
	{
		// Stage updates for other activities are ignored. The stage argument itself is unused
		// because RefreshView rereads the stage from ActivityMeta.
		if (activityId != mActivityId) return;
		
		RefreshView();
	}

	private void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
	{
		Logic.G.Player.GetMeta<Logic.ActivityMeta>().ActivityWish(mActivityId, mStageId);
	}

	private void OnAutoLoad()
	{
		this.mGoUIBtnGift = this.GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
		this.mGoTime = this.GameObject.FindByFullPath("Root/Animation/Top/Time");
		this.mGoUIBtnProperty = this.GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
		this.mGoRole = this.GameObject.FindByFullPath("Root/Animation/Role");
		this.mGoReward = this.GameObject.FindByFullPath("Root/Animation/Content/Reward");
		this.mGoCost = this.GameObject.FindByFullPath("Root/Animation/Content/Cost");
		this.mGoNoMoreTime = this.GameObject.FindByFullPath("Root/Animation/Content/NoMoreTime");
		this.mGoDailyGift = this.GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
		this.mGARBEZOImageBG = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
		this.mGARBEZOTextTxtTitle = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
		this.mGARBEZOTextTxtDesc = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
		this.mGARBEZOTextTxt = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
		this.mGARBEZORewardNum = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Reward/Icon/Num");
		this.mGARBEZOCostNum = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/Cost/Icon/Num");
		this.mGARBEZORewardIcon = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Content/Reward/Icon");
		this.mGARBEZOCostIcon = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/Animation/Content/Cost/Icon");
		this.mGARBEZOTextTitle = this.GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Content/UIBtnCommon/title");
		this.mEffectDisplaySpine = this.GameObject.GetComponent<Utils.EffectDisplay>("Root/Animation/Role/Spine");
		UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Root/Animation/Content/UIBtnCommon", this.OnBtnUIBtnCommonTrigger, out this.mBtnUIBtnCommon );
	}

	#endregion
}
// BlockContentEnd
}
