// Stand-in for Unity's uGUI UnityEngine.UI.HorizontalLayoutGroup (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Places its children in a row, left to right.</summary>
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        protected HorizontalLayoutGroup()
        {
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, false);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, false);
        }
    }
}
