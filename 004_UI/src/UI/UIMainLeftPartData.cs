using UnityEngine.UI;

namespace UI
{
    /// <summary>
    /// The status and activity to open together with the main screen's left part.
    /// </summary>
    public class UIMainLeftPartData : UIData
    {
        /// <summary>
        /// 当打开主界面时，同时进入的主界面状态
        /// </summary>
        public UIMainStatus status;
        /// <summary>
        /// 当打开主界面时，打开的活动界面
        /// </summary>
        public long activityID;
    }
}
