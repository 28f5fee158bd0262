/*
 * Holds ship, ship equipment and ship task constants, plus helpers that turn indices and levels
 * into config ids. Level config ids are built as group times SHIP_LEVEL_MAGIC_NUM plus level.
 * GetNormalShipLevelCfgID applies that rule for the normal group and fetches the entry from
 * CShipLevel.
 */
using System.Collections.Generic;
using GameCommon.Cfg;

namespace GameCommon.Const
{
    public class ShipConst
    {
        /// <summary>
        /// 默认船等级
        /// </summary>
        public const int SHIP_DEFAULT_LEVEL = 1;

        /// <summary>
        /// 默认战船皮肤id
        /// </summary>
        public const int SHIP_DEFAULT_SKIN_ID = 1;
        /// <summary>
        /// 船部件的默认等级
        /// </summary>
        public const int SHIP_PART_DEFAULT_LEVEL = 0;

        /// <summary>
        /// 白色船舶道具
        /// </summary>
        public const int SHIP_EQUIP_QUALITY_WHITE = 0;

        /// <summary>
        /// 绿色船舶道具
        /// </summary>
        public const int SHIP_EQUIP_QUALITY_GREEN = 1;

        /// <summary>
        /// 蓝色船舶道具
        /// </summary>
        public const int SHIP_EQUIP_QUALITY_BLUE = 2;

        /// <summary>
        /// 紫色船舶道具
        /// </summary>
        public const int SHIP_EQUIP_QUALITY_PURPLE = 3;

        /// <summary>
        /// 橙色船舶道具
        /// </summary>
        public const int SHIP_EQUIP_QUALITY_ORANGE = 4;

        /// <summary>
        /// 第一个船舶道具
        /// </summary>
        public const int SHIP_EQUIP_TYPE_1 = 1;

        /// <summary>
        /// 第二个船舶道具
        /// </summary>
        public const int SHIP_EQUIP_TYPE_2 = 2;

        /// <summary>
        /// 第三个船舶道具
        /// </summary>
        public const int SHIP_EQUIP_TYPE_3 = 3;

        /// <summary>
        /// 第一个船舶特效
        /// </summary>
        public const int SHIP_EQUIP_TYPE_4 = 4;


        /// <summary>
        /// 船舶能源词条
        /// </summary>
        public const int SHIP_EQUIP_TERM_TYPE_1 = 1;

        /// <summary>
        /// 船舶蒸气词条
        /// </summary>
        public const int SHIP_EQUIP_TERM_TYPE_2 = 2;

        /// <summary>
        /// 船舶技术词条
        /// </summary>
        public const int SHIP_EQUIP_TERM_TYPE_3 = 3;

        /// <summary>
        /// 船舶技能词条
        /// </summary>
        public const int SHIP_EQUIP_TERM_TYPE_9 = 9;

        /// <summary>
        /// 每颗星组装道具转换为碎片数量
        /// </summary>
        public const int SHIP_ASSEMBLY_BREAK_PER_STAR = 5;

        /// <summary>
        /// Maps each equipment term type constant above to its text id; term types not listed here
        /// have no entry.
        /// </summary>
        public static readonly Dictionary<int, string> ShipEquipTermType2Tids = new Dictionary<int, string>
            {
                { ShipConst.SHIP_EQUIP_TERM_TYPE_1, "Text_ShipEquipTermTask_WhiteEffect" },
                { ShipConst.SHIP_EQUIP_TERM_TYPE_2, "Text_ShipEquipTermTask_PurpleEffect" },
                { ShipConst.SHIP_EQUIP_TERM_TYPE_3, "Text_ShipEquipTermTask_GoldenEffect" },
                { ShipConst.SHIP_EQUIP_TERM_TYPE_9, "Text_ShipEquipTermTask_SkillEffect" }
            };
        /// <summary>
        /// 船默认移动特效ID
        /// </summary>
        public const int ShipDefaultMoveEffectID = 3001;

