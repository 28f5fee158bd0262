// Layout adapter for ILoopLayoutAdapter, the LoopScrollRect plug-in's interface shipped in this part; written from its caller, RewardAdaptHelper.
namespace UnityEngine.UI
{
    /// <summary>
    /// A GridLayoutGroup's numbers: every item is one cell. A fixed constraint gives its count; a
    /// flexible grid fits as many columns as its width holds, at least one.
    /// </summary>
    public class LoopGridLayoutGroupAdapterBase : LoopLayoutAdapterBase
    {
        private readonly GridLayoutGroup mGroup;

        public LoopGridLayoutGroupAdapterBase(GridLayoutGroup group)
        {
            mGroup = group;
        }

        protected override RectOffset ContentPadding => mGroup.padding;

        public override Vector2 ContentSpacing => mGroup.spacing;

        public override int ContentConstraintCount
        {
            get
            {
                if (mGroup.constraint != GridLayoutGroup.Constraint.Flexible)
                {
                    return mGroup.constraintCount;
                }
                var width = ((RectTransform)mGroup.transform).rect.width - mGroup.padding.horizontal;
                return Mathf.Max(1, Mathf.FloorToInt((width + mGroup.spacing.x) / (mGroup.cellSize.x + mGroup.spacing.x)));
            }
        }

        public override float GetSize(RectTransform item, int axis)
        {
            return mGroup.cellSize[axis];
        }
    }
}
