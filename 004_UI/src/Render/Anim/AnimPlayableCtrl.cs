/*
 * Plays named animation states on the attached Animancer component, resolving each name through a
 * serialized transition collection. Play first looks the name up in a cache of wrapper states. On
 * a miss it fetches the transition, builds a wrapper and caches it, then plays it and applies any
 * per-name speed from the speed dictionary. Each wrapper exposes time and speed, plus a one-shot
 * end notification that only non-looping transitions carrying events can provide. Awake must run
 * before Play so the Animancer reference is set, and OnDisable empties the cache so states are
 * rebuilt after re-enabling.
 */
using System;
using System.Collections.Generic;
using Animancer;
using GARBEZO;
using UnityEngine;

namespace Render.Anim
{
    /// <summary>
    /// 动画播放控制器
    /// </summary>
    [RequireComponent(typeof(AnimancerComponent))]
    [DisallowMultipleComponent]
    [ExecuteAlways]
    public class AnimPlayableCtrl : MonoBehaviour, IPlayableCtrl
    {
        /// <summary>
        /// Source of transitions by state name; when null, AddState finds nothing and the idle and
        /// move names read as empty strings.
        /// </summary>
        [SerializeReference] private IAnimationTransitionCollection _transitionCollection = new TransitionAssetWrapper();
        /// <summary>
        /// 播放速率词典
        /// </summary>
        [Serializable]
        private class PlaySpeedDictionary : SerializableDictionary<string, float> { }
        /// <summary>
        /// Optional speed per state name, applied each time Play actually starts that state; names
        /// not listed keep the state's own speed.
        /// </summary>
        [SerializeField]
        private PlaySpeedDictionary playSpeeds = new PlaySpeedDictionary();

        /// <summary>
        /// Wraps one Animancer state and adds an end notification whose subscribers are called once
        /// and then dropped.
        /// </summary>
        private class AnimPlayableState : IPlayableState
        {
            public AnimPlayableState(string name)
            {
                Name = name;
            }

            /// <summary>
            /// Gets or creates the Animancer state for the transition. For a non-looping transition
            /// that has events, a new sequence is built from those events with OnEnd routed to
            /// OnPlayEnd and kept aside. The state's own events are then cleared, so the kept
            /// sequence is attached only when Play runs.
            /// </summary>
            public void Init(AnimancerComponent animancer, ITransition transition)
            {
                AnimancerState = animancer.States.GetOrCreate(transition);
                if (!AnimancerState.IsLooping)
                {
                    if (transition is IHasEvents hasEvents)
                    {
                        mEvents = new AnimancerEvent.Sequence(hasEvents.Events)
                        {
                            OnEnd = OnPlayEnd,
                        };
                    }
                }

                AnimancerState.Events = null;
            }

            public AnimancerState AnimancerState { get; private set; }

            /// <summary>
            /// 对应 AnimationClip 相应的事件
            /// 参考：https://kybernetik.com.au/animancer/api/Animancer/AnimancerState#events
            /// </summary>
            private AnimancerEvent.Sequence mEvents;

            /// <summary>
            /// Subscribers for the next end only; OnPlayEnd clears both before calling them.
            /// </summary>
            private event Action EndEvent;
            private event Action<string> EndEventWithName;

            /// <summary>
            /// The kept sequence is attached only while the state has no events, so after OnPlayEnd
            /// has cleared them, a later Play re-arms the end notification.
            /// </summary>
            public void Play(AnimancerComponent animancer)
            {
                animancer.Play(AnimancerState);
                if (OnEndEventIsUsable && !AnimancerState.HasEvents)
                {
                    AnimancerState.Events = mEvents;
                }
            }

            public void Stop()
            {
                AnimancerState.Stop();
            }


            /// <summary>
            /// Without a kept sequence (a looping state or a transition without events), the
            /// handler runs at once instead of being stored, and an ErrorFormat call records the
            /// name and looping flag.
            /// </summary>
            public event Action OnEndOnce
            {
                add
                {
                    if (OnEndEventIsUsable)
                    {
                        EndEvent += value;
                    }
                    else
                    {
                        value?.Invoke();
                        D.I?.ErrorFormat("OnEnd event is not usable for {0}, state:{1}, isLooping:{2}", Name, AnimancerState, AnimancerState.IsLooping);
                    }
                }
                remove => EndEvent -= value;
            }

            /// <summary>
            /// Same rules as OnEndOnce, but the handler receives the state name.
            /// </summary>
            public event Action<string> OnEndOnceWithName
            {
                add
                {
                    if (OnEndEventIsUsable)
                    {
                        EndEventWithName += value;
                    }
                    else
                    {
                        value?.Invoke(Name);
                        D.I?.ErrorFormat("OnEnd event is not usable for {0}, state:{1}, isLooping:{2}", Name, AnimancerState, AnimancerState.IsLooping);
                    }
                }
                remove => EndEventWithName -= value;
            }
            
            public bool OnEndEventIsUsable => mEvents != null;

