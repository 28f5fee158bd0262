using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameBootInstall;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start as the Player does it, for tests that run the game: derive the test class from
    /// it. Each test gets PlayerPrefs in a temporary folder, a reset engine with the boot scene's
    /// tagged cameras and the [RuntimeInitializeOnLoadMethod] methods run, and the game's log;
    /// StartServers starts the stand-in servers (stubs/Servers) on free 127.0.0.1 ports and
    /// points the client's settings at them, StartGame creates the boot object, StepUntil runs
    /// frames. Dispose quits the player (the game logic tears itself down) and ends the servers.
    /// </summary>
    public abstract class StartFixture : IDisposable
    {
        readonly List<string> mLog = new();
        Process mServer;

        /// <summary>
        /// The stand-in gate, once StartServers has run.
        /// </summary>
        protected IPEndPoint Gate { get; private set; }

        protected StartFixture()
        {
            if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                    Path.Combine(Path.GetTempPath(), "start-tests-" + Environment.ProcessId));
            }
            Engine.Reset();
            // The boot scene's tagged cameras, as the start makes them.
            foreach (var cameraTag in new[] { "MainCamera", "UICamera" })
            {
                new GameObject(cameraTag) { tag = cameraTag }.AddComponent<Camera>();
            }
            PlayerPrefs.DeleteAll();
            Application.logMessageReceived += OnLog;
            // As the start does before the boot: the message registrations among them.
            Engine.RunRuntimeInitializeMethods(typeof(GameBoot).Assembly);
        }

        public virtual void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Application.Quit(); // the player's quit: the game logic tears itself down
            Engine.Reset();
            if (mServer != null && !mServer.HasExited)
            {
                mServer.Kill(entireProcessTree: true); // dotnet run and the server it started
            }
            mServer?.Dispose();
        }

        void OnLog(string condition, string stackTrace, LogType type)
        {
            lock (mLog)
            {
                mLog.Add(condition);
            }
        }

        /// <summary>
        /// Whether a log line so far contains the text.
        /// </summary>
        protected bool Logged(string text)
        {
            lock (mLog)
            {
                return mLog.Any(l => l.Contains(text));
            }
        }

        /// <summary>
        /// The log so far, for an assertion's message.
        /// </summary>
        protected string Dump()
        {
            lock (mLog)
            {
                return string.Join("\n", mLog);
            }
        }

        /// <summary>
        /// Runs frames, about one a millisecond, until the condition holds, the seconds pass or
        /// the player quits; eachFrame runs after each frame.
        /// </summary>
        protected static bool StepUntil(Func<bool> condition, double seconds, Action eachFrame = null)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline || !Engine.Step())
                {
                    return condition();
                }
                eachFrame?.Invoke();
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>
        /// Creates the boot scene's GameBoot object: the game starts on the next frame.
        /// </summary>
        protected static GameBoot StartGame()
        {
            return new GameObject("GameBoot").AddComponent<GameBoot>();
        }

        /// <summary>
        /// Starts the stand-in servers with the gate on a free port (settings: more arguments of
        /// stubs/Servers, such as "--min-version", "99.0"), and hands the client the name
        /// service's address and the gate's public key through their settings.
        /// </summary>
        protected void StartServers(params string[] settings)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var gatePort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            var project = Path.Combine(Path.GetDirectoryName(Application.dataPath), "stubs", "Servers", "Servers.csproj");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            // The entrance hands out the gate, which HotFix.Main's launch reads.
            foreach (var arg in new[] { "run", "--project", project, "--", "--port", "0", "--gate", $"127.0.0.1:{gatePort}" }.Concat(settings))
            {
                info.ArgumentList.Add(arg);
            }
            mServer = Process.Start(info);
            string line;
            while ((line = mServer.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on "))
            {
                if (line.StartsWith("gate public key "))
                {
                    PlayerPrefs.SetString("GATE_PUB_KEY", line.Substring("gate public key ".Length).Trim());
                }
            }
            Assert.NotNull(line);
            PlayerPrefs.SetString("NAME_URL_DEV", line.Substring("listening on ".Length).Trim());
            Gate = new IPEndPoint(IPAddress.Loopback, gatePort);
        }
    }
}
