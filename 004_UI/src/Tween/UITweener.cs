/*
 * Drives a 0-to-1 animation factor for subclasses, which turn it into a visible value in OnUpdate.
 * The Play overloads set a direction and restart the delay, and enabling the component lets Unity
 * call Update each frame. Update waits out the delay, then advances mFactor by AmountPerDelta
 * times the frame time and wraps or bounces it by style. It then passes the factor to Sample,
 * which clamps it, shapes it with Ease and calls OnUpdate. A Once tween disables itself at either
 * end and raises OnFinished, and Finish does the same on demand; the Reset methods snap and
 * disable without raising it.
 */
using System;
using UnityEngine;

namespace Tween
{
    /// <summary>
    /// Base of the project's tween components. Each frame it moves a factor from 0 to 1 (or back)
    /// over duration seconds, after delay, shapes it with tweenType and hands it to OnUpdate.
    /// ResetToBegin/ResetToEnd snap to an end and stop; OnFinished fires when a Once tween ends.
    /// </summary>
    public abstract class UITweener : MonoBehaviour
    {
        /// <summary>
        /// Once stops at whichever end it reaches; Loop wraps around to the other end; PingPong
        /// reverses direction at each end.
        /// </summary>
        public enum Style
        {
            Once,
            Loop,
            PingPong,
        }

        public Style style = Style.Once;
        public TweenType tweenType = TweenType.linear;
        /// <summary>
        /// Read only when tweenType is animationCurve; the default maps 0 to 0 and 1 to 1 in a
        /// straight line, and a null curve falls back to the raw factor.
        /// </summary>
        public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
        public float delay;
        public float duration = 1f;

        public event Action OnFinished;

        /// <summary>
        /// Raw progress before easing, kept in 0..1 after each Update by the wrap, bounce or clamp.
        /// </summary>
        private float mFactor;
        /// <summary>
        /// Either 1 or -1; PingPong flips it at each end, so it can differ from the last Play call.
        /// </summary>
        private float mDirection = 1f;
        /// <summary>
        /// Seconds still to wait before the factor moves; reloaded from delay on every Play.
        /// </summary>
        private float mDelayLeft;

        /// <summary>
        /// Factor change per second; its sign is the direction of play.
        /// </summary>
        public float AmountPerDelta => duration > 0f ? mDirection / duration : mDirection * 1000f;

        /// <summary>
        /// The raw factor, not the eased value that OnUpdate receives.
        /// </summary>
        public float TweenFactor => mFactor;

        /// <summary>
        /// The factor is eased, so Back, Elastic and Spring types can pass values below 0 or above
        /// 1 even though the raw factor is clamped.
        /// </summary>
        protected abstract void OnUpdate(float factor, bool isFinished);

        public virtual void SetCurrentValueToStart()
        {
        }

        public virtual void SetCurrentValueToEnd()
        {
        }

        public void Play()
        {
            PlayForward();
        }

        public void Play(bool forward)
        {
            Play(forward ? 1f : -1f);
        }

        public void PlayForward()
        {
            Play(1f);
        }

        public void PlayReverse()
        {
            Play(-1f);
        }

        /// <summary>
        /// Leaves mFactor where it is, so a later play continues from the current factor rather
        /// than from an end.
        /// </summary>
        private void Play(float direction)
        {
            mDirection = direction;
            mDelayLeft = delay;
            enabled = true;
        }

        /// <summary>
        /// Always goes to 0 whatever the direction, and does not raise OnFinished.
        /// </summary>
        public void ResetToBegin()
        {
            enabled = false;
            mFactor = 0f;
            Sample(mFactor, false);
        }

        /// <summary>
        /// Samples with isFinished true but, unlike Finish, raises no OnFinished.
        /// </summary>
        public void ResetToEnd()
        {
            enabled = false;
            mFactor = 1f;
            Sample(mFactor, true);
        }

