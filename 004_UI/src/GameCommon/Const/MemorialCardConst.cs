/*
 * Holds one string key for the new memorial card hint.
 */
namespace GameCommon.Const
{
    public static class MemorialCardConst
    {
        public const string NEW_MEMORIAL_CARD_HINT = "new_memorial_card_hint";
    }
}
