// Stand-in for Unity's UnityEngine.Rendering.SortingGroup (the engine is the host and is not rebuilt here; draws nothing; keeps its sorting).
using System;

namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        public static void UpdateAllSortingGroups() { }
    }
}
