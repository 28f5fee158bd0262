// Stand-in for Unity's uGUI UnityEngine.UI.LayoutElement (the engine is the host and is not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Overrides a child's layout: whether the parent group leaves it out, and its preferred width.</summary>
    [RequireComponent(typeof(RectTransform))]
    public class LayoutElement : UIBehaviour
    {
        [SerializeField] private bool m_IgnoreLayout;
        [SerializeField] private float m_PreferredWidth = -1;

        protected LayoutElement()
        {
        }

        public virtual bool ignoreLayout
        {
            get => m_IgnoreLayout;
            set
            {
                if (m_IgnoreLayout == value)
                    return;
                m_IgnoreLayout = value;
                SetDirty();
            }
        }

        /// <summary>The preferred width; -1 leaves it to the other layout elements.</summary>
        public virtual float preferredWidth
        {
            get => m_PreferredWidth;
            set
            {
                if (m_PreferredWidth == value)
                    return;
                m_PreferredWidth = value;
                SetDirty();
            }
        }

        private void SetDirty()
        {
            if (IsActive() && transform.parent is RectTransform parent)
                LayoutRebuilder.MarkLayoutForRebuild(parent);
        }
    }
}
