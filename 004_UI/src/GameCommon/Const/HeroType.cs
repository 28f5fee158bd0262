/*
 * Two hero kinds as int codes: FIGHTER is 1 and WAITER is 2.
 */
namespace GameCommon.Const
{
    public static class HeroType
    {
        public const int FIGHTER = 1;
        public const int WAITER =2;
    }
}
