/*
 * A UIData payload: a selected shop id and a selected shop item id.
 */
namespace UI
{
    public class UIShopData: UIData
    {
        public int SelectedShopID;
        public int selectedShopItemID;
    }
}
