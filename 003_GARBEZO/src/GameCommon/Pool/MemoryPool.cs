/*
 * Recycles MemoryStream objects through a concurrent queue shared by all threads. Get takes a
 * queued stream or makes a new one. Release rewinds and empties a stream and queues it again, but
 * disposes it if its buffer has grown past 4 MiB or 128 streams are already waiting. The IsIdle
 * flag marks queued streams so that a repeated Release is ignored.
 */
using System.Collections.Concurrent;
using System.IO;

namespace GameCommon.Pool
{
    /// <summary>
    /// MemoryStream池，主要用于手动释放池管理
    /// </summary>
    public static class MemoryStreamPool
    {
        /// <summary>
        /// 池中最大的Size，超过则丢弃
        /// </summary>
        private const int MaxCapacity = 4 * 1024 * 1024;

        /// <summary>
        /// 池容量
        /// </summary>
        private const int MaxPoolSize = 128;

        /// <summary>
        /// 存放所有待使用MemoryStream的池
        /// </summary>
        private static readonly ConcurrentQueue<PooledMemoryStream> sPoolQueue = new ConcurrentQueue<PooledMemoryStream>();


        public static PooledMemoryStream Get()
        {
            if (sPoolQueue.TryDequeue(out var ret))
            {
                ret.IsIdle = false;
                return ret;
            }

            return new PooledMemoryStream();
        }

        public static void Release(PooledMemoryStream ms)
        {
            // The stream is already in the queue; queuing it a second time would let two later Get
            // calls hand out the same stream.
            if (ms.IsIdle)
                return;

            if (ms.Capacity > MaxCapacity)
            {
                ms.DisposeAsync();
            }
            else
            {
                ms.Position = 0;
                // SetLength(0) drops the contents but keeps Capacity, so the buffer is reused;
                // that is why the size check above reads Capacity and not Length.
                ms.SetLength(0);
                ms.IsIdle = true;
                if (sPoolQueue.Count < MaxPoolSize)
                {
                    sPoolQueue.Enqueue(ms);
                }
                else
                {
                    ms.DisposeAsync();
                }
            }
        }
    }


    public sealed class PooledMemoryStream : MemoryStream
    {
        internal bool IsIdle;
    }
}
