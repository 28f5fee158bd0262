/*
 * Power-up display filters: 0 shows all, and 1 is for the power ledger.
 */
namespace GameCommon.Const
{
    public static class PowerUpShowType
    {
        public const int ALL = 0;
        public const int LEDGER = 1;//战力账本用的
    }

}
