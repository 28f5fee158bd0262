/*
 * Shows one bounty task slot, either personal or union, and lets the player accept it, give it up
 * or pay gems to reroll it. OnShown copies the passed data into the window's own fields and draws
 * from them. Four registered events then update those fields from ActivityMeta for the matching
 * activity and slot, and each one redraws. RefreshView decides which buttons, progress bar, holder
 * row and countdown to show from the accepted flag, the task kind and who holds it. The buttons
 * only send requests and show error tips. The window changes only when a later refresh event
 * arrives.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Cfg;
using GameEvent;
using Logic;
using GARBEZO;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// Describes the slot to open: activity, task, holder, end time, task kind, slot index and
    /// accepted state. OnShown copies every field into the window.
    /// </summary>
    public class UIExpdBountyPopData : UIData
    {
        public long activityId;
        public int contentId; 
        public int taskId;
        public long endTime;
        public long playerId;
        public bool isUnionTask;
        public int index;
        public bool isAccept;
    }

    [Identifier(-362328192)]
    [UIDescribe("Assets/Res/UI/Prefab/ActvExpdBounty/UIExpdBountyPop.prefab", "Window",UILabel.DownLoad)]
    public class UIExpdBountyPop : UIBase<UIExpdBountyPopData>
    {
        /// <summary>
        /// These are working copies of the data fields. The refresh handlers overwrite these, not
        /// Data, and RefreshView reads only these.
        /// </summary>
        private long mActivityId;
        private int mContentId;
        private int mTaskId;
        private long mEndTime;
        private long mPlayerId;

        private bool mIsUnionTask;
        private int mIndex;
        private bool mIsAccept;
        
        private UIPlayerAvatar mPlayerAvatar;
        /// <summary>
        /// This gem-cost reroll button is built on the refresh button object. It is shown only
        /// while the task is not accepted.
        /// </summary>
        private UIBtnGemUnlock UIBtnGem;

        protected GameObject mGoTime;
        protected GameObject mGoUIPlayerAvatar;
        protected GameObject mGoUIBtnRefresh;
        protected GameObject mGoUIBtnReceive;
        protected GameObject mGoUIBtnDelete;
        protected GameObject mGoPlayer;
        protected GameObject mGoSlider;
        protected GARBEZOText mGARBEZOTextDesc;
        protected GARBEZOText mGARBEZOTextTime;
        protected GARBEZOText mGARBEZOTextTxt;
        protected Slider mSliderSlider;
        protected GARBEZOText mGARBEZOTextTxt1;
        protected GameObject mBtnBtnClose;
        protected GameObject mBtnUIBtnReceive;
        protected GameObject mBtnUIBtnDelete;

        protected override void OnLoad()
        {
            // This must run first, because the gem button and avatar widget below are built on
            // objects it looks up.
            OnAutoLoad();
            UIBtnGem = new UIBtnGemUnlock(mGoUIBtnRefresh);
            mPlayerAvatar = WidgetContainer.AddSingle<UIPlayerAvatar>(mGoUIPlayerAvatar);
        }
        protected override void OnShown()
        {
            base.OnShown();

            mActivityId = Data.activityId;
            mContentId = Data.contentId;
            mTaskId = Data.taskId;
            mEndTime = Data.endTime;
            mPlayerId = Data.playerId;
            mIsUnionTask = Data.isUnionTask;
            mIndex = Data.index;
            mIsAccept = Data.isAccept;
            RefreshView();
        }
        /// <summary>
        /// Stops the gem button and the countdown. RefreshView starts them again on the next show.
        /// </summary>
        protected override void OnHidden()
        {
            base.OnHidden();
            UIBtnGem.Hide();
            UIHelper.StopTiming(mGARBEZOTextTime);
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityBountyUnionTaskData, OnRefreshActivityBountyUnionTaskData, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshActivityBountyPlayerTaskData, OnRefreshActivityBountyPlayerTaskData, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnRefreshActivityBountyUnionData, OnRefreshActivityBountyUnionData, this);
            EventMgr.I.RegisterEvent<long, int>(TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }
        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            // One call drops all four registrations made in RegisterEvent.
            EventMgr.I.UnregisterEvent(this);
        }
        /// <summary>
        /// Updates a personal slot. It returns for another activity, for a union slot, or for
        /// another slot index. A negative index passes the filter and updates any open personal
        /// slot. Example: with mIndex 2, an event index of 2 or -1 refreshes, while 3 is ignored.
        /// </summary>
        private void OnRefreshActivityBountyPlayerTaskData(long activityId, int index)
        {
            if (activityId != mActivityId || mIsUnionTask || (index != mIndex && index >= 0))
            {
                return;
            }

            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // Reads the personal task stored at this slot. A missing entry gives task 0 and not
            // accepted.
            mTaskId = activityItem.bountyData.playerTask.GetValueOrDefault(mIndex)?.taskId ?? 0;
            mIsAccept = activityItem.bountyData?.playerTask?.GetValueOrDefault(mIndex)?.isAccept ?? false;

            RefreshView();
        }
        /// <summary>
        /// Uses the same activity and index filter as the personal handler, but accepts only union
        /// slots.
        /// </summary>
        private void OnRefreshActivityBountyUnionTaskData(long activityId, int index)
        {
            if (activityId != mActivityId || !mIsUnionTask || (index != mIndex && index >= 0))
            {
                return;
            }

            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            // A null list or null union data counts as empty, so it returns early like a short
            // list.
            if ((activityItem.bountyData.unionData?.taskDatas?.Count ?? 0) <= mIndex)
            {
                return;
            }
            mPlayerId = activityItem.bountyData.unionData.taskDatas[mIndex].playerId;
            mEndTime = activityItem.bountyData.unionData.taskDatas[mIndex].endTime;
            mTaskId = activityItem.bountyData.unionData.taskDatas[mIndex].unionTaskId;
            // mIsUnionTask is already true here, so a union task counts as accepted as soon as any
            // player holds it.
            mIsAccept = mIsUnionTask && mPlayerId > 0;

            RefreshView();
        }

        /// <summary>
        /// Redraws only when the changed sub-activity is the task shown here, which updates its
        /// progress bar and text.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subId)
        {
            if (activityId != mActivityId || mTaskId != subId)
            {
                return;
            }
            RefreshView();
        }

        /// <summary>
        /// A whole-union change carries no index, so this always reloads entry mIndex. A short or
        /// null task list leaves the view as it is.
        /// </summary>
        private void OnRefreshActivityBountyUnionData(long activityId)
        {
            if (activityId != mActivityId || !mIsUnionTask)
            {
                return;
            }
            var activityItem = G.Player.GetMeta<ActivityMeta>().GetActivityData(mActivityId);
            if ((activityItem.bountyData.unionData?.taskDatas?.Count ?? 0) <= mIndex)
            {
                return;
            }
            mPlayerId = activityItem.bountyData.unionData.taskDatas[mIndex].playerId;
            mEndTime = activityItem.bountyData.unionData.taskDatas[mIndex].endTime;
            mTaskId = activityItem.bountyData.unionData.taskDatas[mIndex].unionTaskId;
            mIsAccept = mIsUnionTask && mPlayerId > 0;

            RefreshView();
        }
        private void RefreshView()
        {
            // Receive is offered for every task that is not yet accepted, whoever views it.
            mGoUIBtnReceive.SetActive(!mIsAccept);

            // Delete and progress apply only to a task this player owns: any accepted personal
            // task, or a union task held by the local player. A union task held by someone else
            // shows neither.
            var isAccept = mIsAccept && (!mIsUnionTask || mPlayerId == G.PlayerID);
            mGoUIBtnDelete.SetActive(isAccept);
            mGoSlider.SetActive(isAccept);
            var taskCfg = CActvBountyTask.I(mTaskId);

            // The paid reroll is offered only before acceptance. Its cost comes from
            // UnionTaskRefreshCost for both personal and union slots.
            if (mIsAccept)
            {
                UIBtnGem.Hide();
            }
            else
            {
                UIBtnGem.ShowGem(CConstCfg.Instance.UnionTaskRefreshCost, OnClickRefreshTask);
            }

            if (isAccept)
            {
                var progress = G.Player.GetMeta<ActivityMeta>().GetSubActivityProgress(mActivityId, mTaskId);
                var pop = taskCfg.Count;
                // Example: progress 30 against a Count of 120 gives a slider value of 0.25, and
                // the text is built from 30 and 120 through Text_x/y.
                var value = progress * 1f / pop;
                mSliderSlider.value = value;
                mGARBEZOTextTxt1.text = LocalizationMgr.Format("Text_x/y", UIHelper.ThreeDigitsCommaSeparated(progress),
                    UIHelper.ThreeDigitsCommaSeparated(pop)); 
            }

            // The holder row appears only when a player holds the task. Its name and avatar come
            // from the cached player info.
            mGoPlayer.SetActive(mPlayerId > 0);
            if (mPlayerId > 0)
            {
                UIHelper.ShowPlayerBasicCacheInfo(mPlayerId, mGARBEZOTextTxt, mPlayerAvatar,
                    nameFormat:"Text_Bounty_Task_In_Progress");
            }

            // The countdown is shown and started only when the slot has an end time.
            mGoTime.SetActive(mEndTime > 0);
            if (mEndTime > 0)
            {
                UIHelper.StartTiming(mGARBEZOTextTime, mEndTime, "Text_Bounty_Task_Time");
            }

            // The description is always refreshed, even when no other part of the view changes.
            mGARBEZOTextDesc.text = UIHelper.GetTaskDesc(taskCfg);
        }

        /// <summary>
        /// Asks for a new random task for this slot through the union or the personal request.
        /// Nothing is redrawn here on success.
        /// </summary>
        private void OnClickRefreshTask()
        {
            var meta = G.Player.GetMeta<ActivityMeta>();
            var code = mIsUnionTask
                ? meta.ReqActivityBountyRandomUnionTaskReq(mActivityId, mIndex)
                : meta.ReqActivityBountyRandomPlayerTaskReq(mActivityId, mIndex);

            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }
        private void OnBtnBtnCloseTrigger (GameObject go, PointerEventData data){
            CloseSelf();
        }
        private void OnBtnUIBtnDeleteTrigger (GameObject go, PointerEventData data){
            // A personal task always passes this check. A union task passes only for its holder.
            if (mIsUnionTask && mPlayerId != G.PlayerID)
            {
                // 不能删除
                return;
            }
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            // The fields are copied to locals so the confirm callback acts on the slot as it was
            // when clicked. A refresh event may change the fields before the player confirms.
            var activityId = mActivityId;
            var index = mIndex;
            var isUnionTask = mIsUnionTask;

            // The first callback does nothing. The give-up request runs only from the second one.
            UIHelper.ShowMsgBoxOptions(
                "Text_System_Promot_title",
                LocalizationMgr.Get("Text_Bounty_Task_Give_Up_Pop"), 
                () => { },
                () =>
                {
                    // Giving up a union task sends only the activity id, while the personal
                    // request also sends the slot index.
                    var code = isUnionTask ? activityMeta.ReqActivityBountyGiveUpUnionTaskReq(activityId) 
                                            : activityMeta.ReqActivityBountyGiveUpPlayerTaskReq(activityId, index);    
                    if (code != ErrCodeCommon.ErrCodeSuccess)
                    {
                        UIHelper.PopErrCodeTips(code);
                        return;
                    }
                });
        }
        private void OnBtnUIBtnReceiveTrigger (GameObject go, PointerEventData data)
        {
            // A personal slot always passes this check. A union slot passes only while no player
            // holds it.
            if (mIsUnionTask && mPlayerId > 0)
            {
                // 抢别人的
                return;
            }
            var activityMeta = G.Player.GetMeta<ActivityMeta>();
            var activityId = mActivityId;
            var index = mIndex;
            // Both accept requests send the slot index. Only the return code is checked here.
            var code = mIsUnionTask ? activityMeta.ReqOnActivityBountyAcceptUnionTaskReq(activityId, index)
                    : activityMeta.ReqActivityBountyAcceptPlayerTaskReq(activityId, index);

            if (code != ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }

        /// <summary>
        /// Looks up children by fixed prefab paths and wires the close, receive and delete clicks.
        /// The paths must match the prefab hierarchy.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoTime = GameObject.FindByFullPath("Animation/Content/Time");
            mGoUIPlayerAvatar = GameObject.FindByFullPath("Animation/Content/Player/Txt/UIPlayerAvatar");
            mGoUIBtnRefresh = GameObject.FindByFullPath("Animation/Btn/UIBtnRefresh");
            mGoUIBtnReceive = GameObject.FindByFullPath("Animation/Btn/UIBtnReceive");
            mGoUIBtnDelete = GameObject.FindByFullPath("Animation/Btn/UIBtnDelete");
            mGoPlayer = GameObject.FindByFullPath("Animation/Content/Player");
            mGoSlider = GameObject.FindByFullPath("Animation/Content/Slider");
            mGARBEZOTextDesc = GameObject.GetComponent<GARBEZOText>("Animation/Content/Desc");
            mGARBEZOTextTime = GameObject.GetComponent<GARBEZOText>("Animation/Content/Time");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZOText>("Animation/Content/Player/Txt");
            mSliderSlider = GameObject.GetComponent<Slider>("Animation/Content/Slider");
            mGARBEZOTextTxt1 = GameObject.GetComponent<GARBEZOText>("Animation/Content/Slider/Txt");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/btn_close", OnBtnBtnCloseTrigger, out mBtnBtnClose);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/Btn/UIBtnReceive", OnBtnUIBtnReceiveTrigger, out mBtnUIBtnReceive);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Animation/Btn/UIBtnDelete", OnBtnUIBtnDeleteTrigger, out mBtnUIBtnDelete);
        }
    }
}
