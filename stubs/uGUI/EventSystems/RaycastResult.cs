// Stand-in for Unity's uGUI UnityEngine.EventSystems.RaycastResult (the engine is the host and is not rebuilt here).
namespace UnityEngine.EventSystems
{
    /// <summary>One hit of a raycast through the UI or the scene.</summary>
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public float distance;
        public float index;
        public int depth;
        public int sortingLayer;
        public int sortingOrder;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

        public bool isValid => module != null && gameObject != null;

        public void Clear()
        {
            this = default;
        }
    }
}
