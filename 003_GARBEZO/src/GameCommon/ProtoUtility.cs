/*
 * Converts protobuf messages to and from a frame made of a 4-byte message ID, written low byte
 * first, followed by the encoded body, as a byte array, base64 text or a caller's MemoryStream.
 * PType maps a message to its ID and an ID to a new empty instance. Decoding therefore reads the
 * ID, creates the instance, then decodes the rest of the frame. Temporary streams come from
 * MemoryStreamPool and are released within each call. Each thread keeps one CodedInputStream and
 * one CodedOutputStream that are rebound to each stream rather than allocated anew.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using ProtoBuf;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon
{
    /// <summary>
    /// protobufUtility
    /// <para>仅做Protobuf数据写入,数据读取相关处理</para>
    /// <para>开发中的实用函数放到HotfixFrameUtility,不要放到这里</para>
    /// </summary>
    public static class ProtoUtility
    {
        /// <summary>
        /// Per-thread, so concurrent threads never share a coded stream, while all calls within one
        /// thread reuse the same instance.
        /// </summary>
        private static readonly ThreadLocal<CodedInputStream> mCodedInputStream = new ThreadLocal<CodedInputStream>();
        private static readonly ThreadLocal<CodedOutputStream> mCodedOutputStream = new ThreadLocal<CodedOutputStream>();
        /// <summary>
        /// Size of the ID header; decoders begin reading the body at this offset.
        /// </summary>
        public const int MSG_ID_SIZE = 4;

        /// <summary>
        /// 按值克隆msg
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static T Clone<T>(T msg) where T : class, IMessage
        {
            // Deep copy by round trip: the serialized frame is decoded into a fresh instance
            // created by PType.
            var newMsg = MsgToBytes(msg);
            return BytesToMsg(newMsg) as T;
        }

        /// <summary>
        /// 获得消息名为MsgName
        /// </summary>
        public static string GetMsgName(IMessage msg)
        {
            string name = msg.GetType().Name;
            // Wrapper messages append the inner message's name recursively. For example, a wrapper
            // type A carrying a B yields "A.B", and an empty A yields "A.None".
            if (msg is IWrapperMessage wrapperMsg)
            {
                if (wrapperMsg.msgData == null)
                {
                    name += ".None";
                }
                else
                {
                    name += "." + GetMsgName(wrapperMsg.msgData);
                }
            }
            return name;
        }

        /// <summary>
        /// 获得消息名为MsgName
        /// </summary>
        /// <param name="msgID"></param>
        /// <returns></returns>
        public static string GetMsgName(uint msgID)
        {
            return PType.MsgID2Name(msgID);
        }

        /// <summary>
        /// 获得消息名为MsgName
        /// <para>msgID(4 byte)[ msgData(n byte) ]</para>
        /// </summary>
        public static string GetMsgName(byte[] data)
        {
            // Reads the ID from the first four bytes, so data must hold at least four bytes.
            uint msgID = System.BitConverter.ToUInt32(data, 0);
            return PType.MsgID2Name(msgID);
        }

        public static uint GetMsgID(IMessage msg)
        {
            return PType.Msg2ID(msg);
        }

        /// <summary>
        /// 将消息序列化为base64字符串
        /// <para>格式：[msgID(4byte) + msgData(n byte)] => string</para>
        /// </summary>
        public static string MsgToBase64tring(IMessage msg, bool forClient = false, bool isOwner = true)
        {
            PooledMemoryStream ms = MemoryStreamPool.Get();
            MsgToStream(msg, ms, forClient, isOwner);
            // GetBuffer avoids a copy, but a pooled buffer can be longer than its content, so only
            // Length bytes are encoded. The string is built before the stream goes back to the
            // pool.
            string msgDataStr = System.Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
            MemoryStreamPool.Release(ms);
            return msgDataStr;
        }

        /// <summary>
        /// 将消息序列化为二进制数据
        /// <para>格式：[msgID(4byte) + msgData(n byte)]</para>
        /// </summary>
        public static byte[] MsgToBytes(this IMessage msg, bool forClient = false, bool isOwner = true)
        {
            PooledMemoryStream ms = MemoryStreamPool.Get();
            //写入Msg ID
            uint msgID = PType.Msg2ID(msg);
            // The ID is written low byte first, the layout BitConverter.ToUInt32 reads in the
            // decoders on little-endian hosts.
            ms.WriteByte((byte)(msgID));
            ms.WriteByte((byte)(msgID >> 8));
            ms.WriteByte((byte)(msgID >> 16));
            ms.WriteByte((byte)(msgID >> 24));

            CodedOutputStream codedOutputStream = GetCodedOutputStream(ms);
            msg.Encode(codedOutputStream);
            // Flush pushes bytes still held by the coded stream into ms. Without it, ToArray could
            // miss the tail of the body.
            codedOutputStream.Flush();
            //发送的字节数组
            byte[] bytes = ms.ToArray();
            // The bytes were copied out by ToArray before release, so the returned array stays
            // valid when the stream is reused.
            MemoryStreamPool.Release(ms);
            return bytes;
        }

        /// <summary>
        /// 将消息反序列化为消息
        /// <para>格式：[msg(size: data.Length)] </para>
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IMessage BytesToMsg(byte[] data)
        {
            return BytesToMsg(data, data.Length);
        }

        /// <summary>
        /// 将消息反序列化为消息
        /// <para>格式：[msg(size: len)] </para>
        /// </summary>
        public static IMessage BytesToMsg(byte[] data, int len)
        {
            // The type comes from the ID in the first four bytes. len must be at least MSG_ID_SIZE
            // and no more than data.Length.
            uint msgID = System.BitConverter.ToUInt32(data, 0);
            IMessage msg = PType.InstantiateMsg(msgID);

            PooledMemoryStream ms = MemoryStreamPool.Get();
            // Copies only the first len bytes into a pooled stream, so the decoder never sees
            // bytes of data beyond the frame.
            ms.Write(data, 0, len);
            ms.Position = MSG_ID_SIZE; //将流的位置设为4,跳过MsgID读取

            CodedInputStream codedInputStream = GetCodedInputStream(ms);
            msg.Decode(codedInputStream);

            MemoryStreamPool.Release(ms);
            return msg;
        }

        /// <summary>
        /// 将流序列化为消息。
        /// <para>请手动释放MemoryStream 可直接使用using语句块释放MemoryStream</para>
        /// 格式：[msgID(4 byte) + msgData(n byte)]
        /// </summary>
        /// <param name="memoryStream"></param>
        /// <returns></returns>
        public static IMessage StreamToMsg(MemoryStream memoryStream)
        {
            // Reads the ID from offset 0 of the underlying buffer, whatever the current Position,
            // so the frame must start at the beginning of the buffer. The caller keeps ownership
            // of the stream.
            uint msgID = System.BitConverter.ToUInt32(memoryStream.GetBuffer(), 0);
            IMessage msg = PType.InstantiateMsg(msgID);
            memoryStream.Position = MSG_ID_SIZE;

            CodedInputStream codedInputStream = GetCodedInputStream(memoryStream);
            msg.Decode(codedInputStream);
            return msg;
        }

        /// <summary>
        /// 获得该消息对应ResponseMsgID
        /// </summary>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static uint GetResponseMsgID(IRequest msg)
        {
            return PType.MsgType2ResponseMsgID(msg.GetType());
        }

        public static IMessage NewMsg(uint msgID)
        {
            return PType.InstantiateMsg(msgID);
        }

        /// <summary>
        /// 序列化Msg到流
        /// <para>格式：[msgID(4 byte) + msgData(n byte)]</para>
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ms"></param>
        public static void MsgToStream(IMessage msg, MemoryStream ms, bool forClient = false, bool isOwner = true)
        {
            //写入Msg ID
            uint msgID = PType.Msg2ID(msg);
            // Writes at the stream's current position, so several frames can be appended to one
            // stream.
            ms.WriteByte((byte)(msgID));
            ms.WriteByte((byte)(msgID >> 8));
            ms.WriteByte((byte)(msgID >> 16));
            ms.WriteByte((byte)(msgID >> 24));

            //写入protobuf数据流
            CodedOutputStream codedOutputStream = GetCodedOutputStream(ms);
            msg.Encode(codedOutputStream);
            codedOutputStream.Flush();
        }

        public static uint BKDRHash(string messageName)
        {
            return PType.BKDRHash(messageName);
        }

        /// <summary>
        /// Returns this thread's shared instance rebound to stream. It stays valid only until the
        /// next call on the same thread, so one decode must finish before another starts.
        /// </summary>
        public static CodedInputStream GetCodedInputStream(Stream stream)
        {
            if (mCodedInputStream.Value == null)
            {
                mCodedInputStream.Value = new CodedInputStream(stream, true);
            }
            else
            {
                mCodedInputStream.Value.Reset(stream, true);
            }
            return mCodedInputStream.Value;
        }

        /// <summary>
        /// Output counterpart, with the same per-thread reuse rule.
        /// </summary>
        private static CodedOutputStream GetCodedOutputStream(Stream stream)
        {
            if (mCodedOutputStream.Value == null)
            {
                mCodedOutputStream.Value = new CodedOutputStream(stream, true);
            }
            else
            {
                mCodedOutputStream.Value.Reset(stream, true);
            }
            return mCodedOutputStream.Value;
        }
    }
}
