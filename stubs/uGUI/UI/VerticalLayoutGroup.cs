// Stand-in for Unity's uGUI UnityEngine.UI.VerticalLayoutGroup (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Places its children in a column, top to bottom.</summary>
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected VerticalLayoutGroup()
        {
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, true);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, true);
        }
    }
}
