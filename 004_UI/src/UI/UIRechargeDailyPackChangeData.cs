using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// Parameters for changing the daily pack hero, with the hero to preselect.
    /// </summary>
    public class UIRechargeDailyPackChangeData : UIData
    {
        /// <summary>
        /// 英雄列表
        /// </summary>
        public List<int> HeroIDs;

        /// <summary>
        /// 默认选中英雄
        /// </summary>
        public int SelectedHeroID;
    }
}
