/*
 * Drives the client's NetManager and login flow against the servers that StartServers brings up.
 * It covers a connect with key exchange followed by a request and its ack, a send with no link, a
 * full login that creates the player, and a login the server refuses with a JWT error code. Tests
 * that call G.Init undo it with G.DeInit in finally, together with any handler or event they
 * registered under this.
 */
using System;
using alteria;
using GameCommon;
using GARBEZO.Google.Protobuf;
using Logic;
using Network;
using Xunit;

namespace Tests.Net
{
    /// <summary>
    /// The client's network and login against the stand-in servers (stubs/Servers: name service,
    /// entrance and the gate).
    /// </summary>
    public sealed class NetTests : StartFixture
    {
        [Fact]
        public void ConnectExchangesKeysAndTheGatesAckReachesItsHandler()
        {
            StartServers();
            G.Init();
            var net = Singleton<NetManager>.Instance;
            ConnectServerAck ack = null;
            net.RegisterMsg<ConnectServerAck>(this, a => ack = a);
            try
            {
                // Taken before connecting, so the ack's server timestamp can be bounded between
                // this value and the time the ack is checked.
                var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                net.Connect(Gate, "test");

                // Connected only once the gate has answered the key exchange under the client's
                // session key: every later frame both ways is AES.
                Assert.True(StepUntil(() => net.IsConnected, 30, net.UpdateInMainThread), Dump());
                // Sent only after IsConnected, so it goes out over the established, keyed link.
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
            // No servers are started and Connect is never called, so the manager has no link when
            // Send runs.
            G.Init();
            var net = Singleton<NetManager>.Instance;
            object failed = null;
            GameEvent.EventMgr.I.RegisterEvent<IMessage>(GameEvent.TEventType.MessageSendFailed, m => failed = m, this);
            try
            {
                var req = new ConnectServerReq { serverID = 3 };
                net.Send(req);
                // Checked right after Send with no stepping, so the event must fire during the
                // call and carry the very request object.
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
            StartServers();
            StartGame();

            // Waiting for either the player or a boot failure ends the wait early when the boot
            // fails; the next assert tells which of the two happened.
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
            // The code goes to the servers as an argument, so the LoginAck they send back carries
            // it.
            StartServers("--login-errcode", code.ToString());
            StartGame();

            // The disconnect reason names the code: LoginFailed_ followed by its number.
            Assert.True(StepUntil(() => Logged($"Disconnect Server: LoginFailed_{code}") || Logged("GameBoot: boot ended: Failure"), 120), Dump());
            Assert.True(Logged($"Disconnect Server: LoginFailed_{code}"), Dump());
            Assert.True(Logged($"OnLoginAckMsg {code}"), Dump());
            Assert.False(Logged("ClientPlayerCreated"), Dump());
        }
    }
}
