/*
 * Computes the gold a buying customer pays in a trade. Base gold is scaled by item count and a
 * sell-price ratio, and for discounted or surcharged deals also by a factor from CConstCfg.
 */
#nullable enable
using alteria;
using GameCommon.Cfg;
using UnityEngine;

namespace GameCommon.Trade
{
    // 客户交互计算器
    public static class CustomerInteractCalculator
    {
        /// <summary>
        /// 尝试获取客人交易金币
        /// </summary>
        /// <param name="customerData">客户数据</param>
        /// <param name="basicGold">基础金币</param>
        /// <param name="sellPriceRatio">售卖价格系数</param>
        /// <param name="gold">计算后的金币</param>
        /// <returns>是否成功</returns>
        public static bool TryGetDealGold(CustomerData customerData, int basicGold, long sellPriceRatio, out long gold)
        {
            // gold stays 0 on every false return: a null customer, a non-buyer, or a buyer without
            // buyData.
            gold = 0;
            if (customerData is null)
            {
                return false;
            }

            // 客人买
            if (customerData.type == CustomerType.Buyer)
            {
                var customerBuyData = customerData.buyData;
                if (customerBuyData == null)
                {
                    return false;
                }
                switch (customerBuyData.opState)
                {
                    case TradeCostOpState.Discount:
                        // Any fractional part of the product is dropped by the cast to long.
                        gold = (long)(basicGold * customerBuyData.itemNum * CConstCfg.Instance.SellDiscountPrice * sellPriceRatio);
                        break;
                    case TradeCostOpState.Surcharge:
                        gold = (long)(basicGold * customerBuyData.itemNum * CConstCfg.Instance.SellIncreasePrice * sellPriceRatio);
                        break;
                    default:
                        // No op-state factor applies: this is the plain product of base gold, item
                        // count and ratio.
                        gold = basicGold * customerBuyData.itemNum * sellPriceRatio;
                        break;
                }

                return true;
            }

            return false;
        }
    }
}
