// Stand-in for Unity's uGUI UnityEngine.UI.Mask (the engine is the host and is not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Clips its children to its Graphic's shape; with nothing drawn here there is nothing to clip.</summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        protected Mask()
        {
        }
    }
}
