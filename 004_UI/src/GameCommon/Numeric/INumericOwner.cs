/*
 * Lets callers read a numeric type's initial value as a long.
 */
namespace GameCommon.Numeric
{
    /// <summary>
    /// 拥有numeric组件的对象，包括自己的实例以及对方缓存
    /// </summary>
    public interface INumericOwner
    {
        long GetNumericInitVal(long numericType);
    }
}
