/*
 * Drives the game to the main screen and one step further, checking the result through the log,
 * the Player's tree output or the console. The first test taps the alliance search with nothing
 * typed and looks for its float tip. The second queues commands, the last on a path holding a
 * space, and counts the frames until the console shows that command ran.
 */
using System;
using System.IO;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// Taps one level further into the screens: a tip on its blank placeholder prefab, and a
    /// path that holds a space, taken by the Player's own frame callback.
    /// </summary>
    public sealed class TapTests : ScreenFixture
    {
        [Fact]
        public void TheAllianceSearchWithNothingTypedShowsItsTip()
        {
            StartToMainScreen();
            DoWhenThere("click UIRoot/UIMain/content/MenuRoot/Menu/Alliance", "UIRoot/UIMain/content/MenuRoot/Menu/Alliance");

            DoWhenThere("click UIRoot/UIAllianceList/CentreOther/Animation/BtnSearch", "UIRoot/UIAllianceList/CentreOther/Animation/BtnSearch");

            Assert.True(StepUntil(() => Logged("WndMgr show ui UIFloatTips res:True"), 30), Dump());
            Assert.Contains("Txt \"Text_Union_Search_No_Content\"", DoWhenThere("tree UIRoot/UIFloatTips", "UIRoot/UIFloatTips/SingleTip(Clone)"));
            Assert.False(Logged("Failed to load ui"), Dump());
        }

        [Fact]
        public void ACommandOnAPathWithASpaceRunsInTheFrameAfterItsObjectIsThere()
        {
            const string path = "UIRoot/UIPlayerInfo/Root/Down/Overall/Scroll View/Viewport/Content/Item1";
            var console = Console.Out;
            var output = new StringWriter();
            // Console output is captured so the queued tree command's echo can be found; the
            // finally block restores the old writer even when an assertion throws.
            Console.SetOut(output);
            try
            {
                DeviceInput.Start();
                StartServers();
                StartGame();
                Assert.True(StepUntil(() => Logged("ClientPlayerCreated"), 120), Dump());
                DeviceInput.Enqueue("show UIMain status=Shop");
                DeviceInput.Enqueue("click UIRoot/UITopResource/content/AvatarRoot/UIPlayerAvatar/Root");
                DeviceInput.Enqueue("tree " + path);

                // Counting starts only once a direct tree on the path stops being refused, so
                // frames measures the delay after the object exists. The limit is two calls of
                // StepUntil's third argument.
                Assert.True(StepUntil(() => !DeviceInput.Do("tree " + path).Contains("refused"), 30), Dump());
                var frames = 0;
                Assert.True(StepUntil(() => output.ToString().Contains("[Player] tree " + path), 30, () => frames++), Dump());
                Assert.True(frames <= 2, $"{frames} frames");
            }
            finally
            {
                Console.SetOut(console);
            }
        }
    }
}
