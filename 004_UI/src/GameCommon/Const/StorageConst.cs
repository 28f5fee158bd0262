/*
 * Defines item type codes, speed-up subtypes and storage page codes, and maps item types to pages.
 * ItemType2StorageType places each item on a warehouse page: it folds many item types onto
 * STORAGE_TYPE_ITEM and throws for any type it does not list. The resource, rare-material and lock
 * tests, the page list and the quality set are built from the same codes.
 */
using System;
using System.Collections.Generic;

namespace GameCommon.Const
{
    public static class StorageConst
    {
        public const int ITEM_TYPE_MONEY = 1; // 资源类1-黄金 2-能源
        public const int ITEM_TYPE_UNION_RES = 2; // 联盟资源
        public const int ITEM_TYPE_MATERIAL = 3; // 一般材料
        public const int ITEM_TYPE_RARE_MATERIAL = 4; // 稀有材料5-金锤子
        public const int ITEM_TYPE_SPEED_UP = 5; // 加速类
        public const int ITEM_TYPE_DISCOUNT = 6; // 折扣类（直接使用）
        public const int ITEM_TYPE_ITEM = 9; // 道具（带碎片）
        public const int ITEM_TYPE_PRODUCT = 10; // 商品
        public const int ITEM_TYPE_CHEST = 11; // 宝箱（做一些随机）
        public const int ITEM_TYPE_QUALITY_UP = 12; // 品质提升（走/visit/strengthen/quality/press接口）
        public const int ITEM_TYPE_HERO_RECRUIT = 13; // 英雄招募
        public const int ITEM_TYPE_TELEPORT = 15; // 传送类道具
        public const int ITEM_TYPE_TELEPORT_SHIP = 16; // 船进行远距离传送
        public const int ITEM_TYPE_SHIP_EQUIP = 17;
        public const int ITEM_TYPE_SHIP_STRONG = 18;
        public const int ITEM_TYPE_HERO_EQUIP = 19;
        public const int ITEM_TYPE_PLAYER_SELECT_BOX = 20; // 玩家自选礼包
        public const int ITEM_TYPE_HERO_SKIN = 21;
        public const int ITEM_TYPE_SKILL_CD = 23; // 技能cd道具
#region ITEM_SUBTYPE
        public const int ITEM_SUBTYPE_SPEEDUP_UNIVERSAL = 1;
        public const int ITEM_SUBTYPE_SPEEDUP_BUILDING = 2;
        public const int ITEM_SUBTYPE_SPEEDUP_RECRUIT = 3;
        public const int ITEM_SUBTYPE_SPEEDUP_RESEARCH = 4;
        public const int ITEM_SUBTYPE_SPEEDUP_CURE = 5;
#endregion ITEM_SUBTYPE
        
        
        /// <summary>
        /// Storage codes are a numbering separate from item types, and the same int can mean
        /// different things in each. For example, 5 is both ITEM_TYPE_SPEED_UP and
        /// STORAGE_TYPE_SPEED_UP, but 1 is money as an item type and the product page as a storage
        /// code.
        /// </summary>
        public const int STORAGE_TYPE_PRODUCT = 1;
        public const int STORAGE_TYPE_RARE_MATERIAL = 2;
        public const int STORAGE_TYPE_ITEM = 3;
        public const int STORAGE_TYPE_CHEST = 4;
        public const int STORAGE_TYPE_SPEED_UP = 5;
        public const int STORAGE_TYPE_SHIP_STRONG = 6;
        public const int STORAGE_TYPE_HERO_EQUIP = 7;
        
        public const int ViewWarehouse = 1;
        public const int ViewQualityUp = 2;

        public static List<int> ALL_QUALITY_TYPES = new List<int>
        {
            1,
            2,
            3,
            4
        };
        public static int ItemType2StorageType(int itemType)
        {
            // The resource types 1, 2 and 3 and any unknown code fall to the discard arm and throw
            // NotImplementedException. Callers therefore need to exclude IsResType items before
            // calling.
            return itemType switch
            {
                ITEM_TYPE_PRODUCT => STORAGE_TYPE_PRODUCT,
                ITEM_TYPE_RARE_MATERIAL => STORAGE_TYPE_RARE_MATERIAL,
                ITEM_TYPE_ITEM or ITEM_TYPE_QUALITY_UP or ITEM_TYPE_DISCOUNT or ITEM_TYPE_HERO_RECRUIT or ITEM_TYPE_TELEPORT or ITEM_TYPE_TELEPORT_SHIP or ITEM_TYPE_SHIP_EQUIP or ITEM_TYPE_PLAYER_SELECT_BOX or ITEM_TYPE_HERO_SKIN or ITEM_TYPE_SKILL_CD => STORAGE_TYPE_ITEM,
                ITEM_TYPE_CHEST => STORAGE_TYPE_CHEST,
                ITEM_TYPE_SPEED_UP => STORAGE_TYPE_SPEED_UP,
                ITEM_TYPE_SHIP_STRONG => STORAGE_TYPE_SHIP_STRONG,
                ITEM_TYPE_HERO_EQUIP => STORAGE_TYPE_HERO_EQUIP,
                _ => throw new NotImplementedException($"{itemType} is not implemented")
            };
        }

        public static bool IsResType(int itemType)
        {
            // These are exactly the three item types that ItemType2StorageType has no page for.
            return itemType is ITEM_TYPE_MONEY or ITEM_TYPE_MATERIAL or ITEM_TYPE_UNION_RES;
        }

        public static bool IsRareMaterial(int itemType)
        {
            return itemType == ITEM_TYPE_RARE_MATERIAL;
        }

        public static bool IsUnionRes(int itemType)
        {
            return itemType == ITEM_TYPE_UNION_RES;
        }

        /// <summary>
        /// Only the product page has quality. The set holds long, so int storage codes are widened
        /// when passed to Contains.
        /// </summary>
        public static HashSet<long> HAVE_QUALITY_STORAGE_TYPES = new HashSet<long> { STORAGE_TYPE_PRODUCT };
        /// <summary>
        /// Lists storage codes 1 to 7, each once and in ascending order.
        /// </summary>
        public static List<int> STORAGE_PAGE_TYPES = new List<int>
        {
            STORAGE_TYPE_PRODUCT, STORAGE_TYPE_RARE_MATERIAL, STORAGE_TYPE_ITEM,STORAGE_TYPE_CHEST,STORAGE_TYPE_SPEED_UP, STORAGE_TYPE_SHIP_STRONG,STORAGE_TYPE_HERO_EQUIP,
        };

        /// <summary>
        /// Checked against item type codes, not storage codes. Only products and rare materials
        /// count as lockable.
        /// </summary>
        public static HashSet<int> LOCK_ITEM_TYPES = new HashSet<int>
        {
            ITEM_TYPE_PRODUCT,
            ITEM_TYPE_RARE_MATERIAL,
        };

        public static bool IsLockItemType(int itemType)
        {
            return LOCK_ITEM_TYPES.Contains(itemType);
        }

        public const int RECOVER_HERO_ITEM_ID = 57001;
        public const int HERO_SKILL_CD_ITEM_ID = 57002;
        public const int FURNITURE_STORAGE_BOX_ITEM_ID = 2064;
    }
}
