// Stand-in for Unity's UnityEngine.SphereCollider (the engine is the host and is not rebuilt here; no physics runs here).
using System;

namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
}
