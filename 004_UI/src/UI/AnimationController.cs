/*
 * Drives a legacy Animation component's clips by hand instead of letting the component advance
 * them. PlayAnimation, PlayForward and PlayReverst set the sign of each matching state's speed,
 * rewind the state to the proper end, disable the Animation component and enable this behaviour.
 * Update then steps each playing state's time by speed times delta, clamps it to 0 or length and
 * samples the pose. It disables itself once no state is still inside its range, calling onFinished
 * once per play request. ResetToBegin and ResetToEnd jump straight to an end chosen by mDirection.
 */
using System;
using UnityEngine;

namespace UI
{
    public class AnimationController : MonoBehaviour,ITabAnimation
    {
        private Animation mAnim;
        /// <summary>
        /// Direction of the last PlayAnimation call after Toggle was resolved; a Toggle request
        /// plays the opposite way. It starts at the enum default, Toggle, so a first Toggle
        /// resolves to Forward.
        /// </summary>
        private AnimationController.Direction mLastDirection;

        /// <summary>
        /// When true, playback uses unscaled delta time, so it keeps running while Time.timeScale
        /// is 0.
        /// </summary>
        public bool unscaleTime;
        /// <summary>
        /// Decides which end ResetToBegin and ResetToEnd jump to; Toggle leaves the state times
        /// unchanged in both.
        /// </summary>
        public Direction mDirection = Direction.Forward;

        /// <summary>
        /// Set by each PlayAnimation call and cleared when playback ends, so onFinished fires once
        /// per play and not on every later stop.
        /// </summary>
        private bool mNotify;
        public Action onFinished;
        private float realDeltaTime
        {
            get
            {
                if (!this.unscaleTime)
                    return Time.deltaTime;
                return Time.unscaledDeltaTime;
            }
        }

        public void Awake()
        {
            this.mAnim = this.gameObject.GetComponent<Animation>();
        }

        [ContextMenu("ResetToEnd")]
        public void ResetToEnd()
        {
            if ((UnityEngine.Object)this.mAnim != (UnityEngine.Object)null)
            {
                // Forward puts each state at its length, Reverse at 0.
                foreach (AnimationState state in this.mAnim)
                    state.time = this.mDirection != Direction.Reverse ? (this.mDirection != Direction.Forward ? state.time : state.length) : 0.0f;
                // Play followed by Sample applies the pose at the new time right away rather than
                // on a later frame.
                this.mAnim.Play();
                this.mAnim.Sample();
            }
        }

        [ContextMenu("ResetToBegin")]
        public void ResetToBegin()
        {
            if ((UnityEngine.Object)this.mAnim != (UnityEngine.Object)null)
            {
                foreach (AnimationState state in this.mAnim)
                    state.time = this.mDirection != Direction.Reverse ? (this.mDirection == Direction.Forward ? 0.0f : state.time) : state.length;
                this.mAnim.Play();
                this.mAnim.Sample();
            }
        }

        private void Update()
        {
            float realDeltaTime = this.realDeltaTime;
            // A zero delta, such as paused scaled time, skips the frame and keeps the behaviour
            // enabled, so playback resumes when time runs again.
            if ((double)realDeltaTime == 0.0)
                return;
            if ((UnityEngine.Object)this.mAnim != (UnityEngine.Object)null)
            {
                bool stillPlaying = false;
                foreach (AnimationState animationState in this.mAnim)
                {
                    if (this.mAnim.IsPlaying(animationState.name))
                    {
                        // Example: speed -1, delta 0.02 and time 0.01 give -0.01, so time is
                        // clamped to 0 and this state counts as done.
                        float step = animationState.speed * realDeltaTime;
                        animationState.time += step;
                        // Time is clamped at 0 or length. stillPlaying stays true while any playing
                        // state is still inside its range.
                        if ((double)step < 0.0)
                        {
                            if ((double)animationState.time > 0.0)
                                stillPlaying = true;
                            else
                                animationState.time = 0.0f;
                        }
                        else if ((double)animationState.time < (double)animationState.length)
                            stillPlaying = true;
                        else
                            animationState.time = animationState.length;
                    }
                }
                this.mAnim.Sample();
                if (stillPlaying)
                    return;
                // Every playing state has reached an end, so the behaviour switches itself off
                // until the next PlayAnimation.
                this.enabled = false;
            }
            else
            {
                // With no Animation there is nothing to drive; it disables itself without calling
                // onFinished.
                this.enabled = false;
                return;
            }
            if (!this.mNotify)
                return;
            this.mNotify = false;
            if (this.onFinished == null)
                return;
            this.onFinished();
        }

        public void PlayForward()
        {
            if ((UnityEngine.Object)this.mAnim != (UnityEngine.Object)null)
            {
                foreach (AnimationState state in this.mAnim)
                    this.PlayAnimation(state.name, Direction.Forward);
            }
        }

        public void PlayReverst()
        {
            if ((UnityEngine.Object)this.mAnim != (UnityEngine.Object)null)
            {
                foreach (AnimationState state in this.mAnim)
                    this.PlayAnimation(state.name, Direction.Reverse);
            }
        }

        public void PlayAnimation(string clipName, Direction playDirection = Direction.Forward)
        {
            if (playDirection == Direction.Toggle)
                playDirection = this.mLastDirection != Direction.Forward ? Direction.Forward : Direction.Reverse;
            if ((UnityEngine.Object)this.mAnim != (UnityEngine.Object)null)
            {
                this.enabled = true;
                // The Animation component is disabled so it doesn't advance the clips itself;
                // Update steps and samples them instead.
                this.mAnim.enabled = false;
                // An empty clipName targets all states; otherwise only the named clip is started
                // and changed.
                if (string.IsNullOrEmpty(clipName))
                {
                    if (!this.mAnim.isPlaying)
                        this.mAnim.Play();
                }
                else if (!this.mAnim.IsPlaying(clipName))
                    this.mAnim.Play(clipName);
                foreach (AnimationState state in this.mAnim)
                {
                    if (string.IsNullOrEmpty(clipName) || state.name == clipName)
                    {
                        float absSpeed = Mathf.Abs(state.speed);
                        // The direction here is -1 or 1, so speed keeps its size and takes the
                        // sign of the direction: speed 2 played in Reverse becomes -2.
                        state.speed = absSpeed * (float)playDirection;
                        // A reverse play from 0, or a forward play from the end, restarts from the
                        // opposite end; a state stopped mid-way continues from where it is.
                        if (playDirection == Direction.Reverse && (double)state.time == 0.0)
                            state.time = state.length;
                        else if (playDirection == Direction.Forward && (double)state.time == (double)state.length)
                            state.time = 0.0f;
                    }
                }
                this.mLastDirection = playDirection;
                this.mNotify = true;
                this.mAnim.Sample();
            }
        }

        /// <summary>
        /// True only for a GameObject that exists and is active in the hierarchy.
        /// </summary>
        public static bool GetActive(GameObject go)
        {
            return (UnityEngine.Object)go && (bool)(UnityEngine.Object)go && go.activeInHierarchy;
        }

        public enum Direction
        {
            Reverse = -1,
            Toggle = 0,
            Forward = 1,
        }
    }
}
