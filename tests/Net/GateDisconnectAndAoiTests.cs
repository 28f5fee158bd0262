using System.Net;
using System.Net.Sockets;
using System.Threading;
using alteria;
using MapCommon.AOI;
using Network;
using UnityEngine;
using Xunit;

namespace Tests.Net
{
    /// <summary>
    /// The gate link when the server closes it, and the map's view (AOI) of units near a trigger's
    /// edge.
    /// </summary>
    public class GateDisconnectAndAoiTests
    {
        [Fact]
        public void GateClosingTheLinkIsReportedAsADisconnect()
        {
            ILRuntime_Hotfix_gate.Initialize(); // the key exchange that the client sends on connecting
            _ = Singleton<NetManager>.Instance; // the client tells it of the connect; made here, not on the poll thread
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = new GateClient((IPEndPoint)listener.LocalEndpoint, null, false, false);
            SocketError? error = null;
            client.OnDisconnectedEvent += e => error = e;
            // The network thread's part: polls the client until it reports the disconnect.
            var net = new Thread(() =>
            {
                while (error == null)
                {
                    client.UpdateInNetThread();
                    Thread.Sleep(1);
                }
            }) { IsBackground = true };
            net.Start();
            using var server = listener.AcceptSocket();
            server.Shutdown(SocketShutdown.Send); // the server's orderly close: a receive gets 0 bytes

            Assert.True(SpinWait.SpinUntil(() => error != null, 10000));
            Assert.Equal(SocketError.Disconnecting, error);
            client.Dispose();
            listener.Stop();
        }

        // A map 1000 wide around 0: the X landmarks are -900, -500, -100, 300 and 700.
        private static AOIProxy Unit(AOIManager manager, long id)
        {
            var proxy = manager.AddProxy(id);
            proxy.AOITag = 3;
            proxy.SeaArea = SeaAreaFlag.East;
            return proxy;
        }

        [Fact]
        public void UnitLeavingTheSmallerTriggerStaysSeenWhileTheLargerCoversIt()
        {
            var manager = new AOIManager(1000, 1000, Vector3.zero);
            var watcher = Unit(manager, 1);
            watcher.SetAOIRadius(100, 1);
            watcher.SetAOIRadius(300, 2);
            watcher.Enter(Vector3.zero);
            var unit = Unit(manager, 2);
            unit.Enter(new Vector3(50, 0, 50));
            Assert.Contains(2L, watcher.AOIWatched);

            unit.UpdatePosition(new Vector3(200, 0, 50));
            Assert.Contains(2L, watcher.AOIWatched);

            unit.UpdatePosition(new Vector3(400, 0, 50));
            Assert.DoesNotContain(2L, watcher.AOIWatched);
        }

        [Fact]
        public void TriggerEdgeMovedPastTheLastLandmarkStillSeesAUnitLeave()
        {
            var manager = new AOIManager(1000, 1000, Vector3.zero);
            var watcher = Unit(manager, 1);
            watcher.SetAOIRadius(300, 1);
            watcher.Enter(Vector3.zero);
            var unit = Unit(manager, 2);
            unit.Enter(new Vector3(480, 0, 0));
            Assert.DoesNotContain(2L, watcher.AOIWatched);

            watcher.UpdatePosition(new Vector3(450, 0, 0)); // its right edge goes to 750
            Assert.Contains(2L, watcher.AOIWatched);

            watcher.UpdatePosition(Vector3.zero);
            Assert.DoesNotContain(2L, watcher.AOIWatched);
        }

        [Fact]
        public void UnitMovedPastTheFirstLandmarkIsSeenAgainWhenItComesBack()
        {
            var manager = new AOIManager(1000, 1000, Vector3.zero);
            var watcher = Unit(manager, 1);
            watcher.SetAOIRadius(300, 1);
            watcher.Enter(new Vector3(-300, 0, 0));
            var unit = Unit(manager, 2);
            unit.Enter(new Vector3(-350, 0, 0));
            Assert.Contains(2L, watcher.AOIWatched);

            unit.UpdatePosition(new Vector3(-950, 0, 0)); // below the first landmark, -900
            Assert.DoesNotContain(2L, watcher.AOIWatched);

            unit.UpdatePosition(new Vector3(-350, 0, 0));
            Assert.Contains(2L, watcher.AOIWatched);
        }
    }
}
