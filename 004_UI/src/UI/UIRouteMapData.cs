using GameCommon.Cfg;
using Framework;
using Proto;
using alteria;
using UnityEngine;
using TableConfig;
using Cysharp.Threading.Tasks;
using GameCommon;
using Table;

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
