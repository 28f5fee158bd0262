/*
 * Pools StringBuilders per thread: Acquire pops a cleared builder or makes one, and disposing the
 * returned Handle clears it and pushes it back.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace GARBEZO
{
    /// <summary>
    /// Lends StringBuilders: "using var c = StringBuilderCache.Acquire(out var sb);" gives sb back
    /// when c is disposed.
    /// </summary>
    public static class StringBuilderCache
    {
        /// <summary>
        /// Each thread has its own stack, created lazily because a ThreadStatic field initializer
        /// would run only on the first thread.
        /// </summary>
        [ThreadStatic] static Stack<StringBuilder> sPool;

        public static Handle Acquire(out StringBuilder sb, int capacity = 16)
        {
            sPool ??= new Stack<StringBuilder>();
            // capacity only sizes new builders; a pooled one keeps whatever capacity it grew to.
            sb = sPool.Count > 0 ? sPool.Pop() : new StringBuilder(capacity);
            sb.Clear();
            return new Handle(sb);
        }

        public readonly struct Handle : IDisposable
        {
            readonly StringBuilder mBuilder;

            public Handle(StringBuilder builder)
            {
                mBuilder = builder;
            }

            public void Dispose()
            {
                if (mBuilder != null)
                {
                    mBuilder.Clear();
                    (sPool ??= new Stack<StringBuilder>()).Push(mBuilder);
                }
            }
        }
    }
}
