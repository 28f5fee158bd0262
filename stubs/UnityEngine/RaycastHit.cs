// Stand-in for Unity's UnityEngine.RaycastHit (the engine is the host and is not rebuilt here; no physics runs here, so no hit is reported).
using System;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }
}
