/*
 * Defines soldier type and equipment codes and the arithmetic that packs them into IDs and unpacks
 * them. A soldier ID is type × 1000 + level. An equipment ID is kind × 100 + soldier type. An
 * equipment config ID is equipment ID × 10000 + level. Each packing method has a matching method
 * that reverses it with division and remainder. Lookups read either the static tables here, which
 * return null or 0 for unknown types, or the CSoldier config. Two comparers sort soldier IDs by
 * level and then by type.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Numeric;

namespace GameCommon.Const
{
    public static class SoldierConst
    {
        public static class SoldierType
        {
            public const int Hunter = 1;//猎兵
            public const int Shooter = 2;
            public const int Fighter = 3;
		
            public const int CommonMonster = 99;//非兵种,怪物特有
            /// <summary>
            /// Lists only the three player types, so loops over it never see CommonMonster.
            /// </summary>
            public static readonly List<int> AllPlayerSoldierTypes = new List<int> { Hunter, Shooter, Fighter };
        }
        public static class SoldierEquipType
        {
            public const int WEAPON = 1;
            public const int ARMOR = 2;
            public static readonly List<int> AllSoldierEquips = new List<int> { WEAPON, ARMOR };
        }
	    
        /// <summary>
        /// Covers only the three player types, so the icon and name getters return null for
        /// CommonMonster or any unknown type.
        /// </summary>
        private static Dictionary<int, string> sSoldierTypeIconDk = new Dictionary<int, string>
        {
            {SoldierType.Hunter, "DK_icon_soldier_type1"},
            {SoldierType.Shooter, "DK_icon_soldier_type2" },
            {SoldierType.Fighter, "DK_icon_soldier_type3"},
        };
        
        private static Dictionary<int, string> sSoldierTypeName = new Dictionary<int, string>
        {
            {SoldierType.Hunter, "Text_Soldier_hunter"},
            {SoldierType.Shooter, "Text_Soldier_shooter" },
            {SoldierType.Fighter, "Text_Soldier_fighter"},
        };

        public static string GetSoldierTypeIconDk(int soldierType)
        {
            return sSoldierTypeIconDk.GetValueOrDefault(soldierType);
        }
        public static string GetSoldierTypeName(int soldierType)
        {
            return sSoldierTypeName.GetValueOrDefault(soldierType);
        }

        /// <summary>
        /// Unlike the icon and name tables, this one also has an entry for CommonMonster.
        /// </summary>
        private static readonly Dictionary<int, long> sSoldierType2DamagePctAddToNumericType = new Dictionary<int, long>
        {
            {SoldierType.Hunter, 2011},
            {SoldierType.Shooter, 2012},
            {SoldierType.Fighter, 2013},
            {SoldierType.CommonMonster, 2014},
        };
        /// <summary>
        /// Built during type initialization from the dictionary above, which is declared first and
        /// so is already filled. It holds the four numeric type values.
        /// </summary>
        public static readonly HashSet<long> DamagePctAddTos = new HashSet<long>(sSoldierType2DamagePctAddToNumericType.Values);

        // 部队受到兵种伤害减免
        private static readonly Dictionary<int, long> sSoldierType2TakenDamagePctAddFromNumericType = new Dictionary<int, long>
        {
            {SoldierType.Hunter, 2021},
            {SoldierType.Shooter, 2022},
            {SoldierType.Fighter, 2023},
        };

        public static long GetSoldier2DamagePctAddToNumericType(int soldierType)
        {
            // Returns 0 for a type with no entry, so 0 means there is no numeric type.
            return sSoldierType2DamagePctAddToNumericType.GetValueOrDefault(soldierType, 0);
        }
        
        public static long GetSoldier2TakenDamagePctAddFromNumericType(int soldierType)
        {
            // There is no CommonMonster entry here, so 99 gives 0.
            return sSoldierType2TakenDamagePctAddFromNumericType.GetValueOrDefault(soldierType, 0);
        }

        public static long GetSoldierTypeAtkNumericType(int soldierType)
        {
            // Reads the per-type tables on the CSoldier config instance instead of a table in this
            // class, with the same fallback of 0.
            return CSoldier.Instance.SoldierType2ATKNumeric.GetValueOrDefault(soldierType, 0);
        }

        public static long GetSoldierTypeDefNumericType(int soldierType)
        {
            return CSoldier.Instance.SoldierType2DEFNumeric.GetValueOrDefault(soldierType, 0);
        }
        
        // 兵种百分比伤害-数值类型ID
        public static long DamageTakenPctAddByTargetTypeNumericId(int effectType, int targetType)
        {
            // Same as DamagePctAddByTargetTypeNumericId except that it passes 2020 instead of
            // 2010.
            return NumericUtils.NewNumericTypeID(effectType, 2, 2020, targetType);
        }

        public static long DamagePctAddByTargetTypeNumericId(int effectType, int targetType)
        {
            return NumericUtils.NewNumericTypeID(effectType, 2, 2010, targetType);
        }

        public static int GetSoldierID(int soldierType, int level)
        {
            // Example: type 2 at level 15 gives 2015. The level must stay below 1000 for
            // ParseSoldierID to split the ID back correctly.
            return soldierType * 1000 + level;
        }

        public static (int soldierType, int level) ParseSoldierID(int soldierID)
        {
            // Example: 2015 gives (2, 15). Nothing checks that the ID exists; IsSoldierIDValid
            // does that.
            return (soldierID / 1000, soldierID % 1000);
        }

        public static bool IsSoldierIDValid(int soldierID)
        {
            // Valid means the soldier config has this ID as a key, not that the packed parts are
            // in range.
            return CSoldier.ContainsKey(soldierID);
        }

        public static bool IsSoldierLevelValid(int level)
        {
            return level > 0;
        }
        
        /// <summary>
        /// 士兵ID排序函数，等级高的在前面，等级相同兵种小的在前面
        /// </summary>
        public static int SoldierIDComparer(int soldierID1, int soldierID2)
        {
            // 按等级排序
            var soldier1 = CSoldier.I(soldierID1);
            var soldier2 = CSoldier.I(soldierID2);
            // If either ID has no config, the pair compares as equal, so unknown IDs get no fixed
            // place in a sort.
            if (soldier1 == null || soldier2 == null)
            {
                return 0;
            }
            if (soldier1.Level == soldier2.Level) {
                return soldier1.Type - soldier2.Type;
            }
            // Higher level sorts first. Levels 10 and 5 give 5 - 10 = -5, which puts the level-10
            // soldier first. Equal levels put the lower type number first.
            return soldier2.Level - soldier1.Level;
        }
        
        /// <summary>
        /// 士兵ID排序函数，带兵种排序，等级相同按兵种配置表的顺序
        /// </summary>
        /// <param name="soldierID1"></param>
        /// <param name="soldierID2"></param>
        /// <param name="sortedSoldierTypes"></param>
        /// <returns></returns>
        public static int SoldierIDComparer(int soldierID1, int soldierID2, List<int> sortedSoldierTypes)
        {
            // 按等级排序
            var soldier1 = CSoldier.I(soldierID1);
            var soldier2 = CSoldier.I(soldierID2);
            if (soldier1 == null || soldier2 == null)
            {
                return 0;
            }

            // Types missing from sortedSoldierTypes get index count, so they sort after every
            // listed type. With list [3, 1], types 3, 1 and 2 get indexes 0, 1 and 2.
            var count = sortedSoldierTypes.Count;
            var index1 = sortedSoldierTypes.IndexOf(soldier1.Type);
            if (index1 < 0)
            {
                index1 = count;
            }

            var index2 = sortedSoldierTypes.IndexOf(soldier2.Type);
            if (index2 < 0)
            {
                index2 = count;
            }

            // Level is applied first; the given type order and then type only break ties.
            if (index1 != index2 && soldier1.Level == soldier2.Level)
            {
                // Example with list [3, 1] and equal levels: types 3 and 1 give 0 - 1 = -1, so
                // type 3 comes first even though its number is larger.
                return index1 - index2;
            }
            if (soldier1.Level == soldier2.Level) {
                // Reached with equal levels only when the indexes match, meaning the same type or
                // two unlisted types. The type number then decides.
                return soldier1.Type - soldier2.Type;
            }
            return soldier2.Level - soldier1.Level;
        }

        public static int GetSoldierEquipID(int soldierType, int soldierEquipType)
        {
            // Example: weapon (1) for type 3 gives 103. The soldier type must stay below 100 for
            // GetSoldierEquipInfo to split it back.
            return soldierEquipType * 100 + soldierType;
        }
        
        public static int GetSoldierEquipCfgID(int soldierEquipId, int soldierEquipLevel)
        {
            // Example: 103 at level 25 gives 1030025. The level must stay below 10000 to split
            // back.
            return soldierEquipId * 10000 + soldierEquipLevel;
        }

        public static (int, int) GetSoldierEquipInfo(int soldierEquipId)
        {
            // Returns (kind, soldier type), which is the reverse of GetSoldierEquipID's parameter
            // order. For example, 103 gives (1, 3).
            return (soldierEquipId / 100, soldierEquipId % 100);
        }

        public static (int, int) GetSoldierEquipLevelInfo(int soldierEquipCfgId)
        {
            // Returns (equipment ID, level). For example, 1030025 gives (103, 25).
            return (soldierEquipCfgId / 10000, soldierEquipCfgId % 10000);
        }
    }
}
