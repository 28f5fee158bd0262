/*
 * Converts a world position into a packed rally-monster grid ID by dividing x and z by the
 * configured grid length and rounding away from zero.
 */
using GameCommon.Cfg;
using UnityEngine;

namespace GameCommon.Rally
{
    public class RallyUtils
    {
        public static int GetRallyMonsterGridID(Vector3 pos, out int xIndex, out int yIndex)
        {
            xIndex = pos.x < 0 ? -Mathf.CeilToInt(-pos.x / CRallyRefresh.Instance.GridLength) : Mathf.CeilToInt(pos.x / CRallyRefresh.Instance.GridLength);
            yIndex = pos.z < 0 ? -Mathf.CeilToInt(-pos.z / CRallyRefresh.Instance.GridLength) : Mathf.CeilToInt(pos.z / CRallyRefresh.Instance.GridLength);
            // For example, x 3, z -5 and length 2 give indices 2 and -3, so the ID is 1997.
            return xIndex * 1000 + yIndex;
        }
    }
}
