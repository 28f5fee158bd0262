/*
 * Battle timing constants for boss, monster and wonder attacks and for removing dead units, plus
 * root names for unit effects and fire points; the times are plain integers.
 */
namespace GameCommon
{
    namespace Const
    {
        // 单位公共常量.
        public static class BattleConst
        {
            // boss单位每次攻击的间隔.
            public const int BOSS_ATTACK_INTERVAL = 1000;

            public const string UNIT_EFFECT_ROOT = "EffectRoot";
            public const string UNIT_FIRE_ROOT = "FireRoot";

            // 怪物攻击的延迟时间.
            public const int MONSTER_ATTACK_DELAY = 2000;

            // 怪兽死去之后的移除时间
            public const int UNIT_DIE_DELAY_REMOVE_TIME = 1000;

            // 奇迹单位每次攻击的间隔.
            public const int WONDER_ATTACK_INTERVAL = 1000;
        }
    }
}
