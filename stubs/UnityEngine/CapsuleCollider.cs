// Stand-in for Unity's UnityEngine.CapsuleCollider (the engine is the host and is not rebuilt here; no physics runs here).
using System;

namespace UnityEngine
{
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
    }
}
