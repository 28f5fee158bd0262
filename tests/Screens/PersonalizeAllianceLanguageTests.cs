using GARBEZO.Localization;
using UI;
using Xunit;

namespace Tests.Screens
{
    /// <summary>
    /// One tap further from the main screen, on the rows and constants the screens take: the own
    /// avatar's personalize screen (FunctionUnlock), the alliance's creation cost in gems (Item
    /// 1002, ConstCfg's CreateUnionCostCoin) and the language list (ConstCfg's
    /// SetChangeLanguageList).
    /// </summary>
    public sealed class PersonalizeAllianceLanguageTests : ScreenFixture
    {
        // Frames until the path is there, then the command on it (a tap, or typing the text).
        static void Do(string path, string text = null)
        {
            Assert.DoesNotContain("refused", DoWhenThere(text == null ? "click " + path : $"type {path} {text}", path));
        }

        [Fact]
        public void TappingTheOwnAvatarInThePlayerInfoOpensPersonalize()
        {
            StartToMainScreen();

            Do("UIRoot/UITopResource/content/AvatarRoot/UIPlayerAvatar/Root");
            Do("UIRoot/UIPlayerInfo/Root/Down/Top/UIPlayerAvatar/Root");

            Assert.True(StepUntil(() => WndMgr.Get<UIPersonalize>() is { IsActive: true }, 30), Dump());
        }

        [Fact]
        public void CreatingAnAllianceWithoutGemsTellsTheGemsAreShort()
        {
            const string panel = "UIRoot/UIAllianceSetting/CentreOther/Animation/UpgradePanel";
            StartToMainScreen();

            Do("UIRoot/UIMain/content/MenuRoot/Menu/Alliance");
            Do("UIRoot/UIAllianceList/CentreOther/Animation/BG/BtnCreat");
            Do(panel + "/Input1/NameInput", "Pirates");
            Do(panel + "/Input1/NickNameInput", "PIR");
            Do(panel + "/Btns/UIBtnGemUnlock");

            // Recharge is locked for the new player, so the shortage is the gem's obtain tip.
            Assert.True(StepUntil(() => Logged("FloatMsg=TXT_Item_ObtainTips_1002"), 30), Dump());
        }

        [Fact]
        public void ALanguagePickedInTheListIsSwitchedToOnClose()
        {
            StartToMainScreen();

            Do("UIRoot/UITopResource/content/TopContent/MenuBtn");
            Do("UIRoot/UIMainFunctionPanel/Root/List/Setting");
            Do("UIRoot/UISettingMain/Root/Content/ListGrid/Language");
            // The first row is en, the current language; the first clone the next code listed, zh (cn
            // is left out).
            Do("UIRoot/UISettingLanguage/Root/Content/Title/Choose/Content/UISettingLanguageUnit(Clone)");
            Do("UIRoot/UISettingLanguage/Root/Content/CloseBtn");

            Assert.True(StepUntil(() => LocalizationMgr.CurrentLanguage == "zh", 30), Dump());
        }
    }
}
