/*
 * MapMarkHelper converts a Coord to an integer map position; UIMapMarkData carries server and
 * scene IDs.
 */
using alteria;
using GameCommon;
using UnityEngine;

namespace UI
{
    public class MapMarkHelper
    {
        public static Vector3Int GetMapMarkPos(Coord coord)
        {
            // A null coord yields the origin; otherwise x and z pass through UIHelper.MapInt and y
            // stays 0.
            if (coord == null)
            {
                return Vector3Int.zero;
            }

            var x = UIHelper.MapInt(coord.Pos3.x);
            var z = UIHelper.MapInt(coord.Pos3.z);
            return new Vector3Int(x, 0, z);
        }
    }
    public class UIMapMarkData : UIData
    {
        public int serverId;
        public long sceneId;
    }
}
