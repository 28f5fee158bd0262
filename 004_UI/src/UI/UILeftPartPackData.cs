/*
 * Left-panel entry tagging an item type with gift or activity data.
 */
namespace UI
{
    public class UILeftPartPackData : UIData
    {
        public LeftPartItemType ItemType { get; set; }
        public UIPackCommonData GiftData { get; set; }
        public UIActivityData ActivityData { get; set; }
    }
}
