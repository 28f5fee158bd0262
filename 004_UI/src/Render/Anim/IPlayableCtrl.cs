/*
 * Contracts for driving named animation states: the controller plays, stops, pauses and queries
 * states by name. Play and GetState each hand back an IPlayableState, whose time, speed and end
 * events the caller then works with.
 */
using System;

namespace Render.Anim
{
    public interface IPlayableCtrl
    {
        string IdleStateName { get; }
        string MoveStateName { get; }
        IPlayableState Play(string stateName);
        void Stop(string stateName);
        void Pause();
        void Unpause();
        IPlayableState GetState(string stateName);
        bool Exists(string stateName);
    }

    public interface IPlayableState
    {
        event Action OnEndOnce;
        event Action<string> OnEndOnceWithName;
        bool OnEndEventIsUsable { get; }

        string Name { get; }
        float NormalizedTime { get; set; }
        float Time { get; set; }
        float Duration { get; }
        bool IsLooping { get; }
        bool IsPlaying { get; }
        bool IsStopped { get; }
        float Speed { get; set; }
    }
}
