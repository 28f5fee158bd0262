// Stand-in for Unity's UnityEngine.AI.NavMeshPath (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine.AI
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() => corners = new Vector3[0];
    }
}
