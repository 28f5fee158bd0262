
namespace alteria
{
    #region Enums

    /// <summary>
    /// 联盟礼包类型
    /// 
    /// </summary>
    public enum UnionGiftType
    {
        /// <summary>
        /// 非礼包
        /// </summary>
        None = 0,

        /// <summary>
        /// Rally礼包
        /// </summary>
        Rally = 1,

        /// <summary>
        /// 礼包
        /// </summary>
        Buy = 2,

    }


    #endregion

}
