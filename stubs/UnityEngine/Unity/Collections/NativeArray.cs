// Stand-in for Unity's Unity.Collections.NativeArray<T> (the engine is the host and is not rebuilt here; a managed array here).
using System;

namespace Unity.Collections
{
    public struct NativeArray<T> : IDisposable where T : struct
    {
        private T[] m_Array;
        /// <summary>
        /// The allocator is ignored here and the data is a managed array; Unity allocates native
        /// memory with it.
        /// </summary>
        public NativeArray(int length, Allocator allocator) { m_Array = new T[length]; }
        public NativeArray(T[] array, Allocator allocator) { m_Array = (T[])array.Clone(); }
        public int Length => m_Array?.Length ?? 0;
        public bool IsCreated => m_Array != null;
        public T this[int index] { get => m_Array[index]; set => m_Array[index] = value; }
        public void CopyFrom(T[] array) => Array.Copy(array, m_Array, Length);
        public T[] ToArray() => (T[])m_Array.Clone();
        public void Dispose() => m_Array = null;
        public static implicit operator Span<T>(NativeArray<T> source) => source.m_Array;
        public static implicit operator ReadOnlySpan<T>(NativeArray<T> source) => source.m_Array;
    }
}
