/*
 * Plain data holders: a group keeps a center, a radius and its stand points by integer key, and
 * each point carries a fixed id, position, level and sea area plus a settable Used flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Map
{
    // 一个站位点可能存在多层横向分布，纵向的分布仅仅依赖于SeaAreaFlags
    public class StandPointGroup
    {
        public Vector3 CenterPos { get; set; }
        public float CircumscribedRadius { get; set; }
        public readonly Dictionary<int, StandPoint> StandPoints = new Dictionary<int, StandPoint>();
    }

    // id必须是唯一的
    public class StandPoint
    {
        public int ID { get; }
        public Vector3 Pos { get; }
        public int Level { get; }
        public alteria.SeaAreaFlag SeaArea { get; }

        public bool Used { get; set; } = false;

        public StandPoint(int id, Vector3 pos, int level, alteria.SeaAreaFlag seaArea)
        {
            ID = id;
            Pos = pos;
            Level = level;
            SeaArea = seaArea;
        }
    }
}