        /// <summary>
        /// Jumps a running tween to the end of its current direction of play and stops it there.
        /// </summary>
        public void Finish()
        {
            // A stopped tween is left alone, so OnFinished cannot fire twice for one run.
            if (!enabled)
            {
                return;
            }
            mFactor = mDirection < 0f ? 0f : 1f;
            Sample(mFactor, true);
            enabled = false;
            OnFinished?.Invoke();
        }

        /// <summary>
        /// Rewinds to the start of the current direction of play and stops.
        /// </summary>
        public void ResetToBeginning()
        {
            enabled = false;
            // Playing in reverse starts from 1, so a reversed tween rewinds to 1 rather than 0.
            mFactor = mDirection < 0f ? 1f : 0f;
            Sample(mFactor, false);
        }

        protected virtual void Update()
        {
            float delta = Time.deltaTime;
            if (mDelayLeft > 0f)
            {
                mDelayLeft -= delta;
                if (mDelayLeft > 0f)
                {
                    return;
                }
                // The overshoot past the delay is kept as this frame's step: with 0.1 s left and a
                // 0.25 s frame, the factor advances by 0.15 s of motion.
                delta = -mDelayLeft;
                mDelayLeft = 0f;
            }

            // With duration 2 and a frame of 1/60 s the factor moves by 0.5 × 0.0167 ≈ 0.0083; a
            // zero duration uses 1000 per second and crosses the whole range in the first frame.
            mFactor += AmountPerDelta * delta;
            switch (style)
            {
                case Style.Loop:
                    if (mFactor > 1f || mFactor < 0f)
                    {
                        // Subtracting the floor wraps in both directions: 1.3 becomes 0.3, and
                        // -0.2 becomes 0.8 when playing in reverse.
                        mFactor -= Mathf.Floor(mFactor);
                    }
                    break;
                case Style.PingPong:
                    if (mFactor > 1f)
                    {
                        // This reflects the overshoot back from the end: 1.1 becomes 0.9, and the
                        // direction then turns to reverse.
                        mFactor = 2f - mFactor;
                        mDirection = -mDirection;
                    }
                    else if (mFactor < 0f)
                    {
                        mFactor = -mFactor;
                        mDirection = -mDirection;
                    }
                    break;
            }

            // Loop and PingPong never reach this branch, so they run until they are stopped or
            // reset.
            if (style == Style.Once && (mFactor >= 1f || mFactor <= 0f))
            {
                // The factor is clamped before the final sample so the last OnUpdate lands exactly
                // on the end.
                mFactor = Mathf.Clamp01(mFactor);
                Sample(mFactor, true);
                enabled = false;
                OnFinished?.Invoke();
                return;
            }
            Sample(mFactor, false);
        }

        private void Sample(float factor, bool isFinished)
        {
            // The input is clamped again because Finish and the Reset methods call this directly.
            OnUpdate(Ease(tweenType, Mathf.Clamp01(factor)), isFinished);
        }

