/*
 * Parameters for the route gift pack window.
 */
using GameCommon.Cfg;
using Cysharp.Threading.Tasks;
using Framework;

namespace UI
{
    #region 活动礼包接口

    public class UIRoutePackData : UIData
    {
        public int routeCfgId; // 路线配表ID
    }
    #endregion
}
