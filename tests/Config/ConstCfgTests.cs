/*
 * Reloads the constants table from the shipped file and checks typed values read by name,
 * including values read on first use and the defaults of names the data lacks.
 */
using GameCommon.Cfg;
using Xunit;

namespace Tests.Config
{
    public class ConstCfgTests
    {
        [Fact]
        public void Constants_AreReadFromTheShippedFileByName()
        {
            CConstCfg.Reload();
            var cfg = CConstCfg.Instance;

            Assert.Equal(8, cfg.CustomerQueueMax);
            // 30000000000 is beyond the int range, so this constant has to be read as a long.
            Assert.Equal(30000000000L, cfg.CustomerEnterFrequency);
            Assert.Equal(0.8f, cfg.SellDiscountPrice);
            Assert.Equal("#FF0000", cfg.CraftLackTxtRedColor);
            Assert.Equal(new[] { 100, 200 }, cfg.CraftUncommonOdds);
            Assert.Equal(new[] { 1.5f, 2f }, cfg.ItemPriceMult);
            // Constants read on first use.
            Assert.Equal(3, cfg.ActvVoyageAutoUnlockCondition);
            Assert.Equal(new[] { 60L, 300L }, cfg.PirateInvasionWarningCountdownList);
            // A constant the data lacks.
            Assert.Equal(0, cfg.ActvItemRecycleMail);
            // A missing list constant comes back empty rather than null, and a missing string as
            // "".
            Assert.Empty(cfg.ItemXpMult);
            Assert.Equal("", cfg.AllClassKey);
        }
    }
}
