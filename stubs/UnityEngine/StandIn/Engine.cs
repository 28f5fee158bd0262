// Stand-in host of the Unity player (the engine is the host and is not rebuilt here): the frame loop, the scene's
// objects, the [RuntimeInitializeOnLoadMethod] start-up and the main thread's queue. See /work/engine-contract.md.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        private static readonly Dictionary<FramePhase, List<Action>> s_PhaseCallbacks = new Dictionary<FramePhase, List<Action>>();
        private static readonly ConcurrentQueue<Action> s_MainThreadActions = new ConcurrentQueue<Action>();
        internal static readonly List<GameObject> s_GameObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(Object obj, float time)> s_PendingDestroys = new List<(Object, float)>();
        private static EngineSynchronizationContext s_Context;
        private static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        private static double s_LastFrameTime;
        internal static bool s_QuitRequested;
        internal static bool s_InFrame;

        // Exit code passed to Application.Quit(int).
        public static int ExitCode { get; internal set; }

        internal static double RealTime => s_Clock.Elapsed.TotalSeconds;

        // The main thread is the thread that calls Step/Run (claim); it gets the engine's SynchronizationContext.
        internal static void EnsureMainThread(bool claim = false)
        {
            if (s_Context == null) s_Context = new EngineSynchronizationContext();
            if (claim) s_Context.MainThreadId = Thread.CurrentThread.ManagedThreadId;
            if (Thread.CurrentThread.ManagedThreadId == s_Context.MainThreadId && SynchronizationContext.Current != s_Context)
                SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        internal static bool IsMainThread => s_Context == null || Thread.CurrentThread.ManagedThreadId == s_Context.MainThreadId;

        // Runs an action on the main thread during the next frame (used by the asynchronous parts: web requests...).
        internal static void PostToMainThread(Action action) => s_MainThreadActions.Enqueue(action);

        // Runs every static [RuntimeInitializeOnLoadMethod] method of the assembly, in Unity's order of RuntimeInitializeLoadType.
        public static void RunRuntimeInitializeMethods(Assembly assembly)
        {
            EnsureMainThread(true);
            var methods = new List<(RuntimeInitializeLoadType, MethodInfo)>();
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            foreach (var type in types)
            {
                if (type.IsGenericTypeDefinition) continue;
                foreach (var m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (attr != null && m.GetParameters().Length == 0 && !m.ContainsGenericParameters) methods.Add((attr.loadType, m));
                }
            }
            foreach (var loadType in new[] { RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad, RuntimeInitializeLoadType.AfterSceneLoad })
            {
                foreach (var (t, m) in methods)
                {
                    if (t != loadType) continue;
                    try { m.Invoke(null, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
                }
            }
        }

        // Called once a frame in that phase, in the order added.
        public static void AddPhaseCallback(FramePhase phase, Action callback)
        {
            lock (s_PhaseCallbacks)
            {
                if (!s_PhaseCallbacks.TryGetValue(phase, out var list)) s_PhaseCallbacks[phase] = list = new List<Action>();
                list.Add(callback);
            }
        }

        private static void RunPhase(FramePhase phase)
        {
            Action[] callbacks;
            lock (s_PhaseCallbacks)
            {
                if (!s_PhaseCallbacks.TryGetValue(phase, out var list) || list.Count == 0) return;
                callbacks = list.ToArray();
            }
            foreach (var cb in callbacks)
            {
                try { cb(); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        // One frame. Returns false once Application.Quit has been called.
        public static bool Step()
        {
            EnsureMainThread(true);
            if (s_QuitRequested) return false;
            s_InFrame = true;
            try
            {
                double now = RealTime;
                float dt = s_LastFrameTime == 0 ? 0f : (float)(now - s_LastFrameTime);
                s_LastFrameTime = now;
                Time.BeginFrame(dt);

                RunPhase(FramePhase.Initialization);
                while (s_MainThreadActions.TryDequeue(out var action))
                {
                    try { action(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
                RunPhase(FramePhase.EarlyUpdate);
                StartNewBehaviours();
                Time.BeginFixedUpdate();
                // FixedUpdate runs exactly once per frame here, with Time.time equal to the
                // frame's time, unlike Unity, which runs it zero or more times a frame so that
                // fixed steps of fixedDeltaTime keep up with the elapsed time.
                ForEachBehaviour(b => b.InvokeMessage(MonoBehaviour.Message.FixedUpdate));
                Time.EndFixedUpdate();
                RunPhase(FramePhase.FixedUpdate);
                RunPhase(FramePhase.PreUpdate);
                ForEachBehaviour(b => b.InvokeMessage(MonoBehaviour.Message.Update));
                RunPhase(FramePhase.Update);
                s_Context.Exec();
                RunCoroutines(endOfFrame: false);
                RunPhase(FramePhase.PreLateUpdate);
                ForEachBehaviour(b => b.InvokeMessage(MonoBehaviour.Message.LateUpdate));
                RunPhase(FramePhase.PostLateUpdate);
                RunCoroutines(endOfFrame: true);
                ProcessDestroys();
                RunPhase(FramePhase.TimeUpdate);
            }
            finally { s_InFrame = false; }
            return !s_QuitRequested;
        }

        // Frames until Application.Quit or maxFrames (<= 0: no limit); returns the frames run.
        public static int Run(int maxFrames)
        {
            int frames = 0;
            while (maxFrames <= 0 || frames < maxFrames)
            {
                double start = RealTime;
                bool go = Step();
                frames++;
                if (!go) break;
                double frame = Application.targetFrameRate > 0 ? 1.0 / Application.targetFrameRate : 0.001;
                double left = frame - (RealTime - start);
                if (left > 0) Thread.Sleep((int)Math.Ceiling(left * 1000));
            }
            return frames;
        }

        // Frames until the condition holds or maxFrames pass; returns whether it held (for tests).
        public static bool StepUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (!Step()) return condition();
            }
            return condition();
        }

        // Raised by Reset, for the host's other loops (UniTask's player loop) to drop what a previous run left in them.
        public static event Action Resetting;

        // For tests: destroys every object, clears the quit flag, the phase-callback queues stay.
        public static void Reset()
        {
            EnsureMainThread(true);
            Resetting?.Invoke();
            foreach (var go in s_GameObjects.ToArray())
                if (go.transform.parent == null) Object.DestroyImmediate(go);
            s_GameObjects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroys.Clear();
            while (s_MainThreadActions.TryDequeue(out _)) { }
            s_QuitRequested = false;
            ExitCode = 0;
        }

        private static void StartNewBehaviours()
        {
            foreach (var b in s_Behaviours.ToArray())
                if (!b.m_Started && b.isActiveAndEnabled) b.CallStart();
        }

        private static void ForEachBehaviour(Action<MonoBehaviour> call)
        {
            foreach (var b in s_Behaviours.ToArray())
            {
                if (!b.m_Started) { if (b.isActiveAndEnabled) b.CallStart(); else continue; }
                if (b.isActiveAndEnabled) call(b);
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (!c.m_Done) c.Resume(endOfFrame);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void ScheduleDestroy(Object obj, float delay) => s_PendingDestroys.Add((obj, Time.time + delay));

        private static void ProcessDestroys()
        {
            if (s_PendingDestroys.Count == 0) return;
            float now = Time.time;
            var due = s_PendingDestroys.Where(p => p.time <= now).ToList();
            s_PendingDestroys.RemoveAll(p => p.time <= now);
            foreach (var (obj, _) in due)
                if (!obj.m_Destroyed) Object.DestroyImmediate(obj);
        }

        internal static void RequestQuit(int exitCode)
        {
            if (s_QuitRequested) return;
            ExitCode = exitCode;
            s_QuitRequested = true;
            foreach (var b in s_Behaviours.ToArray()) b.InvokeMessage(MonoBehaviour.Message.OnApplicationQuit);
            Application.RaiseQuitting();
        }
    }
}
