// Stand-in for Unity's UnityEngine.MeshCollider (the engine is the host and is not rebuilt here; no physics runs here).
using System;

namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
    }
}
