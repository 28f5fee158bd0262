/*
 * Config ids of resources, grouped by range: 1001–1025 for currencies, energy and upgrade items,
 * 1502 for union MP, and 3001–3010 for materials such as iron ore and wood. Code matches resources
 * by these exact ids, so a constant's value must agree with the resource config it names.
 */
namespace GameCommon.Const
{
    public static class ResID
    {
        /// <summary>
        /// Ids within 1001–1025 are not contiguous: 1004, 1010, 1012, 1015, 1016, 1018 and 1023
        /// have no name here.
        /// </summary>
        public const int GOLD = 1001;
        public const int GEM = 1002;
        public const int ENERGY = 1003;
        public const int SCROLL = 1005;
        public const int HEROENERGY = 1006;
        public const int PRESTIGE = 1007;
        public const int HERO_EXP = 1008;
        public const int UNION_GOLD = 1009;
        public const int FISHING_COIN = 1011;
        public const int VIP_EXP = 1013;
        public const int MYSTERY_SEAL = 1014; //奥术能量
        public const int DRAW_CARD_COIN = 1017;
        public const int MEMORY_CHIP = 1019;
        public const int MEMORY_UPGRADE_ITEM = 1020;
        public const int MEMORY_STARUP_ITEM = 1021;
        public const int MEMORY_DATE_ITEM = 1022;
        public const int UNION_SILVER = 1024; //联盟银币 如果要再加资源 都要从1023开始往下 1023一个别用 因为可能会导致读配置的问题 需要上面枚举定义一个空值
        public const int SOLDIER_ENHANCE_ITEM = 1025;

        public const int UNION_MP = 1502;

        /// <summary>
        /// Materials take the 3001–3010 block, contiguous with no gaps.
        /// </summary>
        public const int IRON_ORE = 3001;
        public const int WOOD = 3002;
        public const int LEATHER = 3003;
        public const int HERB = 3004;
        public const int STEEL = 3005;
        public const int HARDWOOD = 3006;
        public const int FABRIC = 3007;
        public const int OIL = 3008;
        public const int GEMSTONE = 3009;
        public const int ETHER = 3010;
    }
}
