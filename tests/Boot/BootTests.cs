using GameBootInstall;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests.Boot
{
    /// <summary>
    /// The boot from the boot scene's GameBoot against the stand-in name/entrance server.
    /// </summary>
    public sealed class BootTests : StartFixture
    {
        [Fact]
        public void BootReachesTheHandOffToHotFixMain()
        {
            StartServers();
            StartGame();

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
            StartGame();

            Assert.True(StepUntil(() => Logged("GameBoot: boot ended:"), 60), Dump());
            Assert.True(Logged("GameBoot: boot ended: Failure"), Dump());
            Assert.Equal(1, GameBoot.UILogo.TipButtons.Count);

            StartServers();
            GameBoot.UILogo.ClickTipButton(0);

            Assert.True(StepUntil(() => Logged("calling HotFix.Main.Startup"), 120), Dump());
        }

        [Fact]
        public void EntranceAboveTheAppVersionShowsTheUpdateTipWhoseButtonCancelsTheBoot()
        {
            StartServers("--min-version", "99.0");
            StartGame();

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
