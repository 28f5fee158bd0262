/*
 * Tells the collect list which item, by ID, and from which ManufactureCollectFrom source.
 */
namespace UI
{
    /// <summary>
    /// 收集物品列表数据
    /// </summary>
    public class UIManufactureCollectData : UIData
    {
        public long itemID;
        public ManufactureCollectFrom from;
    }

}
