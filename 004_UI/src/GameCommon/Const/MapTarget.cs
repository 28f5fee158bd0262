/*
 * Map scope codes; All is 4, not the bitwise union (3) of the others.
 */
namespace GameCommon.Const
{
    public enum MapTarget
    {
        Local = 0,
        Auto = 1,
        Cross = 2,
        All = 4,
    }
}
