/*
 * Drives the started game through ScreenFixture's device-input commands: it opens the warehouse
 * and mailbox from the main menu, then checks tab indexes and refused taps, and reads the arena
 * record's first row after a mail notice. One test skips the game start. It rescans message types
 * and handlers from StorageMeta's assembly and routes pushed screens to PushTaker through
 * WndMgr.Init. It then clears all three in a finally block.
 */
using System.Collections.Generic;
using alteria;
using GameCommon;
using Logic;
using Newtonsoft.Json;
using TGS;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The new player's storages and the screens' tab bars, tapped from the main screen through
    /// the Player's device input: the warehouse's tabs and its overview, the mailbox's tabs, the
    /// arena's reports; the popup that an item's upgrade pushes.
    /// </summary>
    public sealed class StorageAndTabTests : ScreenFixture
    {
        const string Menu = "UIRoot/UIMain/content/MenuRoot/Menu";

        /// <summary>
        /// GameObject.Find returns null for a missing path, so this throws unless the caller has
        /// first waited for the path.
        /// </summary>
        static int ActiveTab(string path) => GameObject.Find(path).GetComponent<TabGroupController>().ActivaIndexGet();

        [Fact]
        public void TheWarehousesSpeedUpTabShowsTheOverviewOfTheNewPlayersEmptyStorage()
        {
            const string Warehouse = "UIRoot/UIWarehouse/Root/Animation/Wearhouse";
            StartToMainScreen();

            DoWhenThere($"click {Menu}/Inventory", $"{Menu}/Inventory");
            DoWhenThere($"click {Warehouse}/Tabs/Tab5", $"{Warehouse}/Tabs/Tab5");
            // The mailbox test below expects 0 for its first tab, so the index counts from zero
            // and the tap on Tab5 should give 4.
            Assert.Equal(4, ActiveTab($"{Warehouse}/Tabs"));
            DoWhenThere($"click {Warehouse}/Top/btn_overall", $"{Warehouse}/Top/btn_overall");

            Assert.True(StepUntil(() => WndMgr.Get<UIItemOverall>() is { IsActive: true }, 30), Dump());
            Assert.False(Logged("WndMgr show UIItemOverall by"), Dump());
        }

        // Takes the screens pushed to the popup queue and keeps them out of it.
        sealed class PushTaker : WndMgr.IPushEnvironment
        {
            public UIData Taken;

            public void Initialize(System.Action pop) { }
            public void Uninitialize() { }
            public bool CheckShow(System.Type uiType, UIData uiData) => false;

            /// <summary>
            /// Each offer overwrites Taken, so the test reads the last screen data pushed; priority
            /// must still be assigned because it is an out parameter.
            /// </summary>
            public bool CheckAdd(int curCount, System.Type uiType, UIData uiData, out int priority)
            {
                Taken = uiData;
                priority = 0;
                return false;
            }
        }

        [Fact]
        public void AnItemUpgradedToAnIdBeyondTheIntRangeIsTheOneItsPopupShows()
        {
            // Narrowing the registries to StorageMeta's assembly lets MsgDispatcher find the
            // upgrade ack's handler without the started game.
            TypeManager.Instance.Clear();
            TypeManager.Instance.ScanTypes(new[] { typeof(StorageMeta).Assembly });
            HandlerManager.Instance.Clear();
            HandlerManager.Instance.ScanMsgHandler(typeof(StorageMeta));
            var pushes = new PushTaker();
            WndMgr.Init(null, pushes);
            try
            {
                // 5_000_000_001 is above int.MaxValue (2_147_483_647), so an ID narrowed to int
                // anywhere on the way to the popup would not compare equal.
                const long itemIDAfter = 5_000_000_001L;
                MsgDispatcher.Dispatch(new StorageMeta(), new UpgradeItemQualityAck { itemIDAfter = itemIDAfter });

                // IsType also fails if nothing was pushed (Taken still null) or if the data is of
                // another type.
                Assert.Equal(itemIDAfter, Assert.IsType<UIManufactureCollectData>(pushes.Taken).itemID);
            }
            finally
            {
                // Runs even when an assert fails, so the push environment and the narrowed
                // registries do not carry into later tests.
                WndMgr.DeInit();
                HandlerManager.Instance.Clear();
                TypeManager.Instance.Clear();
            }
        }

        [Fact]
        public void TheMailboxOpensOnItsFirstTabAndHidesDeleteAndOneKeyWhenEmpty()
        {
            const string Content = "UIRoot/UIMail/content/centre_other";
            StartToMainScreen();

            DoWhenThere($"click {Menu}/Mail", $"{Menu}/Mail");
            DoWhenThere($"tree {Content}/TabCtr", $"{Content}/TabCtr");
            Assert.True(StepUntil(() => ActiveTab($"{Content}/TabCtr") == 0, 30), Dump());

            foreach (var button in new[] { "btnDelete", "btnOneKey" })
            {
                // In the new player's empty mailbox both buttons are inactive, so each click
                // returns DeviceInput's refusal text.
                Assert.Equal($"[Player] click refused: no active object at {Content}/content/grid_btn/{button}", DeviceInput.Do($"click {Content}/content/grid_btn/{button}"));
            }
        }

        [Fact]
        public void ArenaReportsStayNewestFirstAfterAMailNoticeThatAddsNoReport()
        {
            StartToMainScreen();
            var season = G.Player.GetMeta<ArenaMeta>().SeasonNum;
            // The arena box as the mail service fills it: the older report first.
            var box = (Dictionary<long, MailBriefEx>)GARBEZO.TgsHelper.Instance.GetMailBriefs(8);
            // Report 2 is 200_000 seconds newer but is added second, so newest-first order puts
            // its time in row 0.
            foreach (var (id, time) in new[] { (1L, 1_700_000_000L), (2L, 1_700_200_000L) })
            {
                var title = new alteria.MailTitleExtraInfo { arenaInfo = new alteria.MailArenaReportExtraInfo { target = new alteria.ArenaPlayer { playerID = G.PlayerID }, seasonNum = season } };
                title.multiLangTitles["en"] = "Arena";
                box[id] = new MailBriefEx(new MailBrief { MailId = id, BoxId = 8, Subject = JsonConvert.SerializeObject(title), CreateTime = time });
            }
            WndMgr.Show<UIArenaRecord>();
            Assert.True(StepUntil(Shown<UIArenaRecord>, 30), Dump());
            const string path = "UIRoot/UIArenaRecord/Root/Loop Vertical Scroll Rect";
            var list = GameObject.Find(path).GetComponent<LoopVerticalScrollRect>();
            list.content = GameObject.Find(path + "/Viewport").GetComponent<RectTransform>(); // as the prefab holds it

            // A new mail of another box, then the rows bound again, as a scroll does.
            GameEvent.EventMgr.I.FireEvent(GameEvent.TEventType.NewMailNtf);
            list.RefreshCells(true);

            Assert.Equal(UIHelper.FormatTimestamp(1_700_200_000L, "-", 3, false, false), list.FindChild(0).Find("Time/Txt").GetComponent<Text>().text);
        }
    }
}
