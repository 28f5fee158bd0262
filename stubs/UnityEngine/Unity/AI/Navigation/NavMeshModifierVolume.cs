// Stand-in for Unity's Unity.AI.Navigation.NavMeshModifierVolume (the engine is the host and is not rebuilt here; the navigation package's area volume; keeps its box and area).
using System;
using UnityEngine;

namespace Unity.AI.Navigation
{
    public class NavMeshModifierVolume : MonoBehaviour
    {
        public int area { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(4f, 3f, 4f);
    }
}
