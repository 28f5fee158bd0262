/*
 * Holds hero constants: star limits, universal piece item ids, equipment effect and view types,
 * and tables keyed by item quality that give a skill slot, a piece id, a draw-card feedback value
 * or an asset name. GetHeroSoldierTypeName is the only logic; it turns a soldier type into display
 * text. Most quality tables cover Green to Orange. The piece and feedback tables skip Green, and
 * the draw-card effect table has only Purple and Orange. For those, use TryGetValue or check the
 * quality first, since the indexer throws KeyNotFoundException on a missing key.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
    public class HeroConst
    {
        /// <summary>
        /// The only soldier type GetHeroSoldierTypeName handles itself instead of passing to
        /// SoldierConst.
        /// </summary>
        public const int HeroSoldierTypeNotHave = 0;  // 兵种类型无
        /// <summary>
        /// HeroMaxStarRound × HeroMaxStarRoundStar equals HeroMaxStarLevel here (2 × 5 = 10).
        /// </summary>
        public const int HeroMaxStarRound = 2;
        public const int HeroMaxStarRoundStar = 5;
        public const int HeroMaxStarLevel = 10;
        public const int HeroMaxStarStep = 6;

        // 万能碎片ID
        public const int UNIVERSAL_BLUE_PIECE_ID = 52001;
        public const int UNIVERSAL_PURPLE_PIECE_ID = 52002;
        public const int UNIVERSAL_ORANGE_PIECE_ID = 52003;
        // 专属芯片: the star-up item HeroMeta names; the code gives no item id, so none matches.
        public const int HeroStarItemIqp = 0;

        // 随从某些配置项和随从本身的小类强相关
        public const int HERO_EQUIP_AVAILABLE_ALL_SOLDIER = 0;          // 任意兵种

        public const int HERO_STORABLE_MAX_EQUIP_COUNT = 2000;          // 最多可背包存储的装备数量

        public const int HERO_OBTAINED_ITEM_ID = 165999;                // 获得的物品ID

        // 随从装备效果类型
        public const int HERO_EQUIP_EFFECT_TYPE_NUMERIC = 1;                // 数值
        public const int HERO_EQUIP_EFFECT_TYPE_LEVEL = 2;                  // 等级
        public const int HERO_EQUIP_EFFECT_TYPE_SKILL_LEVEL = 3;            // 技能等级
        public const int HERO_EQUIP_EFFECT_TYPE_FAVOR_LEVEL = 4;            // 好感度等级
        public const int HERO_EQUIP_EFFECT_TYPE_SOLDIER_CONVERT = 5;        // 兵种属性转换
        public const int HERO_EQUIP_AFFIX_SOLDIER_CONVERT = -5;             // 自定义词条ID(用来做兵种转换)

        public const int HERO_EQUIP_SEASON_ENCHANTMENT_BUFF_ID = 250191;    // 赛季随从装备附魔的Buff

        // 随从天赋匹配类型
        public const int HERO_TALENT_MATCH_TYPE_HERO = 1;                   // 随从
        public const int HERO_TALENT_MATCH_TYPE_HERO_SKILL = 2;             // 随从技能

        // 随从养成功能的View类型
        public const int VIEW_HERO_LEVEL = 0;                               // 随从等级
        public const int VIEW_HERO_STAR = 1;                                // 随从升星
        public const int VIEW_HERO_SKILL = 2;                               // 随从技能
        public const int VIEW_HERO_EQUIP = 3;                               // 随从装备
        public const int VIEW_HERO_FAVOR = 4;                               // 随从好感度

        // 随从好感与天赋界面ALL界面类型
        public const int VIEW_ALL_FAVOR_ALL = 0; // 好感与天赋界面ALL界面的全部功能
        public const int VIEW_ALL_FAVOR_STORY = 1; // 好感与天赋界面ALL界面的传说功能

        public const string UP_DRAWCARD = "UP_DRAWCARD";

        /// <summary>
        /// Green, Blue, Purple, Orange in that order; the skill slot table gives them slots 0 to 3
        /// in the same order.
        /// </summary>
        public static readonly List<alteria.ItemQualityType> HeroGiftQualityTypes = new()
        {
            alteria.ItemQualityType.Green, alteria.ItemQualityType.Blue, alteria.ItemQualityType.Purple, alteria.ItemQualityType.Orange
        };

        // 随从品质映射技能槽索引
        public static readonly Dictionary<alteria.ItemQualityType, int> HeroQuality2SkillSlotIndex = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, 0},
            // 蓝
            {alteria.ItemQualityType.Blue, 1},
            // 紫
            {alteria.ItemQualityType.Purple, 2},
            // 金
            {alteria.ItemQualityType.Orange, 3}
        };

        /// <summary>
        /// Maps Blue, Purple and Orange to the universal piece ids above; Green has no entry.
        /// </summary>
        public static readonly Dictionary<alteria.ItemQualityType, int> UniversalPieceIDs = new()
        {
            // 蓝
            {alteria.ItemQualityType.Blue, UNIVERSAL_BLUE_PIECE_ID},
            // 紫
            {alteria.ItemQualityType.Purple, UNIVERSAL_PURPLE_PIECE_ID},
            // 金
            {alteria.ItemQualityType.Orange, UNIVERSAL_ORANGE_PIECE_ID},
        };

        /// <summary>
        /// These values are read from CConstCfg.Instance once, when HeroConst's static fields are
        /// initialized. The config must be loaded before any of those fields is first read, and
        /// later changes to it aren't seen here. If reading it throws, the whole type fails to
        /// initialize. Green has no entry.
        /// </summary>
        public static readonly Dictionary<alteria.ItemQualityType, int> DrawCardFeedback = new()
        {
            // 蓝
            {alteria.ItemQualityType.Blue, GameCommon.Cfg.CConstCfg.Instance.DrawCardsFeedbackBlue},
            // 紫
            {alteria.ItemQualityType.Purple, GameCommon.Cfg.CConstCfg.Instance.DrawCardsFeedbackPurple},
            // 金
            {alteria.ItemQualityType.Orange, GameCommon.Cfg.CConstCfg.Instance.DrawCardsFeedbackOrange}
        };

        // 随从装备不可提升品质的Tag
        public static List<int> HeroEquipCanNotUpgradeQuality = new()
        {
            9
        };

        // 英雄渐变背景
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeGradientBg = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, "DK_img_cm_jianbian_lvse"},
            // 蓝
            {alteria.ItemQualityType.Blue, "DK_img_cm_jianbian_lanse"},
            // 紫
            {alteria.ItemQualityType.Purple, "DK_img_cm_jianbian_zise"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_img_cm_jianbian_chengse"},
        };

        // 英雄品质Bg框
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeBgFrameBg = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, "DK_img_heros_card_green"},
            // 蓝
            {alteria.ItemQualityType.Blue, "DK_img_heros_card_blue"},
            // 紫
            {alteria.ItemQualityType.Purple, "DK_img_heros_card_pruple"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_img_heros_card_gold"},
        };

        // 英雄抽卡动画延伸背景Bg
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeDrawCardBg = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, "DK_Bg_DrawCard_green"},
            // 蓝
            {alteria.ItemQualityType.Blue, "DK_Bg_DrawCard_blue"},
            // 紫
            {alteria.ItemQualityType.Purple, "DK_Bg_DrawCard_purple"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_Bg_DrawCard_yellow"},
        };

        // 英雄抽卡名称Bg
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeDrawCardNameBg = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, "DK_img_heros_green_bg1"},
            // 蓝
            {alteria.ItemQualityType.Blue, "DK_img_heros_blue_bg1"},
            // 紫
            {alteria.ItemQualityType.Purple, "DK_img_heros_purple_bg1"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_img_heros_gold_bg1"},
        };

        // 英雄品质Bg
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeBg = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, "DK_img_heros_green_bg2"},
            // 蓝
            {alteria.ItemQualityType.Blue, "DK_img_heros_blue_bg2"},
            // 紫
            {alteria.ItemQualityType.Purple, "DK_img_heros_purple_bg2"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_img_heros_gold_bg2"},
        };

        // 英雄品质抽卡获得动画结束时, 立刻可见的背景
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeDrawCardEndBg = new()
        {
            // 绿
            {alteria.ItemQualityType.Green, "DK_img_heros_card_green_bg3"},
            // 蓝
            {alteria.ItemQualityType.Blue, "DK_img_heros_card_blue_bg3"},
            // 紫
            {alteria.ItemQualityType.Purple, "DK_img_heros_card_purple_bg3"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_img_heros_card_gold_bg3"},
        };

        // 英雄Sp品质抽卡获得动画中的持续播放的粒子资源(强化体验, 点击结束否则持续播放)
        public static readonly Dictionary<alteria.ItemQualityType, string> HeroQualityTypeDrawCardEffectBg = new()
        {
            // 紫
            {alteria.ItemQualityType.Purple, "DK_img_heros_card_purple_effects"},
            // 金
            {alteria.ItemQualityType.Orange, "DK_img_heros_card_gold_effects"},
        };

        /// <summary>
        /// Type 0 returns the fixed text key Text_No_Hero_Desc1; every other value returns what
        /// SoldierConst.GetSoldierTypeName gives for it.
        /// </summary>
        public static string GetHeroSoldierTypeName(int heroSoldierType)
        {
            string heroSoldierTypeDesc;
            if (heroSoldierType == HeroSoldierTypeNotHave)  //0 没有兵种代表可以装备各类型的兵种   
            {
                heroSoldierTypeDesc = "Text_No_Hero_Desc1";
            }
            else
            {
                heroSoldierTypeDesc = SoldierConst.GetSoldierTypeName(heroSoldierType); //获取兵种名称
            }
            return heroSoldierTypeDesc;
        }
    }
}
