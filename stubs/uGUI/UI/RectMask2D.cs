// Stand-in for Unity's uGUI UnityEngine.UI.RectMask2D (the engine is the host and is not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Clips its children to its rect; with nothing drawn here there is nothing to clip.</summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, IClipper
    {
        protected RectMask2D()
        {
        }
    }
}
