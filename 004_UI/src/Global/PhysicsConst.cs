using UnityEngine;

namespace Global
{
    /// <summary>
    /// Shared buffer for non-allocating raycasts; callers must not hold results across calls since
    /// all of them write into the same array.
    /// </summary>
    public static class PhysicsConst
    {
        /// <summary>
        /// The array is built while MAX_COUNT is already a compile-time constant, so the
        /// declaration order does not change its size of 64.
        /// </summary>
        public static readonly RaycastHit[] RaycastHits = new RaycastHit[MAX_COUNT];
        private const int MAX_COUNT = 64;

        private static readonly System.Collections.Generic.IComparer<RaycastHit> sByDistance =
            System.Collections.Generic.Comparer<RaycastHit>.Create((a, b) => a.distance.CompareTo(b.distance));

        /// <summary>
        /// Sorts the first count hits of the buffer by distance, nearest first; RaycastNonAlloc
        /// leaves them in no particular order.
        /// </summary>
        public static void SortRaycastHits(int count)
        {
            System.Array.Sort(RaycastHits, 0, count, sByDistance);
        }
    }
}
