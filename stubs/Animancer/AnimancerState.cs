// Stand-in for the Animancer plug-in's Animancer.AnimancerState: one animation's playback (time, speed, playing, events),
// moved on each frame by its AnimancerComponent.
using UnityEngine;

namespace Animancer
{
    public abstract class AnimancerState
    {
        float mTime;

        public abstract float Length { get; }

        public abstract bool IsLooping { get; }

        public float Speed { get; set; } = 1;

        public bool IsPlaying { get; internal set; }

        public float Weight { get; internal set; }

        // Neither playing nor shown.
        public bool IsStopped => !IsPlaying && Weight == 0;

        public float Time
        {
            get => mTime;
            set => mTime = value;
        }

        public float NormalizedTime
        {
            get => Length > 0 ? mTime / Length : 0;
            set => mTime = value * Length;
        }

        public AnimancerEvent.Sequence Events { get; set; }

        public bool HasEvents => Events != null;

        public void Stop()
        {
            IsPlaying = false;
            Weight = 0;
            mTime = 0;
        }

        // One frame: moves the time on and runs the events it passes.
        internal void Update(float deltaTime)
        {
            if (!IsPlaying) return;
            float before = NormalizedTime;
            mTime += deltaTime * Speed;
            float after = NormalizedTime;
            var events = Events;
            if (events == null) return;
            foreach (var animancerEvent in events.Events)
            {
                float at = animancerEvent.normalizedTime;
                bool passed = IsLooping && Length > 0
                    ? Mathf.Floor(before - at) != Mathf.Floor(after - at)
                    : before < at && after >= at;
                if (passed) animancerEvent.callback?.Invoke();
            }
            if (!IsLooping && after >= 1) events.OnEnd?.Invoke();
        }
    }
}
