/*
 * Runs the game's boot from a fresh GameBoot object and judges the outcome by the game's log. Each
 * test first sets the PlayerPrefs the boot reads, such as the name service address or the cached
 * gateways, and may start the test servers. It then steps frames with StepUntil until a log line
 * shows up and asserts on further lines, with Dump putting the whole log into any failure message.
 * The loading screen's tip buttons under GameBoot.UILogo are pressed to drive a retry or a cancel.
 */
using GameBootInstall;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Tests.Boot
{
    /// <summary>
    /// The boot from the boot scene's GameBoot against the stand-in name/entrance server.
    /// </summary>
    public sealed class BootTests : StartFixture
    {
        // The loading screen's tip box buttons that show.
        static Button[] TipButtons() => GameBoot.UILogo.GetComponentsInChildren<Button>();

        // A tap on the button, as the event system hands it over.
        static void Press(Button button)
        {
            // Execute sends the pointer-click event straight to the button's GameObject, so the
            // Button runs its onClick if it is active and interactable, with no raycast or pointer
            // position needed.
            ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        [Fact]
        public void BootReachesTheHandOffToHotFixMain()
        {
            // StartServers writes NAME_URL_DEV and GATE_PUB_KEY into PlayerPrefs, so it must come
            // before StartGame: the boot starts on the next frame and reads them.
            StartServers();
            StartGame();

            // The other two lines are logged earlier in the same boot, so checking them once the
            // hand-off is seen is enough.
            Assert.True(StepUntil(() => Logged("calling HotFix.Main.Startup"), 120), Dump());

            Assert.True(Logged("request entrance info success"), Dump());
            Assert.True(Logged("V3SDKManager Init success"), Dump());
        }

        [Fact]
        public void UnreachableNameServiceFailsTheBootAndItsRetryBootsAgain()
        {
            // Binding to port 0 and stopping at once gives a loopback port that nothing listens
            // on, so connections to it are refused.
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            var port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            PlayerPrefs.SetString("NAME_URL_DEV", $"http://127.0.0.1:{port}");
            StartGame();

            Assert.True(StepUntil(() => Logged("GameBoot: boot ended:"), 60), Dump());
            Assert.True(Logged("GameBoot: boot ended: Failure"), Dump());
            // After the failure the tip shows exactly one button, the retry.
            Assert.Single(TipButtons());

            // StartServers overwrites NAME_URL_DEV with a live address, so the retry that the
            // press starts reaches a working name service.
            StartServers();
            Press(TipButtons()[0]);

            Assert.True(StepUntil(() => Logged("calling HotFix.Main.Startup"), 120), Dump());
        }

        [Fact]
        public void ExpiredCachedGatewaysAreFetchedAgainSoARetryBoots()
        {
            var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            closed.Start();
            var port = ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            // The cached gateway list for the current environment names only the closed port,
            // while the name service is live. The boot must therefore fail once on the cache,
            // fetch the gateways again and log a first retry.
            PlayerPrefs.SetString("GATEWAY_" + GARBEZO.AppInfos.EnvType.ToString().ToUpper(),
                $"[{{\"host\":\"127.0.0.1:{port}\",\"path\":\"\",\"schema\":\"http\"}}]");
            StartServers();
            StartGame();

            Assert.True(StepUntil(() => Logged("calling HotFix.Main.Startup"), 120), Dump());
            Assert.True(Logged("Boot retry 1/"), Dump());
        }

        [Fact]
        public void EntranceAboveTheAppVersionShowsTheUpdateTipWhoseButtonCancelsTheBoot()
        {
            // The entrance demands version 99.0, above the app's, so the boot stops at the update
            // tip before the SDK is set up.
            StartServers("--min-version", "99.0");
            StartGame();

            Assert.True(StepUntil(() => GameBoot.UILogo != null && TipButtons().Length > 0, 60), Dump());
            Assert.Contains("new version", GameBoot.UILogo.transform.Find("Tip/Text").GetComponent<Text>().text);
            Assert.False(Logged("V3SDKManager Init success"), Dump());

            Press(TipButtons()[0]);

            Assert.True(Logged("GameBoot: boot ended: CancelReBoot"), Dump());
            Assert.True(Logged("Application.OpenURL: "), Dump());
            // Step returns false once the player has quit, so no frame runs after the cancel.
            Assert.False(Engine.Step(), Dump());
        }
    }
}
