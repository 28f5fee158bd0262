// Stand-in for TextMeshPro's TMPro.TextMeshPro, a Unity text plug-in (the engine is the host and is not rebuilt here).
namespace TMPro
{
    /// <summary>A TextMeshPro text drawn in the scene by a renderer; keeps the renderer's sorting layer and order.</summary>
    public class TextMeshPro : TMP_Text
    {
        [UnityEngine.SerializeField] private int m_SortingLayerID;
        [UnityEngine.SerializeField] private int m_SortingOrder;

        public int sortingLayerID
        {
            get => m_SortingLayerID;
            set => m_SortingLayerID = value;
        }

        public int sortingOrder
        {
            get => m_SortingOrder;
            set => m_SortingOrder = value;
        }
    }
}
