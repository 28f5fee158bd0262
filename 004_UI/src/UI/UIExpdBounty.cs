/*
 * Shows one activity's bounty tasks in a looping vertical list: first a fixed number of personal
 * task slots taken from the CActvBounty content config (TaskGroupNum), then the union's shared
 * tasks. OnLoad finds the nodes and creates the list with BindItemData as the cell binder. OnShown
 * reads the activity ids from Data, sets the header and red points, and CheckUnionInfo either
 * shows the no-alliance view or requests union task data. RefreshView, which redraws the list, the
 * union score bar and the current-task panel, runs only when an OnRefreshActivityBountyUnionData
 * event arrives for this activity. Each BountyItem cell listens for task events itself and redraws
 * only when an event matches its activity and index. The current-task panel keeps its task in
 * mTaskId, mIndex and mIsUnionTask, and its receive and jump buttons reuse those fields.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameEvent;
using Red;
using Logic;
using GameCommon;
using alteria;

namespace UI
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine.SceneManagement;
	using Cfg = GameCommon.Cfg;
	
	[UIDescribe("Assets/Res/UI/Prefab/ActvExpdBounty/UIExpdBounty.prefab", "Window", UILabel.__ABOVE_GMLOAD)]
	[GameCommon.Identifier(1119323409)]
	public class UIExpdBounty : UIBase<UIActivityData>
	{
		private long mActivityId;
		private int mActivityCfgId;
		/// <summary>
		/// Key into CActvBounty, which supplies the slot count, the union integral per round and
		/// the union reward, so every method that reads that config depends on this value.
		/// </summary>
		private int mContentId;
		/// <summary>
		/// Slot key of the current personal task. RefreshTaskNowView sets it from the playerTask
		/// dictionary key, and player reward claims send it. It is not updated when a union task
		/// becomes current.
		/// </summary>
		private int mIndex;
		/// <summary>
		/// RankID from the CActvOnline config, or 0 when that config is absent. A value of 0 hides
		/// the Rank button and blocks opening the rank view.
		/// </summary>
		private int mRank;
		/// <summary>
		/// Task shown in the TaskNow panel. A value of 0 or less means there is no current task,
		/// and the panel is then hidden.
		/// </summary>
		private int mTaskId;
		private bool mIsUnionTask;
		private UIBtnGift mUIBtnGift;
		private UIBtnProperty mUIBtnProperty;
		private DailyGift mDailyGift;

		/// <summary>
		/// A reusable list cell that binds either a personal task slot or a union task. It keeps
		/// enough of the bound data to redraw itself when task events arrive.
		/// </summary>
		[UINodeDescribe(typeof(UIExpdBounty), "Root/Animation/Loop Vertical Scroll Rect/Viewport/Content/Task")]
		class BountyItem : UIWidget
		{
			private long mActivityId;
			private bool mIsUnionTask;
			/// <summary>
			/// For personal tasks this is the slot index, which equals the list index. For union
			/// tasks it is the index field of the union task data, which the event handlers also
			/// use as its position in taskDatas.
			/// </summary>
			private int mIndex;
			private int mTaskId;
			private int mContentId;
			/// <summary>
			/// Only union task data sets this field and mPlayerId. BindPlayerTaskData resets both
			/// to 0 so that a reused cell does not keep a union task's owner or end time.
			/// </summary>
			private long mEndTime;
			private UIPlayerAvatar mPlayerAvatar;
			private long mPlayerId;

			private GameObject mGoRootItem;
			private GameObject mGoIcon;
			private GameObject mGoTitle;
			private GameObject mGoStar;
			private GameObject mGoTimeImg;
			private GameObject mGoTime;
			private GameObject mGoUIPlayerAvatar;
			private GameObject mGoMe;
			private GameObject mGoEffect;
			private GameObject mGoExclusiveBg;
			private GameObject mGoBg;
			private GameObject mGoIntegral;
			private GameObject mGoChooseBg;
			private GARBEZOImage mGARBEZOImageIcon;
			private ChildGroupController mChildGroupControllerStar;
			private GARBEZOText mGARBEZOTextTime;
			private GARBEZOImage mGARBEZOImageImg;
			private GARBEZOText mGARBEZOTextNum;
			private GARBEZOText mGARBEZOTextHide;
			private GameObject mBtnGameObject;

			public BountyItem()
			{
			}

			public BountyItem(GameObject go)
			{
				base.GameObject = go;
			}

			public GameObject GoRootItem => mGoRootItem;
			public GameObject GoIcon => mGoIcon;
			public GameObject GoTitle => mGoTitle;
			public GameObject GoStar => mGoStar;
			public GameObject GoTimeImg => mGoTimeImg;
			public GameObject GoTime => mGoTime;
			public GameObject GoUIPlayerAvatar => mGoUIPlayerAvatar;
			public GameObject GoMe => mGoMe;
			public GameObject GoEffect => mGoEffect;
			public GameObject GoExclusiveBg => mGoExclusiveBg;
			public GameObject GoBg => mGoBg;
			public GameObject GoIntegral => mGoIntegral;
			public GameObject GoChooseBg => mGoChooseBg;
			public GARBEZOImage GARBEZOImageIcon => mGARBEZOImageIcon;
			public ChildGroupController ChildGroupControllerStar => mChildGroupControllerStar;
			public GARBEZOText GARBEZOTextTime => mGARBEZOTextTime;
			public GARBEZOImage GARBEZOImageImg => mGARBEZOImageImg;
			public GARBEZOText GARBEZOTextNum => mGARBEZOTextNum;
			public GARBEZOText GARBEZOTextHide => mGARBEZOTextHide;
			public GameObject BtnGameObject => mBtnGameObject;

			/// <summary>
			/// OnAutoLoad must run first because the avatar widget is created on the
			/// mGoUIPlayerAvatar node that it finds.
			/// </summary>
			protected override void OnLoad()
			{
				OnAutoLoad();
				mPlayerAvatar = (UIPlayerAvatar)base.WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
			}

			/// <summary>
			/// Stops the countdown that RefreshView starts on empty slots, so a hidden cell stops
			/// updating its time text.
			/// </summary>
			protected override void OnHide()
			{
				base.OnHide();
				UIHelper.StopTiming(mGARBEZOTextTime);
			}

			/// <summary>
			/// Every cell receives every broadcast of these events and filters them itself by
			/// activity id, task kind and index.
			/// </summary>
			protected override void RegisterEvent()
			{
				base.RegisterEvent();
				EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityBountyUnionTaskData, OnRefreshActivityBountyUnionTaskData, this);
				EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityBountyPlayerTaskData, OnRefreshActivityBountyPlayerTaskData, this);
				EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
			}

			protected override void UnregisterEvent()
			{
				base.UnregisterEvent();
				EventMgr.I.UnregisterEvent(this);
			}

			/// <summary>
			/// playerTaskData may be null for a slot with no data, which gives mTaskId 0 and the
			/// countdown view. BindItemData passes the same value as index and itemIndex, and
			/// itemIndex only drives the vertical offset.
			/// </summary>
			public void BindPlayerTaskData(long activityId,ActivityBountyTaskData playerTaskData,int index,int contentId ,int itemIndex)
			{
				mActivityId = activityId;
				mIsUnionTask = false;
				mIndex = index;
				mContentId = contentId;
				mPlayerId = 0;
				mEndTime = 0;
				RefreshRootItem(itemIndex);
				UpdatePlayerTaskInfo(playerTaskData);
				RefreshView();
			}

			/// <summary>
			/// The index, end time and owner id are not parameters. UpdateUnionTaskInfo takes all
			/// three from the union task data.
			/// </summary>
			public void BindUnionTaskData(long activityId, ActivityBountyUnionTaskData unionTaskData,int contentId,int itemIndex)
			{
				mActivityId = activityId;
				mIsUnionTask = true;
				mContentId = contentId;
				RefreshRootItem(itemIndex);
				UpdateUnionTaskInfo(unionTaskData);
				RefreshView();
			}
			
			private void UpdatePlayerTaskInfo(ActivityBountyTaskData playerTaskData)
			{
				// A null slot maps to task id 0, which RefreshView treats as an empty slot.
				mTaskId = playerTaskData?.taskId ?? 0;
			}
			private void UpdateUnionTaskInfo(ActivityBountyUnionTaskData unionTaskData)
			{
				mTaskId = unionTaskData.unionTaskId;
				mIndex = unionTaskData.index;
				mEndTime = unionTaskData.endTime;
				mPlayerId = unionTaskData.playerId;
			}

			/// <summary>
			/// Sub-activity ids are compared with mTaskId, so only the cell that shows that task
			/// redraws.
			/// </summary>
			void OnRefreshSubActivityUI(long activityId, int subId)
			{
				if (activityId != mActivityId || mTaskId != subId)
				{
					return;
				}
				RefreshView();
			}
			void OnRefreshActivityBountyPlayerTaskData(long activityId, int index)
			{
				// A negative index acts as a broadcast. For example, index -1 makes every
				// personal-task cell of this activity re-read its slot, while index 2 reaches only
				// the cell with mIndex 2.
				if (activityId != mActivityId || mIsUnionTask || (index != mIndex && index >= 0))
				{
					return;
				}
				var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
				// When the slot has no entry, GetValueOrDefault yields null and the cell falls
				// back to the empty-slot view.
				UpdatePlayerTaskInfo(act.bountyData.playerTask.GetValueOrDefault(mIndex));
				RefreshView();
			}
			void OnRefreshActivityBountyUnionTaskData(long activityId, int index)
			{
				// Uses the same filter for union cells. Here mIndex is the union data's own index
				// and is used directly as the position in taskDatas.
				if (activityId != mActivityId || !mIsUnionTask || (index != mIndex && index >= 0))
				{
					return ;
				}
				var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
				// When unionData or taskDatas is null the count is taken as zero, so this guard
				// also stops the indexing below in that case.
				if((act.bountyData.unionData?.taskDatas?.Count ?? 0) <= mIndex) return;
				UpdateUnionTaskInfo(act.bountyData.unionData.taskDatas[mIndex]);
				RefreshView();
			}
			private void RefreshView()
			{
				var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
				// True when the task belongs to the local player: either a union task whose
				// playerId equals PlayerID, or a personal slot marked isAccept. It drives the "Me"
				// marker, the highlight and the finish effect.
				var isHaveIndex = mPlayerId == G.PlayerID ||
				                  (!mIsUnionTask && (act?.bountyData?.playerTask?.GetValueOrDefault(mIndex)?.isAccept ?? false));
				mGoIntegral.SetActive(mTaskId > 0);
				mGoTimeImg.SetActive(mTaskId <= 0);
				mGoIcon.SetActive(mTaskId > 0);
				mGoExclusiveBg.SetActive(!mIsUnionTask);
				mGoBg.SetActive(mIsUnionTask);
				mGoTitle.SetActive(!mIsUnionTask && mTaskId > 0);
				mGoMe.SetActive(isHaveIndex && mTaskId > 0);
				mGoChooseBg.SetActive(isHaveIndex && mTaskId > 0);
				// The finish effect needs both ownership and a finished entry for this task id in
				// finishSubItems. A missing entry counts as not finished.
				mGoEffect.SetActive(isHaveIndex && (act?.finishSubItems.GetValueOrDefault(mTaskId)?.finished ?? false));
				
				mGoStar.SetActive(mTaskId > 0);
				mGoTime.SetActive(mTaskId <= 0);
				// A task id of 0 or less is an empty slot. It shows a countdown to
				// BasicMeta.NextDayUpdateUtcTs in place of the icon, stars, title and integral.
				if (mTaskId <= 0)
				{
					UIHelper.StartTiming(mGARBEZOTextTime, G.Player.GetMeta<BasicMeta>().NextDayUpdateUtcTs);
				}
				else
				{
					var taskCfg = Cfg.CActvBountyTask.I(mTaskId);
					// With no config for the task id the method returns here, so the owner name
					// and avatar below are left as last drawn.
					if(taskCfg == null) return;
					
					mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(taskCfg.Integral);
					mChildGroupControllerStar.RefreshChildCount(taskCfg.Star);
					UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, taskCfg.Icon);
				}
				// An owner id of 0 or less means the task has no owner. The text's AsyncReqId is
				// then set to that id and the avatar is hidden. Otherwise the owner's cached basic
				// info fills both the text and the avatar.
				if (mPlayerId <= 0)
				{
					mGARBEZOTextHide.AsyncReqId = mPlayerId;
					mPlayerAvatar.Hide();
				}
				else
				{
					UIHelper.ShowPlayerBasicCacheInfo(mPlayerId, mGARBEZOTextHide, mPlayerAvatar);
				}
			}
			private void RefreshRootItem(int itemIndex)
			{
				// Zigzag layout by list position: even indices sit at y -19 and odd ones at y 10.
				// For example, index 0 gives -19 and index 3 gives 10.
				mGoRootItem.transform.localPosition = new Vector3(0 ,((itemIndex%2==0)?-19 : 10) , 0);
			}
			
			/// <summary>
			/// Clicks on empty slots do nothing. When the task is the player's own and finished,
			/// the click claims the reward and shows an error tip on a non-success code. Any other
			/// click opens UIExpdBountyPop with the task's state.
			/// </summary>
			void OnBtnGameObjectTrigger(GameObject go, PointerEventData data)
			{
				var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
				var isSelf = mPlayerId == G.PlayerID ||
				                  (!mIsUnionTask && (act?.bountyData?.playerTask?.GetValueOrDefault(mIndex)?.isAccept ?? false));
				if (mTaskId <= 0)
				{
					return;
				}
				if (isSelf && (act?.finishSubItems.GetValueOrDefault(mTaskId)?.finished ?? false))
				{
					// A union reward is claimed by activity id alone, while a personal reward also
					// needs the slot index.
					var code = mIsUnionTask
						? G.Player.GetMeta<ActivityMeta>().ReqActivityBountyReceiveUnionTaskRewardReq(mActivityId)
						: G.Player.GetMeta<ActivityMeta>().ReqActivityBountyReceivePlayerTaskRewardReq(mActivityId, mIndex);
					if (code != ErrCodeCommon.ErrCodeSuccess)
					{
						UIHelper.PopErrCodeTips(code);
					}
					return;
				}

				// The popup receives isAccept true for the player's accepted slot and also for any
				// union task that already has an owner, including another player's.
				var isCanCompleteOther = mIsUnionTask && mPlayerId > 0;
				var isAccept = !mIsUnionTask && (act?.bountyData?.playerTask?.GetValueOrDefault(mIndex)?.isAccept ?? false);
				WndMgr.Show<UIExpdBountyPop>(new UIExpdBountyPopData()
				{
					activityId = mActivityId,
					index = mIndex,
					contentId = mContentId,
					taskId = mTaskId,
					isUnionTask = mIsUnionTask,
					playerId = mPlayerId,
					endTime = mEndTime,
					isAccept = isAccept || isCanCompleteOther
				});
			}

			/// <summary>
			/// Paths are relative to the cell root. The click area is Item/GameObject, and its
			/// child "hide" text receives the owner info in RefreshView.
			/// </summary>
			private void OnAutoLoad()
			{
				mGoRootItem = mGo.FindByFullPath("Item");
				mGoIcon = mGo.FindByFullPath("Item/Icon");
				mGoTitle = mGo.FindByFullPath("Item/Title");
				mGoStar = mGo.FindByFullPath("Item/Star");
				mGoTimeImg = mGo.FindByFullPath("Item/TimeImg");
				mGoTime = mGo.FindByFullPath("Item/Time");
				mGoUIPlayerAvatar = mGo.FindByFullPath("Item/UIPlayerAvatar");
				mGoMe = mGo.FindByFullPath("Item/Me");
				mGoEffect = mGo.FindByFullPath("Item/Effect");
				mGoExclusiveBg = mGo.FindByFullPath("Item/ExclusiveBg");
				mGoBg = mGo.FindByFullPath("Item/Bg");
				mGoIntegral = mGo.FindByFullPath("Item/Integral");
				mGoChooseBg = mGo.FindByFullPath("Item/ChooseBg");
				mGARBEZOImageIcon = mGo.GetComponent<global::GARBEZO.UI.GARBEZOImage>("Item/Icon");
				mChildGroupControllerStar = mGo.GetComponent<ChildGroupController>("Item/Star");
				mGARBEZOTextTime = mGo.GetComponent<global::GARBEZO.UI.GARBEZOText>("Item/Time");
				mGARBEZOImageImg = mGo.GetComponent<global::GARBEZO.UI.GARBEZOImage>("Item/Integral/Img");
				mGARBEZOTextNum = mGo.GetComponent<global::GARBEZO.UI.GARBEZOText>("Item/Integral/Num");
				mGARBEZOTextHide = mGo.GetComponent<global::GARBEZO.UI.GARBEZOText>("Item/GameObject/hide");
				mBtnGameObject = mGo.FindByFullPath("Item/GameObject");

				UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, mBtnGameObject, OnBtnGameObjectTrigger, false);
			}
		}
		/// <summary>
		/// Widgets are added after OnAutoLoad assigns their nodes. The scroll factory builds
		/// BountyItem cells from the Task template in mGoItem and calls BindItemData for each index
		/// it shows.
		/// </summary>
		protected override void OnLoad()
		{
			OnAutoLoad();
			mUIBtnGift = (UIBtnGift)base.WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
			mUIBtnProperty = (UIBtnProperty)base.WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
			mDailyGift = (DailyGift)base.WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);

			LoopScrollFactory.Create<BountyItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoItem, BindItemData, base.WidgetContainer);
		}
		protected override void OnShown()
		{
			base.OnShown();
			// The ids are read from Data on every show, so showing the window again with other
			// data switches it to that activity.
			mActivityId = Data.ActivityId;
			mActivityCfgId = Data.CfgId;
			var actMeta = G.Player.GetMeta<ActivityMeta>();
			mContentId = actMeta.GetContentId(mActivityId);
			mRank = Cfg.CActvOnline.I(mActivityCfgId)?.RankID??0;
			UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle, mGARBEZOTextTxtDesc, mGARBEZOTextTxt, mGARBEZOImageBG, null, null, mGoTime);
			
			// The Reward button shows the activity-progress red point. The Box shows the union
			// reward red point in count mode.
			RedPointComponentHelper.AddRedPoint(mBtnReward, RedPointType.ActivityProgress, mActivityId);
			mBtnRank.SetActive(mRank>0);
			RedPointComponentHelper.AddRedPoint(mGoBox, RedPointType.ActivityBountyUnionReward, mActivityId, redPointMode: RedPointMode.Count);
			
			CheckUnionInfo();
		}
		/// <summary>
		/// Without a union, only the NoAlliance view is visible and nothing is requested. With one,
		/// the list, bottom bar and current-task panel are shown, and the union task data request
		/// leads to the event that drives RefreshView.
		/// </summary>
		void CheckUnionInfo()
		{
			var haveUnion = G.Player.GetMeta<UnionMeta>().HaveUnion;
			mGoNoAlliance.SetActive(!haveUnion);
			mGoDown.SetActive(haveUnion);
			mGoLoopVerticalScrollRect.SetActive(haveUnion);
			mGoTaskNow.SetActive(haveUnion);
			if (!haveUnion)
			{
				return;
			}
			G.Player.GetMeta<ActivityMeta>().ReqActivityBountyPullUnionTaskDataReq(mActivityId);
		}
		void RefreshView()
		{
			RefreshTaskView();
			RefreshUnionScore();
			RefreshTaskNowView();
		}
		/// <summary>
		/// The cell count is TaskGroupNum personal slots plus the union task count. For example, 3
		/// slots and 5 union tasks give 8 cells: indices 0 to 2 are slots and 3 to 7 are union
		/// tasks 0 to 4. RefreshCells then rebinds the visible cells through BindItemData.
		/// </summary>
		void RefreshTaskView()
		{
			var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
			var actBounty = Cfg.CActvBounty.I(mContentId);
			if(actBounty == null)
				return ;
			
			var count = actBounty.TaskGroupNum;
			count += act.bountyData?.unionData!=null ? act.bountyData.unionData.taskDatas.Count : 0;
			mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = count;
			mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
		}
		/// <summary>
		/// Score wraps every UnionIntegral points, so the bar shows progress within the current
		/// round. For example, score 2500 with UnionIntegral 1000 shows 500/1000 and a slider value
		/// of 0.5. A non-positive total or score sets the slider to 0, and the label reads 0 when
		/// the total is not positive.
		/// </summary>
		void RefreshUnionScore()
		{
			var score = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId)?.bountyData?.unionData?.score ?? 0 ;
			var actBounty = Cfg.CActvBounty.I(mContentId);
			var all = actBounty?.UnionIntegral??0;
			if (all <= 0 || score <= 0)
			{
				mSliderSlider.value = 0;
			}
			else
			{
				mSliderSlider.value = (score % all) * 1.0f / all;
			}
			var current = all > 0 ? score % all : 0;
			mGARBEZOTextTxt1.text = LocalizationMgr.Format("Text_x/y", UIHelper.ThreeDigitsCommaSeparated(current), UIHelper.ThreeDigitsCommaSeparated(all));
		}
		/// <summary>
		/// Chooses the current task. It takes the first accepted slot in the playerTask
		/// dictionary's enumeration order, and a non-null unionTaskData then overrides it. mTaskId
		/// is reset first, so no match hides the panel.
		/// </summary>
		void RefreshTaskNowView()
		{
			if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
			{
				return;
			}
			var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
			mTaskId = 0;
			if ((act.bountyData.playerTask?.Count ?? 0) > 0)
			{
				foreach (var playerTask in act.bountyData.playerTask)
				{
					if (playerTask.Value.isAccept)
					{
						mTaskId = playerTask.Value.taskId;
						mIndex = playerTask.Key;
						mIsUnionTask = false;
						break;
					}
				}
			}

			if (act.bountyData.unionTaskData != null)
			{
				mTaskId = act.bountyData.unionTaskData.unionTaskId;
				mIsUnionTask = true;
			}
			mGoTaskNow.SetActive(mTaskId > 0);
			if (mTaskId <= 0)
			{
				return;
			}
			var taskCfg = Cfg.CActvBountyTask.I(mTaskId);
			if(taskCfg == null) return;
			// The jump button needs an unfinished task and either a configured Jump id or a
			// passing CheckTaskJump.
			var isCanTaskJump = taskCfg.Jump > 0 || UIHelper.CheckTaskJump(taskCfg);
			var isFinish = act.finishSubItems.GetValueOrDefault(mTaskId)?.finished ?? false;
			mBtnUIBtnTaskCommon.SetActive(!isFinish&&isCanTaskJump && mTaskId > 0);
			UIHelper.SetImageWithDisplayKey(mGARBEZOImageTaskImg, taskCfg.Icon);
			mChildGroupControllerStar.RefreshChildCount(taskCfg.Star);

			// Progress is GetSubActivityProgress over the config Count. For example, 3 of 10 sets
			// the slider to 0.3 and the label to "3/10". The Receive button appears only once the
			// task is finished.
			var num = G.Player.GetMeta<ActivityMeta>().GetSubActivityProgress(mActivityId,mTaskId);
			var count = taskCfg.Count;
			mSliderTaskSlider.value = (num * 1.0f) / count;
			mGARBEZOTextTaskTxt.text = LocalizationMgr.Format("Text_x/y", UIHelper.ThreeDigitsCommaSeparated(num), UIHelper.ThreeDigitsCommaSeparated(count));
			mGARBEZOTextNum.text = UIHelper.ThreeDigitsCommaSeparated(taskCfg.Integral);
			mGARBEZOTextTaskTitle.text = UIHelper.GetTaskDesc(taskCfg);
			mBtnUIBtnReceive.SetActive(isFinish);
		}
		
		/// <summary>
		/// Negative indices are ignored. Indices below TaskGroupNum bind the slot with the same
		/// index, which is null when it has no data. Higher indices bind union task index minus
		/// TaskGroupNum, so TaskGroupNum 3 and index 5 bind taskDatas[2]. An out-of-range index or
		/// missing union data leaves the cell's previous binding.
		/// </summary>
		void BindItemData(BountyItem model , int index)
		{

			if (index < 0)
			{
				return;
			}
			var act = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
			var actBounty = Cfg.CActvBounty.I(mContentId);
			if (actBounty == null)
				return ;
			if (index < actBounty.TaskGroupNum)
			{
				model.BindPlayerTaskData(mActivityId,act.bountyData?.playerTask?.GetValueOrDefault(index),index, mContentId,index);
			}
			else
			{
				if (act.bountyData?.unionData == null)
				{
					return;
				}
				if (index >= actBounty.TaskGroupNum + act.bountyData.unionData.taskDatas.Count)
				{
					return ;
				}
				model.BindUnionTaskData(mActivityId, act.bountyData.unionData.taskDatas[index-actBounty.TaskGroupNum], mContentId,index);
			}
		}
		protected override void OnHidden()
		{
			base.OnHidden();
		}

		/// <summary>
		/// Union data events redraw the whole window. Task and sub-activity events redraw only the
		/// current-task panel, because the cells refresh themselves.
		/// </summary>
		protected override void RegisterEvent()
		{
			base.RegisterEvent();
			EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityBountyUnionData,OnRefreshActivityBountyUnionData , this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityBountyUnionTaskData, OnRefreshActivityBountyUnionTaskData, this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityBountyPlayerTaskData, OnRefreshActivityBountyPlayerTaskData, this);
			EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
		}

		protected override void UnregisterEvent()
		{
			base.UnregisterEvent();
			EventMgr.I.UnregisterEvent(this);
		}

		void OnRefreshActivityBountyUnionData(long activityId)
		{
			if (activityId != mActivityId)
			{
				return;
			}
			RefreshView();
		}
		void OnRefreshActivityBountyPlayerTaskData(long activityId, int index)
		{
			if (activityId != mActivityId)
			{
				return;
			}
			RefreshTaskNowView();
		}
		void OnRefreshSubActivityUI(long activityId, int subId)
		{
			// Only progress for the panel's current task redraws it.
			if (activityId != mActivityId || mTaskId != subId)
			{
				return;
			}
			RefreshTaskNowView();
		}
		
		void OnRefreshActivityBountyUnionTaskData(long activityId, int index)
		{
			if (activityId != mActivityId)
			{
				return;
			}
			RefreshTaskNowView();
		}
		void OnBtnBtnInfoTrigger(GameObject go, PointerEventData data)
		{
			UIHelper.ShowActivityRuleInfo(mActivityCfgId);
		}

		/// <summary>
		/// Without a union the player gets a join tip. Otherwise the rank view opens only when the
		/// config has a RankID.
		/// </summary>
		void OnBtnRankTrigger(GameObject go, PointerEventData data)
		{
			if (!G.Player.GetMeta<UnionMeta>().HaveUnion)
			{
				UIHelper.PopTips("Text_Need_Join_Alliance");
				return;
			}
			if (mRank > 0)
			{
				UIHelper.ShowActivityRank(mActivityId);
			}
		}
		void OnBtnRewardTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIExpdBountyReward>(Data);
		}
		void OnBtnUIBtnCommonTrigger(GameObject go, PointerEventData data)
		{
			WndMgr.Show<UIAllianceList>();
		}
		/// <summary>
		/// A positive Jump id with a CItemObtain entry uses the item-obtain jump. Otherwise,
		/// including when that entry is missing, the handler falls back to FunctionJump.TaskJump.
		/// </summary>
		void OnBtnUIBtnTaskCommonTrigger(GameObject go, PointerEventData data)
		{
			var taskCfg = Cfg.CActvBountyTask.I(mTaskId);
			if (taskCfg != null)
			{
				if (taskCfg.Jump > 0)
				{
					var cfg = Cfg.CItemObtain.I(taskCfg.Jump);
					if (cfg != null)
					{
						UIHelper.ItemObtainFunctionJump(cfg, true);
						return;
					}
				}

				GameApp.I.GetModule<FunctionJump>().TaskJump(taskCfg);
			}
		}
		/// <summary>
		/// Re-checks the finished state before sending, so a click while the task is unfinished
		/// does nothing. It uses the same union/personal split as the cell click.
		/// </summary>
		void OnBtnUIBtnReceiveTrigger(GameObject go, PointerEventData data)
		{
			var actMeta = G.Player.GetMeta<ActivityMeta>();
			if (!(actMeta.GetActivityData(mActivityId)?.finishSubItems.GetValueOrDefault(mTaskId)?.finished ?? false))
			{
				return;
			}
			var code = mIsUnionTask
				? actMeta.ReqActivityBountyReceiveUnionTaskRewardReq(mActivityId)
				: actMeta.ReqActivityBountyReceivePlayerTaskRewardReq(mActivityId, mIndex);
			if (code != ErrCodeCommon.ErrCodeSuccess)
			{
				UIHelper.PopErrCodeTips(code);
				return;
			}
		}
		void OnBtnBoxTrigger(GameObject go, PointerEventData data)
		{
			var actMeta = G.Player.GetMeta<ActivityMeta>();
			var act = actMeta.GetActivityData(mActivityId);
			var actBounty = Cfg.CActvBounty.I(mContentId);
			if (actBounty == null)
				return;
			
			// Rounds earned is union score divided by UnionIntegral in integer division. Once
			// rewardRoundNum reaches that count, the box only shows a reward preview tip. For
			// example, score 2500 with integral 1000 earns 2 rounds: rewardRoundNum 1 claims,
			// while 2 shows the tip.
			if (act.bountyData.rewardRoundNum >= (act.bountyData.unionData?.score ?? 0) / actBounty.UnionIntegral)
			{
				var rectTransform = this.mGoBox.transform as RectTransform;
				// The tip's icon comes from the first preview item of UnionReward.
				var itemId = ItemUtils.GetItemCfgID(GameCommon.Endow.EndowHelper.GetPreviewEndowItems(actBounty.UnionReward, false)[0].itemID);
				UIBubbleTip.ShowRewardItemTips(itemId, actBounty.UnionReward, ArrowDir.Left, rectTransform);
			}
			else
			{
				var code = actMeta.ReqActivityBountyReceiveUnionRewardReq(mActivityId);
				if (code != ErrCodeCommon.ErrCodeSuccess)
				{
					UIHelper.PopErrCodeTips(code);
					return;
				}
			}
		}

		/// <summary>
		/// Paths are relative to the window root. AddListener also outputs each button's object
		/// into its mBtn field, which OnShown and RefreshTaskNowView use for red points and
		/// visibility.
		/// </summary>
		private void OnAutoLoad()
		{
			mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
			mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
			mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
			mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
			mGoLoopVerticalScrollRect = GameObject.FindByFullPath("Root/Animation/Loop Vertical Scroll Rect");
			mGoBox = GameObject.FindByFullPath("Root/Animation/Down/Box");
			mGoItem = GameObject.FindByFullPath("Root/Animation/Loop Vertical Scroll Rect/Viewport/Content/Task");
			mGoNoAlliance = GameObject.FindByFullPath("Root/Animation/NoAlliance");
			mGoTaskNow = GameObject.FindByFullPath("Root/Animation/TaskNow");
			mGoDown = GameObject.FindByFullPath("Root/Animation/Down");
			mGARBEZOTextTxtDesc = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
			mGARBEZOTextTxtTitle = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
			mGARBEZOTextTxt = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
			mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<global::UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Loop Vertical Scroll Rect");
			mSliderSlider = GameObject.GetComponent<global::UnityEngine.UI.Slider>("Root/Animation/Down/Slider");
			mGARBEZOImageBG = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOImage>("Root/BG");
			mGARBEZOTextTxt1 = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/Down/Slider/Txt");
			mGARBEZOImageTaskImg = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOImage>("Root/Animation/TaskNow/Task/Mask/Img");
			mChildGroupControllerStar = GameObject.GetComponent<ChildGroupController>("Root/Animation/TaskNow/Task/Star");
			mGARBEZOTextTaskTitle = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/TaskNow/Title");
			mSliderTaskSlider = GameObject.GetComponent<global::UnityEngine.UI.Slider>("Root/Animation/TaskNow/Slider");
			mGARBEZOTextTaskTxt = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/TaskNow/Slider/Txt");
			mGARBEZOTextNum = GameObject.GetComponent<global::GARBEZO.UI.GARBEZOText>("Root/Animation/TaskNow/Integral/Num");

			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Down/Box", OnBtnBoxTrigger, out mBtnBox);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Rank", OnBtnRankTrigger, out mBtnRank);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/Reward", OnBtnRewardTrigger, out mBtnReward);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/NoAlliance/UIBtnCommon", OnBtnUIBtnCommonTrigger, out mBtnUIBtnCommon);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/TaskNow/UIBtnCommon", OnBtnUIBtnTaskCommonTrigger, out mBtnUIBtnTaskCommon);
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/TaskNow/UIBtnReceive", OnBtnUIBtnReceiveTrigger, out mBtnUIBtnReceive);
		}
		
		protected GameObject mGoTime;
		protected GameObject mGoUIBtnGift;
		protected GameObject mGoUIBtnProperty;
		protected GameObject mGoDailyGift;
		protected GameObject mGoLoopVerticalScrollRect;
		protected GameObject mGoBox;
		protected GameObject mGoItem;
		protected GameObject mGoNoAlliance;
		protected GameObject mGoTaskNow;
		protected GameObject mGoDown;
		protected GARBEZOText mGARBEZOTextTxtDesc;
		protected GARBEZOText mGARBEZOTextTxtTitle;
		protected GARBEZOText mGARBEZOTextTxt;
		protected LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
		protected Slider mSliderSlider;
		protected GARBEZOImage mGARBEZOImageBG;
		protected GARBEZOText mGARBEZOTextTxt1;
		protected GARBEZOImage mGARBEZOImageTaskImg;
		/// <summary>
		/// This field and mGARBEZOTextNum below belong to the TaskNow panel. They are separate from
		/// the BountyItem fields that have the same names.
		/// </summary>
		protected ChildGroupController mChildGroupControllerStar;
		protected GARBEZOText mGARBEZOTextTaskTitle;
		protected Slider mSliderTaskSlider;
		protected GARBEZOText mGARBEZOTextTaskTxt;
		protected GARBEZOText mGARBEZOTextNum;
		protected GameObject mBtnBtnInfo;
		protected GameObject mBtnBox;
		protected GameObject mBtnRank;
		protected GameObject mBtnReward;
		protected GameObject mBtnUIBtnCommon;
		protected GameObject mBtnUIBtnTaskCommon;
		protected GameObject mBtnUIBtnReceive;
	}
}
