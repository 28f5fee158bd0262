/*
 * Carries the item ID to show plus an ItemInfoFrom value.
 */
namespace UI
{
    /// <summary>
    /// 道具信息界面数据
    /// </summary>
    public class UIItemInfoData : UIData
    {
        public long ItemID = 0;
        public ItemInfoFrom From;
    }
}
