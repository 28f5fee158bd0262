/*
 * Labels one calendar column header: Refresh turns a single timestamp into a weekday name for the
 * first text and a day string for the second, both formatted by UIHelper.
 */
using GARBEZO.Localization;
using GARBEZO.UI;
using UnityEngine.UI;

namespace UI
{
    [UINodeDescribe(typeof(UIActvCalendar), path = "CalendarTiles/Title/DataRoot/UIActivityCalendarTitle")]
    public partial class UIActivityCalendarTitle : UIWidget
    {
        protected override void OnLoad()
        {
            OnAutoLoad();
        }

        public void Refresh(long showTimes)
        {
            string weedDay = UIHelper.GetWeekDay(showTimes);
            string daysTime = UIHelper.GetDaysTime(showTimes);
            mGARBEZOTextText1.text = weedDay;
            mGARBEZOTextText2.text = daysTime;
        }
    }
}
