// Stand-in for the Animancer plug-in's Animancer.AnimancerStateDictionary: a component's states by key.
using System.Collections.Generic;

namespace Animancer
{
    public class AnimancerStateDictionary
    {
        readonly Dictionary<object, AnimancerState> mStates = new Dictionary<object, AnimancerState>();

        internal IEnumerable<AnimancerState> All => mStates.Values;

        // The state registered under the transition's key, made by the transition the first time.
        public AnimancerState GetOrCreate(ITransition transition)
        {
            var key = transition.Key ?? transition;
            if (!mStates.TryGetValue(key, out var state))
            {
                state = transition.CreateState();
                mStates.Add(key, state);
            }
            return state;
        }
    }
}
