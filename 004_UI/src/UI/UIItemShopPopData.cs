/*
 * A UIData payload: a pop type plus shop item, activity, and exchange item ids.
 */
namespace UI
{
    public class UIItemShopPopData : UIData
    {
        public ItemPopType PopType;
        public int ShopItemID;
        public long ActivityID;
        public int ExchangeItemID;
    }
}
