/*
 * Milestone upgrade screen input: blueprint config ID and an int MsUpKey.
 */
using GameCommon;
using alteria;

namespace UI
{
    /// <summary>
    /// 里程碑界面数据，蓝色界面的金色外边框
    /// </summary>
    public class UIMilestoneUpgradeData : UIData
    {
        public int BpCfgID;
        public int MsUpKey;
    }
}
