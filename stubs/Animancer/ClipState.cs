// Stand-in for the Animancer plug-in's Animancer.ClipState: the state that plays an AnimationClip.
using UnityEngine;

namespace Animancer
{
    public class ClipState : AnimancerState
    {
        public ClipState(AnimationClip clip)
        {
            Clip = clip;
        }

        public AnimationClip Clip { get; }

        public override float Length => Clip != null ? Clip.length : 0;

        public override bool IsLooping => Clip != null && Clip.wrapMode == WrapMode.Loop;
    }
}
