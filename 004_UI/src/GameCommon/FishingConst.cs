namespace GameCommon
{
    namespace Const
    {
        /// <summary>
        /// Weapon ids at a fishing spot. They start at 1.
        /// </summary>
        public static class FishingWeaponID
        {
            /// <summary>
            /// 钓点-武器1-普通赶海
            /// </summary>
            public const int FISHING_NORMAL = 1;

            /// <summary>
            /// 钓点-武器-鱼竿
            /// </summary>
            public const int FISHING_ROD = 2;

            /// <summary>
            /// 钓点-武器-鱼叉
            /// </summary>
            public const int FISHING_HARPOON = 3;

            /// <summary>
            /// 钓点-武器-炮台
            /// </summary>
            public const int FISHING_ARTILLERY = 4;

            /// <summary>
            /// 钓点-武器-辅助
            /// </summary>
            public const int FISHING_ASSISTANCE = 5;

            /// <summary>
            /// 钓点-武器-魔法
            /// </summary>
            public const int FISHING_MAGIC = 6;
        }


        /// <summary>
        /// Quality starts at 1, so a 0 value is not a valid quality.
        /// </summary>
        public enum FishQuality
        {
            /// <summary>
            /// 普通
            /// </summary>
            Normal = 1,

            /// <summary>
            /// 稀有
            /// </summary>
            Rare = 2,

            /// <summary>
            /// 史诗
            /// </summary>
            Epic = 3,

            /// <summary>
            /// 传说
            /// </summary>
            Legendary = 4,
        }
    }
}
