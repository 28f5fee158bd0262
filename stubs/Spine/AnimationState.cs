// Stand-in for the Spine runtime's Spine.AnimationState: the animations playing on a skeleton. No animation data reaches the
// stand-in, so no track is ever set and applying poses nothing.
namespace Spine
{
    public class AnimationState
    {
        // Returns whether any animation was applied.
        public bool Apply(Skeleton skeleton)
        {
            return false;
        }
    }
}
