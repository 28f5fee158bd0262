/*
 * News main panel payload: a selected index and daily news groups, with the group list starting
 * empty.
 */
using System.Collections.Generic;
using alteria;

namespace UI
{
    public class UINewsMainData : UIData
    {
        public int selectIndex;
        public List<DailyNewsInfoGroup> dailyNewsInfoGroups = new List<DailyNewsInfoGroup>();
    }
}
