/*
 * Packs an item's quality and config id into one integer id and unpacks it again. Also derives
 * item values from config tables: power, gift experience, shop cost, deletion and auto-use flags,
 * and rounded prices. Ids above int.MaxValue skip the packing: their config id comes from the
 * player's storage meta and their quality is treated as White. Power-based affix data is cached
 * per item id in a static dictionary.
 */
using System.Collections.Generic;
using alteria;
using GameCommon.Cfg;
using GameCommon.Const;
using GARBEZO;

namespace GameCommon
{
    public static class ItemUtils
    {
        /// <summary>
        /// Quality sits in the digits above this factor. NewItemID(12345, 3) gives 30012345, and
        /// GetItemCfgID and GetItemQualityType recover 12345 and 3. Config ids must stay below
        /// 10,000,000 to decode correctly.
        /// </summary>
        public const int MAGIC_NUM = 10000000;
        public static int NewItemID(int itemCfgID, int itemQuality)
        {
            return itemQuality * MAGIC_NUM + itemCfgID;
        }

        public static int GetItemCfgID(int itemID)
        {
            return itemID % MAGIC_NUM;
        }
        
        public static int GetItemCfgID(long itemID)
        {
            if (itemID > int.MaxValue)
            {
                // Ids too large for an int are not packed values, so the config id is looked up in
                // the player's storage meta.
                return Logic.G.Player.GetMeta<Logic.StorageMeta>().GetItemCfgIDByID(itemID);
            }
            return GetItemCfgID((int)itemID);
        }

        public static ItemQualityType GetItemQualityType(long itemID)
        {
            if (itemID > int.MaxValue)
            {
                // Such ids carry no quality digits, so White is returned.
                return ItemQualityType.White;
            }
            return (ItemQualityType)((int)itemID / MAGIC_NUM);
        }
        
        public static bool IsAutoUseItem(int cfgID)
        {
            var itemCfg = CItem.I(cfgID);
            return itemCfg != null && itemCfg.UseType == ItemUseType.AUTOUSE;
        }
        
        public static (int pieceItemID, int price) GetBuyItemCost(int cfgID)
        {
            var shopIndex = CShopItemCfg.Instance.ShopItemIndexID.GetValueOrDefault(cfgID);
            // GetValueOrDefault gives 0 for a config id with no shop entry, which yields (0, 0).
            if (shopIndex == 0)
            {
                return (0, 0);
            }

            var cfg = CShopItemCfg.I(shopIndex);
            return (cfg.ConsumeItem, cfg.Price);
        }

        public static bool CanDelete(int cfgID)
        {
            var itemCfg = CItem.I(cfgID);
            return itemCfg != null && itemCfg.IsDelete == 1;
        }
        
        //求价格
        //末尾取整：末位1~4取5，末位6~9进位取整10，0和5不变
        public static int IndentPrice(int num)
        {
            // Examples: 123 gives 125, 127 gives 130, and 120 and 125 stay as they are. A negative
            // num has a remainder of 0 or less, so it comes back unchanged.
            int head = num / 10;
            int tail = num % 10;
            if (tail >= 1 && tail <= 4) {
                tail = 5;
            }
            else if (tail >= 6 && tail <= 9) {
                tail = 0;
                head++;
            }
            return head * 10 + tail;
        }

        //按5取整，就近取值
        public static int IndentValue(float value)
        {
            // The cast applies to value before dividing. So 23.4 gives head 2 and tail 3.4, which
            // rounds to 25; 22.4 gives 20 and 27.5 gives 30. A tail outside 0 to 10 matches no
            // branch and returns 0.
            int head = (int)value / 10;
            // 伤害倍率的获取要求向下取整
            float tail = value - head * 10;
            int ret = 0;
            if (tail >= 0 && tail < 2.5)
            {
                ret = head * 10;
            }
            else if (tail >= 2.5 && tail < 7.5)
            {
                ret = head * 10 + 5;
            }
            else if (tail >= 7.5 && tail < 10)
            {
                ret = head * 10 + 10;
            }
            return ret;
        }

