// Stand-in for Unity's UnityEngine.Rigidbody (the engine is the host and is not rebuilt here; no physics runs here; keeps its settings).
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float maxDepenetrationVelocity { get; set; } = float.PositiveInfinity;
    }
}
