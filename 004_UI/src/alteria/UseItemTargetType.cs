
namespace alteria
{
    #region Enums

    /// <summary>
    /// 道具使用目标类型
    /// </summary>
    public enum UseItemTargetType
    {
        /// <summary>
        /// 全体
        /// </summary>
        All = 0,

        /// <summary>
        /// No target: StorageMeta's check for items used directly; callers send All (0) with no target.
        /// </summary>
        Invalid = All,

        /// <summary>
        /// 士兵
        /// </summary>
        Troop = 1,

        /// <summary>
        /// 联盟船
        /// </summary>
        UnionShip = 2,

        /// <summary>
        /// 武将
        /// </summary>
        Hero = 3,

        /// <summary>
        /// 武将技能
        /// </summary>
        HeroSkill = 4,

    }


    #endregion

}
