// Stand-in for Unity's UnityEngine.Application (the engine is the host and is not rebuilt here): the player's
// folders, platform and quit. Quit stops the stand-in's frame loop (see UnityEngine.StandIn.Engine).
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public delegate void LowMemoryCallback();

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event LowMemoryCallback lowMemory;

        // The engine raises lowMemory when the device reports memory pressure.
        private static void CallLowMemory(ApplicationMemoryUsage usage)
        {
            lowMemory?.Invoke();
        }
        public static event Action quitting;

        private static string s_ProjectRoot;

        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isMobilePlatform => false;
        /// <summary>
        /// Fixed to LinuxPlayer whatever the host OS; Unity reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Always reports a local network here; Unity reports the device's current reachability,
        /// including NotReachable when offline.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Read from UNITY_APP_IDENTIFIER or a fixed default here; Unity gives the bundle
        /// identifier set for the build.
        /// </summary>
        public static string identifier => Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? "com.standin.player";
        public static string version => Environment.GetEnvironmentVariable("UNITY_APP_VERSION") ?? "1.0.0";

        // The folder that holds Game.csproj, found by walking up from the program's folder (or UNITY_PROJECT_ROOT).
        internal static string ProjectRoot
        {
            get
            {
                if (s_ProjectRoot != null) return s_ProjectRoot;
                var root = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
                if (string.IsNullOrEmpty(root))
                {
                    for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
                        if (File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) { root = dir.FullName; break; }
                }
                return s_ProjectRoot = root ?? Directory.GetCurrentDirectory();
            }
        }

        public static string dataPath => Path.Combine(ProjectRoot, "Assets");
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(ProjectRoot, "run", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit() => Quit(0);
        public static void Quit(int exitCode) => Engine.RequestQuit(exitCode);

        // No browser here: the address is logged.
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        internal static void RaiseQuitting() => quitting?.Invoke();

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
            if (Engine.IsMainThread) logMessageReceived?.Invoke(condition, stackTrace, type);
            else Engine.PostToMainThread(() => logMessageReceived?.Invoke(condition, stackTrace, type));
        }
    }
}
