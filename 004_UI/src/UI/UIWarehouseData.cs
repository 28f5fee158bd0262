/*
 * Tells the warehouse view which tab and which item config ID to select.
 */
namespace UI
{
    public class UIWarehouseData : UIData
    {
        public int selectType; // 选择指定的Tab分页
        public int selectItemCfgID = 0; // 选择指定的道具ID
    }
}
