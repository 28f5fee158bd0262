// Stand-in for Unity's uGUI UnityEngine.UI.HorizontalOrVerticalLayoutGroup (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Places its children one after another along one axis, spacing apart, each at its own size.</summary>
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;

        public float spacing
        {
            get => m_Spacing;
            set
            {
                m_Spacing = value;
                SetDirty();
            }
        }

        protected void SetChildrenAlongAxis(int axis, bool isVertical)
        {
            var alongOtherAxis = isVertical ^ (axis == 1);
            var pos = 0f;
            foreach (var child in rectChildren)
            {
                if (alongOtherAxis)
                {
                    SetChildAlongAxis(child, axis, 0f);
                }
                else
                {
                    SetChildAlongAxis(child, axis, pos);
                    pos += child.sizeDelta[axis] + spacing;
                }
            }
        }
    }
}
