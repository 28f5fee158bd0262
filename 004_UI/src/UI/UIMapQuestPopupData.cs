/*
 * Map popup input: unit identity, world position, and a resource index that defaults to -1.
 */
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 地图中各种气泡显示需要传入的数据
    /// </summary>
    public class UIMapQuestPopupData : UIData
    {
        public int unitType;

        public long unitID;

        public int unityTypeID;

        public Vector3 pos;

        public int resIndex = -1;
    }
}
