/*
 * Opens three screens from the main screen by tapping UI paths in turn and checks what each one
 * shows. The recruitment screen must show its pool name key. The VIP purchase must end on the
 * payment failure screen with NOT_PAID logged. The announcements board must show its type key and
 * receive a fresh ack.
 */
using System.Linq;
using UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// One tap further from the main screen, on the table rows those screens take: hero
    /// recruitment's card pool, the VIP purchase's price and the announcements' type.
    /// </summary>
    public sealed class GachaVipAnnTests : ScreenFixture
    {
        /// <summary>
        /// Path of the top resource bar, shared by the VIP and announcements taps.
        /// </summary>
        const string Top = "UIRoot/UITopResource/content";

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
            // Counts the log lines that name the ack, so a new ack shows as a rise over an earlier
            // count.
            int Acks() => Dump().Split('\n').Count(l => l.Contains("OnPullAnnouncementsAck"));

            Tap($"{Top}/TopContent/MenuBtn", "UIRoot/UIMainFunctionPanel/Root/List/Ann");
            Assert.True(StepUntil(Shown<UIBulletinBoard>, 30), Dump());
            // The baseline is taken once the board is shown, so only an ack that arrives
            // afterwards passes the wait below.
            var acks = Acks();

            Assert.Contains("TXT_AnnType_Name_1", DeviceInput.Do("tree UIRoot/UIBulletinBoard"));
            Assert.True(StepUntil(() => Acks() > acks, 30), Dump());
            Assert.False(Logged("OnAnnouncementsUpdated listener"), Dump());
        }
    }
}
