/*
 * Defines data for the VIP popups and a buff entry whose Weight ranks new above changed above
 * unchanged.
 */
namespace UI
{
    public class UIVipItemBuyPopupData : UIData
    {
        public bool buyExp; // 购买VIP经验 or 购买VIP等级
    }

    public class UIVipMainData : UIData
    {
        public int showVipLevel;
    }

    public struct UIVipBuffItem
    {
        public int id;
        public int value;

        public int orderInExcel;
        public bool isNew;
        public bool isChanged;

        /// <summary>
        /// New with order 5 gives 2005, changed gives 1005, plain gives 5; this holds while
        /// orderInExcel stays below 1000.
        /// </summary>
        public int Weight()
        {
            // 新->修改->原来; 同状态按excel中的顺序排序
            return (isNew ? 2 : (isChanged ? 1 : 0)) * 1000 + orderInExcel;
        }
    }
}
