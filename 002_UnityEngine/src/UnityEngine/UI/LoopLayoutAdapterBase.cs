// Layout adapter for ILoopLayoutAdapter, the LoopScrollRect plug-in's interface shipped in this part; written from its caller, RewardAdaptHelper.
namespace UnityEngine.UI
{
    /// <summary>
    /// Reads the layout numbers of a content. The base is content with no layout group: no
    /// padding or spacing, one item a line, each item as big as its rect.
    /// </summary>
    public class LoopLayoutAdapterBase : ILoopLayoutAdapter
    {
        public static readonly LoopLayoutAdapterBase Default = new LoopLayoutAdapterBase();

        protected virtual RectOffset ContentPadding => null;

        public virtual Vector2 ContentSpacing => Vector2.zero;

        public float ContentLeftPadding => ContentPadding?.left ?? 0;

        public float ContentRightPadding => ContentPadding?.right ?? 0;

        public float ContentTopPadding => ContentPadding?.top ?? 0;

        public float ContentBottomPadding => ContentPadding?.bottom ?? 0;

        public virtual int ContentConstraintCount => 1;

        public virtual float GetSize(RectTransform item, int axis)
        {
            return item.rect.size[axis];
        }

        public void Padding(int axis, out float minPadding, out float maxPadding)
        {
            minPadding = axis == 0 ? ContentLeftPadding : ContentBottomPadding;
            maxPadding = axis == 0 ? ContentRightPadding : ContentTopPadding;
        }
    }
}
