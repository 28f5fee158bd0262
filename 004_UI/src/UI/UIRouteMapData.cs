/*
 * Parameters for the route map window: the tower to open.
 */
using GameCommon.Cfg;
using Framework;
using alteria;
using UnityEngine;
using Cysharp.Threading.Tasks;
using GameCommon;

namespace UI
{
    #region 勇闯铁塔地图
    public class UIRouteMapData : UIData
    {
        // 塔单位id
        public int towerID;
    }
    #endregion
}
