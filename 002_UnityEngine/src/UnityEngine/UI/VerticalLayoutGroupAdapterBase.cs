// Layout adapter for ILoopLayoutAdapter, the LoopScrollRect plug-in's interface shipped in this part; written from its caller, RewardAdaptHelper.
namespace UnityEngine.UI
{
    /// <summary>
    /// A VerticalLayoutGroup's numbers: its padding, and its spacing between items along y.
    /// </summary>
    public class VerticalLayoutGroupAdapterBase : LoopLayoutAdapterBase
    {
        private readonly VerticalLayoutGroup mGroup;

        public VerticalLayoutGroupAdapterBase(VerticalLayoutGroup group)
        {
            mGroup = group;
        }

        protected override RectOffset ContentPadding => mGroup.padding;

        public override Vector2 ContentSpacing => new Vector2(0, mGroup.spacing);
    }
}
