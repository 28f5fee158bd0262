// ReSharper disable once CheckNamespace
namespace GameCommon.Numeric
{
    /// <summary>
    /// ATK/DEF percentage affix IDs below sit exactly 100000 above their absolute counterparts
    /// (120000 → 220000, 120010 → 220010). The KVK variants put a 9 in front of the base ID (11007
    /// → 911007, 220000 → 9220000).
    /// </summary>
    public static class NumericConst
    {
        public const int INT = 1;
        public const int PCT = 2;
        public const int SCALE_FACTOR = 10000;
        /// <summary>
        /// Multiplying by this replaces dividing by SCALE_FACTOR, so 2500 * SCALE_FACTOR_RATIO
        /// gives 0.25f. The result carries float rounding, because 0.0001 has no exact binary form.
        /// </summary>
        public const float SCALE_FACTOR_RATIO = 0.0001f; // SCALE_FACTOR提前计算好，避免计算时出现浮点数运算，性能更优（客户端计算数值时请勿直接反复标度）
        // The 10^4 scale under the names the troop formulas use (10000 stands for 100%).
        public const int Magnify4 = SCALE_FACTOR;
        public const int Denominator = SCALE_FACTOR;
        public const long MAX_NORMAL_NUMERIC_ID = 99990;
        public const long AUTO_COST_USE_SKILL_ID = -1; // 自动Cost技能ID，设置为-1避免与E技能ID冲突
        /// <summary>
        /// Lies just below long.MaxValue (9223372036854775807), so it fits a long but leaves only
        /// about 2.2e17 of headroom. Adding more than that to it in unchecked long arithmetic wraps
        /// to a negative value.
        /// </summary>
        public const long FATAL_STRIKE_DAMAGE = 9000000000000000000; // 致死伤害, 用于使目标单位死亡的伤害值
        public const int HERO_INDEX_START = 1;
        public const int HERO_INDEX_END = 5;
        //暗焰鱿鱼追加伤害，不吃救赎属性
        public const int HERO_STAR_SUPPRESSION_1035 = 1035;
        //海姆司追加伤害，不吃救赎属性
        public const int HERO_STAR_SUPPRESSION_1042 = 1042;
        public const int POWER_CAP_AFFIX_ID = 11007; // 每队英雄战力上限
        public const int POWER_CAP_AFFIX_ID_KVK = 911007; // 每队英雄战力上限
        public const int HERO_LEVEL_AFFIX_ID = 11100; // 英雄等级
        public const int HERO_SKILL_LEVEL_AFFIX_ID = 11101;// 技能等级
        public const int TROOP_CAPACITY_AFFIX_ID = 11020; // 部队带兵数
        public const int ATK_ABS_ALL_AFFIX_ID = 120000; // 全兵种攻击附加绝对值	兵种类型=9
        public const int DEF_ABS_ALL_AFFIX_ID = 120010; // 全兵种防御附加绝对值	兵种类型=9	
        public const int ATK_PCT_ALL_AFFIX_ID = 220000; // 全兵种攻击附加比例	兵种类型=9
        public const int DEF_PCT_ALL_AFFIX_ID = 220010; // 全兵种防御附加比例	兵种类型=9
        public const int ATK_PCT_ALL_AFFIX_ID_KVK = 9220000; // 全兵种攻击附加比例 兵种类型=9（王国战）
        public const int DEF_PCT_ALL_AFFIX_ID_KVK = 9220010; // 全兵种防御附加比例	兵种类型=9（王国战）
        public const int DAMAGE_RATE_PCT_ALL_AFFIX_ID = 120100; // 全兵种带兵伤害系数加成
        public const int DAMAGE_DEC_RATE_PCT_ALL_AFFIX_ID = 120200; // 全兵种增加受伤系数加成
        public const int RALLY_MEMBER_CAPACITY_AFFIX_ID = 13004; // 集结队员部队数量

        public const int ITEM_ATK_BOOST_AFFIX_ID = 220330; // 攻击力加持
        public const int ITEM_DEF_BOOST_AFFIX_ID = 220340; // 防御力加持
        public const int ITEM_ATK_DEF_BOOST_AFFIX_ID = 220350; // 攻防强化

        public const int TROOP_MARCH_SPEED_AFFIX_ID = 41013; // 强行军速度

        public const int RALLY_MEMBER_AFFIX_ID = 220320; //集合成员属性加成（集结）

        public const int SUICIDE_ATTACK_AFFIX_ID = 22049; // 自杀式袭击

        public const int GVG_TROOP_NUM_AFFIX_ID = 12052; // 失夺战带兵数系数
        //行军效果id开头
        public static readonly string MarchStartPrefix = "13_";

        /// <summary>
        /// Like MarchStartPrefix, this is static readonly rather than const, so its value is read
        /// at run time instead of being copied into callers when they compile.
        /// </summary>
        public static readonly string RallyMemberStartPrefix = "32_";
    }
}
