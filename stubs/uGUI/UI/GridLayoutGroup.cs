// Stand-in for Unity's uGUI UnityEngine.UI.GridLayoutGroup (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>
    /// Places its children in cells of cellSize, row by row from the top left; a fixed column or
    /// row count limits the rows or columns, otherwise as many columns fit as the width allows.
    /// </summary>
    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible = 0,
            FixedColumnCount = 1,
            FixedRowCount = 2
        }

        [SerializeField] protected Vector2 m_CellSize = new Vector2(100, 100);
        [SerializeField] protected Vector2 m_Spacing = Vector2.zero;
        [SerializeField] protected Constraint m_Constraint = Constraint.Flexible;
        [SerializeField] protected int m_ConstraintCount = 2;

        protected GridLayoutGroup()
        {
        }

        public Vector2 cellSize
        {
            get => m_CellSize;
            set
            {
                m_CellSize = value;
                SetDirty();
            }
        }

        public Vector2 spacing
        {
            get => m_Spacing;
            set
            {
                m_Spacing = value;
                SetDirty();
            }
        }

        public Constraint constraint
        {
            get => m_Constraint;
            set
            {
                m_Constraint = value;
                SetDirty();
            }
        }

        public int constraintCount
        {
            get => m_ConstraintCount;
            set
            {
                m_ConstraintCount = Mathf.Max(1, value);
                SetDirty();
            }
        }

        private int ColumnCount()
        {
            var count = rectChildren.Count;
            switch (m_Constraint)
            {
                case Constraint.FixedColumnCount:
                    return m_ConstraintCount;
                case Constraint.FixedRowCount:
                    return Mathf.Max(1, Mathf.CeilToInt(count / (float)m_ConstraintCount));
                default:
                    var width = rectTransform.rect.size.x;
                    // Unity takes padding.horizontal off the width here; this stub does not.
                    return Mathf.Max(1, Mathf.FloorToInt((width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x)));
            }
        }

        public override void SetLayoutHorizontal()
        {
            SetCells(0);
        }

        public override void SetLayoutVertical()
        {
            SetCells(1);
        }

        private void SetCells(int axis)
        {
            var columns = ColumnCount();
            for (var i = 0; i < rectChildren.Count; i++)
            {
                var child = rectChildren[i];
                child.sizeDelta = m_CellSize;
                var cell = axis == 0 ? i % columns : i / columns;
                // Cells run from the top-left corner with no padding, start corner, start axis or
                // child alignment, all of which Unity applies.
                SetChildAlongAxis(child, axis, cell * (m_CellSize[axis] + m_Spacing[axis]));
            }
        }
    }
}
