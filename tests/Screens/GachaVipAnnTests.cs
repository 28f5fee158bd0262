using System.Linq;
using UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// One tap further from the main screen, on the table rows those screens take: hero
    /// recruitment's card pool, the VIP purchase's price and the announcements' type.
    /// </summary>
    public sealed class GachaVipAnnTests : StartFixture
    {
        const string Top = "UIRoot/UITopResource/content";

        // Starts the game to its player and opens the main screen; the boot scene holds the EventSystem.
        void StartToMainScreen()
        {
            new GameObject("EventSystem").AddComponent<EventSystem>();
            StartServers();
            StartGame();
            Assert.True(StepUntil(() => Logged("ClientPlayerCreated"), 120), Dump());
            DeviceInput.Do("show UIMain status=Shop");
        }

        // Frames until each path is there, then its tap.
        static void Tap(params string[] paths)
        {
            foreach (var path in paths)
            {
                Assert.True(StepUntil(() => !DeviceInput.Do("tree " + path).Contains("refused"), 30), path);
                Assert.Equal($"[Player] clicked {path}", DeviceInput.Do("click " + path));
            }
        }

        static bool Shown<T>() where T : UIBase => WndMgr.Get<T>() is { IsActive: true };

        [Fact]
        public void RecruitmentOpensWithTheNewPlayersCardPool()
        {
            StartToMainScreen();

            Tap("UIRoot/UIMain/content/MenuRoot/Menu/Role", "UIRoot/UIRolePanel/Root/Buttons/btnGacha");

            Assert.True(StepUntil(Shown<UIHeroLottery>, 30), Dump());
            Assert.Contains("TXT_DrawCards_PoolsName_1", DeviceInput.Do("tree UIRoot/UIHeroLottery"));
        }

        [Fact]
        public void TheVipPurchaseGoesToThePaymentSdkWhichAnswersUnpaid()
        {
            StartToMainScreen();

            Tap($"{Top}/AvatarRoot/Vip", "UIRoot/UIVipMain/Root/Animation/PurchaseGift/UIBtnPurchase/UIBtnCurrency");

            Assert.True(StepUntil(Shown<UIPayFailed>, 30), Dump());
            Assert.True(Logged("BuyProduct result: code: NOT_PAID"), Dump());
        }

        [Fact]
        public void TheAnnouncementsBoardOpensOnItsTabAndTakesTheAck()
        {
            StartToMainScreen();
            int Acks() => Dump().Split('\n').Count(l => l.Contains("OnPullAnnouncementsAck"));

            Tap($"{Top}/TopContent/MenuBtn", "UIRoot/UIMainFunctionPanel/Root/List/Ann");
            Assert.True(StepUntil(Shown<UIBulletinBoard>, 30), Dump());
            var acks = Acks();

            Assert.Contains("TXT_AnnType_Name_1", DeviceInput.Do("tree UIRoot/UIBulletinBoard"));
            Assert.True(StepUntil(() => Acks() > acks, 30), Dump());
            Assert.False(Logged("OnAnnouncementsUpdated listener"), Dump());
        }
    }
}
