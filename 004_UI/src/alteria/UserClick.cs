/*
 * Holds eleven scalar fields plus a string-to-string map, and converts them to and from protobuf
 * wire format. Encode skips zero numbers and empty strings, writes one nested entry per JsonAttrs
 * pair, and writes BusinessName last. Decode resets every member and then reads tags until ReadTag
 * returns 0, dispatching on the tag. Reset restores the same defaults. Fields 1 to 6 and the map
 * at field 100 use the same tags as ClientNetworkInfo and UserEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UserClick : IMessage, IClientEventBI, IClientBI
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

        // optional string ControlId = 8;
        public string ControlId
        {
            get;
            set;
        } = "";

        // optional string FromPageId = 9;
        public string FromPageId
        {
            get;
            set;
        } = "";

        // optional string ToPageId = 10;
        public string ToPageId
        {
            get;
            set;
        } = "";

        // map<string, string> JsonAttrs = 100;
        public Dictionary<string, string> JsonAttrs
        {
            get;
            // The setter is private, so outside code only adds to or removes from this one
            // dictionary instance. Decode and Reset clear it rather than replace it.
            private set;
        } = new Dictionary<string, string>();

        // optional string BusinessName = 11;
        public string BusinessName
        {
            get;
            // Declared after JsonAttrs but numbered 11. Encode writes it after the field-100
            // entries, and Decode accepts it at any position.
            set;
        } = "";


        /// <summary>
        /// Writes fields 1 to 10 in number order, then the JsonAttrs entries (field 100), then
        /// BusinessName (field 11), so the wire order is not ascending by field number. Zero
        /// numbers and empty strings are left out, so a default instance writes nothing.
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
            // EventId is field 7 as a string: 7 * 8 + 2 = 58. The next three string fields step up
            // by 8, giving 66, 74 and 82.
            if (!string.IsNullOrEmpty(EventId))
            {
                writer.WriteTag(58);
                writer.WriteString(EventId);
            }
            if (!string.IsNullOrEmpty(ControlId))
            {
                writer.WriteTag(66);
                writer.WriteString(ControlId);
            }
            if (!string.IsNullOrEmpty(FromPageId))
            {
                writer.WriteTag(74);
                writer.WriteString(FromPageId);
            }
            if (!string.IsNullOrEmpty(ToPageId))
            {
                writer.WriteTag(82);
                writer.WriteString(ToPageId);
            }

            foreach (var i in JsonAttrs)
            {
                // Field 100 as length-delimited data gives tag 802. Each pair is a separate entry,
                // with the key at tag 10 and the value at tag 18, either one left out when "".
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

            if (!string.IsNullOrEmpty(BusinessName))
            {
                // Field 11 as a string gives 11 * 8 + 2 = 90.
                writer.WriteTag(90);
                writer.WriteString(BusinessName);
            }
        }
        /// <summary>
        /// All twelve members are reset first, so missing fields decode to their defaults. The read
        /// loop then runs until ReadTag gives 0. Because each tag has its own case, BusinessName is
        /// picked up wherever it appears in the stream.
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
            ControlId = "";
            FromPageId = "";
            ToPageId = "";
            JsonAttrs.Clear();
            BusinessName = "";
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
                            ControlId = reader.ReadString();
                            break;
                        }
                    case 74:
                        {
                            FromPageId = reader.ReadString();
                            break;
                        }
                    case 82:
                        {
                            ToPageId = reader.ReadString();
                            break;
                        }
                    case 802:
                        {
                            // A false result from ReadMessageStart skips the entry, and nothing is
                            // added to JsonAttrs.
                            if (reader.ReadMessageStart())  
                            {
                                // Both parts start as "", so an entry carrying only a value adds
                                // it under the key "".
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
                                // Dictionary.Add throws ArgumentException for a repeated key. Two
                                // entries with the same key therefore stop Decode, with the
                                // members read so far already set.
                                JsonAttrs.Add(key_i, value_i);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 90:
                        {
                            BusinessName = reader.ReadString();
                            break;
                        }
                    // Unlisted tags are passed to SkipLastField, so extra field numbers in the
                    // stream do not stop the read.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Assigns the same defaults Decode starts from and clears JsonAttrs in place. Afterwards,
        /// Encode writes no bytes.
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
            ControlId = "";
            FromPageId = "";
            ToPageId = "";
            JsonAttrs.Clear();
            BusinessName = "";
        }
    }
}
