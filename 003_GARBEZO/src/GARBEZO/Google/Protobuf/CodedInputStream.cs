using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Reads protobuf wire data from a stream, starting at its current position. A nested
    /// message is read inside a limit: ReadMessageStart reads its length and sets the limit,
    /// ReadTag returns 0 when the limit is reached, and ReadMessageEnd restores the outer limit.
    /// </summary>
    public sealed class CodedInputStream
    {
        private const long NoLimit = long.MaxValue;

        private Stream mInput;
        private readonly byte[] mBuffer = new byte[4096];
        private int mBufferPos;
        private int mBufferSize;
        // Bytes read before the current buffer's first byte.
        private long mBufferStart;
        private long mLimit = NoLimit;
        private readonly Stack<long> mOuterLimits = new Stack<long>();

        /// <summary>
        /// The stream is only read, never closed, whatever leaveOpen says.
        /// </summary>
        public CodedInputStream(Stream input, bool leaveOpen)
        {
            Reset(input, leaveOpen);
        }

        public void Reset(Stream input, bool leaveOpen)
        {
            mInput = input;
            mBufferPos = 0;
            mBufferSize = 0;
            mBufferStart = 0;
            mLimit = NoLimit;
            mOuterLimits.Clear();
            LastTag = 0;
        }

        /// <summary>
        /// The tag read by the last ReadTag; 0 once the message or its limit has ended.
        /// </summary>
        public uint LastTag { get; private set; }

        /// <summary>
        /// True at the end of the current nested message, or of the input when none is open.
        /// </summary>
        public bool ReachedLimit
        {
            get
            {
                if (Position >= mLimit)
                {
                    return true;
                }
                return mBufferPos == mBufferSize && !Refill();
            }
        }

        private long Position => mBufferStart + mBufferPos;

        /// <summary>
        /// Returns the next tag, or 0 at the end of the current limit or of the input.
        /// </summary>
        public uint ReadTag()
        {
            if (ReachedLimit)
            {
                LastTag = 0;
                return 0;
            }
            LastTag = (uint)ReadRawVarint64();
            if (WireFormat.GetTagFieldNumber(LastTag) == 0)
            {
                throw new InvalidDataException("Invalid tag 0 in protobuf data");
            }
            return LastTag;
        }

        /// <summary>
        /// Skips the value of the field whose tag was read last.
        /// </summary>
        public void SkipLastField()
        {
            switch (WireFormat.GetTagWireType(LastTag))
            {
                case WireFormat.WireType.Varint:
                    ReadRawVarint64();
                    break;
                case WireFormat.WireType.Fixed64:
                    SkipRawBytes(8);
                    break;
                case WireFormat.WireType.LengthDelimited:
                    SkipRawBytes(ReadLength());
                    break;
                case WireFormat.WireType.Fixed32:
                    SkipRawBytes(4);
                    break;
                case WireFormat.WireType.StartGroup:
                    SkipGroup(WireFormat.GetTagFieldNumber(LastTag));
                    break;
                default:
                    throw new InvalidDataException("Cannot skip field with tag " + LastTag);
            }
        }

        public int ReadInt32()
        {
            return (int)ReadRawVarint64();
        }

        public long ReadInt64()
        {
            return (long)ReadRawVarint64();
        }

        public int ReadEnum()
        {
            return (int)ReadRawVarint64();
        }

        public bool ReadBool()
        {
            return ReadRawVarint64() != 0;
        }

        public float ReadFloat()
        {
            return BinaryPrimitives.ReadSingleLittleEndian(ReadRawBytes(4));
        }

        public double ReadDouble()
        {
            return BinaryPrimitives.ReadDoubleLittleEndian(ReadRawBytes(8));
        }

        public long ReadSFixed64()
        {
            return BinaryPrimitives.ReadInt64LittleEndian(ReadRawBytes(8));
        }

        public string ReadString()
        {
            int length = ReadLength();
            if (length == 0)
            {
                return "";
            }
            return Encoding.UTF8.GetString(ReadRawBytes(length));
        }

        public byte[] ReadBytes()
        {
            return ReadRawBytes(ReadLength());
        }

        /// <summary>
        /// Reads the length of a nested message and limits reading to it. Returns false when the
        /// length cannot be opened (negative, or past the end of the enclosing message); the rest
        /// of the enclosing message is then skipped and no ReadMessageEnd is due.
        /// </summary>
        public bool ReadMessageStart()
        {
            long length = (long)ReadRawVarint64();
            if (length < 0 || length > mLimit - Position || !Available(length))
            {
                SkipToLimit();
                return false;
            }
            mOuterLimits.Push(mLimit);
            mLimit = Position + length;
            return true;
        }

        /// <summary>
        /// Leaves the nested message opened by ReadMessageStart. Bytes of it not yet read are
        /// skipped, or, when doSkipLastField is false, make it throw.
        /// </summary>
        public void ReadMessageEnd(bool doSkipLastField = true)
        {
            if (mOuterLimits.Count == 0)
            {
                throw new InvalidOperationException("ReadMessageEnd without ReadMessageStart");
            }
            if (Position < mLimit)
            {
                if (!doSkipLastField)
                {
                    throw new InvalidDataException("Nested message not read to its end");
                }
                SkipRawBytes((int)(mLimit - Position));
            }
            mLimit = mOuterLimits.Pop();
        }

        /// <summary>
        /// Reads a nested message whose body the callback reads.
        /// </summary>
        public void ReadMessage(Action<CodedInputStream> readBody)
        {
            if (ReadMessageStart())
            {
                readBody(this);
                ReadMessageEnd();
            }
        }

        /// <summary>
        /// Reads one map entry through the callback.
        /// </summary>
        public void ReadMapItor(Action<CodedInputStream> readEntry)
        {
            ReadMessage(readEntry);
        }

        /// <summary>
        /// Reads a packed list: the callback reads one value and is called until the block ends.
        /// </summary>
        public void ReadRepeated(Action<CodedInputStream> readValue)
        {
            if (ReadMessageStart())
            {
                while (!ReachedLimit)
                {
                    readValue(this);
                }
                ReadMessageEnd();
            }
        }

        private int ReadLength()
        {
            long length = (long)ReadRawVarint64();
            if (length < 0 || length > int.MaxValue)
            {
                throw new InvalidDataException("Invalid length in protobuf data");
            }
            return (int)length;
        }

        private ulong ReadRawVarint64()
        {
            ulong result = 0;
            for (int shift = 0; shift < 64; shift += 7)
            {
                byte b = ReadRawByte();
                result |= (ulong)(b & 0x7F) << shift;
                if (b < 0x80)
                {
                    return result;
                }
            }
            throw new InvalidDataException("Malformed varint in protobuf data");
        }

        private byte ReadRawByte()
        {
            if (Position >= mLimit || (mBufferPos == mBufferSize && !Refill()))
            {
                throw new InvalidDataException("Truncated protobuf data");
            }
            return mBuffer[mBufferPos++];
        }

        private byte[] ReadRawBytes(int count)
        {
            if (Position + count > mLimit)
            {
                throw new InvalidDataException("Truncated protobuf data");
            }
            var bytes = new byte[count];
            int done = 0;
            while (done < count)
            {
                if (mBufferPos == mBufferSize && !Refill())
                {
                    throw new InvalidDataException("Truncated protobuf data");
                }
                int n = Math.Min(count - done, mBufferSize - mBufferPos);
                Buffer.BlockCopy(mBuffer, mBufferPos, bytes, done, n);
                mBufferPos += n;
                done += n;
            }
            return bytes;
        }

        private void SkipRawBytes(int count)
        {
            if (Position + count > mLimit)
            {
                throw new InvalidDataException("Truncated protobuf data");
            }
            while (count > 0)
            {
                if (mBufferPos == mBufferSize && !Refill())
                {
                    throw new InvalidDataException("Truncated protobuf data");
                }
                int n = Math.Min(count, mBufferSize - mBufferPos);
                mBufferPos += n;
                count -= n;
            }
        }

        private void SkipGroup(int fieldNumber)
        {
            uint tag;
            while ((tag = ReadTag()) != 0)
            {
                if (WireFormat.GetTagWireType(tag) == WireFormat.WireType.EndGroup)
                {
                    if (WireFormat.GetTagFieldNumber(tag) == fieldNumber)
                    {
                        return;
                    }
                    throw new InvalidDataException("Mismatched end group in protobuf data");
                }
                SkipLastField();
            }
            throw new InvalidDataException("Truncated group in protobuf data");
        }

        // Whether count more bytes are there to read; a stream that cannot tell is taken at its word.
        private bool Available(long count)
        {
            long buffered = mBufferSize - mBufferPos;
            if (count <= buffered || mInput == null || !mInput.CanSeek)
            {
                return count <= buffered || mInput != null;
            }
            return count - buffered <= mInput.Length - mInput.Position;
        }

        private void SkipToLimit()
        {
            while (Position < mLimit && (mBufferPos < mBufferSize || Refill()))
            {
                mBufferPos += (int)Math.Min(mBufferSize - mBufferPos, mLimit - Position);
            }
        }

        private bool Refill()
        {
            if (mInput == null)
            {
                return false;
            }
            mBufferStart += mBufferSize;
            mBufferPos = 0;
            mBufferSize = mInput.Read(mBuffer, 0, mBuffer.Length);
            return mBufferSize > 0;
        }
    }
}
