/*
 * Parameters for the route occupation report, with both IDs defaulting to 0.
 */
using GameCommon.Cfg;

using Framework;
using GameCommon;

namespace UI
{
    #region 勇闯铁塔占领报告
    public class UIRouteReportData : UIData
    {
        //活动ID
        public int RouteCfgId = 0;
        public long ActivityId = 0;
    }
    #endregion
}
