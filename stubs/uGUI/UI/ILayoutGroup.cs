// Stand-in for Unity's uGUI UnityEngine.UI.ILayoutGroup (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>A component that places the children of its RectTransform.</summary>
    public interface ILayoutGroup
    {
        void SetLayoutHorizontal();

        void SetLayoutVertical();
    }
}
