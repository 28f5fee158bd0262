/*
 * Shows the exploration map as a scrollable list with one child widget per gathering group ID from
 * the CGathering config. RefreshQuest sets the child count to the number of group IDs, and
 * OnRefreshBar, registered in OnLoad, binds each child index to the group ID at that position.
 * Unlock, level, troop and quest-view events all lead to the same recount, or to an unlock
 * animation. Hiding drops the count to 0. The window can only be shown while the Adventure
 * function is unlocked.
 */
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GameCommon;
using Const = GameCommon.Const;
using GameCommon.Cfg;
using System.Collections.Generic;
using Game.Extensions;
using Logic;
using Red;

namespace UI
{
	[GameCommon.Identifier(2005179474)]
	[UIDescribeAttribute("Assets/Res/UI/Prefab/Quest/UIExplore.prefab", "Window", (UILabel)3)]
	public class UIExplore : UIBase
	{
		protected UnityEngine.GameObject mGoMap;
		protected UnityEngine.GameObject mGoIsland1;
		protected ChildGroupController mChildGroupControllerMap;
		protected UnityEngine.UI.ScrollRect mScrollRect;
		protected UnityEngine.GameObject mBtnBtnClose;

		void OnAutoLoad()
		{
			mGoMap = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Explore/Scroll View/Viewport/Content/Bg/Map");
			mGoIsland1 = GARBEZO.GameObjectExtensions.FindByFullPath(base.GameObject, "Root/Explore/Scroll View/Viewport/Content/Bg/Map/Island1");
			mChildGroupControllerMap = GARBEZO.GameObjectExtensions.GetComponent<ChildGroupController>(base.GameObject, "Root/Explore/Scroll View/Viewport/Content/Bg/Map");
			mScrollRect = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.ScrollRect>(base.GameObject, "Root/Explore/Scroll View");
			UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
		}

        /// <summary>
        /// Scrolls to the group's share of the list. With 10 groups, the group at index 2 gives
        /// 0.2. In a ScrollRect, 0 is the bottom, so index 0 lands at the bottom. An unknown group
        /// ID leaves the scroll position unchanged.
        /// </summary>
        public void LocateScrollView(int groupID)
        {
            int index = GameCommon.Cfg.CGathering.Instance.GroupIDs.IndexOf(groupID);
            if (index < 0)
            {
                return;
            }
            float factor = (float)index / GameCommon.Cfg.CGathering.Instance.GroupIDs.Count;
            mScrollRect.verticalNormalizedPosition = factor;
        }
		
		protected override void OnLoad()
		{
			OnAutoLoad();
			// Registers the binder that the controller calls with a child index and its
			// UIExploreTaskUnit.
			mChildGroupControllerMap.AddRefreshBarEvent<UIExploreTaskUnit>(OnRefreshBar);
		}

        protected override bool ShowCheck()
        {
            return UIHelper.IsUnlock(Const.FunctionType.Adventure);
        }

        void OnRefreshBar(int index, UIExploreTaskUnit unit)
        {
            IReadOnlyList<int> groupIds = CGathering.Instance.GroupIDs;
            // Child indexes past the end of the group list are skipped rather than indexed.
            if (index >= groupIds.Count)
            {
                return;
            }
            int groupId = groupIds[index];
            unit.Refresh(groupId);
        }

    	protected override void OnShown()
        {
            base.OnShown();
    	    RefreshQuest();
    	    // Opening the window marks the Adventure red point as read.
    	    global::Singleton<RedPointManager>.Instance.Read(RedPointType.Adventure, null);
        }

        protected override void OnHidden()
        {
    	    base.OnHidden();
    	    // Dropping the child count to 0 on hide means the next OnShown starts from an empty
    	    // map, and RefreshQuest fills it again.
    	    mChildGroupControllerMap.RefreshChildCount(0);
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
    	    // Every handler uses this window as the owner, so UnregisterEvent(this) can remove
    	    // them together.
    	    GameEvent.EventMgr.I.RegisterEvent<IReadOnlyList<int>>(GameEvent.TEventType.OnExploreUnlockQuest, OnUnlockQuest, this);
    	    GameEvent.EventMgr.I.RegisterEvent<int, int>(GameEvent.TEventType.PlayerLevelChanged, OnPlayerLevelUp, this);
    	    GameEvent.EventMgr.I.RegisterEvent<long>(GameEvent.TEventType.OnCreateTroop, OnCreateTroop, this);
    	    GameEvent.EventMgr.I.RegisterEvent<List<long>>(GameEvent.TEventType.OnRemoveTroop, OnRemoveTroop, this);
    	    GameEvent.EventMgr.I.RegisterEvent<int>(GameEvent.TEventType.OnQuestView, OnQuestView, this);
    	   
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
    	    GameEvent.EventMgr.I.UnregisterEvent(this);
        }

        /// <summary>
        /// Plays the unlock animation only on the unit for that group. The lookup can return null,
        /// which the null-conditional call tolerates.
        /// </summary>
        void OnQuestView(int groupID)
        {
            int index = GameCommon.Cfg.CGathering.Instance.GroupIDs.IndexOf(groupID);
            if (index >= 0)
            {
                UIExploreTaskUnit unit = mChildGroupControllerMap.GetChildBindObject<UIExploreTaskUnit>(index);
                unit?.PlayUnlockAnim();
            }
        }
        void OnUnlockQuest(IReadOnlyList<int> questCfgIDs)
        {
            RefreshQuest();
        }

        void OnPlayerLevelUp(int oldLevel, int level)
        {
            RefreshQuest();
        }

        /// <summary>
        /// Creating a troop both refreshes the map and pops the quest-start tip; removing a troop
        /// only refreshes.
        /// </summary>
        void OnCreateTroop(long id)
        {
            RefreshQuest();
            UIHelper.PopTips("Text_quest_start");
        }

        void OnRemoveTroop(List<long> obj)
        {
            RefreshQuest();
        }

        void RefreshQuest()
        {
            // Every refresh path goes through here, so the child count always follows the current
            // length of the group list.
            mChildGroupControllerMap.RefreshChildCount(CGathering.Instance.GroupIDs.Count);
        }

    	void OnBtnBtnCloseTrigger(GameObject arg0, PointerEventData arg1)
    	{
    	    CloseSelf();
    	}
    }
}
