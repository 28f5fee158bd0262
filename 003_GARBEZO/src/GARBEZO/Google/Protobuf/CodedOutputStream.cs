using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GARBEZO.Google.Protobuf
{
    /// <summary>
    /// Writes protobuf wire data. Bytes are kept in a buffer until Flush, so that
    /// WriteMessageEnd can put the length of a nested message in front of its body.
    /// </summary>
    public sealed class CodedOutputStream
    {
        private const int MaxVarintLength = 10;

        private Stream mOutput;
        private byte[] mBuffer = new byte[256];
        private int mPosition;
        private readonly Stack<int> mMessageStarts = new Stack<int>();

        /// <summary>
        /// The stream is only written to, never closed, whatever leaveOpen says.
        /// </summary>
        public CodedOutputStream(Stream output, bool leaveOpen)
        {
            Reset(output, leaveOpen);
        }

        public void Reset(Stream output, bool leaveOpen)
        {
            mOutput = output;
            mPosition = 0;
            mMessageStarts.Clear();
        }

        /// <summary>
        /// Writes the buffered bytes to the stream; every nested message must have been ended.
        /// </summary>
        public void Flush()
        {
            if (mMessageStarts.Count != 0)
            {
                throw new InvalidOperationException("Flush inside an unfinished nested message");
            }
            if (mPosition > 0)
            {
                mOutput.Write(mBuffer, 0, mPosition);
                mPosition = 0;
            }
            mOutput.Flush();
        }

        public void WriteTag(uint tag)
        {
            WriteRawVarint32(tag);
        }

        public void WriteTag(int fieldNumber, WireFormat.WireType type)
        {
            WriteRawVarint32(WireFormat.MakeTag(fieldNumber, type));
        }

        /// <summary>
        /// A negative value is sign-extended and takes ten bytes, as in protobuf's int32.
        /// </summary>
        public void WriteInt32(int value)
        {
            if (value >= 0)
            {
                WriteRawVarint32((uint)value);
            }
            else
            {
                WriteRawVarint64((ulong)value);
            }
        }

        public void WriteInt64(long value)
        {
            WriteRawVarint64((ulong)value);
        }

        public void WriteEnum(int value)
        {
            WriteInt32(value);
        }

        public void WriteBool(bool value)
        {
            WriteRawByte(value ? (byte)1 : (byte)0);
        }

        public void WriteFloat(float value)
        {
            EnsureSpace(4);
            BinaryPrimitives.WriteSingleLittleEndian(new Span<byte>(mBuffer, mPosition, 4), value);
            mPosition += 4;
        }

        public void WriteDouble(double value)
        {
            EnsureSpace(8);
            BinaryPrimitives.WriteDoubleLittleEndian(new Span<byte>(mBuffer, mPosition, 8), value);
            mPosition += 8;
        }

        public void WriteSFixed64(long value)
        {
            EnsureSpace(8);
            BinaryPrimitives.WriteInt64LittleEndian(new Span<byte>(mBuffer, mPosition, 8), value);
            mPosition += 8;
        }

        /// <summary>
        /// A null string is written as an empty one.
        /// </summary>
        public void WriteString(string value)
        {
            int length = value == null ? 0 : Encoding.UTF8.GetByteCount(value);
            WriteRawVarint32((uint)length);
            EnsureSpace(length);
            if (length > 0)
            {
                Encoding.UTF8.GetBytes(value, 0, value.Length, mBuffer, mPosition);
                mPosition += length;
            }
        }

        /// <summary>
        /// A null array is written as an empty one.
        /// </summary>
        public void WriteBytes(byte[] value)
        {
            int length = value == null ? 0 : value.Length;
            WriteRawVarint32((uint)length);
            EnsureSpace(length);
            if (length > 0)
            {
                Buffer.BlockCopy(value, 0, mBuffer, mPosition, length);
                mPosition += length;
            }
        }

        /// <summary>
        /// Opens a length-delimited block; WriteMessageEnd writes its length in front of it.
        /// </summary>
        public void WriteMessageStart()
        {
            mMessageStarts.Push(mPosition);
        }

        public void WriteMessageEnd()
        {
            if (mMessageStarts.Count == 0)
            {
                throw new InvalidOperationException("WriteMessageEnd without WriteMessageStart");
            }
            int start = mMessageStarts.Pop();
            int length = mPosition - start;
            int prefixSize = ComputeVarint32Size((uint)length);
            EnsureSpace(prefixSize);
            Buffer.BlockCopy(mBuffer, start, mBuffer, start + prefixSize, length);
            int end = mPosition + prefixSize;
            mPosition = start;
            WriteRawVarint32((uint)length);
            mPosition = end;
        }

        /// <summary>
        /// Writes a length-delimited block whose body the callback writes.
        /// </summary>
        public void WriteMessage(Action<CodedOutputStream> writeBody)
        {
            WriteMessageStart();
            writeBody(this);
            WriteMessageEnd();
        }

        /// <summary>
        /// Writes one map entry (key as field 1, value as field 2) through the callback.
        /// </summary>
        public void WriteMapItor(Action<CodedOutputStream> writeEntry)
        {
            WriteMessage(writeEntry);
        }

        /// <summary>
        /// Writes a packed list: the callback writes the values one after another in one block.
        /// </summary>
        public void WriteRepeated(Action<CodedOutputStream> writeValues)
        {
            WriteMessage(writeValues);
        }

        private void WriteRawByte(byte value)
        {
            EnsureSpace(1);
            mBuffer[mPosition++] = value;
        }

        private void WriteRawVarint32(uint value)
        {
            EnsureSpace(5);
            while (value > 0x7F)
            {
                mBuffer[mPosition++] = (byte)((value & 0x7F) | 0x80);
                value >>= 7;
            }
            mBuffer[mPosition++] = (byte)value;
        }

        private void WriteRawVarint64(ulong value)
        {
            EnsureSpace(MaxVarintLength);
            while (value > 0x7F)
            {
                mBuffer[mPosition++] = (byte)((value & 0x7F) | 0x80);
                value >>= 7;
            }
            mBuffer[mPosition++] = (byte)value;
        }

        private static int ComputeVarint32Size(uint value)
        {
            int size = 1;
            while (value > 0x7F)
            {
                value >>= 7;
                size++;
            }
            return size;
        }

        private void EnsureSpace(int count)
        {
            if (mPosition + count <= mBuffer.Length)
            {
                return;
            }
            int size = mBuffer.Length * 2;
            while (size < mPosition + count)
            {
                size *= 2;
            }
            Array.Resize(ref mBuffer, size);
        }
    }
}
