// Stand-in for Unity's UnityEngine.AI.NavMesh (the engine is the host and is not rebuilt here; no navigation mesh is baked here: every point is on it and paths are straight lines).
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;
        private static readonly List<string> s_Areas = new List<string> { "Walkable", "Not Walkable", "Jump" };
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = 0f, hit = true, mask = areaMask };
            return true;
        }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, distance = float.PositiveInfinity, hit = false, mask = areaMask };
            return false;
        }
        // Area names are not shipped: a name not seen before gets the next area index.
        public static int GetAreaFromName(string areaName)
        {
            int i = s_Areas.IndexOf(areaName);
            if (i >= 0) return i;
            if (s_Areas.Count >= 32) return -1;
            s_Areas.Add(areaName);
            return s_Areas.Count - 1;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }
}
