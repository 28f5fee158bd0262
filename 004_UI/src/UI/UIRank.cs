/*
 * Shows a ranking window. The first three entries of the current board go to three podium widgets
 * and the rest go to a recycled scroll list, with bottom tabs when more than one board type
 * applies. OnShown works out the set of board types from the window data, either the season's
 * glory boards or the types passed in, and then either switches to a tab or fetches the first page
 * itself. Tab clicks, the arrows and the reward and info buttons all act on the shared mRankType,
 * mRankId and mIndex fields, so the tab handler updates those before it clears and refetches the
 * list.
 */
using UnityEngine.EventSystems;
using GameCommon;
using GARBEZO;
using UnityEngine;
using UnityEngine.UI;
using GARBEZO.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using Game.Extensions;
using UI;
using Logic;
using alteria;
using GameEvent;
using Const = GameCommon.Const;
using Cfg = GameCommon.Cfg;

namespace UI
{
	//UIDescribe begin
	[GameCommon.IdentifierAttribute(-1391012861), UIDescribe("Assets/Res/UI/Prefab/Rank/UIRank.prefab", "Window", UILabel.ID)]
	public partial class UIRank : UIRankBase<UIRankDataEx>, IReshowWithCopyData
	{
		protected GameObject mGo3;
		protected GameObject mGo2;
		protected GameObject mGo1;
		protected GameObject mGoUIRankTemplate;
		protected GameObject mGoMyRank;
		protected GameObject mGoTxtNoGuild;
		protected GameObject mGoBg;
		protected GameObject mGoBottomTabs;
		protected GameObject mGo10;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectList;
		protected TabGroupController mTabGroupControllerBottomTabs;
		protected GARBEZOText mGARBEZOTextTableTitle;
		protected GameObject mBtnReturnBtn;
		protected GameObject mBtnLeft;
		protected GameObject mBtnRight;
		protected GameObject mBtnReward;
		protected GameObject mBtnBtnInfo;

