/*
 * Holds the skill enums, the scene codes and a table that maps a trigger config's effect kind to a
 * list of numbers, which GetSkillTriggerEffect reads. CountEffects maps three effect kinds to
 * numeric types, and ActiveSkillNumericTypes is built from those values once, when the type is
 * initialized. The sets give fast membership tests for battle types and scenes.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Numeric;

namespace GameCommon.Const
{
    public class SkillConst
    {
        /// <summary>
        /// Members are numbered implicitly from 0 upward. Reordering them changes the number stored
        /// in the NONE entry of sSkillTriggerCfgEffectMap, which casts Numeric to long.
        /// </summary>
        public enum SkillEffectType
        {
            Numeric,
            DirectlyChangeNumeric,
            ProgressNumeric,
            RecoverNumeric,
        }

        /// <summary>
        /// Numbering starts at 1, so default(SkillTriggerType), which is 0, names no member.
        /// </summary>
        public enum SkillTriggerType
        {
            ALL = 1, // 通用
            Active = 2, // 指挥官技能
            RoundInterval = 3, // 每N轮
            LowHp = 4, // 生命值低于10%
            StartRound = 5, // 首轮
            Stack = 6, // 连续攻击
            XRound = 7, // 特定轮
            DamageRateAndDead = 8, // 连击两次+濒死一击
            RoundEndRecoverHp = 9, // 回合结束恢复血量
            ReviveBeforeAndAfter = 10, // 复活之前与之后均触发
            BattleStart = 11, // 战斗阶段
            BattleWin = 12, // 战斗胜利
            GatherStart = 13, // 开局触发
            PowerBiggerWin = 14, // 开局战力胜利
            StackAndModulo = 15, // 连续攻击，按叠加层数生效
        }
        
        /// <summary>
        /// This enum has an explicit None = 0, so an unset value reads as None.
        /// </summary>
        public enum SkillOtherTriggerType
        {
            None = 0,
            RoundStart = 1,  // 回合开始
            RoundEnd = 2,    // 回合结束
            BattleStart = 3,    // 战斗阶段开始
            BattleEnd = 4,   // 战斗阶段结束
            AfterRevive = 5, // 战斗复活之后
            Troop = 6,  // 出征后钩子（包括南海城与远征城类型）
        }

        // 城外部队城战类型
        public const int SKILL_BATTLE_TYPE_SCENE_UTL = 1;
        
        /// <summary>
        /// Scene codes are plain ints. SkillBattleScene below picks which of them count as battle
        /// scenes.
        /// </summary>
        public const int SKILL_USE_SCENE_NONE = 0;
        public const int SKILL_USE_SCENE_BATTLE = 1;  // 通用战场
        public const int SKILL_USE_SCENE_ACTIVE = 2; // 主动技能
        public const int SKILL_USE_SCENE_TROOP = 3; // 通用出征技能
        public const int SKILL_USE_SCENE_PLAYER = 4; // 玩家技能
        public const int SKILL_USE_SCENE_WONDER = 5; // 通用远征城战
        public const int SKILL_USE_SCENE_CITY = 6; // 通用南海城战
        public const int SKILL_USE_SCENE_PIRATE = 7; // 通用海盗战场角色
        public const int SKILL_USE_SCENE_ARENA = 8; // 通用PVP战场
        public const int SKILL_USE_SCENE_RALLY = 9; // 集结战斗

        // 城外部队战斗类型
        public static readonly HashSet<int> CityTroopBattleType = new HashSet<int> { 7, 8, 9 ,
            10
        };
        
        /// <summary>
        /// Holds 11 to 13 and shares no value with CityTroopBattleType, so a battle type falls into
        /// at most one of the two sets.
        /// </summary>
        public static readonly HashSet<int> WonderTroopBattleType = new HashSet<int>
        {
            11,
            12,
            13,
        };
        
        /// <summary>
        /// ACTIVE, TROOP, PLAYER, PIRATE and RALLY are left out, so Contains returns false for
        /// them.
        /// </summary>
        public static readonly HashSet<int> SkillBattleScene = new HashSet<int>
        {
            SKILL_USE_SCENE_BATTLE, SKILL_USE_SCENE_WONDER, SKILL_USE_SCENE_CITY,
            SKILL_USE_SCENE_ARENA,
        };
        
        // 技能触发配置
        public const int SKILL_TRIGGER_CFG_EFFECT_NONE = 0; // 无特殊类型
        public const int SKILL_TRIGGER_CFG_EFFECT_CUSTOM = 1; // 自定义（临时技能生成）
        public const int SKILL_TRIGGER_CFG_EFFECT_DOUBLE = 2; // 生成与当前技能同等级的临时技能
        public const int SKILL_TRIGGER_CFG_EFFECT_RECOVER_ENERGY_CAP = 3; // 恢复能量
        public const int SKILL_TRIGGER_CFG_EFFECT_HALF_COST = 4; // 减少产能主动技
        public const int SKILL_TRIGGER_CFG_EFFECT_SELLER = 5; // 瞬间售卖
        public const int SKILL_TRIGGER_CFG_EFFECT_HALF_TIME = 6; // 减少时间主动技
        public const int SKILL_TRIGGER_CFG_EFFECT_DOUBLE_PRICE = 7; // 出售价格翻倍技能
        public const int SKILL_TRIGGER_CFG_EFFECT_TELEPORT = 8; // 传送
        public const int SKILL_TRIGGER_CFG_EFFECT_TRADE = 9; // 瞬间交易
        public const int SKILL_TRIGGER_CFG_EFFECT_DISPERSE_STORM = 10; // 消除风暴
        public const int SKILL_TRIGGER_CFG_EFFECT_GATHER_SHIP_SUICIDE_ATTACK = 11; // 以通用出征技能运行。使攻击者百分百消耗处于常规运输状态的运输船。

        /// <summary>
        /// Only effect kinds 0 to 7 have entries. Kinds 8 to 11 (TELEPORT through
        /// GATHER_SHIP_SUICIDE_ATTACK) are absent, so lookups for them yield null. Each lookup
        /// returns the same list instance, so a caller that changes a list changes it for every
        /// later lookup.
        /// </summary>
        private static Dictionary<int, List<long>> sSkillTriggerCfgEffectMap = new Dictionary<int, List<long>>
        {
            {
                SKILL_TRIGGER_CFG_EFFECT_NONE, new List<long>
                {
                    (int) SkillEffectType.Numeric
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_CUSTOM, new List<long>
                {
                    1, 2, 3
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_DOUBLE, new List<long>
                {
                    2, 7
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_RECOVER_ENERGY_CAP, new List<long>
                {
                    3, 1002
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_HALF_COST, new List<long>
                {
                    2, 8
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_SELLER, new List<long>
                {
                    1, 4, 5
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_HALF_TIME, new List<long>
                {
                    2, 9
                }
            },
            {
                SKILL_TRIGGER_CFG_EFFECT_DOUBLE_PRICE, new List<long>
                {
                    1, 6
                }
            },
        };

        // 次数存量数值类型
        public static readonly Dictionary<int, long> CountEffects = new Dictionary<int, long>()
        {
            { SKILL_TRIGGER_CFG_EFFECT_DOUBLE, 7 },
            { SKILL_TRIGGER_CFG_EFFECT_HALF_COST, 8 },
            { SKILL_TRIGGER_CFG_EFFECT_HALF_TIME, 9 },
        }; 
        /// <summary>
        /// Field initializers run in declaration order, so CountEffects must stay above this line
        /// or it would still be null here. The set holds 7, 8 and 9. Later changes to CountEffects
        /// are not copied into it.
        /// </summary>
        public static readonly HashSet<long> ActiveSkillNumericTypes = new HashSet<long>(CountEffects.Values);

        //复活技能
        public const int REVIVE_SKILL_ID = 8001;
        public const int DISAPPEAR_STORM_SKILL_ID = 1900;
        public static readonly HashSet<int> SuperSpeedUpSkillIds = new HashSet<int>()
        {
            9008
        };
        
        /// <summary>
        /// Returns the shared list for the effect kind, or null when the kind has no entry (for
        /// example 8, TELEPORT). Callers must check for null.
        /// </summary>
        public static List<long> GetSkillTriggerEffect(int triggerCfgEffect)
        {
            return sSkillTriggerCfgEffectMap.GetValueOrDefault(triggerCfgEffect);
        }
    }
}
