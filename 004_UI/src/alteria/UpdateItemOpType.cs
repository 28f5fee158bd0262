
namespace alteria
{


    #region Enums

    /// <summary>
    /// 更新物品操作类型
    /// </summary>
    public enum UpdateItemOpType
    {
        /// <summary>
        /// 添加
        /// </summary>
        Add = 0,

        /// <summary>
        /// 移除
        /// </summary>
        Remove = 1,

        /// <summary>
        /// 更新
        /// </summary>
        Update = 2,

    }


    #endregion

}
