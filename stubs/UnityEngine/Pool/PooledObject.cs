// Stand-in for Unity's UnityEngine.Pool.PooledObject<T> (the engine is the host and is not rebuilt here; gives the object back to its pool when disposed).
using System;

namespace UnityEngine.Pool
{
    public struct PooledObject<T> : IDisposable where T : class
    {
        private readonly T m_ToReturn;
        private readonly Action<T> m_Release;
        internal PooledObject(T value, Action<T> release) { m_ToReturn = value; m_Release = release; }
        void IDisposable.Dispose() => m_Release(m_ToReturn);
    }
}