        /// <summary>
        /// Keyed by the full item id, so each quality has its own entry. The same dictionary
        /// instance is handed to every caller for that id.
        /// </summary>
        private static Dictionary<long, Dictionary<int, long>> sItemAffixCacheInfos = new Dictionary<long, Dictionary<int, long>>();

        //获取物品的属性相关信息
        public static bool GetItemAffixInfos(long itemID, out Dictionary<int, long> affixInfos)
        {
            var cfgID = GetItemCfgID(itemID);
            var itemCfg = CItem.I(cfgID);
            affixInfos = null;
            // Only equipment that has a blueprint gets affixes; anything else returns false with
            // affixInfos set to null.
            if (itemCfg == null || itemCfg.Type != (int)ItemType.EQUIP)
            {
                return false;
            }
            var equipCfg = CBlueprints.I(itemCfg.Blueprint);
            if (equipCfg == null)
            {
                return false;
            }

            //如果有缓存，就直接取缓存
            if (sItemAffixCacheInfos.TryGetValue(itemID, out var _affixInfos))
            {
                affixInfos = _affixInfos;
                return true;
            }
            affixInfos = new Dictionary<int, long>();
            var quality = (int) GetItemQualityType(itemID);
            // The multiplier table is indexed by the quality number, and the product is truncated
            // to an int.
            var powerMult = CConstCfg.Instance.ItemPowerMult[quality];
            affixInfos[(int)AffixType.ItemPower] = (int)(equipCfg.Power * powerMult);
            sItemAffixCacheInfos[itemID] = affixInfos;
            return true;
        }

        /// <summary>
        /// Uses the same power formula as GetItemAffixInfos, but computes it fresh on every call
        /// and skips the equipment-type check. A missing config gives 0.
        /// </summary>
        public static int GetItemPower(long itemID)
        {
            //计算战力，目前只有装备计算要战力
            var cfgID = GetItemCfgID(itemID);
            var quality = (int) GetItemQualityType(itemID);

            var itemCfg = CItem.I(cfgID);
            if (itemCfg == null) return 0;
            var equipCfg = CBlueprints.I(itemCfg.Blueprint);
            if (equipCfg == null) return 0;
            var powerMult = CConstCfg.Instance.ItemPowerMult[quality];
            return (int)(equipCfg.Power * powerMult);
        }

        // 获取物品的好感增加, 需需排除从头开始到Min的经验(不包含min)
        public static int GetItemFavorAddExp(long giftItemID, int minQuality)
        {
            int giftExp = 0;
            var cfgId = GetItemCfgID(giftItemID);
            var quality = GetItemQualityType(giftItemID);
            
            // Sums gift experience for each quality above minQuality up to the item's own. With
            // minQuality 1 and quality 3 it adds GiftExp[2] and GiftExp[3]; if minQuality is not
            // below the quality, the result is 0.
            for (int i = minQuality + 1; i <= (int) quality; i++)
            {
                giftExp += GetItemGiftExp(cfgId, (ItemQualityType) i);
            }
            return giftExp;
        }
        
        public static int GetItemGiftExp(long itemID)
        {
            var cfgId = GetItemCfgID(itemID);
            var quality = GetItemQualityType(itemID);
            return GetItemGiftExp(cfgId, quality);
        }
        
        public static int GetItemGiftExp(int itemCfgID, ItemQualityType quality)
        {
            var itemCfg = CItem.I(itemCfgID);
            if (itemCfg == null) return 0;
            var equipCfg = CBlueprints.I(itemCfg.Blueprint);
            if (equipCfg == null) return 0;
            return equipCfg.GiftExp[(int)quality];
        }

        public static bool IsHeroItem(int itemID)
        {
            var itemCfg = CItem.I(GetItemCfgID(itemID));
            // A missing config makes the comparison null, which counts as false.
            return itemCfg?.HeroCfgID > 0;
        }
    }
}
