/*
 * Shows a task activity window. The activity's title, description, time, background and role
 * effect are set in one helper call. Gift, property and daily-gift widgets are shown for the same
 * activity, and every sub-activity task is listed in a looping vertical scroll. The list and the
 * gray state of the claim-all button are reloaded on show and whenever OnRefreshSubActivityUI
 * reports a change for this activity. The claim-all button checks locally that something is
 * claimable before asking ActivityMeta to receive all rewards.
 */
using System.Collections.Generic;
using System.Linq;
using Logic;
using GARBEZO;
using UnityEngine;

namespace UI
{
    [GameCommon.IdentifierAttribute(319005547)]
    [UIDescribeAttribute("Assets/Res/UI/Prefab/ActvExpdTask/UIExpdTask.prefab", "Window",UILabel.DownLoad)]
    public class UIExpdTask : UIBase<UIActivityData>
    {
        private long mActivityId;
        private int mActivityCfgId;
        private int mContentId;
        /// <summary>
        /// RefreshView rebuilds this from ActivityMeta. Both the list rows and the claim-all checks
        /// read it.
        /// </summary>
        private List<UISubActivityData> mSubActivityDatas = new();
        private UIBtnGift mUIBtnGift;
        private UIBtnProperty mUIBtnProperty;
        
        private DailyGift mDailyGift;

        protected GameObject mGoRole;
        protected GameObject mGoTime;
        protected GameObject mGoBtnInfo;
        protected GameObject mGoUIBtnGift;
        protected GameObject mGoUIBtnProperty;
        protected GameObject mGoDailyGift;
        protected GameObject mGoTaskItem;
        protected GARBEZO.UI.GARBEZOImage mGARBEZOImageBG;
        protected Utils.EffectDisplay mEffectDisplayRole;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtTitle;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxtDesc;
        protected GARBEZO.UI.GARBEZOText mGARBEZOTextTxt;
        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectLoopVerticalScrollRect;
        protected GameObject mBtnBtnInfo;
        protected GameObject mBtnUIBtnReceive;

        protected override void OnLoad()
        {
            // This must run first, because the widgets and the scroll below are built on objects
            // it looks up.
            OnAutoLoad();
            mUIBtnGift = WidgetContainer.AddSingle<UIBtnGift>(mGoUIBtnGift);
            mUIBtnProperty = WidgetContainer.AddSingle<UIBtnProperty>(mGoUIBtnProperty);
            mDailyGift = WidgetContainer.AddSingle<DailyGift>(mGoDailyGift);
            // 创建活动滚轮
            LoopScrollFactory.Create<TaskItem>(mLoopVerticalScrollRectLoopVerticalScrollRect, mGoTaskItem, BindTaskItemData,WidgetContainer);
        }
        protected override void OnShown()
        {
            base.OnShown();
            mActivityId = Data.ActivityId;
            mActivityCfgId = Data.CfgId;
            var meta = G.Player.GetMeta<Logic.ActivityMeta>();
            // The content id comes from ActivityMeta, not from the window data.
            mContentId = meta.GetContentId(mActivityId);
            mUIBtnGift.ShowGift(mActivityId);
            mDailyGift.Show(mActivityId);
            mUIBtnProperty.ShowProperty(mActivityId, global::ArrowDir.Right);

            // Null goes to the slots this window does not use.
            UIHelper.SetActivityBaseInfo(mActivityId, mGARBEZOTextTxtTitle,
                mGARBEZOTextTxtDesc, mGARBEZOTextTxt, mGARBEZOImageBG,
                null, null, mGoTime, null, mEffectDisplayRole);
            // Runs after the widgets are shown, so the list and button state reflect the current
            // activity.
            RefreshView();
        }
        protected override void OnHidden()
        {
            base.OnHidden();
        }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            GameEvent.EventMgr.I.RegisterEvent<long, int>(GameEvent.TEventType.OnRefreshSubActivityUI, OnRefreshSubActivityUI, this);
        }

