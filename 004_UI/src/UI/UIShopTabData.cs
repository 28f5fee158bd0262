/*
 * A UIData payload for a shop tab, with a helper that maps a selected item id to its list index.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class UIShopTabData : UIData
    {
        public int ShopID;

        public Type ShopUIType;

        public int selectedShopItemID;

        /// <summary>
        /// 通过商品ID计算商品Index
        /// </summary>
        public static int GetItemIndex(IReadOnlyList<int> shopItemIDs, int selectShopItemID)
        {
            if (selectShopItemID != 0)
            {
                for (int i = 0; i < shopItemIDs.Count; ++i)
                {
                    if (shopItemIDs[i] == selectShopItemID)
                    {
                        return i;
                    }
                }
            }

            // An id of 0, or an id not in the list, gives index 0; for example, [7, 9, 12] with 9
            // gives 1.
            return 0;
        }
    }
}
