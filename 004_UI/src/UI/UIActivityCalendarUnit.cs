/*
 * Draws one row of the activity calendar, either a group heading or an activity bar placed on a
 * seven-day grid. Refresh stores the row data for the click handler, hides both layouts, then
 * shows the one that matches the row type. A click on the bar passes the bar object and that
 * stored data to onClick.
 */
using Logic;
using System;
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace UI
{
    [UINodeDescribe(typeof(UIActvCalendar), path = "CalendarTiles/ScrollView/ViewPort/Content/UIActivityCalendarUnit")]
    public partial class UIActivityCalendarUnit : UIWidget
    {
        private ActivityCalendarData mData;
        public Action<GameObject, ActivityCalendarData> onClick;

        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(ActivityCalendarData data, long showStartTime, long showEndTime)
        {
            mData = data;

            mGoGroupTitle.SetActive(false);
            mGARBEZOSliderSlider.gameObject.SetActive(false);

            if (data.acType == ActivityCalendarType.Title)
            {
                // Without a group config the fallback key string itself is shown as the title
                // text.
                mTextTitle.text = GameCommon.Cfg.CActvGroup.I(data.cfgID)?.MainEntranceName ??
                                  "Text_Actv_calendar_tab";
                mGoGroupTitle.SetActive(true);
                return;
            }

            mGARBEZOSliderSlider.gameObject.SetActive(true);

            GameCommon.Cfg.CActvOnlineCfg actvOnline = GameCommon.Cfg.CActvOnline.I(data.cfgID);

            UIHelper.SetImageWithDisplayKey(mGARBEZOImageIcon, actvOnline.ActvIcon);
            UIHelper.SetImageWithDisplayKey(mGARBEZOImageBg, actvOnline.CalendarBg);

            // Ended is judged by the end of the shown range, not the activity's own end time; an
            // ended range gets no red point.
            bool ended = showEndTime <= GameCommon.GameTime.Time;

            mGoRed.AddRedPoint(ended ? Red.RedPointType.None : Red.RedPointType.ActivitySubItem, data.activityID);

            // Milliseconds are converted to days and rounded up; an activity ending 2.5 days after
            // the range start gives 3.
            mGARBEZOSliderSlider.value = Mathf.CeilToInt((data.endTime - showStartTime) / (3600 * 24 * 1000f));


            float width = mGARBEZOSliderSlider.GetComponent<RectTransform>().rect.width;

            // Days are rounded down and clamped at 0, so an activity starting 1.5 days in lands on
            // day 1 and one starting before the range on day 0.
            int startDay = Mathf.FloorToInt((data.startTime - showStartTime) / (3600 * 24 * 1000f));
            startDay = Mathf.Max(0, startDay);
            RectTransform rect = mBtnItem.transform as RectTransform;
            // Each day is a seventh of the slider width; with a width of 700 and start day 2 the
            // left edge moves to 200.
            rect.offsetMin = new Vector2(width / 7 * startDay, rect.offsetMin.y);

            var text = LocalizationMgr.Get(actvOnline.ActvName);
            // The localized name is shortened by UIHelper to fit the text's rect.
            mGARBEZOTextText.text = UIHelper.ConvertToDisplayShortText(text, mGARBEZOTextText, mGARBEZOTextText.GetComponent<RectTransform>());
        }
        private void OnBtnItemTrigger(GameObject go, PointerEventData data)
        {
            onClick?.Invoke(go, mData);
        }
    }
}
