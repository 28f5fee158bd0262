// Stand-in for the Animancer plug-in's Animancer.ClipTransition: an AnimationClip with its speed and events, set in the inspector.
using System;
using UnityEngine;

namespace Animancer
{
    [Serializable]
    public class ClipTransition : ITransition, IHasEvents
    {
        [SerializeField] private AnimationClip _Clip;
        [SerializeField] private float _Speed = 1;
        [SerializeField] private AnimancerEvent.Sequence _Events = new AnimancerEvent.Sequence();

        public AnimationClip Clip
        {
            get => _Clip;
            set => _Clip = value;
        }

        public object Key => _Clip;

        public AnimancerEvent.Sequence Events => _Events;

        public AnimancerState CreateState()
        {
            return new ClipState(_Clip) { Speed = _Speed };
        }
    }
}
