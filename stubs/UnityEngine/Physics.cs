// Stand-in for Unity's UnityEngine.Physics (the engine is the host and is not rebuilt here; no physics runs here: queries hit nothing).
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static bool queriesHitTriggers { get; set; } = true;
        public static void SyncTransforms() { }
        /// <summary>
        /// Unity reports the first collider a ray hits; this stub always returns false with a
        /// default hitInfo, and its cast methods always count zero hits.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { hitInfo = default; return false; }
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance, int layerMask) => 0;
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results, float maxDistance) => 0;
        public static int RaycastNonAlloc(Ray ray, RaycastHit[] results) => 0;
        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation, float maxDistance, int layerMask) => 0;
    }
}
