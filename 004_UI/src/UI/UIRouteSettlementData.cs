/*
 * Parameters for the route settlement window: the route and the level finished, both 0 by default.
 */
using Framework;
using GameCommon;
using Cysharp.Threading.Tasks;

namespace UI
{
    #region 勇闯铁塔新版结算接口
    /// <summary>
    /// 勇闯铁塔结算本地接口
    /// </summary>
    public class UIRouteSettlementData : UIData
    {
        public int routeCfgID = 0;
        public int finishLevel = 0;
    }
    #endregion
}
