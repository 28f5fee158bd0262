/*
 * Shows the rank entry of an activity: a name text, a horizontal reward list and a button that
 * opens the ranking. The first ShowRank finds the rank id from the activity's online config and
 * passes it to the second. The second ShowRank stores the ids, hides the widget when the activity
 * data is missing or an id is not positive, and otherwise fills the name and the rewards. The
 * stored rank id and callback decide what a click on the rank button does.
 */
using System;
using System.Collections.Generic;
using Logic;
using alteria;
using GameCommon.Const;
using RankType = GameCommon.Const.RankType;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using GARBEZO.UI;
using GameEvent;
using GARBEZO;
using Object = UnityEngine.Object;
using EventTriggerType = GARBEZO.EventTriggerType;

namespace UI
{
	// generate by ugui tools: ActvRankTab,
	[UINodeDescribeAttribute(null, "Assets/Res/UI/Prefab/Activity/ActvRank.prefab")]
	public class ActvRank : UIWidget
	{
		/// <summary>
		/// Rank id from the last ShowRank; it is stored before validation, so a rejected id stays
		/// here and disables the click handler.
		/// </summary>
		private int mRankType;
		private long mActivityId;
		private Action<int> mRankClicked;

		private LoopHorizontalScrollRect mLoopHorizontalScrollRectRewardList;
		private GARBEZOText mTextName;
		private GameObject mBtnBtnRank;

		protected override void OnLoad()
		{
			OnAutoLoad();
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

		public void ShowRank(long activityId,Action<int> rankClicked = null)
		{			
			// A missing activity or config, or a RankID of 0 or less, hides the widget instead of
			// showing an empty rank.
			var activityData =G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
			if (activityData == null)
			{
				Hide();
				return;
			}
			var actvOnlineCfg = GameCommon.Cfg.CActvOnline.I(activityData.cfgID);
			if ((actvOnlineCfg?.RankID ?? 0) <= 0)
			{
				Hide();
				return;
			}
			ShowRank(activityId, actvOnlineCfg.RankID, rankClicked);
		}
		
		public void ShowRank(long activityId, int rankId,Action<int> rankClicked = null)
		{
			// These fields are stored before any check, so the click handler always sees the most
			// recent call.
			mActivityId = activityId;
			mRankType = rankId;
			mRankClicked = rankClicked;

			if (activityId <= 0)
			{
				Hide();
				return;
			}
			
			var activityData = G.Player.GetMeta<ActivityMeta>().GetActivityData(activityId);
			if (activityData == null)
			{
				Hide();
				return;
			}

			if (rankId <= 0)
			{
				Hide();
				return;
			}

			if (!IsActive)
				Show();


			// Picks one of two text keys, depending on whether this rank type shows server names.
			mTextName.text = RankType.ShowServerName(rankId) ? "Text_Rank_Name_1" : "Text_Rank_Name_2";
			// A missing rank type or an empty id list returns early, leaving the reward list as it
			// was.
			var rankRewardIds = GameCommon.Cfg.CRankRewardSlotCfg.Instance.RankTypeRewardIds.GetValueOrDefault(mRankType)?.Vals;
			if ((rankRewardIds?.Count ?? 0) <= 0)
			{
				return;
			}
			// Only the first reward slot configured for the rank type is shown.
			var rankRewardRefId = GameCommon.Cfg.CRankRewardSlotCfg.I(rankRewardIds[0]).RewardID;
			ItemUnitHelper.RefreshLoopReward(mLoopHorizontalScrollRectRewardList.gameObject, rankRewardRefId);
		}

		private void OnBtnBtnRankTrigger(GameObject go, PointerEventData data)
		{
			// Nothing happens while the rank id is 0 or less; a supplied callback replaces opening
			// the default rank window.
			if (mRankType > 0)
			{
				if (mRankClicked != null)
				{
					mRankClicked.Invoke(mRankType);
				}
				else
				{
					UIHelper.ShowActivityRank(mActivityId, mRankType);
				}
			}
		}
		

		#region ugui auto generate

		
		public ActvRank()
		{
			
		}

		public ActvRank(GameObject go)
		{
			GameObject = go;
		}

		private void OnAutoLoad()
		{
			mLoopHorizontalScrollRectRewardList = mGo.GetComponent<LoopHorizontalScrollRect>("RewardList");
			mTextName = mGo.GetComponent<GARBEZOText>("txt");
			mBtnBtnRank = mGo.FindByFullPath("BtnRank");
			UIHelper.AddListener(EventTriggerType.PointerClick, mBtnBtnRank, OnBtnBtnRankTrigger);
		}
		#endregion
	}
}
