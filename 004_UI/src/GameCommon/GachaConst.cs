/*
 * Gacha draw counts and pool types. The pool type constants are casts of GachaPoolsType, giving 0
 * for Normal and 1 for Special, so the int and enum forms cannot drift apart.
 */
namespace GameCommon
{
    namespace Const
    {
        public static class GachaConst
        {
            public const int SingleCount = 1; // 单抽册数
            public const int MultiCount = 10; // 多抽次数
            /// <summary>
            /// -1 lies outside any real stage number, so it can mark the full-pool state.
            /// </summary>
            public const int MaxGachaStage = -1; // 满奖池状态

            // 奖池类型
            public const int NormalGachaPoolType = (int)GachaPoolsType.Normal;//普通
            public const int SpecialGachaPoolType = (int)GachaPoolsType.Special;//定向
        }

        /// <summary>
        /// 抽奖奖励卡片类型
        /// </summary>
        public enum GachaCardType
        {
            Item = 1,
            Group = 2
        }

        public enum GachaPoolsType
        {
            Normal = 0, //普通
            Special = 1 //定向
        }
    }
}
