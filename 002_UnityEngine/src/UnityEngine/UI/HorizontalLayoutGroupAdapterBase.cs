// Layout adapter for ILoopLayoutAdapter, the LoopScrollRect plug-in's interface shipped in this part; written from its caller, RewardAdaptHelper.
namespace UnityEngine.UI
{
    /// <summary>
    /// A HorizontalLayoutGroup's numbers: its padding, and its spacing between items along x.
    /// </summary>
    public class HorizontalLayoutGroupAdapterBase : LoopLayoutAdapterBase
    {
        private readonly HorizontalLayoutGroup mGroup;

        public HorizontalLayoutGroupAdapterBase(HorizontalLayoutGroup group)
        {
            mGroup = group;
        }

        protected override RectOffset ContentPadding => mGroup.padding;

        public override Vector2 ContentSpacing => new Vector2(mGroup.spacing, 0);
    }
}
