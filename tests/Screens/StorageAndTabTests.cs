using UI;
using UnityEngine;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The new player's storages and the screens' tab bars, tapped from the main screen through
    /// the Player's device input: the warehouse's tabs and its overview, the mailbox's tabs.
    /// </summary>
    public sealed class StorageAndTabTests : ScreenFixture
    {
        const string Menu = "UIRoot/UIMain/content/MenuRoot/Menu";

        /// <summary>
        /// Tab indexes are zero-based: Tab5 is index 4.
        /// </summary>
        static int ActiveTab(string path) => GameObject.Find(path).GetComponent<TabGroupController>().ActivaIndexGet();

        [Fact]
        public void TheWarehousesSpeedUpTabShowsTheOverviewOfTheNewPlayersEmptyStorage()
        {
            const string Warehouse = "UIRoot/UIWarehouse/Root/Animation/Wearhouse";
            StartToMainScreen();

            // DoWhenThere runs the command only once its path's object is there.
            DoWhenThere($"click {Menu}/Inventory", $"{Menu}/Inventory");
            DoWhenThere($"click {Warehouse}/Tabs/Tab5", $"{Warehouse}/Tabs/Tab5");
            Assert.Equal(4, ActiveTab($"{Warehouse}/Tabs"));
            DoWhenThere($"click {Warehouse}/Top/btn_overall", $"{Warehouse}/Top/btn_overall");

            Assert.True(StepUntil(() => WndMgr.Get<UIItemOverall>() is { IsActive: true }, 30), Dump());
            Assert.False(Logged("WndMgr show UIItemOverall by"), Dump());
        }

        [Fact]
        public void TheMailboxOpensOnItsFirstTabAndHidesDeleteAndOneKeyWhenEmpty()
        {
            const string Content = "UIRoot/UIMail/content/centre_other";
            StartToMainScreen();

            DoWhenThere($"click {Menu}/Mail", $"{Menu}/Mail");
            // This tree only waits for the tab bar to exist before its active index is read.
            DoWhenThere($"tree {Content}/TabCtr", $"{Content}/TabCtr");
            // The first tab may be selected a frame later, so this waits for it.
            Assert.True(StepUntil(() => ActiveTab($"{Content}/TabCtr") == 0, 30), Dump());

            foreach (var button in new[] { "btnDelete", "btnOneKey" })
            {
                // With no mail, both buttons are inactive, so the Player's input refuses the click
                // with exactly this message.
                Assert.Equal($"[Player] click refused: no active object at {Content}/content/grid_btn/{button}", DeviceInput.Do($"click {Content}/content/grid_btn/{button}"));
            }
        }
    }
}
