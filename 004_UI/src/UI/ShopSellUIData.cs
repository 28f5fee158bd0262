/*
 * A UIData payload holding one IShopCounter reference.
 */
using Render.Scene;

namespace UI
{
    public class ShopSellUIData : UIData
    {
        public IShopCounter shopCounter;
    }
}
