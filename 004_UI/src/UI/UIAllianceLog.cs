/*
 * Shows a window listing either alliance logs or GvG operation logs, chosen by Data.logType. When
 * shown, it asks the matching player meta to pull that log type and renders the cached logs at
 * once. The events raised by those pulls make it render again. Each render copies the cached logs
 * into a per-type list, reverses it and sets the loop scroll's cell count. The scroll's bind
 * callback then fills each recycled LogItem from the list that matches the log type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using GARBEZO;
using GARBEZO.UI;
using GARBEZO.Localization;
using GameEvent;
using GameCommon;
using GameCommon.Const;
using GameCommon.Cfg;
using Logic;
using alteria;
// ReSharper disable UnusedMember.Local

namespace UI
{
    //以下属性请勿修改
    //为自动工具所使用，请不要改动
    [UIDescribeAttribute("Assets/Res/UI/Prefab/Alliance/UIAllianceLog.prefab", "Window", UILabel.Window)]
    [Identifier(194947233)]
    public class UIAllianceLog : UIBase<UIAllianceLogData>
    {
        //--------------- auto bind nodes begin ---------------
        // WARNING: This code is auto generated, DO NOT MODIFY!
        protected GameObject mGoLogItem;
        protected LoopVerticalScrollRect mLoopScrollContent;
        protected GARBEZOText mTextContentDesc;
        protected GARBEZOText mTextNologDesc;
        protected GARBEZOText mTextTitle;

        /// <summary>
        /// Row widget recycled by the loop scroll; the same instance can show a union log on one
        /// bind and is filled by whichever setter the window calls.
        /// </summary>
        [UINodeDescribe(typeof(UIAllianceLog), "Root/Animation/scroll_view/ViewPort/LogItem")]
        class LogItem : UIWidget
        {
            public LogItem() { }
            public LogItem(GameObject go) {
                GameObject = go;
            }

            public GARBEZOText TextTime {
                get { return mTextTime; }
            }

            public GARBEZOText TextDesc {
                get { return mTextDesc; }
            }

            protected override void OnLoad() {
                OnAutoLoad();
            }

            private UnionLogInfo mLogInfo;
            private GvGOperationLogInfo mGvGLogInfo;

            private GARBEZOText mTextTime;
            private GARBEZOText mTextDesc;

            public void SetUnionLogData(UnionLogInfo logInfo) {
                mLogInfo = logInfo;
                RefreshUnionLogView();
            }

            void RefreshUnionLogView() {
                // If no config exists for the log ID, the description text is left as it was on
                // this recycled row and only the time is rewritten.
                CUnionLogCfg cfg = CUnionLog.I(mLogInfo.logID);
                if (cfg != null) {
                    var contentArgs = mLogInfo.contentArgs;
                    object[] args = new object[contentArgs.Count];
                    for (int i = 0; i < contentArgs.Count; i++) {
                        // Numeric arguments get group separators from the current culture, e.g.
                        // "1234567" becomes "1,234,567"; any other argument is treated as a
                        // localization key.
                        if (long.TryParse(contentArgs[i], out long val)) {
                            args[i] = string.Format("{0:N0}", val);
                        }
                        else {
                            args[i] = LocalizationMgr.Get(contentArgs[i]);
                        }
                    }

                    // Extra arguments are tolerated, but too few are not: ArgsNum 3 with 2
                    // arguments logs an error and leaves the description unchanged.
                    if (cfg.ArgsNum <= args.Length) {
                        mTextDesc.text = LocalizationMgr.Format(cfg.Content, args);
                    }
                    else {
                        D.I?.Error(string.Format("LogCfg ID:{0} ArgsNum({1}) > args.Length({2})", cfg.ID, cfg.ArgsNum, args.Length));
                    }
                }

                ShowTime(true, mLogInfo.logTime);
            }

            public void SetGvGLogData(GvGOperationLogInfo logInfo) {
                mGvGLogInfo = logInfo;
                RefreshGvGLogView();
            }

            void RefreshGvGLogView() {
                // The direction is mapped to a localization key; a direction missing from the map
                // falls back to its own number as a string, which is then passed to Get.
                var dirStr = LocalizationMgr.Get(ActivityConst.GvGDir2Tid.GetValueOrDefault(mGvGLogInfo.dir, $"{mGvGLogInfo.dir}"));
                mTextDesc.text = LocalizationMgr.Format("Text_GvG_ChangeLog",
                    mGvGLogInfo.operatorName, mGvGLogInfo.targetName, dirStr);

                ShowTime(true, mGvGLogInfo.logTime);
            }

            /// <summary>
            /// Both callers pass true for showUtc, so rows always format the time with that flag
            /// set.
            /// </summary>
            void ShowTime(bool showUtc, long logTime) {
                mTextTime.text = UIHelper.GetFormatDateTime(logTime, showUtc, "yyyy-MM-dd HH:mm:ss");
            }

            private void OnAutoLoad()
            {
                // Paths are relative to the row's own GameObject, not the window root.
                mTextTime = mGo.GetComponent<GARBEZOText>("txt_date");
                mTextDesc = mGo.GetComponent<GARBEZOText>("txt_desc");
            }
        }

        protected GameObject mBtnClose;
        // --------------- auto bind nodes end ---------------
        List<UnionLogInfo> mUnionLogInfos = new List<UnionLogInfo>();
        List<GvGOperationLogInfo> mGvGLogInfos = new List<GvGOperationLogInfo>();
        protected override void OnLoad() {
            OnAutoLoad();

            // The factory uses mGoLogItem as the row template and calls BindLogItemData with each
            // visible cell's index; the nodes bound by OnAutoLoad must exist first.
            LoopScrollFactory.Create<LogItem>(mLoopScrollContent, mGoLogItem, BindLogItemData, WidgetContainer);
        }

        protected override void OnShown() {
            base.OnShown();

            // 分类型拉取对应缓存的Log数据
            switch (Data.logType) {
                case LogType.UnionLog:
                {
                    // The result of this pull is rendered later through OnUpdateUnionLogs, which
                    // RegisterEvent hooks up.
                    UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
                    unionMeta.PullUnionLog();
                    break;
                }

                case LogType.GvG:
                    G.Player.GetMeta<ActivityMeta>().ReqPullGvGOperationLogsReq(Data.activityID);
                    break;

                default:
                    break;
            }

            // Renders whatever is cached now, before any pull result arrives; unknown log types
            // leave the view untouched.
            RefreshView();
        }

        protected override void OnHidden() {
            base.OnHidden();
        }

        protected override void RegisterEvent() {
            base.RegisterEvent();
            EventMgr.I.RegisterEvent(TEventType.UpdateUnionLogs, OnUpdateUnionLogs, this);
            EventMgr.I.RegisterEvent<long>(TEventType.OnPullGvGOperationLogs, OnPullGvGOperationLogs, this);
        }

        protected override void UnregisterEvent() {
            base.UnregisterEvent();
            // Removes every handler registered with this window as owner, covering both events
            // above.
            EventMgr.I.UnregisterEvent(this);
        }

        void OnUpdateUnionLogs() {
            RefreshView();
        }

        /// <summary>
        /// The activity ID carried by the event is not compared with Data.activityID, so a pull for
        /// any GvG activity triggers a refresh.
        /// </summary>
        void OnPullGvGOperationLogs(long activityID) {
            RefreshView();
        }

        void RefreshView() {
            // 分类型刷新界面
            switch (Data.logType) {
                case LogType.UnionLog:
                    RefreshUnionLogView();
                    break;

                case LogType.GvG:
                    RefreshGvGLogView();
                    break;

                default:
                    break;
            }
        }

        void RefreshUnionLogView() {
            // 联盟Log Window
            mTextTitle.text = "Text_Union_Log_title";
            // 联盟没有推送Log
            mTextNologDesc.text = "Text_NoLogTips";
            // 描述文本
            mTextContentDesc.text = LocalizationMgr.Format("Text_Union_Log_limit_desc", CConstCfg.Instance.GuildLogCountLimit);

            UnionMeta unionMeta = G.Player.GetMeta<UnionMeta>();
            mUnionLogInfos.Clear();
            mUnionLogInfos.AddRange(unionMeta.UnionLogs);
            mUnionLogInfos.Reverse(); // 反转列表，按照时间由晚到早排序

            // The count is set before RefreshCells so that rebinding uses the new list length;
            // cells past the old count would otherwise not be bound.
            mLoopScrollContent.totalCount = mUnionLogInfos.Count;
            mLoopScrollContent.RefreshCells();

            // The no-log hint is visible only when the list is empty and is hidden again as soon
            // as logs arrive.
            mTextNologDesc.gameObject.SetActive(mUnionLogInfos.Count == 0);
        }

        void RefreshGvGLogView() {
            // GvG Log Window
            mTextTitle.text = "Text_GvG_LogTitle";
            // 没有Log
            mTextNologDesc.text = "Text_GvG_NoLogDesc";
            // 描述文本
            mTextContentDesc.text = LocalizationMgr.Format("Text_Union_Log_limit_desc", CConstCfg.Instance.GvGLogLimit);

            ActivityMeta activityMeta = G.Player.GetMeta<ActivityMeta>();
            var gvgData = activityMeta.GetActivityGvGData(Data.activityID);
            mGvGLogInfos.Clear();
            // With no GvG data for this activity, the list stays empty, so the scroll shows zero
            // cells and the no-log hint appears.
            if (gvgData != null) {
                mGvGLogInfos.AddRange(gvgData.operationLogs);
            }
            mGvGLogInfos.Reverse(); // 反转列表，按照时间由晚到早排序

            mLoopScrollContent.totalCount = mGvGLogInfos.Count;
            mLoopScrollContent.RefreshCells();
            
            mTextNologDesc.gameObject.SetActive(mGvGLogInfos.Count == 0);
        }
        
        /// <summary>
        /// The index comes from the scroll and stays below the totalCount that was last set from
        /// the same list for this log type.
        /// </summary>
        void BindLogItemData(LogItem model, int index) {
            switch (Data.logType) {
                case LogType.UnionLog:
                    model.SetUnionLogData(mUnionLogInfos[index]);
                    break;

                case LogType.GvG:
                    model.SetGvGLogData(mGvGLogInfos[index]);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Wired up in OnAutoLoad as the pointer-click handler for the close button.
        /// </summary>
        void OnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            CloseSelf();
        }

        /// <summary>
        /// All paths are relative to the window root; AddListener also returns the close button
        /// through mBtnClose.
        /// </summary>
        private void OnAutoLoad() // "Assets/Res/UI/Prefab/Alliance/UIAllianceLog.prefab"
        {
            mGoLogItem = GameObject.FindByFullPath("Root/Animation/scroll_view/ViewPort/LogItem");
            mLoopScrollContent = GameObject.GetComponent<LoopVerticalScrollRect>("Root/Animation/scroll_view");
            mTextContentDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_desc");
            mTextNologDesc = GameObject.GetComponent<GARBEZOText>("Root/Animation/txt_nologdesc");
            mTextTitle = GameObject.GetComponent<GARBEZOText>("Root/Animation/BG/txttitle");
            UIHelper.AddListener(EventTriggerType.PointerClick, GameObject, "Root/Animation/BtnClose", OnBtnCloseTrigger, out mBtnClose);
        }
    }
}
