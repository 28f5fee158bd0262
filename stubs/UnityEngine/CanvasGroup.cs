// Stand-in for Unity's UnityEngine.CanvasGroup (the engine is the host and is not rebuilt here; keeps its alpha and flags).
using System;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
