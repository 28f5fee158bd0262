/*
 * Pack selection popup input: group config ID, chosen index, and a (group, slot) callback.
 */
using System;

namespace UI
{
    public class UIOptionalPackSelectPopData : UIData
    {
        public int mGroupCfgId; // cfg
        public int mSelectIndex; // 可挑选的index
        public Action<int, int> onSelectIndex; // 选择回调：groupId, slotIndex
    }
}
