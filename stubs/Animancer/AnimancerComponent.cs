// Stand-in for the Animancer plug-in's Animancer.AnimancerComponent: plays one state at a time and moves it on each frame (the
// stand-in poses no model).
using System.Collections.Generic;
using UnityEngine;

namespace Animancer
{
    public class AnimancerComponent : MonoBehaviour
    {
        readonly AnimancerStateDictionary mStates = new AnimancerStateDictionary();
        readonly AnimancerPlayable mPlayable = new AnimancerPlayable();

        public AnimancerStateDictionary States => mStates;

        public AnimancerPlayable Playable => mPlayable;

        // Plays the state from where it is and stops the others.
        public AnimancerState Play(AnimancerState state)
        {
            foreach (var other in mStates.All)
            {
                if (other != state && !other.IsStopped) other.Stop();
            }
            state.IsPlaying = true;
            state.Weight = 1;
            return state;
        }

        void Update()
        {
            if (!mPlayable.IsGraphPlaying) return;
            // A copy, since an event may add a state.
            foreach (var state in new List<AnimancerState>(mStates.All))
                state.Update(Time.deltaTime);
        }
    }
}