            /// <summary>
            /// Detaches the sequence and swaps both subscriber lists out before invoking them.
            /// Handlers that subscribe again or replay the state therefore register for the next
            /// end, not this one.
            /// </summary>
            private void OnPlayEnd()
            {
                AnimancerState.Events = null;

                var onEvent = EndEvent;
                EndEvent = null;

                var onEventWithName = EndEventWithName;
                EndEventWithName = null;

                onEvent?.Invoke();
                onEventWithName?.Invoke(Name);
            }

            public string Name { get; }

            public float NormalizedTime
            {
                get => AnimancerState.NormalizedTime;
                set => AnimancerState.NormalizedTime = value;
            }

            public float Time
            {
                get => AnimancerState.Time;
                set => AnimancerState.Time = value;
            }

            public float Duration => AnimancerState.Length;

            public bool IsLooping => AnimancerState.IsLooping;

            public bool IsPlaying => AnimancerState.IsPlaying;

            public bool IsStopped => AnimancerState.IsStopped;

            public float Speed
            {
                get => AnimancerState.Speed;
                set => AnimancerState.Speed = value;
            }
        }

        private AnimancerComponent mAnimancer;

        /// <summary>
        /// Wrappers keyed by state name; AddState adds entries one at a time and OnDisable removes
        /// them all at once.
        /// </summary>
        private readonly Dictionary<string, AnimPlayableState> PlayableStates = new Dictionary<string, AnimPlayableState>();
        /// <summary>
        /// Name of the last state started by Play; cleared by Stop for that same name and by
        /// OnDisable.
        /// </summary>
        private string mCurStateName;

        public string IdleStateName => _transitionCollection?.IdleName ?? string.Empty;

        public string MoveStateName => _transitionCollection?.MoveName ?? string.Empty;

        /// <summary>
        /// Returns null for an empty name or one the collection cannot resolve. A cached state that
        /// is already playing is returned without restarting it or reapplying its speed, so a
        /// second Play("Idle") while Idle runs just hands back the same wrapper.
        /// </summary>
        public IPlayableState Play(string stateName)
        {
            if (string.IsNullOrEmpty(stateName))
            {
                return null;
            }

            // 避免多次播放同一个动作
            var state = GetState(stateName) as AnimPlayableState;
            if (state is { IsPlaying: true })
            {
                return state;
            }

            if (state == null)
            {
                state = AddState(stateName);
            }

            if (state != null)
            {
                mCurStateName = stateName;
                state.Play(mAnimancer);

                // Runs only when the state was (re)started here, so the configured speed holds
                // from the start of each play.
                if (playSpeeds.TryGetValue(stateName, out var speed))
                {
                    state.Speed = speed;
                }
            }

            return state;
        }

        /// <summary>
        /// Names that were never played have no wrapper and are ignored; mCurStateName is cleared
        /// only when it names the stopped state.
        /// </summary>
        public void Stop(string stateName)
        {
            var state = GetState(stateName) as AnimPlayableState;
            if (state != null)
            {
                state.Stop();
                if (mCurStateName == stateName)
                {
                    mCurStateName = string.Empty;
                }
            }
        }

        /// <summary>
        /// Pauses the whole playable graph, so every state on this Animancer component freezes, not
        /// only the current one.
        /// </summary>
        public void Pause()
        {
            mAnimancer.Playable.PauseGraph();
        }

        public void Unpause()
        {
            mAnimancer.Playable.UnpauseGraph();
        }

        public IPlayableState GetState(string stateName)
        {
            if (string.IsNullOrEmpty(stateName))
            {
                return null;
            }
            PlayableStates.TryGetValue(stateName, out AnimPlayableState state);
            return state;
        }

        /// <summary>
        /// Checks the collection rather than the cache, so it is true for names that have not been
        /// played yet.
        /// </summary>
        public bool Exists(string stateName)
        {
            return _transitionCollection != null &&
                   _transitionCollection.TryGetTransition(stateName, out _);
        }

        /// <summary>
        /// Returns null when the Animancer reference is missing, the collection is null or the name
        /// has no transition. Play calls this only after a cache miss, so the dictionary Add never
        /// meets an existing key.
        /// </summary>
        private AnimPlayableState AddState(string stateName)
        {
            AnimPlayableState state = null;
            if (mAnimancer && _transitionCollection != null &&
                _transitionCollection.TryGetTransition(stateName, out var transition))
            {
                state = new AnimPlayableState(stateName);
                state.Init(mAnimancer, transition);
                PlayableStates.Add(stateName, state);
            }

            return state;
        }

        /// <summary>
        /// Because of ExecuteAlways, this also runs in edit mode, which lets Play work there.
        /// </summary>
        private void Awake()
        {
            mAnimancer = GetComponent<AnimancerComponent>();
            if (_transitionCollection == null)
            {
                D.I?.ErrorFormat("{0}, {1} has no transition collection", nameof(AnimPlayableCtrl), this.name);
            }
        }

        private void OnDisable()
        {
            // 强制重新激活时执行该组件时，重新创建动画混合对象
            PlayableStates.Clear();
            // The wrapper for this name is gone, so the current name is forgotten with it.
            mCurStateName = string.Empty;
        }
    }
}
