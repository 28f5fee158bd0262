/*
 * Holds eight scalar fields plus a string-to-string map, and converts them to and from protobuf
 * wire format. Encode skips defaults and writes one nested entry per map pair. Decode resets every
 * member and then fills them from the tags it reads. Reset restores the defaults. Fields 1 to 7
 * and the map share their tags with UserClick, but tag 66 carries EventName here where UserClick
 * carries ControlId, so the two messages do not interchange.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UserEvent : IMessage, IClientEventBI, IClientBI
    {
        // optional int32 TestFlag = 1;
        public int TestFlag
        {
            get;
            set;
        }

        // optional int64 Sid = 2;
        public long Sid
        {
            get;
            set;
        }

        // optional int32 GameCd = 3;
        public int GameCd
        {
            get;
            set;
        }

        // optional string UserId = 4;
        public string UserId
        {
            get;
            set;
        } = "";

        // optional int64 CreatedAt = 5;
        public long CreatedAt
        {
            get;
            set;
        }

        // optional string SessionId = 6;
        public string SessionId
        {
            get;
            set;
        } = "";

        // optional string EventId = 7;
        public string EventId
        {
            get;
            set;
        } = "";

        // optional string EventName = 8;
        public string EventName
        {
            get;
            set;
        } = "";

        // map<string, string> JsonAttrs = 100;
        public Dictionary<string, string> JsonAttrs
        {
            get;
            // The private setter keeps this one dictionary instance. Decode and Reset empty it in
            // place, and callers add pairs to it directly.
            private set;
        } = new Dictionary<string, string>();


        /// <summary>
        /// Fields are written in ascending order, 1 to 8, followed by the field-100 map entries.
        /// Zero numbers and empty strings are left out, so a default instance produces no bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (TestFlag != (int)0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != (long)0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != (int)0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(34);
                writer.WriteString(UserId);
            }
            if (CreatedAt != (long)0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(50);
                writer.WriteString(SessionId);
            }
            if (!string.IsNullOrEmpty(EventId))
            {
                writer.WriteTag(58);
                writer.WriteString(EventId);
            }
            // EventName is field 8 as a string: 8 * 8 + 2 = 66.
            if (!string.IsNullOrEmpty(EventName))
            {
                writer.WriteTag(66);
                writer.WriteString(EventName);
            }

            // Each pair is one tag-802 entry (100 * 8 + 2), holding the key at tag 10 and the
            // value at tag 18, either one skipped when "".
            foreach (var i in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                if (i.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(i.Key);
                }
                if (i.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(i.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Every member is reset before the loop, so a field missing from the stream decodes to its
        /// default, not to a value left from earlier use of the instance. A scalar tag that appears
        /// twice keeps the later value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            EventId = "";
            EventName = "";
            JsonAttrs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            TestFlag = reader.ReadInt32();
                            break;
                        }
                    case 16:
                        {
                            Sid = reader.ReadInt64();
                            break;
                        }
                    case 24:
                        {
                            GameCd = reader.ReadInt32();
                            break;
                        }
                    case 34:
                        {
                            UserId = reader.ReadString();
                            break;
                        }
                    case 40:
                        {
                            CreatedAt = reader.ReadInt64();
                            break;
                        }
                    case 50:
                        {
                            SessionId = reader.ReadString();
                            break;
                        }
                    case 58:
                        {
                            EventId = reader.ReadString();
                            break;
                        }
                    case 66:
                        {
                            EventName = reader.ReadString();
                            break;
                        }
                    case 802:
                        {
                            // The entry is read only if ReadMessageStart returns true. Otherwise
                            // this tag contributes nothing.
                            if (reader.ReadMessageStart())  
                            {
                                // Starting both parts at "" lets an entry without a key or value
                                // still add a pair, for example ("k", "") when only tag 10 is
                                // present.
                                string key_i = "";
                                string value_i = "";
                                uint tag_i;
                                while ((tag_i = reader.ReadTag()) != 0)
                                {
                                    switch (tag_i)
                                    {
                                        case 10:
                                            {
                                                key_i = reader.ReadString();
                                                break;
                                            }
                                        case 18:
                                            {
                                                value_i = reader.ReadString();
                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }
                                // A key already in JsonAttrs makes Add throw ArgumentException,
                                // which ends Decode partway through the stream.
                                JsonAttrs.Add(key_i, value_i);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    // Unknown tags are skipped with SkipLastField, so extra field numbers do not
                    // stop the read.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Assigns the defaults Decode starts from and clears JsonAttrs. Encode called afterwards
        /// writes nothing.
        /// </summary>
        public void Reset()
        {
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            EventId = "";
            EventName = "";
            JsonAttrs.Clear();
        }
    }
}
