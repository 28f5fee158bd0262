using System;
using System.Collections.Generic;
using System.IO;

namespace Network
{
    /// <summary>
    /// A byte queue kept in fixed-size chunks. Bytes are read from First at FirstIndex and written
    /// to Last at LastIndex; the channel may also fill Last or drain First itself and move the
    /// indexes. Last always has room: a full last chunk is followed by a new one.
    /// </summary>
    public class CircularBuffer
    {
        public int ChunkSize { get; } = 8192;

        private readonly Queue<byte[]> mChunks = new Queue<byte[]>();
        private byte[] mLast;

        public int FirstIndex { get; set; }

        public int LastIndex { get; set; }

        public CircularBuffer()
        {
            AddLast();
        }

        public byte[] First => mChunks.Peek();

        public byte[] Last => mLast;

        /// <summary>
        /// The number of bytes held.
        /// </summary>
        public long Length => (long)(mChunks.Count - 1) * ChunkSize + LastIndex - FirstIndex;

        public void AddLast()
        {
            mLast = new byte[ChunkSize];
            mChunks.Enqueue(mLast);
        }

        public void RemoveFirst()
        {
            mChunks.Dequeue();
        }

        public void Clear()
        {
            mChunks.Clear();
            FirstIndex = 0;
            LastIndex = 0;
            AddLast();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = Math.Min(count, ChunkSize - LastIndex);
                Buffer.BlockCopy(buffer, offset, mLast, LastIndex, n);
                offset += n;
                count -= n;
                LastIndex += n;
                if (LastIndex == ChunkSize)
                {
                    AddLast();
                    LastIndex = 0;
                }
            }
        }

        public void Read(byte[] buffer, int offset, int count)
        {
            if (count > Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count), $"only {Length} bytes in the buffer");
            }
            while (count > 0)
            {
                int n = Math.Min(count, ChunkSize - FirstIndex);
                Buffer.BlockCopy(First, FirstIndex, buffer, offset, n);
                offset += n;
                count -= n;
                Advance(n);
            }
        }

        public void Read(Stream stream, int count)
        {
            if (count > Length)
            {
                throw new ArgumentOutOfRangeException(nameof(count), $"only {Length} bytes in the buffer");
            }
            while (count > 0)
            {
                int n = Math.Min(count, ChunkSize - FirstIndex);
                stream.Write(First, FirstIndex, n);
                count -= n;
                Advance(n);
            }
        }

        private void Advance(int count)
        {
            FirstIndex += count;
            if (FirstIndex == ChunkSize)
            {
                FirstIndex = 0;
                RemoveFirst();
            }
        }
    }
}
