/*
 * Derives starfish purchase limits and prices from the CStarFishBuyPrice tier table. It also picks
 * an NPC portrait and speech line from the CStarFishNPCShow and CStarFishSpeech tables. The price
 * helpers walk buy-price IDs in SortedIDs order and treat each row's BuyNum as a cumulative
 * purchase threshold. The first row's PriceIncrease serves as the base price for the sell
 * calculations.
 */
#nullable enable
using GameCommon.Cfg;
using GameCommon.Random;
using GARBEZO;
using UnityEngine;

namespace GameCommon.Const
{
    public static class StarfishUtil
    {
        /// <summary>
        /// 获取购买限制次数
        /// </summary>
        /// <param name="alreadyBuyCount"></param>
        /// <param name="canBuyCount"></param>
        /// <param name="price"></param>
        public static void GetBuyStarfishLimit(int alreadyBuyCount, out int canBuyCount, out int price)
        {
            // Finds the first tier whose BuyNum exceeds the count already bought. The remaining
            // quota is BuyNum minus that count, and the price is that tier's PriceIncrease.
            // Example: with tiers (BuyNum 10, price 5) and (20, 8), and 12 already bought, the
            // first tier is skipped, giving canBuyCount 8 and price 8.
            var cfgIDs = CStarFishBuyPrice.Instance.SortedIDs;
            foreach (var cfg in cfgIDs)
            {
                var cDetail = CStarFishBuyPrice.I(cfg);
                if (alreadyBuyCount < cDetail.BuyNum)
                {
                    canBuyCount = cDetail.BuyNum - alreadyBuyCount;
                    price = cDetail.PriceIncrease;
                    return;
                }
            }

            // Past every tier, the quota comes from StarfishUIBuyNumMax and the price stays at the
            // last tier's, or 0 when the table is empty.
            canBuyCount = CConstCfg.Instance.StarfishUIBuyNumMax;
            var tempCfgIDs = CStarFishBuyPrice.Instance.SortedIDs;
            if (tempCfgIDs is not null && tempCfgIDs.Count > 0)
            {
                var cDetail = CStarFishBuyPrice.I(tempCfgIDs[tempCfgIDs.Count -1]);
                price = cDetail.PriceIncrease;
            }
            else
            {
                price = 0;
            }
        }

        /// <summary>
        /// 计算周日购海星总金额
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static long CalcSundayStarfishBuyPriceTotal(int price, long count)
        {
            // int times long is computed in long, so a large count does not overflow int.
            return  price * count;
        }

        /// <summary>
        /// 计算周日购海星出售总金额
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static long CalcSundayStarfishSellPriceTotal(int priceMultiple, long count)
        {
            // The per-unit sell price is rounded up before the multiply, so the total is a whole
            // multiple of that unit price.
            return CalcSundayStarfishSellPrice(priceMultiple) * count;
        }

        /// <summary>
        /// 获取周日购单个海星原价
        /// </summary>
        public static long GetSundayStarfishOriginalPrice()
        {
            var cfgIDs = CStarFishBuyPrice.Instance.SortedIDs;
            if (cfgIDs is null || cfgIDs.Count <= 0)
            {
                return 0;
            }
            // The first sorted tier's PriceIncrease is the base price.
            var cDetail = CStarFishBuyPrice.I(CStarFishBuyPrice.Instance.SortedIDs[0]);
            return cDetail.PriceIncrease;
        }

        public static int CalcSundayStarfishSellPrice(int priceMultiple)
        {
            var originalPrice = GetSundayStarfishOriginalPrice();
            // priceMultiple is in ten-thousandths, so 15000 means 1.5. With an original price of 7
            // and a multiple of 5000, the float result 3.5 is rounded up to 4 by CeilToInt.
            var ratio = priceMultiple * 0.0001f;
            return Mathf.CeilToInt(originalPrice * ratio);
        }

        // 优先获取所有价格段中id最小的
        public static (string, string) GetNpcShowInfo(int type, long price)
        {
            // Maps each NPC type to its row IDs; a type with no group returns two empty strings.
            var cfgIDs = CStarFishNPCShow.Instance.GroupSortedIDs;
            // 寻找到type的Group
            if (!cfgIDs.TryGetValue(type, out var idsList))
            {
                return (string.Empty, string.Empty);
            }

            CStarFishNPCShowCfg? cDetail = null;

            // 寻找满足价格区间的NPC展示配置
            foreach (var tempCfg in idsList.Vals)
            {
                cDetail = CStarFishNPCShow.I(tempCfg);
                if (cDetail.PriceMin <= price && price <= cDetail.PriceMax)
                {
                    break;
                }
            }

            if (cDetail == null)
            {
                return (string.Empty, string.Empty);
            }

            if ((cDetail.SpeechID == null || cDetail.SpeechID.Count <= 0))
            {
                return (cDetail.RoleStand, string.Empty);
            }

            // Picks one of the row's speech IDs at random, so repeated calls can return different
            // lines.
            var temp = RandomUtils.Range(0, cDetail.SpeechID.Count);
            var speechID = cDetail.SpeechID[temp];
            var speechDetail = CStarFishSpeech.I(speechID);
            if (speechDetail == null)
            {
                D.I?.ErrorFormat("StarFishNPCShow配置{0}的{1}包含错误的id:{2}", cDetail.ID, "SpeechID", speechID);
                return (cDetail.RoleStand, string.Empty);
            }

            return (cDetail.RoleStand, speechDetail.SpeechTxt);
        }

        /// <summary>
        /// 获取回购价格调整
        /// </summary>
        /// <returns></returns>
        /// <param name="alreadyBuyCount"></param>
        public static bool TryGetStarfishBuyPriceUpInfo(
            int alreadyBuyCount,
            out long lastPrice,
            out long currentPrice)
        {
            lastPrice = 0;
            currentPrice = 0;
            // Needs an exact BuyNum match. With tiers (10, price 5) and (20, 8), a count of 10
            // gives lastPrice 5 and currentPrice 8 and returns true. A count of 12, or the final
            // tier's BuyNum, returns false with both prices 0.
            for (int i = 0; i < CStarFishBuyPrice.Instance.SortedIDs.Count; i++)
            {
                var id = CStarFishBuyPrice.Instance.SortedIDs[i];
                var cDetail = CStarFishBuyPrice.I(id);
                if (alreadyBuyCount != cDetail.BuyNum)
                {
                    continue;
                }

                if (i >= CStarFishBuyPrice.Instance.SortedIDs.Count - 1)
                {
                    break;
                }
                var nextID = CStarFishBuyPrice.Instance.SortedIDs[i + 1];
                var cNextDetail = CStarFishBuyPrice.I(nextID);
                lastPrice = cDetail.PriceIncrease;
                currentPrice = cNextDetail.PriceIncrease;

                return true;
            }

            return false;
        }
    }
}
