/*
 * Slot item data wrapping a single manufacture task record.
 */
using alteria;

namespace UI
{
    public class UIUnlockSlotItemData
    {
        public ManufactureTaskData mfData;   //生产线任务数据
    }
}
