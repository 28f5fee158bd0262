/*
 * Int codes for special numeric conversions, split into a top-level special type (resource,
 * soldier, march, hero and others) and a sub type. The two sets overlap in value: 1 is both
 * SPECIAL_TYPE_RES and SUB_TYPE_RES_MAX_COUNT. A code therefore only has meaning together with the
 * set it comes from.
 */
namespace GameCommon.Numeric
{
    public static class SpecialNumericConvertType
    {
        //特殊类型
        public const int SPECIAL_TYPE_RES = 1;//资源
        public const int SPECIAL_TYPE_SOLDIER = 2;//兵种
        public const int SPECIAL_TYPE_MARCH = 3;//舰队机动类型

        /// <summary>
        /// No special type is numbered 4.
        /// </summary>
        public const int SPECIAL_TYPE_PRODUCT_TYPE = 5;//商品类型
        public const int SPECIAL_TYPE_SKILL_TYPE = 6;//技能类型
        public const int SPECIAL_TYPE_HERO_TYPE = 7;//英雄类型
        public const int SPECIAL_TYPE_HERO_INDEX_TYPE = 8;//英雄序列类型
        
        //子类型
        public const int SUB_TYPE_RES_MAX_COUNT = 1;//资源最大容量

        public const int SUB_TYPE_ADD_EFFECTIVE_TIME = 2;//增加效果生效时间
        public const int SUB_TYPE_HERO_INJURE = 3;//英雄重伤
        public const int SUB_TYPE_HERO_ATK_PCT = 4;//英雄攻击力调整
        public const int SUB_TYPE_HERO_DEF_PCT = 5;//英雄防御力调整
        public const int SUB_TYPE_HERO_SEASON_HERO = 6;//本季英雄(限制）
        public const int SUB_TYPE_HERO_STAR_SUPPRESSION = 7;//英雄星级压制（回合）
    }
}
