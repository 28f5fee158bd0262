/*
 * Parameters for the route ranking window, holding the route config ID.
 */
using GameCommon.Cfg;
using UnityEngine;
using Framework;
using Cysharp.Threading.Tasks;
using GameCommon;


/// <summary>
/// 
/// 勇闯铁塔二层界面
/// </summary>
namespace UI
{
    #region 勇闯铁塔排行界面接口
    public class UIRouteRankData : UIData
    {
        //活动ID
        public int RouteCfgId;
    }
    #endregion
}
