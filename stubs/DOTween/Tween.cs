// Stand-in for the DOTween plug-in's DG.Tweening.Tween: a tween's timeline (delay, loops, direction, callbacks), moved on by the stand-in engine's frame loop.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public TweenCallback onComplete;

        // Whether the tween is alive (not killed).
        public bool active => Active;

        internal bool isBackwards;
        internal object id;
        internal object target;
        internal TweenCallback onUpdate;
        internal TweenCallback onStepComplete;

        internal float Delay;
        internal float Duration;
        // -1: loops forever.
        internal int Loops = 1;
        internal LoopType LoopType = LoopType.Restart;
        internal Ease EaseType = Ease.OutQuad;
        internal AnimationCurve CustomEase;
        internal float EaseOvershootOrAmplitude = 1.70158f;
        internal float EasePeriod;
        internal bool AutoKill = true;
        internal bool IsIndependentUpdate;

        internal bool Active = true;
        internal bool Playing = true;
        internal bool Complete;
        internal bool StartupDone;
        internal float ElapsedDelay;
        // Time after the delay, across loops.
        internal float FullPosition;
        internal int CompletedLoops;
        internal Sequence Parent;
        // Set while the tween goes back to its start, when no callback fires.
        internal bool Rewinding;

        internal float FullDuration => Loops < 0 ? float.PositiveInfinity : Duration * Loops;

        // The time that the tween takes inside a sequence (endless loops count once there).
        internal float DurationInSequence => Delay + Duration * Math.Max(Loops, 1);

        // Reads the start values, the first time the tween moves.
        internal abstract void Startup();

        // Applies the tween at a time of one loop (0..Duration).
        internal abstract void ApplyTime(float time, int loop);

        internal float EasedFraction(float time)
        {
            if (Duration <= 0) return 1;
            if (CustomEase != null) return CustomEase.Evaluate(time / Duration);
            return EaseManager.Evaluate(EaseType, time, Duration, EaseOvershootOrAmplitude, EasePeriod);
        }

        // One frame's worth of time (already scaled by the manager).
        internal void Advance(float deltaTime)
        {
            if (!Active || !Playing) return;
            if (!isBackwards)
            {
                if (ElapsedDelay < Delay)
                {
                    ElapsedDelay += deltaTime;
                    if (ElapsedDelay < Delay) return;
                    deltaTime = ElapsedDelay - Delay;
                    ElapsedDelay = Delay;
                }
                GotoPosition(FullPosition + deltaTime, true);
            }
            else
            {
                GotoPosition(FullPosition - deltaTime, true);
            }
        }

        // Moves to a time after the delay, applying values and firing the callbacks that the move passes.
        internal void GotoPosition(float position, bool fromUpdate)
        {
            if (!Active) return;
            if (!StartupDone)
            {
                StartupDone = true;
                Startup();
            }
            float fullDuration = FullDuration;
            if (position > fullDuration) position = fullDuration;
            if (position < 0) position = 0;
            int previousLoops = CompletedLoops;
            FullPosition = position;

            int loop = 0;
            float time = Duration;
            if (Duration > 0)
            {
                loop = (int)(position / Duration);
                time = position - loop * Duration;
                if (Loops >= 0 && loop >= Loops)
                {
                    loop = Loops - 1;
                    time = Duration;
                }
            }
            else if (Loops > 0)
            {
                loop = Loops - 1;
            }
            CompletedLoops = loop;
            ApplyTime(LoopType == LoopType.Yoyo && loop % 2 == 1 ? Duration - time : time, loop);

            if (fromUpdate) onUpdate?.Invoke();
            if (!Active) return;
            for (int i = previousLoops; i < loop && !isBackwards; i++) onStepComplete?.Invoke();

            bool atEnd = Loops >= 0 && position >= fullDuration;
            if (!atEnd) Complete = false;
            if (atEnd && !isBackwards && !Complete && !Rewinding && (Parent == null || !Parent.Rewinding))
            {
                Complete = true;
                if (Parent == null) Playing = false;
                onStepComplete?.Invoke();
                onComplete?.Invoke();
                if (AutoKill && Parent == null && !Playing) Kill();
            }
            else if (isBackwards && position <= 0 && fromUpdate && Parent == null)
            {
                Playing = false;
            }
        }

        // Back to the start values; the tween stays paused.
        internal void DoRewind(bool includeDelay)
        {
            if (!Active) return;
            Playing = false;
            Complete = false;
            if (includeDelay) ElapsedDelay = 0;
            Rewinding = true;
            if (StartupDone) GotoPosition(0, false);
            Rewinding = false;
            FullPosition = 0;
            CompletedLoops = 0;
        }

        internal void DoComplete()
        {
            if (!Active || Loops < 0) return;
            isBackwards = false;
            ElapsedDelay = Delay;
            GotoPosition(FullDuration, false);
        }

        internal void Kill()
        {
            if (!Active) return;
            Active = false;
            Playing = false;
            (this as Sequence)?.KillChildren();
            TweenManager.Remove(this);
        }
    }
}
