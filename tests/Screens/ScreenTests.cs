using Logic;
using UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The screens as a user reaches them: the start to the game server's new player, the main
    /// screen opened as the home state opens it, then taps and typing through the Player's
    /// device input on the screens' blank placeholder prefabs.
    /// </summary>
    public sealed class ScreenTests : ScreenFixture
    {
        const string Menu = "UIRoot/UIMain/content/MenuRoot/Menu";
        const string GMInput = "UIRoot/UIGM/Root/Content/InputGM";

        [Fact]
        public void TappingTheHeroButtonOfTheMainScreenOpensTheHeroList()
        {
            StartToMainScreen();

            Assert.Equal($"[Player] clicked {Menu}/Role", DoWhenThere($"click {Menu}/Role", $"{Menu}/Role"));

            Assert.True(StepUntil(Shown<UIRole>, 30), Dump());
        }

        [Fact]
        public void ATypedGMCommandReachesItsHandlerAndAnUnknownOneIsRefused()
        {
            StartToMainScreen();
            var uid = G.Player.GetMeta<BasicMeta>().UID;

            foreach (var command in new[] { "UID", "nosuchcommand" })
            {
                DoWhenThere("click UIRoot/UIGMButton/content/GM", "UIRoot/UIGMButton/content/GM");
                Assert.Equal($"[Player] typed \"{command}\" into {GMInput}", DoWhenThere($"type {GMInput} {command}", GMInput));
                DeviceInput.Do("click UIRoot/UIGM/Root/Content/Btn");
                Assert.True(StepUntil(() => !Shown<UIGM>(), 30), Dump());
            }

            Assert.NotEqual(0, uid);
            Assert.True(Logged($"UID:{uid}"), Dump());
            Assert.True(Logged("GM指令不存在: gmnosuchcommand"), Dump());
        }
    }
}
