// Stand-in for the Animancer plug-in's Animancer.AnimancerEvent: a callback at a time of an animation, and its Sequence (with OnEnd).
using System;
using System.Collections.Generic;

namespace Animancer
{
    public struct AnimancerEvent
    {
        // Normalized time at which the callback runs.
        public float normalizedTime;
        public Action callback;

        public AnimancerEvent(float normalizedTime, Action callback)
        {
            this.normalizedTime = normalizedTime;
            this.callback = callback;
        }

        public class Sequence
        {
            readonly List<AnimancerEvent> mEvents = new List<AnimancerEvent>();

            public Sequence()
            {
            }

            // A copy of the other sequence's events and end callback.
            public Sequence(Sequence copyFrom)
            {
                if (copyFrom == null) return;
                mEvents.AddRange(copyFrom.mEvents);
                OnEnd = copyFrom.OnEnd;
            }

            // Runs every frame from the time the animation reaches its end.
            public Action OnEnd { get; set; }

            internal IReadOnlyList<AnimancerEvent> Events => mEvents;
        }
    }
}
