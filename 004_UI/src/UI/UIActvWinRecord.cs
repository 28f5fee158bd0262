/*
 * Shows the reward records of a wishing-pool activity in a recycling vertical scroll list. Each
 * show sends a request for the activity's records to ActivityMeta. The reply comes back as the
 * PullActivityWishingPoolRewardRecords event, whose handler refills the cached list and resets the
 * row count. The scroll list then calls RefreshRewardRecordItem for each row it displays, and that
 * callback reads from the same cache, so rows reflect the latest reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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

namespace UI
{
// BlockContentStart
[Identifier(652948874)]
[UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvWinRecord.prefab", "Window", UILabel.ModelNone)]
public class UIActvWinRecord : UIBase<UIActivityData>
{
	#region 自动标记的属性
	long mActivityId;
	int mActivityCfgId;
	int mContentId;
	/// <summary>
	/// Cache behind the scroll rows. It is cleared and refilled on each reply rather than replaced,
	/// so the row callback always reads this one list instance.
	/// </summary>
	List<ActivityWishingPoolRewardData> mEndowItemDatas = new List<ActivityWishingPoolRewardData>();
	protected GameObject mGoUIRewardRocard;

	protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopScrollRect;

	protected GameObject mBtnBtnClose;
	#endregion
	

	#region 自动标记的函数
	protected override void OnLoad()
	{
		this.OnAutoLoad();
		// Binds the row template and RefreshRewardRecordItem to the scroll rect once per load,
		// before any records exist.
		LoopScrollFactory.Create<UIRewardRocard>(mLoopVerticalScrollRectLoopScrollRect, mGoUIRewardRocard, RefreshRewardRecordItem, this.WidgetContainer);
	}
	
	protected override void OnShown()
	{
		base.OnShown();

		mActivityId = base.Data.ActivityId;
		mActivityCfgId = base.Data.CfgId;
		Logic.G.Player.GetMeta<Logic.ActivityMeta>().ReqPullActivityWishingPoolRewardRecordsReq(mActivityId);
	}
	
	protected override void OnHidden()
	{
		base.OnHidden();
	}
	
	protected override void RegisterEvent()
	{
		base.RegisterEvent();
		EventMgr.I.RegisterEvent<List<ActivityWishingPoolRewardData>>(TEventType.PullActivityWishingPoolRewardRecords,
			this.OnPullActivityWishingPoolRewardRecords, this);
	}

	
	protected override void UnregisterEvent()
	{
		base.UnregisterEvent();
		EventMgr.I.UnregisterEvent(this);
	}
	
	//<<--编辑器标记开始，请不要删除或修改此行
	private void OnBtnBtnCloseTrigger(GameObject go, PointerEventData data)
	{
		base.CloseSelf();
	}
	
	private void OnAutoLoad()
	{
		this.mGoUIRewardRocard = this.GameObject.FindByFullPath("Animation/LoopScrollRect/Viewport/Content/UIRewardRocard");
		this.mLoopVerticalScrollRectLoopScrollRect = this.GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Animation/LoopScrollRect");
		UIHelper.AddListener(EventTriggerType.PointerClick, this.GameObject, "Animation/btn_close", this.OnBtnBtnCloseTrigger, out this.mBtnBtnClose );
	}

	private void RefreshRewardRecordItem(UIRewardRocard rewardRocard, int index)
	{
		// Indexes outside the cache, such as a row left over after a shorter reply, are skipped
		// and the row is left unbound.
		if (index < 0 || index >= mEndowItemDatas.Count)
		{
			return;
		}
		
		rewardRocard.BindData(mEndowItemDatas[index].index, mEndowItemDatas[index].reward);
	}
	
	private void  OnPullActivityWishingPoolRewardRecords(List<ActivityWishingPoolRewardData> endowItemDatas)
	{
		// The received entries are copied into the cache, not kept by reference. The row count is
		// set and cells redrawn afterwards, so an empty reply leaves zero rows.
		mEndowItemDatas.Clear();
		mEndowItemDatas.AddRange(endowItemDatas);
		mLoopVerticalScrollRectLoopScrollRect.totalCount = mEndowItemDatas.Count;
		mLoopVerticalScrollRectLoopScrollRect.RefreshCells();
	}
	#endregion
}
// BlockContentEnd
}