		private void OnAutoLoad()
        {
			mGo3 = GameObject.FindByFullPath("Root/Animation/Page/Tob/3");
			mGo2 = GameObject.FindByFullPath("Root/Animation/Page/Tob/2");
			mGo1 = GameObject.FindByFullPath("Root/Animation/Page/Tob/1");
			mGoUIRankTemplate = GameObject.FindByFullPath("Root/Animation/Page/List/Viewport/UIRankTemplate");
			mGoMyRank = GameObject.FindByFullPath("Root/Animation/Down/MyRank");
			mGoTxtNoGuild = GameObject.FindByFullPath("Root/Animation/Down/TxtNoGuild");
			mGoBg = GameObject.FindByFullPath("Root/Animation/Down/Bg ");
			mGoBottomTabs = GameObject.FindByFullPath("Root/Animation/BottomTabs");
			mGo10 = GameObject.FindByFullPath("Root/Animation/BottomTabs/tabs/1");
			mLoopVerticalScrollRectList = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/Page/List");
			mTabGroupControllerBottomTabs = GameObject.GetComponent<TabGroupController>("Root/Animation/BottomTabs");
			mGARBEZOTextTableTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/BottomTabs/TxtTitle");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Bottom/ReturnBtn", OnBtnReturnBtnTrigger , out mBtnReturnBtn);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BottomTabs/BtnLeft", OnBtnLeftTrigger , out mBtnLeft);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/BottomTabs/BtnRight", OnBtnRightTrigger , out mBtnRight);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/RewardBtn", OnBtnRewardTrigger , out mBtnReward);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_info", OnBtnBtnInfoTrigger , out mBtnBtnInfo);
		}

        /// <summary>
        /// Builds a fresh data object from the five fields this window reads, so the window can be
        /// shown again on the same board selection. With no data yet, nothing is offered and false
        /// is returned.
        /// </summary>
        bool IReshowWithCopyData.TryGetReshowData(out UIData copyData)
        {
			if (Data == null)
            {
				copyData = null;
				return false;
            }

			copyData = new UIRankDataEx()
			{
				RankType = Data.RankType,
				RankID = Data.RankID,
				ActivityID = Data.ActivityID,
				ActivityType = Data.ActivityType,
				RankTypes = Data.RankTypes,
			};

			return true;
        }

        /// <summary>
        /// The three podium widgets wrap the Tob/1, Tob/2 and Tob/3 objects. Automatic tab
        /// switching is turned off and each tab click is routed to OnClickTab. InitRankInfo is
        /// passed 3, the same count that ShowRankInfo keeps out of the scroll list for the podium.
        /// </summary>
        protected override void OnLoad()
		{
 			OnAutoLoad();
            mTop1 = WidgetContainer.AddSingle<TopChartTemplate>(mGo1);
            mTop2 = WidgetContainer.AddSingle<TopChartTemplate>(mGo2);
            mTop3 = WidgetContainer.AddSingle<TopChartTemplate>(mGo3);

            mTabGroupControllerBottomTabs.AddAnyButtonClickEvent(OnClickTab);
            mTabGroupControllerBottomTabs.AddRefreshBarEvent<UIRankTabSlotItem>(BindTabData);
            mTabGroupControllerBottomTabs.autoSwitch = false;
            
			InitRankInfo(mLoopVerticalScrollRectList,mGoUIRankTemplate, mGoMyRank, 3);
		}
		
		protected override void OnShown()
        {
			base.OnShown();

			// Both values start from the data and may be replaced later: a single-entry RankTypes
			// list overrides mRankType below, and tab clicks change both.
			mRankType = Data.RankType;
            mRankId = Data.RankID;

			var seasonCfgId = Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdSeasonCfgID;
            // Glory mode is chosen when the requested type is on this season's glory list, and
            // then every glory board becomes a tab whatever Data.RankTypes holds. Otherwise the
            // passed list is used, or the lone Data.RankType when that list is null or empty.
            mGloryRankTypes = Const.RankType.GetGloryRankList(seasonCfgId);
			mIsGloryRank = mGloryRankTypes.Contains(Data.RankType);

			mRankTypes.Clear();
			if (mIsGloryRank)
            {
				mRankTypes.AddRange(mGloryRankTypes);
            }
			else
			{
				var rankTypeCount = Data.RankTypes?.Count ?? 0;
				if (rankTypeCount > 0)
				{
					mRankTypes.AddRange(Data.RankTypes);

					if (rankTypeCount == 1)
					{
						mRankType = Data.RankTypes[0];
					}
				}
				else
                {
					mRankTypes.Add(Data.RankType);
				}
			}
			
			ShowTabInfos();

			// 展示当期结束数据
			ShowRankInfo();

			// Both bottom rows start hidden, and ShowSelfRank decides later whether to show them.
			mGoMyRank.SetActive(false);
			mGoTxtNoGuild.SetActive(false);

            // 聚义光荣榜进行特殊处理
            if (mIsGloryRank)
			{
				// IndexOf cannot return -1 here, because glory mode was chosen only when the list
				// contains mRankType.
				mIndex = mGloryRankTypes.IndexOf(mRankType);
				mTabGroupControllerBottomTabs.SwitchTab(mIndex);
            }
			else if(mRankTypes.Count > 1)
            {
                // With several non-glory types the first tab is selected. Only the final branch,
                // with a single type and no tabs, fetches page 0 directly from here.
                mIndex = 0;
				mTabGroupControllerBottomTabs.SwitchTab(mIndex);
			}
			else
            {
				// 不显示Tab
				ShowRewardBtn();

				// 拉取排行榜数据
				PullRankList(0);
			}
		}

		/// <summary>
		/// Tabs are shown only for two or more types. Otherwise the bar is hidden and its child
		/// count is cut to zero.
		/// </summary>
		private void ShowTabInfos()
        {
			var count = mRankTypes.Count;
			if (count > 1)
            {
				mGoBottomTabs.SetActive(true);
				mTabGroupControllerBottomTabs.RefreshChildCount(count);
			}
			else
            {
				mGoBottomTabs.SetActive(false);
				mTabGroupControllerBottomTabs.RefreshChildCount(0);
			}
		}
		
        /// <summary>
        /// The scroll list holds every entry after the first three, which go to the podium. For
        /// example, 10 entries give 7 list rows while the podium shows entries 0 to 2. With 2
        /// entries the list is empty and the third podium slot gets a blank RankSlotItemData. The
        /// info button appears only when the board config has a nonzero RuleTip.
        /// </summary>
        protected override void ShowRankInfo(bool needRefill = true)
        {
			mLoopVerticalScrollRectList.totalCount = Math.Max(mRankItemDatas.Count - 3, 0);
			mLoopVerticalScrollRectList.RefreshCells(needRefill);
			mBtnBtnInfo.SetActive((Cfg.CRankCfg.I(mRankType)?.RuleTip ?? 0) > 0);
			mTop1.Show(mRankType, mRankItemDatas.Count > 0 ? mRankItemDatas[0] : new RankSlotItemData(), mIsGloryRank);
            mTop2.Show(mRankType, mRankItemDatas.Count > 1 ? mRankItemDatas[1] : new RankSlotItemData(), mIsGloryRank);
            mTop3.Show(mRankType, mRankItemDatas.Count > 2 ? mRankItemDatas[2] : new RankSlotItemData(), mIsGloryRank);
		}

        protected override void OnHidden()
        {
			base.OnHidden();
			// 释放三个slot资源
			mTop1.Hide();
            mTop2.Hide();
            mTop3.Hide();
		}

        /// <summary>
        /// Selects the board at tab index obj. For glory-mode boards that are not in
        /// GloryRankHashSet, the rank id comes from the player's current activity id instead of the
        /// window data.
        /// </summary>
        private void OnClickTab(int obj)
        {
			// 仅存在一个跳过
			if (mRankTypes.Count <= 1)
            {
				return;
            }

			// The drag state is released before the range check, so even an out-of-range index
			// ends any drag in progress.
			mScrollHelper.ReleaseDragState();
			if (obj < 0 || obj >= mRankTypes.Count)
			{
				return;
			}
			
			mRankType = mRankTypes[obj];
			// 聚义光荣榜tab切换特殊处理
			if (mIsGloryRank && !Const.RankType.GloryRankHashSet.Contains(mRankType))
            {
				var activityId = Logic.G.Player.GetMeta<Logic.ExpdMeta>().ExpdActivityID;
                mRankId = activityId;
			}
			else
            {
				mRankId = Data.RankID;
			}

			ShowRewardBtn();
			mGARBEZOTextTableTitle.text = Cfg.CRankCfg.I(mRankType).RankName;
			
			mIndex = obj;
			// Clearing the cache and redrawing empties the podium and the list, so rows of the
			// previous board are not shown while page 0 of the new board is requested.
			mRankItemDatas.Clear();
			ShowRankInfo();

			PullRankList(0);
		}

		/// <summary>
		/// The button shows for activity types in ShowRewardBtnInRank. For other types it shows
		/// when the board config has mail rewards or a nonzero daily or weekly reward group. A
		/// missing config leaves it hidden.
		/// </summary>
		private void ShowRewardBtn()
        {
			var showRewardBtn = Const.ActivityConst.ShowRewardBtnInRank.Contains(Data.ActivityType);
			if (!showRewardBtn)
            {
				var rankCfg = Cfg.CRankCfg.I(mRankType);
                if (rankCfg != null)
                {
                    if (rankCfg.NeedSendMailReward || rankCfg.DailyRewardGroup != 0 || rankCfg.WeekRewardGroup != 0)
                    {
						showRewardBtn = true;
                    }
                }
            }
			mBtnReward.SetActive(showRewardBtn);
		}

		private void BindTabData(int index, UIRankTabSlotItem tabSlotItem)
        {
        }

        /// <summary>
        /// A null entry or an id of 0 counts as having no own rank. In that case the background
        /// shows, and the no-guild text also shows when the board is a union board.
        /// </summary>
        protected override void ShowSelfRank(RankSlotItemData slotItemData)
        {
			UIHelper.ShowSelfRank(slotItemData, mGoMyRank, mUIRankTemplateSlotItem, mRankType);

			var show = slotItemData == null || slotItemData.id == 0;
            mGoTxtNoGuild.SetActive(Const.RankType.UnionRankTypes.Contains(mRankType) && show);
			mGoBg.SetActive(show);
        }

        void OnBtnReturnBtnTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
		/// <summary>
		/// The arrows wrap around. With 4 types, left from index 0 goes to 3, and right from index
		/// 3 goes to 0. Both read mIndex, which OnShown and OnClickTab set.
		/// </summary>
		void OnBtnLeftTrigger(GameObject go, PointerEventData data)
		{
			var index = mIndex - 1;
			if (index < 0)
			{
				index = this.mRankTypes.Count - 1;
			}
			mTabGroupControllerBottomTabs.SwitchTab(index);
		}
		void OnBtnRightTrigger(GameObject go, PointerEventData data)
		{
			var index = mIndex + 1;
			if (index >= this.mRankTypes.Count)
			{
				index = 0;
			}
			mTabGroupControllerBottomTabs.SwitchTab(index);
		}
		/// <summary>
		/// Repeats the visibility test of ShowRewardBtn to choose what to open. For listed activity
		/// types, only type 8 opens the activity reward view and the other listed types do nothing.
		/// Otherwise the reward list window opens for the current board when its config has
		/// rewards.
		/// </summary>
		void OnBtnRewardTrigger(GameObject go, PointerEventData data)
		{
			// 活动奖励
			if (Const.ActivityConst.ShowRewardBtnInRank.Contains(Data.ActivityType))
            {
				if (Data.ActivityType == 8)
				{
					// 显示活动奖励
					UIHelper.ShowActivityExerciseReward(Data.ActivityID, UIActvExerciseRewardType.Rank);
				}
			}
			else
            {
				// 邮件奖励
				var showRewardBtn = false;
				var rankCfg = Cfg.CRankCfg.I(mRankType);
                if (rankCfg != null)
                {
                    if (rankCfg.NeedSendMailReward || rankCfg.DailyRewardGroup != 0 || rankCfg.WeekRewardGroup != 0)
                    {
                        showRewardBtn = true;
                    }
                }

				if (showRewardBtn)
				{
					WndMgr.Show<UIRankRewardVarious>(new UIRankRewardVariousData { RankType = mRankType });
				}
            }
		}
		void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
        {
			UIHelper.ShowRankRuleInfo(mRankType);
		}

		/// <summary>
		/// Podium widgets are created in OnLoad, filled by ShowRankInfo and hidden in OnHidden.
		/// </summary>
		private TopChartTemplate mTop1;
        private TopChartTemplate mTop2;
        private TopChartTemplate mTop3;

		private List<int> mRankTypes = new List<int>();//能显示的排行榜type
		/// <summary>
		/// Position of the selected tab within mRankTypes, which the arrow handlers read to wrap
		/// around.
		/// </summary>
		private int mIndex;
		private bool mIsGloryRank = false;	// 是否是聚义光荣榜
		/// <summary>
		/// This season's glory board list, read again on each show.
		/// </summary>
		private IReadOnlyList<int> mGloryRankTypes;

		/// <summary>
		/// Empty widget type, used only as the type argument of the tab bar's refresh event.
		/// </summary>
		private class UIRankTabSlotItem : UIWidget
		{
			public UIRankTabSlotItem()
			{
			}

			public UIRankTabSlotItem(GameObject go)
			{
				GameObject = go;
			}

			private void OnAutoLoad()
			{
			}

			protected override void OnLoad()
			{
				OnAutoLoad();
			}
		}
    }
}
