
namespace alteria
{
    #region Enums

    /// <summary>
    /// 联盟加速类型
    /// 
    /// </summary>
    public enum UnionSpeedUpType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0,

        /// <summary>
        /// 船升级
        /// </summary>
        ShipUpgrade = 1,

        /// <summary>
        /// 船维修
        /// </summary>
        ShipRepair = 2,

        /// <summary>
        /// 士兵招募
        /// </summary>
        RecruitSoldier = 3,

        /// <summary>
        /// 科技
        /// </summary>
        Tech = 4,

    }


    #endregion

}
