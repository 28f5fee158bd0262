// Stand-in for Unity's Unity.AI.Navigation.NavMeshSurface (the engine is the host and is not rebuilt here; the navigation package's baked surface; the stand-in NavMesh treats every point as walkable, so building bakes nothing).
using System;
using UnityEngine;

namespace Unity.AI.Navigation
{
    public class NavMeshSurface : MonoBehaviour
    {
        public void BuildNavMesh() { }
    }
}
