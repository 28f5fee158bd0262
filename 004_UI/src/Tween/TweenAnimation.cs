/*
 * Scrubs this object's Animation clip by sampling it at a time proportional to the tween factor.
 * For example, factor 0.5 on a 2 s clip samples 1 s. The clip is fetched lazily from the Animation
 * component, ResetDuration copies its length into duration, and the component is disabled when the
 * tween finishes.
 */
using UnityEngine;

namespace Tween
{
    public class TweenAnimation : UITweener
    {
        private AnimationClip mClip;
        private Animation mAni;

        public AnimationClip Clip
        {
            get
            {
                if (mClip == null)
                {
                    mAni = GetComponent<Animation>();
                    mClip = mAni.clip;
                }
                return mClip;
            }
        }

        [ContextMenu("Quick Set Current In Duration")]
        public void ResetDuration()
        {
            if (Clip != null)
            {
                duration = Clip.length;
            }
        }

        protected override void OnUpdate(float factor, bool isFinished)
        {
            if (Clip != null)
            {
                float time = Mathf.Lerp(0, Clip.length, factor);
                Clip.SampleAnimation(gameObject, time);
            }

            if (isFinished)
            {
                mAni.enabled = false;
            }
        }
    }
}
