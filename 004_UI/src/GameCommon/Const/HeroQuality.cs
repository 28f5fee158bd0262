/*
 * Hero quality tiers as ints, from GREEN at 1 up to ORANGE at 4.
 */
namespace GameCommon.Const
{
    public static class HeroQuality
    {
        public const int GREEN = 1;
        public const int BLUE = 2;
        public const int PURPLE = 3;
        public const int ORANGE = 4;
    }
}
