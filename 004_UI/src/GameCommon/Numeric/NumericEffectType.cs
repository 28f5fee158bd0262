/*
 * Numeric effect targets: none, city attack or city defence, numbered 0 to 2.
 */
namespace GameCommon.Numeric
{
    public enum NumericEffectType
    {
        NONE = 0,

        ATTACK_CITY = 1,

        DEFEND_CITY = 2,
    }
}
