/*
 * Two parameterless hooks, Initialize and Reset, for objects under GameCommon.Pool.
 */
namespace GameCommon.Pool
{
    public interface IRecyclableObject
    {
        void Initialize();
        void Reset();
    }
}
