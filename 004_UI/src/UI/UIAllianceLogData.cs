// -----------------------------------------------------------------------------
// 创建日期:           2023/07/10  15:58:54
// 模块名:             UIAllianceLog
// 文件功能描述:       联盟日志
// -----------------------------------------------------------------------------

using GameCommon.Cfg;
using alteria;
using GameCommon;
using GARBEZO;
using GARBEZO.UI;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// Input for the union log window: the log type and an activity ID. They default to
    /// LogType.None and 0.
    /// </summary>
    public class UIAllianceLogData : UIData
    {
        public LogType logType = LogType.None;
        public long activityID = 0;
    }
}