        private float Ease(TweenType type, float t)
        {
            const float c1 = 1.70158f;
            // c2 is used only by easeInOutBack, and c3 only by the In and Out Back curves.
            const float c2 = c1 * 1.525f;
            const float c3 = c1 + 1f;
            switch (type)
            {
                // clerp takes the short way round between angles; from 0 to 1 that is the straight line.
                case TweenType.linear:
                case TweenType.clerp: return t;
                case TweenType.easeInQuad: return t * t;
                case TweenType.easeOutQuad: return 1f - (1f - t) * (1f - t);
                // The two halves meet at 0.5; for example t = 0.25 gives 0.125 and t = 0.75 gives
                // 1 - 0.25 / 2 = 0.875.
                case TweenType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
                case TweenType.easeInCubic: return t * t * t;
                case TweenType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
                case TweenType.easeInOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(-2f * t + 2f, 3f) / 2f;
                case TweenType.easeInQuart: return Mathf.Pow(t, 4f);
                case TweenType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
                case TweenType.easeInOutQuart: return t < 0.5f ? 8f * Mathf.Pow(t, 4f) : 1f - Mathf.Pow(-2f * t + 2f, 4f) / 2f;
                case TweenType.easeInQuint: return Mathf.Pow(t, 5f);
                case TweenType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
                case TweenType.easeInOutQuint: return t < 0.5f ? 16f * Mathf.Pow(t, 5f) : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
                case TweenType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case TweenType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
                case TweenType.easeInOutSine: return -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f;
                // Without the guard t = 0 would give 2^-10 ≈ 0.001, so 0 is returned exactly.
                case TweenType.easeInExpo: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f);
                case TweenType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
                case TweenType.easeInOutExpo:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f ? Mathf.Pow(2f, 20f * t - 10f) / 2f : (2f - Mathf.Pow(2f, -20f * t + 10f)) / 2f;
                case TweenType.easeInCirc: return 1f - Mathf.Sqrt(1f - t * t);
                case TweenType.easeOutCirc: return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
                case TweenType.easeInOutCirc:
                    return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(-2f * t + 2f, 2f)) + 1f) / 2f;
                case TweenType.easeInBounce: return 1f - BounceOut(1f - t);
                case TweenType.easeOutBounce: return BounceOut(t);
                case TweenType.easeInOutBounce: return t < 0.5f ? (1f - BounceOut(1f - 2f * t)) / 2f : (1f + BounceOut(2f * t - 1f)) / 2f;
                // This dips below zero early on: t = 0.5 gives 2.70158 × 0.125 - 1.70158 × 0.25 ≈
                // -0.088.
                case TweenType.easeInBack: return c3 * t * t * t - c1 * t * t;
                case TweenType.easeOutBack: return 1f + c3 * Mathf.Pow(t - 1f, 3f) + c1 * Mathf.Pow(t - 1f, 2f);
                case TweenType.easeInOutBack:
                    return t < 0.5f
                        ? Mathf.Pow(2f * t, 2f) * ((c2 + 1f) * 2f * t - c2) / 2f
                        : (Mathf.Pow(2f * t - 2f, 2f) * ((c2 + 1f) * (t * 2f - 2f) + c2) + 2f) / 2f;
                case TweenType.easeInElastic:
                    // Both ends are returned as they are so the curve starts at exactly 0 and ends
                    // at exactly 1.
                    if (t <= 0f || t >= 1f) return t;
                    return -Mathf.Pow(2f, 10f * t - 10f) * Mathf.Sin((t * 10f - 10.75f) * (2f * Mathf.PI / 3f));
                case TweenType.easeOutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
                case TweenType.easeInOutElastic:
                    if (t <= 0f || t >= 1f) return t;
                    return t < 0.5f
                        ? -(Mathf.Pow(2f, 20f * t - 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f))) / 2f
                        : Mathf.Pow(2f, -20f * t + 10f) * Mathf.Sin((20f * t - 11.125f) * (2f * Mathf.PI / 4.5f)) / 2f + 1f;
                case TweenType.easeSpring:
                    // The endpoints come out exact: t = 0 gives 0, and at t = 1 the sine term is
                    // multiplied by 0, leaving 1.
                    return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
                case TweenType.animationCurve: return animationCurve != null ? animationCurve.Evaluate(t) : t;
                default: return t;
            }
        }

        /// <summary>
        /// Four parabolas that each touch 1 at their joins: t = 1/2.75 gives 7.5625 / 7.5625 = 1,
        /// and t = 1 gives 7.5625 × (0.125 / 2.75)² + 0.984375 = 0.015625 + 0.984375 = 1.
        /// </summary>
        private static float BounceOut(float t)
        {
            const float n1 = 7.5625f;
            const float d1 = 2.75f;
            if (t < 1f / d1) return n1 * t * t;
            if (t < 2f / d1) return n1 * (t -= 1.5f / d1) * t + 0.75f;
            if (t < 2.5f / d1) return n1 * (t -= 2.25f / d1) * t + 0.9375f;
            return n1 * (t -= 2.625f / d1) * t + 0.984375f;
        }
    }
}
