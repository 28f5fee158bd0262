using UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// The login's maintenance pop-up, which counts down to the end of maintenance.
    /// </summary>
    public sealed class MaintenancePopupTests : ScreenFixture
    {
        [Fact]
        public void ConfirmTakesNoTapBeforeTheCountdownEnds()
        {
            StartToMainScreen();
            bool confirmed = false, cancelled = false;
            // As the login shows it for a maintenance that ends in a minute.
            WndMgr.Show<UITimeOutPopup>(new UILoginConfirmData
            {
                Title = "Text_System_Maintain_Title",
                Content = "Text_System_Maintain_Content",
                ConfirmText = "Text_Brn_Confirm",
                CountDownTime = 60000,
                ShowCloseBtn = false,
                OnConfirm = () => confirmed = true,
                OnCancel = () => cancelled = true,
            });
            Assert.True(StepUntil(Shown<UITimeOutPopup>, 30), Dump());

            DoWhenThere("click UIRoot/UITimeOutPopup/Root/Btn/btn_confirm", "UIRoot/UITimeOutPopup/Root/Btn/btn_confirm");
            StepUntil(() => false, 0.2);

            Assert.True(Shown<UITimeOutPopup>(), Dump());
            Assert.False(confirmed || cancelled);
        }
    }
}
