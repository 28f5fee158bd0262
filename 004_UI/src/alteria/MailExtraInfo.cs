/*
 * Converts a mail's extra data to and from protobuf wire format. Encode writes each populated
 * property as a tag followed by its value. Vec3, MailTypeExtraInfo and MultiLangMailData are
 * nested through their own Encode between WriteMessageStart and WriteMessageEnd. Decode rebuilds
 * the same object from those tags. Each tag is the field number times eight plus the wire type, so
 * 10, 18, 26 and 34 are length-delimited fields 1 to 4, and 40 and 48 are varint fields 5 and 6.
 * Decode and Reset clear every property first, so one instance can be reused across messages.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class MailExtraInfo : GARBEZO.Google.Protobuf.IMessage
    {
       
        /// <summary>
        /// Repeated field 1. Each string gets its own tag 10, written in list order, and Decode
        /// appends them back in the order read.
        /// </summary>
        public List<string> contentArgs { get; private set; } = new List<string>();
        public Vec3 pos
        {
            get;
            set;
        }
        public MailTypeExtraInfo extraInfo
        {
            get;
            set;
        }
        /// <summary>
        /// Map field 4. Each pair is sent as one nested entry, with the key as entry field 1 and
        /// the value as entry field 2. Dictionary enumeration order decides the order of the
        /// entries.
        /// </summary>
        public Dictionary<string, MultiLangMailData> multiLangData { get; private set; } = new Dictionary<string, MultiLangMailData>();
        public int mailTemplateNo
        {
            get;
            set;
        }
        public long jumpMailUniqueID
        {
            get;
            set;
        }
        
        /// <summary>
        /// Properties holding defaults (0, null, empty collections) are left out. This matches what
        /// Decode's reset leaves behind, so an absent field and a default one read back the same.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            foreach (string element in contentArgs)
            {
                writer.WriteTag(10);
                writer.WriteString(element);
            }
            if (pos != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (pos != null)
                {
                    pos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (extraInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (extraInfo != null)
                {
                    extraInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            foreach (KeyValuePair<string, MultiLangMailData> kvp in multiLangData)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                // A key equal to "" is not written. Decode's entry key starts as "", so the pair
                // is restored under that same key.
                if (kvp.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(kvp.Key);
                }
                // A null value writes an entry with only the key. Decode's value local starts at
                // default, so it stores null for that key.
                if (kvp.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (kvp.Value != null)
                    {
                        kvp.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (mailTemplateNo != default)
            {
                writer.WriteTag(40);
                writer.WriteInt32(mailTemplateNo);
            }
            if (jumpMailUniqueID != default)
            {
                writer.WriteTag(48);
                writer.WriteInt64(jumpMailUniqueID);
            }
        }

        /// <summary>
        /// Resetting first means fields absent from the stream end up at their defaults instead of
        /// keeping values from an earlier decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            contentArgs.Clear();
            pos = null;
            extraInfo = null;
            multiLangData.Clear();
            mailTemplateNo = default;
            jumpMailUniqueID = default;
            
            uint tag;
            // Reads until ReadTag yields 0. Tags this class does not define fall to default and
            // are passed over by SkipLastField.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                    case 10:
                        {
                            string ele = reader.ReadString();
                            contentArgs.Add(ele);
                            break;
                        }
                    case 18:
                        {
                            // The Vec3 is created before ReadMessageStart is checked. If that call
                            // returns false, pos is still a non-null, empty Vec3.
                            pos = new Vec3();
                            if (reader.ReadMessageStart())
                            {
                                pos.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 26:
                        {
                            extraInfo = new MailTypeExtraInfo();
                            if (reader.ReadMessageStart())
                            {
                                extraInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 34:
                        {
                            // Each map entry is parsed as its own message, and missing entry
                            // fields keep these starting values. For example, an entry holding
                            // only key "en" yields multiLangData["en"] = null.
                            string multiLangData_DicKey = "";
                            MultiLangMailData multiLangData_DicValue = default;
                            if (reader.ReadMessageStart())
                            {
                                uint tag1;
                                while ((tag1 = reader.ReadTag()) != 0)
                                {
                                    switch (tag1)
                                    {
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                        case 10:
                                            {
                                                multiLangData_DicKey = reader.ReadString();
                                                break;
                                            }
                                        case 18:
                                            {
                                                multiLangData_DicValue = new MultiLangMailData();
                                                if (reader.ReadMessageStart())
                                                {
                                                    multiLangData_DicValue.Decode(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                                break;
                                            }
                                    }
                                }
                                // Dictionary.Add throws ArgumentException if two entries carry the
                                // same key, which aborts the decode partway.
                                multiLangData.Add(multiLangData_DicKey, multiLangData_DicValue);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 40:
                        {
                            mailTemplateNo = reader.ReadInt32();
                            break;
                        }
                    case 48:
                        {
                            jumpMailUniqueID = reader.ReadInt64();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Clears the same state as the start of Decode. Encode then writes nothing for this
        /// instance.
        /// </summary>
        public void Reset()
        {
            contentArgs.Clear();
            pos = null;
            extraInfo = null;
            multiLangData.Clear();
            mailTemplateNo = default;
            jumpMailUniqueID = default;
            
        }
    }
}