        protected override void UnregisterEvent()
        {
            base.UnregisterEvent();
            GameEvent.EventMgr.I.UnregisterEvent(this);
        }
        private void RefreshView()
        {
            // The list is emptied before ActivityMeta refills it by reference.
            mSubActivityDatas.Clear();
            G.Player.GetMeta<ActivityMeta>().GetSubActivityData(mActivityId, ref mSubActivityDatas);
            // The count is set before RefreshCells, so the scroll rebinds exactly the current
            // entries.
            mLoopVerticalScrollRectLoopVerticalScrollRect.totalCount = mSubActivityDatas.Count;
            mLoopVerticalScrollRectLoopVerticalScrollRect.RefreshCells();
            // The button is grayed when no entry is finished and unclaimed. An empty list also
            // grays it, because All is true when there are no elements.
            UIHelper.SetGray(mBtnUIBtnReceive, mSubActivityDatas.All(data => !data.Finished || data.Received));
        }
        /// <summary>
        /// Any sub-activity change in this activity reloads the whole list. subActivityId is not
        /// used to pick a row.
        /// </summary>
        private void OnRefreshSubActivityUI(long activityId, int subActivityId)
        {
            if (activityId != mActivityId)
            {
                return;
            }
            RefreshView();
        }

        private void BindTaskItemData(TaskItem unit, int index)
        {
            // Indexes outside the current list are skipped, so a row bound after a reload never
            // reads past the end.
            if (index < 0 || index >= mSubActivityDatas.Count)
            {
                return;
            }

            unit.BindData(mSubActivityDatas[index]);
        }
        private void OnBtnBtnInfoTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // The rule info is keyed by the config id, not by the activity instance id.
            UIHelper.ShowActivityRuleInfo(mActivityCfgId);
        }
        private void OnBtnUIBtnReceiveTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            // Uses the same test as the gray state. With nothing to claim it shows a tip and sends
            // no request.
            if (mSubActivityDatas.All(b=> !b.Finished || b.Received))
            {
                UIHelper.PopTips("Text_Actv_No_Claimed_Reward");
                return;
            }
            // Claims every finished reward of the activity in one request. Only the return code is
            // checked here.
            var code = G.Player.GetMeta<ActivityMeta>().ReceiveActivityAllReward(mActivityId);
            if (code != GameCommon.ErrCodeCommon.ErrCodeSuccess)
            {
                UIHelper.PopErrCodeTips(code);
                return;
            }
        }
        /// <summary>
        /// Looks up children by fixed prefab paths and wires the info and claim-all clicks.
        /// mBtnUIBtnReceive is also the object RefreshView grays.
        /// </summary>
        private void OnAutoLoad()
        {
            mGoRole = GameObject.FindByFullPath("Root/Role");
            mGoTime = GameObject.FindByFullPath("Root/Animation/Top/Time");
            mGoBtnInfo = GameObject.FindByFullPath("Root/Animation/Top/btn_info");
            mGoUIBtnGift = GameObject.FindByFullPath("Root/Animation/Top/UIBtnGift");
            mGoUIBtnProperty = GameObject.FindByFullPath("Root/Animation/Top/UIBtnProperty");
            mGoDailyGift = GameObject.FindByFullPath("Root/Animation/Top/DailyGift");
            mGoTaskItem = GameObject.FindByFullPath("Root/Animation/Content/TaskList/Loop Vertical Scroll Rect/Viewport/TaskItem");
            mGARBEZOImageBG = GameObject.GetComponent<GARBEZO.UI.GARBEZOImage>("Root/BG");
            mEffectDisplayRole = GameObject.GetComponent<Utils.EffectDisplay>("Root/Role");
            mGARBEZOTextTxtTitle = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_title");
            mGARBEZOTextTxtDesc = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/txt_desc");
            mGARBEZOTextTxt = GameObject.GetComponent<GARBEZO.UI.GARBEZOText>("Root/Animation/Top/Time/txt");
            mLoopVerticalScrollRectLoopVerticalScrollRect = GameObject.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>("Root/Animation/Content/TaskList/Loop Vertical Scroll Rect");
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Top/btn_info", OnBtnBtnInfoTrigger, out mBtnBtnInfo);
            UIHelper.AddListener(GARBEZO.EventTriggerType.PointerClick, GameObject, "Root/Animation/Content/Receive/UIBtnReceive", OnBtnUIBtnReceiveTrigger, out mBtnUIBtnReceive);
        }
    }
}
