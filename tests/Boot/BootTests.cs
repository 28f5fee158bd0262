using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GameBootInstall;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Boot
{
    /// <summary>
    /// The boot from the boot scene's GameBoot against the stand-in name/entrance server, started
    /// as a process on a free 127.0.0.1 port.
    /// </summary>
    public sealed class BootTests : IDisposable
    {
        readonly List<string> mLog = new();
        Process mServer;

        public BootTests()
        {
            // PlayerPrefs are kept under a temporary folder, not the start's run/persistent.
            if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                    Path.Combine(Path.GetTempPath(), "boot-tests-" + Environment.ProcessId));
            }
            Engine.Reset();
            // The boot scene's tagged cameras, as the start makes them.
            foreach (var cameraTag in new[] { "MainCamera", "UICamera" })
            {
                new GameObject(cameraTag) { tag = cameraTag }.AddComponent<Camera>();
            }
            PlayerPrefs.DeleteAll();
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Application.Quit(); // the player's quit: the game logic tears itself down
            Engine.Reset();
            if (mServer != null && !mServer.HasExited)
            {
                mServer.Kill(entireProcessTree: true);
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

        bool Logged(string text)
        {
            lock (mLog)
            {
                return mLog.Any(l => l.Contains(text));
            }
        }

        /// <summary>
        /// Runs frames, about one a millisecond, until the condition holds or the seconds pass.
        /// </summary>
        static bool StepUntil(Func<bool> condition, double seconds)
        {
            var deadline = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline || !Engine.Step())
                {
                    return condition();
                }
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        string Dump()
        {
            lock (mLog)
            {
                return string.Join("\n", mLog);
            }
        }

        /// <summary>
        /// Starts the stand-in server and points the boot's name service pref at it.
        /// </summary>
        void StartServer(params string[] settings)
        {
            var project = Path.Combine(Path.GetDirectoryName(Application.dataPath), "stubs", "Servers", "Servers.csproj");
            var info = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            var gatePort = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            // The entrance hands out the gate, which HotFix.Main's launch reads.
            foreach (var arg in new[] { "run", "--project", project, "--", "--port", "0", "--gate", $"127.0.0.1:{gatePort}" }.Concat(settings))
            {
                info.ArgumentList.Add(arg);
            }
            mServer = Process.Start(info);
            string line;
            while ((line = mServer.StandardOutput.ReadLine()) != null && !line.StartsWith("listening on "))
            {
            }
            Assert.NotNull(line);
            PlayerPrefs.SetString("NAME_URL_DEV", line.Substring("listening on ".Length).Trim());
        }

        [Fact]
        public void BootReachesTheHandOffToHotFixMain()
        {
            StartServer();
            new GameObject("GameBoot").AddComponent<GameBoot>();

            Assert.True(StepUntil(() => Logged("calling HotFix.Main.Startup"), 120), Dump());

            Assert.True(Logged("request entrance info success"), Dump());
            Assert.True(Logged("V3SDKManager Init success"), Dump());
        }

        [Fact]
        public void UnreachableNameServiceFailsTheBootAndItsRetryBootsAgain()
        {
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            var port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            PlayerPrefs.SetString("NAME_URL_DEV", $"http://127.0.0.1:{port}");
            new GameObject("GameBoot").AddComponent<GameBoot>();

            Assert.True(StepUntil(() => Logged("GameBoot: boot ended:"), 60), Dump());
            Assert.True(Logged("GameBoot: boot ended: Failure"), Dump());
            Assert.Equal(1, GameBoot.UILogo.TipButtons.Count);

            StartServer();
            GameBoot.UILogo.ClickTipButton(0);

            Assert.True(StepUntil(() => Logged("calling HotFix.Main.Startup"), 120), Dump());
        }

        [Fact]
        public void EntranceAboveTheAppVersionShowsTheUpdateTipWhoseButtonCancelsTheBoot()
        {
            StartServer("--min-version", "99.0");
            new GameObject("GameBoot").AddComponent<GameBoot>();

            Assert.True(StepUntil(() => GameBoot.UILogo != null && GameBoot.UILogo.TipButtons.Count > 0, 60), Dump());
            Assert.Contains("new version", GameBoot.UILogo.TipText);
            Assert.False(Logged("V3SDKManager Init success"), Dump());

            GameBoot.UILogo.ClickTipButton(0);

            Assert.True(Logged("GameBoot: boot ended: CancelReBoot"), Dump());
            Assert.True(Logged("Application.OpenURL: "), Dump());
            Assert.False(Engine.Step(), Dump());
        }
    }
}
