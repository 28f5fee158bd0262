/*
 * Opens the Kvk result window, passing the player, activity instance and Kvk config IDs through
 * its data object.
 */
using GameCommon;
using GameCommon.Cfg;

namespace UI
{
    public static partial class UIHelper
    {
        
        /// <summary>
        /// 展示actvKvk排名界面
        /// </summary>
        public static void ShowUIActvKvkResult(long playerID, long activityID, int actvKvkCfgID)
        {
            WndMgr.Show<UIActvKvkResult>(new UIActvKvkResultData {playerID = playerID, activityID = activityID, actvKvkCfgID = actvKvkCfgID});
        }
    }
}
