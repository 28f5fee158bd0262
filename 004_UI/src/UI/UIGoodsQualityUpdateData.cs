namespace UI
{
    /// <summary>
    /// 商品品质升级界面数据
    /// </summary>
    public class UIGoodsQualityUpdateData : UIData
    {
        /// <summary>
        /// Ids of the material item and the item it becomes after the quality upgrade.
        /// </summary>
        public long CostItemID = 0; // 当前材料ItemID
        public long UpItemID = 0;   // 升级后道具ItemID
    }
}
