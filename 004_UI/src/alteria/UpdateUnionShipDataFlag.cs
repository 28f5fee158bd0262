
namespace alteria
{
    #region Enums

    /// <summary>
    /// 更新联盟船数据标记
    /// </summary>
    [System.Flags]
    public enum UpdateUnionShipDataFlag
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 船的联盟内Id
        /// </summary>
        UnitID = 1,

        /// <summary>
        /// 等级
        /// </summary>
        Level = 2,

        /// <summary>
        /// 升级完成时间
        /// </summary>
        UpgradeFinishTime = 4,

        /// <summary>
        /// 维修完成时间
        /// </summary>
        RepairFinishTime = 8,

        /// <summary>
        /// 出征时间
        /// </summary>
        StartPirateTime = 16,

        /// <summary>
        /// 挑战海盗的船等级
        /// </summary>
        PirateLevel = 32,

    }


    #endregion

}
