
namespace alteria
{
    #region Enums

    /// <summary>
    /// 更新联盟建筑数据标记
    /// </summary>
    [System.Flags]
    public enum UpdateUnionBuildDataFlag
    {
        /// <summary>
        /// 无
        /// </summary>
        None = 0,

        /// <summary>
        /// 联盟内Id
        /// </summary>
        UnitID = 1,

        /// <summary>
        /// 战斗时间
        /// </summary>
        BattleTime = 2,

        /// <summary>
        /// 删除时间
        /// </summary>
        RemoveTime = 4,

        /// <summary>
        /// 已经解锁的陷阱
        /// </summary>
        UnlockedTrap = 8,

    }


    #endregion

}
