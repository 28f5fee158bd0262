/*
 * Shows a scrolling timetable of daily-rank stages covering two days, starting from today. OnShown
 * reads the activity's first step for today and today's timestamp, sizes the list to twice the
 * number of stages per day, and redraws it. The loop scroll then calls ProvideData for each row,
 * which gives the nested CalenderTemplate row its start time and stage config. The top button
 * switches between UTC and local time: the popup updates its title and fires
 * DailyRankTimeChangeShowTime, and every registered row reformats its own time when that event
 * arrives.
 */
using System;
using GameCommon.Cfg;
using GameCommon.Activity;
using GameEvent;
using Logic;
using UnityEngine;
using GARBEZO;
using GameCommon;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// 活动日历
    /// </summary>
    [UIDescribe("Assets/Res/UI/Prefab/Activity/UIActvCalenderPopup.prefab", "Window", (UILabel)0)]
    [Identifier(1344719055)]
    public class UIActvCalenderPopup : UIBase<UIActivityData>
    {

        /// <summary>
        /// One row of the list, bound to a single stage start time; it keeps that time and its own
        /// UTC flag so it can reformat on a toggle without being rebound.
        /// </summary>
        [UINodeDescribe(typeof(UIActvCalenderPopup), "Animation/Pages/Scroll View/Viewport/ScoreGroupTemplate")]
        private class CalenderTemplate : UIWidget
        {

            #region 逻辑成员

            private long mTime;
            private bool mIsShowUtc=true;

            #endregion

            public CalenderTemplate()
            {
            }

            public CalenderTemplate(GameObject go)
            {
                GameObject = go;
            }

            protected override void OnLoad()
            {
                OnAutoLoad();
            }

            /// <summary>
            /// Subscribes with this row as the owner, so rows created by the loop scroll follow the
            /// popup's toggle; UnregisterEvent passes the same owner.
            /// </summary>
            protected override void RegisterEvent()
            {
                base.RegisterEvent();
                EventMgr.I.RegisterEvent<bool>(TEventType.DailyRankTimeChangeShowTime, OnDailyRankTimeChangeShowTime, this);
            }

            protected override void UnregisterEvent()
            {
                base.UnregisterEvent();
                EventMgr.I.UnregisterEvent(this);
            }


            /// <summary>
            /// Only the time text changes here; the highlight and the today or tomorrow label stay
            /// as they were bound.
            /// </summary>
            private void OnDailyRankTimeChangeShowTime(bool isShowUtc) {
                mIsShowUtc = isShowUtc;
                RefreshTime();
            }

            /// <summary>
            /// calenderNum is the number of stages per day: with ONE_DAY of 86400 and a stage
            /// length of 3600 it is 24, so row 0 gets the today key and row 24, the first stage of
            /// the next day, gets the tomorrow key.
            /// </summary>
            public void BindData(int index, long time, int cfgId,bool isShowUtc) {
                mTime = time;
                mIsShowUtc = isShowUtc;
                long calenderNum = GameTime.ONE_DAY / CConstCfg.Instance.ActvDailyRankStageDuration;
                long currTime = GameTime.Time;
                // The row whose half-open window [mTime, mTime + stage length) contains the
                // current time gets the current-stage background; other rows show the plain
                // background only on odd indexes, which gives alternating stripes.
                if (currTime >= mTime && currTime < mTime + CConstCfg.Instance.ActvDailyRankStageDuration) {
                    mGoBgCurrent.SetActive(true);
                    mGoBg.SetActive(false);
                } else {
                    mGoBgCurrent.SetActive(false);
                    mGoBg.SetActive(index % 2 == 1);
                }

                // Hidden first because rows are reused while scrolling, and a reused row may still
                // show a label from an earlier index.
                mGARBEZOTextTxt1.gameObject.SetActive(false);
                if (index == 0 || index == calenderNum) {
                    mGARBEZOTextTxt1.gameObject.SetActive(true);
                    mGARBEZOTextTxt1.text = index == 0 ? "Text_Actv_calender_today" : "Text_Actv_calender_tomorrow";
                }
                // Falls back to empty text when no daily-rank config is found for cfgId.
                mGARBEZOTextTxt3.text = CActvDailyRank.I(cfgId)?.Name ?? "";
                RefreshTime();
            }

            /// <summary>
            /// Formats mTime as HH:mm:ss, either as the UTC value or after ToLocalTime, depending
            /// on the row's current flag.
            /// </summary>
            private void RefreshTime() {
                DateTime utcTime = GameTime.GetUtcDateTime(mTime);
                if (mIsShowUtc) {
                    mGARBEZOTextTxt2.text = utcTime.ToString("HH:mm:ss");
                } else {
                    DateTime localTime= utcTime.ToLocalTime();
                    mGARBEZOTextTxt2.text = localTime.ToString("HH:mm:ss");
                }
            }

            #region 自动生成

            private GameObject mGoBg;

            private GameObject mGoBgCurrent;

            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt1;

            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt2;

            private GARBEZO.UI.GARBEZOText mGARBEZOTextTxt3;

            public GameObject GoBg => mGoBg;

            public GameObject GoBgCurrent => mGoBgCurrent;

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxt1 => mGARBEZOTextTxt1;

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxt2 => mGARBEZOTextTxt2;

            public GARBEZO.UI.GARBEZOText GARBEZOTextTxt3 => mGARBEZOTextTxt3;

            private void OnAutoLoad()
            {
                mGoBg = GARBEZO.GameObjectExtensions.FindByFullPath(mGo,"SlotItem/bg");
                mGoBgCurrent = GARBEZO.GameObjectExtensions.FindByFullPath(mGo,"SlotItem/bg_current");
                mGARBEZOTextTxt1 = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo,"SlotItem/txt_1");
                mGARBEZOTextTxt2 = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo,"SlotItem/txt_2");
                mGARBEZOTextTxt3 = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(mGo,"SlotItem/txt_3");
            }

            #endregion

        }
        protected override void OnLoad()
        {
            OnAutoLoad();
            // Registers ProvideData as the row fill callback and the template object as the row
            // prefab; totalCount is set later, in OnShown.
            LoopScrollFactory.Create<CalenderTemplate>(mLoopVerticalScrollRectScrollView, mGoCalenderTemplate, ProvideData, WidgetContainer);
        }


        #region 逻辑数据成员

        int mMaxItemNum = 0;
        /// <summary>
        /// mFirstStep is today's first daily step and mFirstTime the timestamp of today; row i uses
        /// step mFirstStep + i and time mFirstTime + i stage lengths.
        /// </summary>
        int mFirstStep;
        long mFirstTime;


        #endregion
        #region 逻辑方法
        protected override void OnShown()
        {
            base.OnShown();
            var activityData = Logic.G.Player.GetMeta<ActivityMeta>().GetActivityData(Data.ActivityId);

            // Without activity data the list is left untouched and keeps its earlier count and
            // rows.
            if (activityData == null)
            {
                return;
            }
            mFirstStep = ActivityHotfixUtils.GetTodayFirstDailyStep(activityData.startTime, activityData.cfgID);
            mFirstTime = GameCommon.GameTime.GetUtcTimestamp(GameCommon.GameTime.Today);
            // Two days of stages: 24 stages a day gives 48 rows. The int cast applies to the
            // division, and the doubling comes after it.
            mMaxItemNum=(int)(GameTime.ONE_DAY/GameCommon.Cfg.CConstCfg.Instance.ActvDailyRankStageDuration)*2;
            mLoopVerticalScrollRectScrollView.totalCount = mMaxItemNum;
            mLoopVerticalScrollRectScrollView.RefreshCells();
        }

        protected override void OnHidden()
        {
            base.OnHidden();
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
        /// <summary>
        /// Display mode shared with the rows. OnShown does not reset it, so the choice survives
        /// hiding and reshowing, and ProvideData passes it to each row bound later.
        /// </summary>
        private bool mIsShowUtc = true;

        private void RefreshTimeTitle() {
            mGARBEZOText2.text = mIsShowUtc ? "Text_system_time_utc_title" : "Text_system_time_local_title";
        }


        /// <summary>
        /// Rows outside [0, mMaxItemNum) are skipped. Example: with a stage length of 3600, row 3
        /// gets mFirstTime + 10800 and the rank type for step mFirstStep + 3.
        /// </summary>
        private void ProvideData(CalenderTemplate unit, int index)
        {
            if (index < 0 || index >= mMaxItemNum)
            {
                return;
            }
            unit.BindData(index, mFirstTime + GameCommon.Cfg.CConstCfg.Instance.ActvDailyRankStageDuration * index, ActivityHotfixUtils.GetDailyRankType(mFirstStep+index,Data.CfgId),mIsShowUtc);
        }

        private void OnBtnBtnCloseTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data)
        {
            CloseSelf();
        }
        /// <summary>
        /// Rows already on screen update through the fired event; rows bound later take the new
        /// value from mIsShowUtc in ProvideData.
        /// </summary>
        private void OnBtnBtnTrigger(GameObject go, UnityEngine.EventSystems.PointerEventData data) {
            mIsShowUtc = !mIsShowUtc;
            RefreshTimeTitle();
            EventMgr.I.FireEvent(GameEvent.TEventType.DailyRankTimeChangeShowTime, mIsShowUtc);
        }

        #endregion

        #region 自动生成

        protected GameObject mGoCalenderTemplate;

        protected UnityEngine.UI.LoopVerticalScrollRect mLoopVerticalScrollRectScrollView;

        protected GARBEZO.UI.GARBEZOText mGARBEZOText2;

        protected GameObject mBtnBtnClose;

        protected GameObject mBtnBtn;

        private void OnAutoLoad()
        {
            mGoCalenderTemplate = GARBEZO.GameObjectExtensions.FindByFullPath(GameObject,"Animation/Pages/Scroll View/Viewport/ScoreGroupTemplate");
            mLoopVerticalScrollRectScrollView = GARBEZO.GameObjectExtensions.GetComponent<UnityEngine.UI.LoopVerticalScrollRect>(GameObject,"Animation/Pages/Scroll View");
            mGARBEZOText2 = GARBEZO.GameObjectExtensions.GetComponent<GARBEZO.UI.GARBEZOText>(GameObject,"Animation/Pages/bg/bg_top/2");
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Animation/btn_close",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnBtnCloseTrigger), out mBtnBtnClose);
            UIHelper.AddListener((GARBEZO.EventTriggerType)2, GameObject, "Animation/Pages/bg/bg_top/btn",new UnityEngine.Events.UnityAction<UnityEngine.GameObject, UnityEngine.EventSystems.PointerEventData>(OnBtnBtnTrigger), out mBtnBtn);
        }

        #endregion
    }
}
