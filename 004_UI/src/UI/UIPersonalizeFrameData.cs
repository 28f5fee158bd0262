/*
 * Personalization entry whose CompareTo sorts unlocked entries before locked ones and orders each
 * group by ascending order value, so a list Sort puts owned items first.
 */
using System;

namespace UI
{
    public class UIPersonalizeFrameData : IPersonalizeData, IComparable<UIPersonalizeFrameData>
    {
        public PersonalTabType TabType { get; set; }
        public bool isUnlock;
        public int cfgId { get; set; }
        public int order { get; set; }
        public int CompareTo(UIPersonalizeFrameData other)
        {
            // 已拥有的元素在未拥有的前面
            if (this.isUnlock && !other.isUnlock)
                return -1;
            if (!this.isUnlock && other.isUnlock)
                return 1;
            return this.order.CompareTo(other.order);
        }
    }
}
