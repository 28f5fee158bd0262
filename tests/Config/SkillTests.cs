using System.Collections.Generic;
using AutoScan;
using GameCommon;
using GameCommon.Cfg;
using GameCommon.Const;
using GameCommon.Skill;
using Xunit;

namespace Tests.Config
{
    /// <summary>
    /// A hero skill through SkillManager as HotFix.Main scans it, on the shipped rows: HeroSkill 103
    /// (skill 13: StartRound trigger up to round 1, CD 1, numeric affix 1000 +200) and HeroSkillInfo 13
    /// (2 uses, x1.5 in the Arena scene).
    /// </summary>
    public class SkillTests
    {
        private sealed class Owner : ISkillOwner
        {
            public readonly List<int> Triggered = new List<int>();

            public void OnSKillTrigger(int skillCfgId) => Triggered.Add(skillCfgId);
        }

        [Fact]
        public void Trigger_AddsTheAffixScaledInItsScene_WithinItsRoundsAndUseLimit_UntilTheCdAtTheLimit()
        {
            CHeroSkill.Reload();
            CHeroSkillInfo.Reload();
            Singleton<TypeManager>.Instance.Clear();
            TypeAutoRegisterGen.AutoRegister();
            SkillManager.ScanSkill();

            var owner = new Owner();
            var numerics = new Dictionary<int, long>();
            var skill = SkillManager.CreateSkill(1, 103, null, HeroRecommendSceneType.Arena, 7, owner);
            skill.Start();

            // In its scene the affix is scaled by PropNumMultiple/10000: 200 x 1.5.
            Assert.True(skill.Trigger(numerics));
            Assert.Equal(300, numerics[1000]);
            Assert.Equal(new[] { 103 }, owner.Triggered);

            // Past the trigger's last round (OppoValue 1) it does not fire and no use is counted.
            skill.RoundCount = 2;
            Assert.False(skill.Trigger(numerics));
            Assert.Equal(1, skill.EffectCount);

            skill.RoundCount = 1;
            Assert.True(skill.Trigger(numerics));
            Assert.Equal(600, numerics[1000]);

            // Two uses (EffectiveTimes) reached: the limit holds, and the CD set at the limit still
            // holds once an extra use is granted.
            Assert.False(skill.Trigger(numerics));
            skill.ExtraEffectiveTimes = 1;
            Assert.False(skill.Trigger(numerics));
            Assert.Equal(600, numerics[1000]);
            skill.Destroy();

            // Outside its scene the affix is not scaled; an extra use granted before the limit is
            // a third use.
            numerics.Clear();
            skill = SkillManager.CreateSkill(2, 103, null, HeroRecommendSceneType.Gather, 7, owner);
            skill.Start();
            skill.ExtraEffectiveTimes = 1;
            Assert.True(skill.Trigger(numerics));
            Assert.True(skill.Trigger(numerics));
            Assert.True(skill.Trigger(numerics));
            Assert.False(skill.Trigger(numerics));
            Assert.Equal(600, numerics[1000]);
            skill.Destroy();
        }
    }
}
