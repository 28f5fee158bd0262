// Stand-in for the UniTask plug-in's player-loop runners: items run once a frame in the stand-in engine's phases (Engine.AddPhaseCallback), on the main thread.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

namespace Cysharp.Threading.Tasks.Internal
{
    internal static class PlayerLoopRunner
    {
        const int PhaseCount = (int)FramePhase.TimeUpdate + 1;

        static readonly object sGate = new object();
        static readonly List<Func<bool>>[] sAdded = new List<Func<bool>>[PhaseCount];
        static readonly List<Func<bool>>[] sRunning = new List<Func<bool>>[PhaseCount];
        static bool sRegistered;

        // The thread that runs the frames; 0 until the first frame.
        internal static volatile int MainThreadId;

        internal static bool IsMainThread => Thread.CurrentThread.ManagedThreadId == MainThreadId;

        // Adds an item that runs at the timing of each frame, from the next time that phase runs, until it returns false.
        public static void Add(PlayerLoopTiming timing, Func<bool> item)
        {
            int phase = (int)ToPhase(timing);
            lock (sGate)
            {
                if (!sRegistered)
                {
                    sRegistered = true;
                    Engine.Resetting += Clear;
                    for (int i = 0; i < PhaseCount; i++)
                    {
                        sAdded[i] = new List<Func<bool>>();
                        sRunning[i] = new List<Func<bool>>();
                        int p = i;
                        Engine.AddPhaseCallback((FramePhase)i, () => Run(p));
                    }
                }
                sAdded[phase].Add(item);
            }
        }

        // A new run of the engine: what the previous run's tasks left waiting is dropped, as a new player process has none.
        static void Clear()
        {
            lock (sGate)
            {
                for (int i = 0; i < PhaseCount; i++)
                {
                    sAdded[i].Clear();
                    sRunning[i].Clear();
                }
            }
        }

        /// <summary>
        /// Each Last timing maps to the same phase as its plain timing, and any timing not listed
        /// runs at Update. UniTask instead gives each Last timing its own runner at the end of its
        /// phase.
        /// </summary>
        static FramePhase ToPhase(PlayerLoopTiming timing)
        {
            switch (timing)
            {
                case PlayerLoopTiming.Initialization:
                case PlayerLoopTiming.LastInitialization:
                    return FramePhase.Initialization;
                case PlayerLoopTiming.EarlyUpdate:
                case PlayerLoopTiming.LastEarlyUpdate:
                    return FramePhase.EarlyUpdate;
                case PlayerLoopTiming.FixedUpdate:
                case PlayerLoopTiming.LastFixedUpdate:
                    return FramePhase.FixedUpdate;
                case PlayerLoopTiming.PreUpdate:
                case PlayerLoopTiming.LastPreUpdate:
                    return FramePhase.PreUpdate;
                case PlayerLoopTiming.PreLateUpdate:
                case PlayerLoopTiming.LastPreLateUpdate:
                    return FramePhase.PreLateUpdate;
                case PlayerLoopTiming.PostLateUpdate:
                case PlayerLoopTiming.LastPostLateUpdate:
                    return FramePhase.PostLateUpdate;
                case PlayerLoopTiming.TimeUpdate:
                case PlayerLoopTiming.LastTimeUpdate:
                    return FramePhase.TimeUpdate;
                default:
                    return FramePhase.Update;
            }
        }

        static void Run(int phase)
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            var running = sRunning[phase];
            lock (sGate)
            {
                running.AddRange(sAdded[phase]);
                sAdded[phase].Clear();
            }
            int kept = 0;
            for (int i = 0; i < running.Count; i++)
            {
                var item = running[i];
                bool keep;
                try
                {
                    keep = item();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    keep = false;
                }
                if (keep) running[kept++] = item;
            }
            running.RemoveRange(kept, running.Count - kept);
        }
    }
}
