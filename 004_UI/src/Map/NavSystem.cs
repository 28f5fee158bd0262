/*
 * Navmesh queries through Unity's built-in navigation. One picks a random reachable point near a
 * position and the other measures the distance to the nearest navmesh edge.
 */
using System;
using GameCommon;
using UnityEngine;
using UnityEngine.AI;
using Vector3 = UnityEngine.Vector3;

namespace Map
{
    /// <summary>
    /// 寻路系统，默认使用 Unity 原生寻路
    /// </summary>
    [Order(-890)]
    [Name("NavSystem")]
    public sealed class NavSystem : SceneSystem, INavSystem
    {
        /// <summary>
        /// Distance reported when no navmesh edge is found, so a placement check against it passes
        /// for any radius under 100.
        /// </summary>
        private const float MAX_SEARCH_RADIUS = 100;
        static System.Random sRandom = new System.Random();
        /// <summary>
        /// 在一个可寻找区域随机找一个点
        /// </summary>
        public Vector3 FindRandomPosInCircle(Vector3 pos, float radius, alteria.SeaAreaFlag areaFlag = alteria.SeaAreaFlag.East | alteria.SeaAreaFlag.South | alteria.SeaAreaFlag.West | alteria.SeaAreaFlag.North | alteria.SeaAreaFlag.Center | alteria.SeaAreaFlag.SGap | alteria.SeaAreaFlag.NGap)
        {
            // Makes up to five tries. Each takes a uniform offset in the square of half-side
            // radius and snaps it to the navmesh within radius. If all five fail, the last
            // unsnapped point is returned. A non-positive radius returns pos unchanged.
            if (radius <= 0)
                return pos;
            int i = 0;
            Vector3 randomPos = Vector3.zero;
            while (i < 5)
            {
                i += 1;
                float x = (float)(sRandom.NextDouble() * 2 - 1) * radius;
                float z = (float)(sRandom.NextDouble() * 2 - 1) * radius;
                randomPos = pos + new Vector3(x, 0, z);
                if (NavMesh.SamplePosition(randomPos, out var navMesh, radius, NavMesh.AllAreas))
                {
                    randomPos = navMesh.position;
                    break;
                }
            }

            return randomPos;
        }


        public float GetDistanceToWall(Vector3 pos, alteria.SeaAreaFlag areaFlag = alteria.SeaAreaFlag.East | alteria.SeaAreaFlag.South | alteria.SeaAreaFlag.West | alteria.SeaAreaFlag.North | alteria.SeaAreaFlag.Center | alteria.SeaAreaFlag.SGap | alteria.SeaAreaFlag.NGap)
        {
            // Searches all navmesh areas; the sea area flag does not narrow it.
            if (!NavMesh.FindClosestEdge(pos, out var hit, NavMesh.AllAreas))
            {
                return MAX_SEARCH_RADIUS;
            }
            return hit.distance;
        }
    }
}
