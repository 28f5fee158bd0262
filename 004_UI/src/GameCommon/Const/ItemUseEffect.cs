/*
 * Gives each kind of item-use effect its own integer code, so code can branch on an item's effect
 * type, and groups the city effects in CityEffectSet.
 */
using System.Collections.Generic;

namespace GameCommon.Const
{
    /// <summary>
    /// The codes are plain int constants rather than an enum, so nothing checks that a passed value
    /// is a known code. Each value here is distinct, and none is 27.
    /// </summary>
    public static class ItemUseEffect
    {
        public const int EffectTypeNone = 0;
        public const int EffectTypeAffix = 1;
        public const int EffectTypeReward = 2;
        public const int EffectTypeHero = 3;
        public const int EffectTypeFrame = 4;
        public const int EffectTypeSoldier = 5;
        public const int AddCityShield = 6;
        public const int Speedup = 7;
        public const int AddVipTime = 8;
        public const int EffectTypeShipSkin = 9;
        public const int EffectTypeRecallTroop = 10; //撤回一支出征中的部队
        public const int EffectTypeMemory = 11;
        public const int EffectTypeFurniture = 12;
        /// <summary>
        /// EffectTypeSkin (14) is declared before EffectTypeShipEquip (13). Only the values matter,
        /// not the order of declaration.
        /// </summary>
        public const int EffectTypeSkin = 14;
        public const int EffectTypeShipEquip = 13;
        public const int EffectTypeMemorialCard = 15;
        public const int EffectTypeHeroEquip = 16;
        public const int EffectTypeFurnitureDecorateSkin = 17;
        public const int EffectTypeTitle = 18;
        public const int EffectTypeFurnitureSkin = 19;
        public const int EffectTypeSelectBox = 20;
        public const int EffectTypeLimitBuff = 21;
        public const int EffectTypeHeroSkin = 22;
        public const int EffectTypeJump = 23;
        public const int EffectTypeEmoji = 24;
        public const int EffectTypeCureHero = 25;
        public const int EffectTypeSkillCD = 26;
        public const int EffectTypeGvGAffix = 28;
        public const int EffectTypeAddShip = 29;
        public const int SeaUnLockSkin = 30; // named by UIHelper's shop check; the code gives no value
        public const int TaskReroll = 31; // named by UIItemInfo's go-to button; the code gives no value

        /// <summary>
        /// Holds only AddCityShield, so Contains is true for 6 alone. The set is mutable, so
        /// anything added at runtime changes the answer for every caller.
        /// </summary>
        public static readonly HashSet<int> CityEffectSet = new HashSet<int>
        {
            AddCityShield
        };
    }
}
