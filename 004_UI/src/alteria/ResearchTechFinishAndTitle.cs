/*
 * Message classes for a research result, research speed-up changes and title unlock, take-on and
 * take-off, using the same tag-based Encode, Decode and Reset scheme. Encode omits zero or null
 * fields. Decode resets every field, reads tags until ReadTag yields 0 and skips unknown ones, and
 * Reset restores those starting values. FinishResearchTechAck nests two messages. UnlockTitleNtf
 * sends an int-to-long map as repeated entries, and each title request carries a ResponseType
 * attribute naming its reply class.
 */
namespace alteria
{
    using System.Collections.Generic;
    using GARBEZO.Google.Protobuf;
    /// <summary>
    /// errCode under tag 8032 plus two nested messages: researchingInfo as field 1 (tag 10) and
    /// tech as field 2 (tag 18).
    /// </summary>
    public sealed class FinishResearchTechAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public TechResearchingInfo researchingInfo
        {
            get;
            set;
        }

        public Technology tech
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            // A null part writes nothing and decodes as null. A non-null part with all-default
            // contents still writes its tag with empty start/end calls, so it decodes as a new
            // object rather than null.
            if (researchingInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (this.researchingInfo != null)
                {
                    this.researchingInfo.Encode(writer);
                }

                writer.WriteMessageEnd();
            }

            if (tech != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (this.tech != null)
                {
                    this.tech.Encode(writer);
                }

                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            researchingInfo = null;
            tech = null;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            // The object is assigned before ReadMessageStart is checked, so a
                            // false return leaves researchingInfo non-null. A repeated tag 10
                            // replaces the earlier object instead of merging.
                            researchingInfo = new TechResearchingInfo();
                            if (reader.ReadMessageStart())
                            {
                                researchingInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    case 18:
                        {
                            // Same pattern for tech: the last tag 18 in the payload wins.
                            tech = new Technology();
                            if (reader.ReadMessageStart())
                            {
                                tech.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    default:
                        // errCode is matched in the default branch, so tag 8032 is read before
                        // other tags are skipped.
                        if (tag == 8032)
                        {
                            errCode = reader.ReadInt32();
                        }
                        else
                        {
                            reader.SkipLastField();
                        }

                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.researchingInfo = null;
            this.tech = null;
        }

    }
    /// <summary>
    /// Three varints: an int32 researchID under tag 8, an int32 toLevel under tag 16 and an int64
    /// speedUpTime under tag 24.
    /// </summary>
    public sealed class ResearchSpeedUpTimeChangedNtf : IMessage
    {
        public int researchID
        {
            get;
            set;
        }

        public int toLevel
        {
            get;
            set;
        }

        public long speedUpTime
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (researchID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.researchID);
            }

            if (toLevel != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.toLevel);
            }

            // A zero speedUpTime is omitted and reads back as 0L.
            if (speedUpTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.speedUpTime);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            // All three fields are reset so values from an earlier decode never survive into this
            // one.
            researchID = 0;
            toLevel = 0;
            speedUpTime = 0L;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.researchID = reader.ReadInt32();
                        }

                        break;
                    case 16:
                        {
                            this.toLevel = reader.ReadInt32();
                        }

                        break;
                    case 24:
                        {
                            this.speedUpTime = reader.ReadInt64();
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.researchID = 0;
            this.toLevel = 0;
            this.speedUpTime = 0L;
        }

    }
    /// <summary>
    /// Map from an int key to a long value. Each pair is an entry under tag 10, with the key as tag
    /// 8 and the value as tag 16.
    /// </summary>
    public sealed class UnlockTitleNtf : IMessage
    {
        public Dictionary<int, long> unlockTitles { get; private set; } = new Dictionary<int, long>();

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // Entries follow Dictionary enumeration order, which is unspecified.
            foreach (var kv in this.unlockTitles)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // For example, pair {3: 100} writes tag 10 and then, inside the entry, 0x08 0x03
                // and 0x10 0x64. Pair {0: 0} writes tag 10 around an empty entry, which decodes
                // back to key 0 and value 0.
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            unlockTitles.Clear();
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Both start at 0, so an entry missing either field still yields a
                                // pair.
                                int k = 0;
                                long v = 0L;
                                uint subTag = reader.ReadTag();
                                while (subTag != 0)
                                {
                                    switch (subTag)
                                    {
                                        case 8:
                                            k = reader.ReadInt32();
                                            break;
                                        case 16:
                                            v = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }

                                    subTag = reader.ReadTag();
                                }

                                // Add throws on a key already in the map, so duplicate keys fail
                                // the decode. Entries are added only when ReadMessageStart
                                // returned true.
                                unlockTitles.Add(k, v);
                                reader.ReadMessageEnd(false);
                            }
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.unlockTitles.Clear();
        }

    }
    /// <summary>
    /// An int32 titleId as field 1. The attribute names TakeOnTitleAck.
    /// </summary>
    [ResponseType("TakeOnTitleAck")]
    public sealed class TakeOnTitleReq : IRequest, IMessage
    {
        public int titleId
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            // For example, titleId 7 encodes as 0x08 0x07, while titleId 0 encodes as nothing and
            // decodes back to 0.
            if (titleId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.titleId);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            titleId = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    titleId = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.titleId = 0;
        }

    }
    /// <summary>
    /// Returns errCode under 8032 and titleId under tag 8.
    /// </summary>
    public sealed class TakeOnTitleAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public int titleId
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (titleId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.titleId);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            titleId = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                // Tag 8 is tested first, then 8032, and anything else is skipped.
                if (tag == 8)
                {
                    titleId = reader.ReadInt32();
                }
                else
                {
                    if (tag == 8032)
                    {
                        errCode = reader.ReadInt32();
                    }
                    else
                    {
                        reader.SkipLastField();
                    }
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.titleId = 0;
        }

    }
    /// <summary>
    /// Same layout as TakeOnTitleReq, but the attribute names TakeOffTitleAck.
    /// </summary>
    [ResponseType("TakeOffTitleAck")]
    public sealed class TakeOffTitleReq : IRequest, IMessage
    {
        public int titleId
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (titleId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.titleId);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            titleId = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    titleId = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            this.titleId = 0;
        }

    }
    /// <summary>
    /// Same layout as TakeOnTitleAck: errCode under 8032 and titleId under tag 8.
    /// </summary>
    public sealed class TakeOffTitleAck : IResponse, IMessage
    {
        public int errCode
        {
            get;
            set;
        }

        public int titleId
        {
            get;
            set;
        }

        /// <summary>
        /// 序列化方法
        /// </summary>
        /// <param name="writer">Protocol buffer编码输出流</param>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (titleId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.titleId);
            }
        }

        /// <summary>
        /// 反序列化方法
        /// </summary>
        /// <param name="reader">Protocol buffer解码输入流</param>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            titleId = 0;
            uint tag = reader.ReadTag();
            while (tag != 0)
            {
                if (tag == 8)
                {
                    titleId = reader.ReadInt32();
                }
                else
                {
                    if (tag == 8032)
                    {
                        errCode = reader.ReadInt32();
                    }
                    else
                    {
                        reader.SkipLastField();
                    }
                }

                tag = reader.ReadTag();
            }
        }

        /// <summary>
        /// 重置数据（用于对象池）
        /// </summary>
        public void Reset()
        {
            // Reset assigns the same zeros that Decode starts from.
            this.errCode = 0;
            this.titleId = 0;
        }

    }
}
