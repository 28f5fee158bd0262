using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using alteria;
using GameBootInstall;
using GameCommon;
using GARBEZO.Google.Protobuf;
using Logic;
using Network;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Net
{
    /// <summary>
    /// The client's network and login against the stand-in servers (stubs/Servers: name service,
    /// entrance and the gate), started as a process on free 127.0.0.1 ports.
    /// </summary>
    public sealed class NetTests : IDisposable
    {
        readonly List<string> mLog = new();
        Process mServer;
        IPEndPoint mGate;

        public NetTests()
        {
            if (Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") == null)
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH",
                    Path.Combine(Path.GetTempPath(), "net-tests-" + Environment.ProcessId));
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
            Engine.RunRuntimeInitializeMethods(typeof(G).Assembly);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            Application.Quit(); // the player's quit: the game logic tears itself down
            Engine.Reset();
            if (mServer != null && !mServer.HasExited)
            {
                mServer.Kill(true); // dotnet run and the server it started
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

        string Dump()
        {
            lock (mLog)
            {
                return string.Join("\n", mLog);
            }
        }

        static bool StepUntil(Func<bool> condition, double seconds, Action eachFrame = null)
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
        /// Starts the stand-in servers with the gate on a free port, and hands the client the name
        /// service's address and the gate's public key through their settings.
        /// </summary>
        void StartServer(params string[] settings)
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var gatePort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();

            var project = Path.Combine(Path.GetDirectoryName(Application.dataPath), "stubs", "Servers", "Servers.csproj");
            var info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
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
            mGate = new IPEndPoint(IPAddress.Loopback, gatePort);
        }

        [Fact]
        public void ConnectExchangesKeysAndTheGatesAckReachesItsHandler()
        {
            StartServer();
            G.Init();
            var net = Singleton<NetManager>.Instance;
            ConnectServerAck ack = null;
            net.RegisterMsg<ConnectServerAck>(this, a => ack = a);
            try
            {
                var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                net.Connect(mGate, "test");

                // Connected only once the gate has answered the key exchange under the client's
                // session key: every later frame both ways is AES.
                Assert.True(StepUntil(() => net.IsConnected, 30, net.UpdateInMainThread), Dump());
                net.Send(new ConnectServerReq { serverID = 3 });

                Assert.True(StepUntil(() => ack != null, 30, net.UpdateInMainThread), Dump());
                Assert.Equal(0, ack.errCode);
                Assert.InRange(ack.serverTS, before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            }
            finally
            {
                net.UnregisterMsg(this);
                net.Disconnect("test");
                G.DeInit();
            }
        }

        [Fact]
        public void SendWhileNotConnectedFiresMessageSendFailed()
        {
            G.Init();
            var net = Singleton<NetManager>.Instance;
            object failed = null;
            GameEvent.EventMgr.I.RegisterEvent<IMessage>(GameEvent.TEventType.MessageSendFailed, m => failed = m, this);
            try
            {
                var req = new ConnectServerReq { serverID = 3 };
                net.Send(req);
                Assert.Same(req, failed);
            }
            finally
            {
                GameEvent.EventMgr.I.UnregisterEvent(this);
                G.DeInit();
            }
        }

        [Fact]
        public void LoginFromTheStartCreatesThePlayer()
        {
            StartServer();
            new GameObject("GameBoot").AddComponent<GameBoot>();

            Assert.True(StepUntil(() => Logged("ClientPlayerCreated") || Logged("GameBoot: boot ended: Failure"), 120), Dump());
            Assert.True(Logged("ClientPlayerCreated"), Dump());

            // The server's entities reach the client through NetManager and EntityManager; the
            // LoginAck reaches ClientBoot's [MsgHandler].
            Assert.True(Logged("Create ClientBoot"), Dump());
            Assert.True(Logged("OnLoginAckMsg 0"), Dump());
            Assert.NotNull(G.Player);
        }

        [Fact]
        public void LoginAckWithJwtFailureLogsOutAndDisconnects()
        {
            var code = (int)ErrCode.ErrCodeJWTVerifyFail;
            StartServer("--login-errcode", code.ToString());
            new GameObject("GameBoot").AddComponent<GameBoot>();

            Assert.True(StepUntil(() => Logged($"Disconnect Server: LoginFailed_{code}") || Logged("GameBoot: boot ended: Failure"), 120), Dump());
            Assert.True(Logged($"Disconnect Server: LoginFailed_{code}"), Dump());
            Assert.True(Logged($"OnLoginAckMsg {code}"), Dump());
            Assert.False(Logged("ClientPlayerCreated"), Dump());
        }
    }
}
