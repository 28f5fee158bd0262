using System.Collections.Generic;
using GameCommon.Pool;

namespace GARBEZO.Utility
{
    /// <summary>
    /// Reusable lists from the game's object pools (the same pool as GameCommon.Pool.ListPool):
    /// Get hands out an empty list, Release takes it back. A list must not be used after it is
    /// released.
    /// </summary>
    public static class ListPool<T>
    {
        private static readonly ObjectPool<List<T>> Pool = Singleton<ObjectPoolStats>.Instance.Acquire<List<T>>(null, list =>
        {
            list.Clear();
            return true;
        });

        public static List<T> Get()
        {
            return Pool.Get();
        }

        public static void Release(List<T> list)
        {
            Pool.Release(list);
        }
    }
}
