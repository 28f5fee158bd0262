/*
 * Panel payload carrying only an item ID.
 */
namespace UI
{
    public class UIQuickUseItemPanelData:UIData
    {
        public int itemID;
    }
}
