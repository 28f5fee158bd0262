/*
 * Lists the crafting upgrade kinds and the icon names for three of them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class ManufatureConst
    {
        public enum CraftingUpgradeType
        {
            UnlockBlueprint = 1,//解锁
            Appreciation = 2,//价格
            TimeReduction = 3,//时间
            SourceReduction = 4,
            ComponentReduction = 5,
            QualityIncrease = 6,
        }

        /// <summary>
        /// Only Appreciation, TimeReduction and QualityIncrease have icons. Indexing with another
        /// kind throws KeyNotFoundException, so lookups for the other kinds need TryGetValue.
        /// </summary>
        public static Dictionary<CraftingUpgradeType, string> CraftingUpgradeTypeDicIconDK = new Dictionary<CraftingUpgradeType, string>()
        {
            { CraftingUpgradeType.Appreciation,  "DK_icon_shop_price_remain"},
            { CraftingUpgradeType.TimeReduction, "DK_icon_global_timer"},
            { CraftingUpgradeType.QualityIncrease, "DK_icon_global_quality_common"}
        };
    }
}
