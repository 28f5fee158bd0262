/*
 * Decision kinds: star at 0, then four suits numbered one to four.
 */
namespace GameCommon
{
    namespace Const
    {
        public enum DecisionType
        {
            Star = 0,
            Suit1 = 1,
            Suit2 = 2,
            Suit3 = 3,
            Suit4 = 4,
        }
    }
}
