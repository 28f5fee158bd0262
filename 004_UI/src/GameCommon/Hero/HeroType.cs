/*
 * Integer codes for hero roles and quality tiers, and the item config IDs of hero break materials,
 * numbered 5001 to 5005.
 */
namespace GameCommon.Hero
{
    public static class HeroType
    {
        public const int FIGHTER = 1;
        public const int WAITER = 2;
    }

    public static class HeroQuality
    {
        /// <summary>
        /// Quality codes run from 1 for green to 4 for orange.
        /// </summary>
        public const int GREEN = 1;
        public const int BLUE = 2;
        public const int PURPLE = 3;
        public const int ORANGE = 4;
    }

    public static class HeroBreakMaterialID
    {
        public const int NORMAL_STONE = 5001;
        public const int ADVANCED_STONE = 5002;
        public const int EPIC_STONE = 5003;
        public const int LEGEND_STONE = 5004;
        public const int GRAIL = 5005;
    }
}
