/*
 * Fishing constants: the main group id, helpers that build config ids from group and level, the
 * level range of the main group read from CIdleLevel, and the weapon id lists. AutoWeaponIDs is
 * WeaponIDs without its first entry, the blunt weapon.
 */
using GameCommon.Cfg;
using System.Collections.Generic;
using static GameCommon.Const.GlobalEnum;

namespace GameCommon.Const
{
    public static class FishingConst
    {
        // 小组ID
        public const int MAIN_GROUP_ID = 0;

        // 新建CfgID
        public static int NewCfgID(int groupId,int level) => groupId * 10000 + level;
        /// <summary>
        /// Uses the same formula as NewCfgID, groupId * 10000 + level. Group 0 level 15 gives 15
        /// and group 3 level 7 gives 30007; a level of 10000 or more would run into the next
        /// group's ids.
        /// </summary>
        public static int NewRewardCfgID(int groupId,int level) => groupId * 10000 + level;

        // 最高级
        public static int MaxLevel => CIdleLevel.Instance.GroupMaxLevel[MAIN_GROUP_ID];

        // 最低级
        public static int MinLevel => CIdleLevel.Instance.GroupMinLevel[MAIN_GROUP_ID];

        // 武器列表
        public static readonly List<int> WeaponIDs = new List<int>()
        {
            (int)CFishingWeaponID.FISHING_WEAPON_BLUNT, // 磨尖鱼竿
            (int)CFishingWeaponID.FISHING_WEAPON_ARROW, // 修理弓箭
            (int)CFishingWeaponID.FISHING_WEAPON_GUN, // 青铜左轮
            (int)CFishingWeaponID.FISHING_WEAPON_RIFLE, // 加特林
            (int)CFishingWeaponID.FISHING_WEAPON_MACHINE_GUN, // 加特林炮
            (int)CFishingWeaponID.FISHING_WEAPON_AUTO_MACHINE_GUN, // 反重力加特林炮
        };

        // 武器列表
        public static readonly List<int> AutoWeaponIDs = new List<int>()
        {
            (int)CFishingWeaponID.FISHING_WEAPON_ARROW, // 修理弓箭
            (int)CFishingWeaponID.FISHING_WEAPON_GUN, // 青铜左轮
            (int)CFishingWeaponID.FISHING_WEAPON_RIFLE, // 加特林
            (int)CFishingWeaponID.FISHING_WEAPON_MACHINE_GUN, // 加特林炮
            (int)CFishingWeaponID.FISHING_WEAPON_AUTO_MACHINE_GUN, // 反重力加特林炮
        };
    }
}
