// Stand-in for the Spine runtime's Spine.Unity.SkeletonGraphic: a skeleton drawn by uGUI. No skeleton data asset reaches the
// stand-in, so its skeleton is empty.
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonGraphic : MaskableGraphic
    {
        Skeleton mSkeleton;
        AnimationState mAnimationState;

        public Skeleton Skeleton => mSkeleton ??= new Skeleton(new SkeletonData());

        public AnimationState AnimationState => mAnimationState ??= new AnimationState();
    }
}
