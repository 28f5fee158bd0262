using System.Collections.Generic;

namespace UI
{
    /// <summary>
    /// 顶部资源界面参数
    /// </summary>
    public class UITopResourceData : UIData
    {
        /// <summary>
        /// 需要显示的资源ID列表
        /// </summary>
        public IReadOnlyList<int> ShowResIDs { get; set; }
    }
}
