/*
 * Binary read and write helpers on Stream for vectors, rotations and primitive values. Each value
 * is stored as its BitConverter bytes in the machine's byte order, with no tags or padding. A
 * composite value is just its components in a fixed order, so a reader must call the Read methods
 * in exactly the order the writer called the Write methods. Fixed-size reads go through ReadFully,
 * which keeps reading until the buffer is full and throws EndOfStreamException if the stream ends
 * first. Strings carry a 4-byte length prefix.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Game.Extensions
{
    public static class StreamEx
    {
        /// <summary>
        /// Writes 12 bytes: x, y and z as 4-byte floats, which ReadVector3 reads back in the same
        /// order.
        /// </summary>
        public static void WriteVector3(this Stream stream, Vector3 v)
        {
            stream.WriteFloat(v.x);
            stream.WriteFloat(v.y);
            stream.WriteFloat(v.z);
        }
        public static Vector3 ReadVector3(this Stream stream)
        {
            float x = stream.ReadFloat();
            float y = stream.ReadFloat();
            float z = stream.ReadFloat();
            return new Vector3(x, y, z);
        }

        /// <summary>
        /// Writes 16 bytes in x, y, z, w order. ReadQuaternion is the matching reader.
        /// </summary>
        public static void WriteRotation(this Stream stream, Quaternion rotation)
        {
            stream.WriteFloat(rotation.x);
            stream.WriteFloat(rotation.y);
            stream.WriteFloat(rotation.z);
            stream.WriteFloat(rotation.w);
        }

        public static Quaternion ReadQuaternion(this Stream stream)
        {
            float x = stream.ReadFloat();
            float y = stream.ReadFloat();
            float z = stream.ReadFloat();
            float w = stream.ReadFloat();
            return new Quaternion(x, y, z, w);
        }

        /// <summary>
        /// Writes one byte. On the reader side, BitConverter.ToBoolean turns any non-zero byte into
        /// true.
        /// </summary>
        public static void WriteBool(this Stream stream, bool value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }
        public static bool ReadBool(this Stream s)
        {
            var buffer = new byte[1];
            s.Read(buffer, 0, 1);
            return BitConverter.ToBoolean(buffer);
        }

        public static void WriteInt(this Stream stream, int value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }
        public static int ReadInt(this Stream s)
        {
            var buffer = new byte[4];
            ReadFully(s, buffer, 4);
            return BitConverter.ToInt32(buffer);
        }

        public static void WriteLong(this Stream stream, long value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            stream.Write(BitConverter.GetBytes(value));
        }
        public static long ReadLong(this Stream s)
        {
            var buffer = new byte[8];
            ReadFully(s, buffer, 8);
            return BitConverter.ToInt64(buffer);
        }

        public static void WriteFloat(this Stream stream, float value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }

        public static float ReadFloat(this Stream s)
        {
            var buffer = new byte[4];
            ReadFully(s, buffer, 4);
            return BitConverter.ToSingle(buffer, 0);
        }

        /// <summary>
        /// The prefix is the UTF-8 byte count, not the character count. For example, "é" is 1 char
        /// but 2 bytes, so 2 is written, followed by those 2 bytes.
        /// </summary>
        public static void WriteString(this Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value);
            int length = bytes.Length;
            stream.WriteInt(length);
            stream.Write(bytes);
        }

        public static String ReadString(this Stream s)
        {
            // A length of 0 gives an empty buffer, so ReadFully reads nothing and an empty string
            // is returned.
            var length = s.ReadInt();
            var buffer = new byte[length];
            ReadFully(s, buffer, length);
            return Encoding.UTF8.GetString(buffer);
        }

        /// <summary>
        /// Stream.Read may return fewer bytes than asked, so this loops, advancing offset until
        /// count bytes are in. A return of 0 means the stream has ended and becomes
        /// EndOfStreamException instead of a half-filled value.
        /// </summary>
        private static void ReadFully(Stream s, byte[] buffer, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int read = s.Read(buffer, offset, count - offset);
                if (read <= 0)
                    throw new EndOfStreamException();
                offset += read;
            }
        }

        /// <summary>
        /// UInt16 and Int16 each take 2 bytes.
        /// </summary>
        public static void WriteUInt16(this Stream stream, UInt16 value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }

        public static UInt16 ReadUInt16(this Stream s)
        {
            var buffer = new byte[2];
            ReadFully(s, buffer, 2);
            return BitConverter.ToUInt16(buffer, 0);
        }

        public static void WriteInt16(this Stream stream, Int16 value)
        {
            stream.Write(BitConverter.GetBytes(value));
        }

        public static Int16 ReadInt16(this Stream s)
        {
            var buffer = new byte[2];
            ReadFully(s, buffer, 2);
            return BitConverter.ToInt16(buffer, 0);
        }
    }
}