        /// <summary>
        /// Group ids for GetShipLevelCfgID. Because the normal group is 1, GetNormalShipLevelCfgID
        /// can use SHIP_LEVEL_MAGIC_NUM + level directly.
        /// </summary>
        public const int SHIP_LEVEL_NORMAL_GROUP_ID = 1;
        public const int SHIP_LEVEL_PAY_GROUP_ID = 2;

        /// <summary>
        /// 船等级估算的魔术数字
        /// </summary>
        private const int SHIP_LEVEL_MAGIC_NUM = 10000;

        /// <summary>
        /// 船的ID魔术数字
        /// </summary>
        public const int SHIP_ID_MAGIC_NUMBER = 100;

        /// <summary>
        /// 舰船任务章节
        /// </summary>
        public const int SHIP_EQUIP_TASK_CHAPTER = 1;

        /// <summary>
        /// 舰船任务支线
        /// </summary>
        public const int SHIP_EQUIP_TASK_BRANCH = 2;

        /// <summary>
        /// 舰船任务奖励
        /// </summary>
        public const int SHIP_EQUIP_TASK_REWARD = 3;
        /// <summary>
        /// 舰船升星奖励
        /// </summary>
        public const int SHIP_STAR_REWARD = 99;

        /// <summary>
        /// 舰船任务章节ID上界
        /// </summary>
        public const int SHIP_EQUIP_TASK_CHAPTER_MAX_ID = 100000;

        /// <summary>
        /// 舰船任务支线ID上界
        /// </summary>
        public const int SHIP_EQUIP_TASK_BRANCH_MAX_ID = 200000;

        /// <summary>
        /// A public, mutable static list shared by every reader, so changing its contents affects
        /// all callers; the same holds for SettingTermShowList below.
        /// </summary>
        public static List<int> SettingTierShowList = new()
            {1, 2, 3, 4};
        
        public static List<int> SettingTermShowList = new()
            {1, 2, 3};

        /// <summary>
        /// 高品质提示的term类型，目前使用品质3&4
        /// </summary>
        public const int TIPS_HIGH_TERM_TYPE = 3;

        /// <summary>
        /// 高品质提示的类型，目前使用品质3&4
        /// </summary>
        public const int TIPS_HIGH_TIER_TYPE = 4;

        /// <summary>
        /// 船部件类别的默认部件ID
        /// </summary>
        public static Dictionary<int, int> EquipTypeDefaultEquipID = new Dictionary<int, int>()
        {
            {1, 66001 },
            {2, 66005 },
            {3, 66009 },
            {4, 66013 }
        };

        /// <summary>
        /// 获取船id
        /// </summary>
        public static int GetShipID(int index)
        {
            // Converts a zero-based index to a one-based ship id: index 0 gives ship 1.
            return index + 1;
        }

        public static int GetDefaultShipTypeId()
        {
            // Returns the default skin's troop id, or 0 when skin SHIP_DEFAULT_SKIN_ID has no
            // config entry.
            var shipSkinCfg = CShipSkin.I(SHIP_DEFAULT_SKIN_ID);
            return shipSkinCfg?.UnitTroopID ?? 0;
        }


        /// <summary>
        /// 船等级等级cfg的组ID
        /// </summary>
        public static int GetShipLevelCfgID(int groupId, int level)
        {
            // Packs group and level into one id: group 2 at level 15 gives 2 * 10000 + 15 = 20015.
            // Levels must stay below 10000, or they spill into the next group's range.
            return groupId * SHIP_LEVEL_MAGIC_NUM + level;
        }

        public static CShipLevelCfg GetNormalShipLevelCfgID(int level)
        {
            // Same as GetShipLevelCfgID(SHIP_LEVEL_NORMAL_GROUP_ID, level), because that group is
            // 1: level 15 looks up 10015. Returns whatever CShipLevel.I gives when no entry has
            // that id.
            return CShipLevel.I(SHIP_LEVEL_MAGIC_NUM + level);
        }
    }
}
