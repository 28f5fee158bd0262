/*
 * Renders one activity task row: a description, a progress count, a claim state and a scrolling
 * reward preview. BindData sets the sub-activity data, then fills the text, the state buttons and
 * the rewards in turn. The loop scroll built in OnLoad asks ProvideData for each visible cell,
 * which reads from mEndowItems as filled by ShowReward. The claim button checks the reward state
 * again and sends either a plain or a staged reward request, depending on mData.Stage.
 */
using System;
using Framework;
using Cysharp.Threading.Tasks;
using Logic;
using System.Collections.Generic;
using alteria;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Endow;
using GameEvent;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Scripting;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using Object = System.Object;
using EventTriggerType = GARBEZO.EventTriggerType;


namespace UI
{
	// generate by ugui tools: ActvTaskTemplateTab,
	public class ActvTaskTemplate : UIWidget
	{
		private UISubActivityData mData;
		/// <summary>
		/// Preview rewards for the currently bound task; ProvideData indexes into it, so it must be
		/// set before the list refreshes its cells.
		/// </summary>
		private IReadOnlyList<EndowItemData> mEndowItems;

		private GameObject mGoImgReceived;
		private GameObject mGoUIItemTemplate;
		private GARBEZOText mGARBEZOTextTxtTitle;
		private GARBEZOText mGARBEZOTextTextCount;
		private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
		private GameObject mBtnLocked;
		private GameObject mBtnClaim;

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Cells are cloned from the UIItemTemplate child, and ProvideData fills each one by
			// index.
			LoopScrollFactory.Create<UIItemTemplate>(mLoopHorizontalScrollRectRewardList, mGoUIItemTemplate, ProvideData, WidgetContainer);
		}

		public void BindData(UISubActivityData subActivityData)
		{
			mData = subActivityData;
			ShowScore();
			ShowState();
			// Runs after the state and text updates; it sets mEndowItems before RefreshCells, so
			// cells read the current rewards.
			ShowReward();
		}

		private void ShowState()
		{
			var state = UIHelper.GetActivityRewardState(mData);
			// All three indicators are hidden first so that at most one shows; a state outside the
			// three cases leaves all of them hidden.
			mBtnLocked.SetActive(false); // 任务未完成
			mBtnClaim.SetActive(false); // 可领取
			mGoImgReceived.SetActive(false); // 已领取

			switch (state)
			{
				case RewardState.Available:
					mBtnClaim.SetActive(true);
					break;
				case RewardState.Claimed:
					mGoImgReceived.SetActive(true);
					break;
				case RewardState.NotAvailable:
					mBtnLocked.SetActive(true);
					break;
			}
		}

		private void ShowScore()
		{
			var act = G.Player.GetMeta<ActivityMeta>();

			mGARBEZOTextTxtTitle.text = act.GetSubActivityDesc(mData.ActivityId, mData.SubActivityId);

			var have = mData.Progress;
			var need = mData.TotalProgress;
			var haveStr = UIHelper.ThreeDigitsCommaSeparated(have);
			var needStr = UIHelper.ThreeDigitsCommaSeparated(need);

			// Reaching the target exactly counts as done: 5 of 5 uses the green key, while 4 of 5
			// uses the red key.
			if (have >= need)
			{
				mGARBEZOTextTextCount.text = LocalizationMgr.Format("Text_Actv_Wonder_Task_Green", haveStr, needStr);
			}
			else
			{
				mGARBEZOTextTextCount.text = LocalizationMgr.Format("Text_Actv_Wonder_Task_Red", haveStr, needStr);
			}
		}

		private void ShowReward()
		{
			mEndowItems = EndowHelper.GetPreviewEndowItems(mData.Rewards);
			// Setting totalCount from the list limits the indexes the scroll asks for to 0 to
			// Count-1.
			mLoopHorizontalScrollRectRewardList.totalCount = mEndowItems.Count;
			mLoopHorizontalScrollRectRewardList.RefreshCells();
		}


		private void ProvideData(UIItemTemplate model, int index)
		{
			// Indexes outside the current list are ignored, such as a request made while the cells
			// are being rebuilt.
			if (index < 0 || index >= mEndowItems.Count) return;
			model.ItemUnitView.Refresh(mEndowItems[index]);
		}

		private void OnBtnLockedTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.PopTips("Text_Actv_Task_Not_Finish");
		}

		private void OnBtnClaimTrigger(GameObject go, PointerEventData data)
		{
			// The state is read again at click time, so a click while the reward is not available
			// does nothing.
			if (UIHelper.GetActivityRewardState(mData) != RewardState.Available) return;

			ErrorCode res;
			// Stage 0 means a non-staged task; any other stage is sent with the staged request.
			if (mData.Stage == 0)
			{
				res = G.Player.GetMeta<ActivityMeta>().ReceiveActivityReward(mData.ActivityId, mData.SubActivityId);
			}
			else
			{
				res = G.Player.GetMeta<ActivityMeta>().ReceiveStageActivityReward(mData.ActivityId, mData.Stage, mData.SubActivityId);
			}
			// Only a failure gives feedback here; success shows nothing from this handler.
			if (res != ErrCodeCommon.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(res);
			}
		}


		#region ugui auto generate

		public ActvTaskTemplate()
		{
		}

		public ActvTaskTemplate(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mGoImgReceived = mGo.FindByFullPath("Img_Received");
			mGoUIItemTemplate = mGo.FindByFullPath("RewardList/View/UIItemTemplate");
			mGARBEZOTextTxtTitle = mGo.GetComponent<GARBEZOText>("txt_title");
			mGARBEZOTextTextCount = mGo.GetComponent<GARBEZOText>("text_count");
			mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
			mBtnLocked = mGo.FindByFullPath("btn_locked");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnLocked, OnBtnLockedTrigger);
			mBtnClaim = mGo.FindByFullPath("btn_Claim");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnClaim, OnBtnClaimTrigger);
		}

		#endregion
	}
}
