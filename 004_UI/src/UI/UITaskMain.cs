/*
 * Hosts the task tabs and shows the daily or guide task panel as a sub window under Root/Pages. On
 * show, Refresh asks UIHelper whether guide and daily tasks can be received. If both can, it
 * builds the tab strip and picks a tab; if only one can, it clears the tabs and opens that panel
 * directly. Tab clicks map the index through TaskConst.PageTypes to a panel, which opens unless it
 * is already active. A guide chapter change reruns Refresh once all guide tasks are complete.
 */
namespace UI
{
	using GameEvent;
	using Logic;
	using GARBEZO;
	using GARBEZO.UI;
	using Identifier = GameCommon.IdentifierAttribute;
	using UIDescribe = UIDescribeAttribute;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;
	using UnityEngine;
	using EventTriggerType = GARBEZO.EventTriggerType;


	#region define

	#endregion

	/// <summary>
	/// 任务挑战Main
	/// </summary>
	[Identifier(309075516)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Task/UITaskMain.prefab", "Window", UILabel.MiddleSceneTab)]
	public class UITaskMain : UIBase
	{
		#region members

		protected GameObject mGoPages;
		protected TabGroupController mTabGroupController;
		protected GameObject mBtnClose;

		#endregion

		#region ui event

		private void OnAutoLoad()
		{
			mGoPages = GameObject.FindByFullPath("Root/Pages");
			mTabGroupController = GameObject.GetComponent<TabGroupController>("Root/Tab");
			UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/btn_close", OnBtnCloseTrigger, out mBtnClose);
		}

		#endregion

		protected override void OnLoad()
		{
			OnAutoLoad();
			// Each tab gets its red point as it is created, and any tab click opens the matching
			// sub panel.
			mTabGroupController.AddInitItemEvent(OnInitTab);
			mTabGroupController.AddAnyButtonClickEvent(OnClickTab);
		}

		protected override void OnShown()
		{
			base.OnShown();
			Refresh();
		}

		protected override void RegisterEvent()
		{
			// The handler receives the new and old chapter ids. UnregisterEvent removes the
			// handlers registered with this window as owner.
			EventMgr.I.RegisterEvent<int, int>(TEventType.GuideTaskCurChapterChanged, OnGuideTaskCurChapterChanged, this);
		}

		protected override void UnregisterEvent()
		{
			EventMgr.I.UnregisterEvent(this);
		}

		private void OnInitTab(int index, GameObject go)
		{
			// Tab order follows the PageTypes array. Page types other than the two listed get no
			// red point.
			var tabType = GameCommon.Const.TaskConst.PageTypes[index];
			switch (tabType)
			{
				case GameCommon.Const.TaskConst.TASK_PAGE_DAILY_TASK:
				{
					RedPointComponentHelper.AddRedPoint(go, Red.RedPointType.DailyTask, redPointMode: Red.RedPointMode.Point);
					break;
				}
				case GameCommon.Const.TaskConst.TASK_PAGE_GUIDE_TASK:
				{
					RedPointComponentHelper.AddRedPoint(go, Red.RedPointType.NewbieTask, redPointMode: Red.RedPointMode.Point);
					break;
				}
			}
		}

		private void OnClickTab(int index)
		{
			var pageType = GameCommon.Const.TaskConst.PageTypes[index];
			OpenSubPanel(pageType);
		}

		private void OpenSubPanel(int pageType)
		{
			switch (pageType)
			{
				case GameCommon.Const.TaskConst.TASK_PAGE_DAILY_TASK:
				{
					var wnd = WndMgr.Get<UIDailyTask>();
					// Skips reopening when the panel exists and is active, so clicking the current
					// tab does not show it again.
					if (wnd == null || !wnd.IsActive)
					{
						ShowSub(typeof(UIDailyTask), mGoPages.transform, null, true);
					}
					break;
				}
				case GameCommon.Const.TaskConst.TASK_PAGE_GUIDE_TASK:
				{
					var wnd = WndMgr.Get<UIGuideTask>();
					if (wnd == null || !wnd.IsActive)
					{
						ShowSub(typeof(UIGuideTask), mGoPages.transform, null, true);
					}
					break;
				}
			}
		}

		private void Refresh()
		{
			// Each query reports whether its kind of task can be received, plus hints used below
			// to pick the starting tab. The third guide output is discarded.
			var isCanReceiveGuideTask = UIHelper.GetRecommendGuideTask(out var useFirstChapter1TaskType1, out var hasUncompletedGuideTask, out _);
			var isCanReceiveDailyTask = UIHelper.GetRecommendDailyTask(out var useFirstTaskType1, out var recommendTask);
			if (isCanReceiveGuideTask && isCanReceiveDailyTask)
			{
				if (useFirstChapter1TaskType1)
				{
					// With zero tab children the strip is empty, and the daily panel opens without
					// any tab switch.
					mTabGroupController.RefreshChildCount(0);
					OpenSubPanel(GameCommon.Const.TaskConst.TASK_PAGE_DAILY_TASK);
				}
				else
				{
					// Both kinds are available, so one tab per PageTypes entry is built. The guide
					// tab is chosen when guide tasks remain uncompleted, or when the daily hint
					// prefers the first task and the recommended task is null or has a non-zero
					// state. Otherwise the daily tab is chosen.
					mTabGroupController.RefreshChildCount(GameCommon.Const.TaskConst.PageTypes.Length);
					if (hasUncompletedGuideTask)
					{
						var tabIndex = GameCommon.Const.TaskConst.GetPageTypeIndex(GameCommon.Const.TaskConst.TASK_PAGE_GUIDE_TASK);
						mTabGroupController.SwitchTab(tabIndex);
					}
					else if (useFirstTaskType1 && (recommendTask == null || recommendTask.state != 0))
					{
						var tabIndex = GameCommon.Const.TaskConst.GetPageTypeIndex(GameCommon.Const.TaskConst.TASK_PAGE_GUIDE_TASK);
						mTabGroupController.SwitchTab(tabIndex);
					}
					else
					{
						var tabIndex = GameCommon.Const.TaskConst.GetPageTypeIndex(GameCommon.Const.TaskConst.TASK_PAGE_DAILY_TASK);
						mTabGroupController.SwitchTab(tabIndex);
					}
				}
			}
			else if (isCanReceiveGuideTask)
			{
				// Only guide tasks can be received, so the tabs are cleared and the guide panel
				// opens directly. If neither kind can be received, nothing is opened.
				mTabGroupController.RefreshChildCount(0);
				OpenSubPanel(GameCommon.Const.TaskConst.TASK_PAGE_GUIDE_TASK);
			}
			else if (isCanReceiveDailyTask)
			{
				mTabGroupController.RefreshChildCount(0);
				OpenSubPanel(GameCommon.Const.TaskConst.TASK_PAGE_DAILY_TASK);
			}
		}

		private void OnGuideTaskCurChapterChanged(int chapterCfgID, int oldChapterCfgID)
		{
			// Refresh reruns only once every guide task is complete, so a chapter change mid-guide
			// leaves the current layout in place.
			if (G.Player.GetMeta<GuideTaskMeta>().IsCompleteAll)
			{
				Refresh();
			}
		}

		private void OnBtnCloseTrigger(GameObject go, PointerEventData data)
		{
			CloseSelf();
		}
	}
}
