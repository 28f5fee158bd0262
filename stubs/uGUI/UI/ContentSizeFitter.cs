// Stand-in for Unity's uGUI UnityEngine.UI.ContentSizeFitter (the engine is the host and is not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Sizes its RectTransform to its content; the stand-in has no text or image metrics to size from.</summary>
    [ExecuteAlways]
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        protected ContentSizeFitter()
        {
        }
    }
}
