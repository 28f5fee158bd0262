/*
 * Holds sixteen scalar fields (ints, longs and strings) plus a string-to-string map, and converts
 * them to and from the protobuf wire format through GARBEZO.Google.Protobuf streams. Encode writes
 * each scalar only when it differs from its default, then writes one nested entry per JsonAttrs
 * pair. Decode first resets every member, then reads tags until ReadTag returns 0 and dispatches
 * each tag to the member it belongs to. Reset restores the same defaults without reading. Encode,
 * Decode and Reset list the same members with the same tag numbers, so adding or renumbering a
 * field means changing all three together.
 */
using UnityEngine;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// The scalar members are plain auto-properties with no checks. The string members start as ""
    /// rather than null, which matches the defaults Decode and Reset assign and the empty checks
    /// Encode makes.
    /// </summary>
    public sealed class ClientNetworkInfo : IMessage, IClientBI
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
            // The setter accepts null. Encode treats null like "" and writes nothing for it, so a
            // null UserId decodes back as "".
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

        // optional string Platform = 7;
        public string Platform
        {
            get;
            set;
        } = "";

        // optional string OSVersion = 8;
        public string OSVersion
        {
            get;
            set;
        } = "";

        // optional string BundleId = 9;
        public string BundleId
        {
            get;
            set;
        } = "";

        // optional string BundleVersion = 10;
        public string BundleVersion
        {
            get;
            set;
        } = "";

        // optional string LocaleCountry = 11;
        public string LocaleCountry
        {
            get;
            set;
        } = "";

        // optional string LocaleLanguage = 12;
        public string LocaleLanguage
        {
            get;
            set;
        } = "";

        // optional int32 IsIPV6 = 13;
        public int IsIPV6
        {
            get;
            set;
        }

        // optional string PublicAddress = 14;
        public string PublicAddress
        {
            get;
            set;
        } = "";

        // optional string LocalAddress = 15;
        public string LocalAddress
        {
            get;
            set;
        } = "";

        // optional string NetworkType = 16;
        public string NetworkType
        {
            get;
            set;
        } = "";

        // map<string, string> JsonAttrs = 100;
        public Dictionary<string, string> JsonAttrs
        {
            get;
            // The setter is private, so outside code always works on this one dictionary instance.
            // Decode and Reset clear it in place instead of replacing it, so a reference held
            // elsewhere sees the decoded contents.
            private set;
        } = new Dictionary<string, string>();


        /// <summary>
        /// Fields are written in ascending field-number order, each as a tag followed by its value.
        /// A tag packs field number and wire type as (field &lt;&lt; 3) | type: 8 is field 1 as a
        /// varint, and 34 is 4 * 8 + 2, field 4 as length-delimited data, which strings use. Zero
        /// numbers and empty strings are left out, so a new or Reset instance with an empty
        /// JsonAttrs produces no bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // A TestFlag of 0 is not written. Decode sets 0 before reading, so the missing tag
            // still round-trips to 0.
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
            if (!string.IsNullOrEmpty(Platform))
            {
                writer.WriteTag(58);
                writer.WriteString(Platform);
            }
            if (!string.IsNullOrEmpty(OSVersion))
            {
                writer.WriteTag(66);
                writer.WriteString(OSVersion);
            }
            if (!string.IsNullOrEmpty(BundleId))
            {
                writer.WriteTag(74);
                writer.WriteString(BundleId);
            }
            if (!string.IsNullOrEmpty(BundleVersion))
            {
                writer.WriteTag(82);
                writer.WriteString(BundleVersion);
            }
            if (!string.IsNullOrEmpty(LocaleCountry))
            {
                writer.WriteTag(90);
                writer.WriteString(LocaleCountry);
            }
            if (!string.IsNullOrEmpty(LocaleLanguage))
            {
                writer.WriteTag(98);
                writer.WriteString(LocaleLanguage);
            }
            // IsIPV6 is field 13 as a varint: 13 * 8 = 104. Like every numeric field here, it is
            // skipped when 0.
            if (IsIPV6 != (int)0)
            {
                writer.WriteTag(104);
                writer.WriteInt32(IsIPV6);
            }
            if (!string.IsNullOrEmpty(PublicAddress))
            {
                writer.WriteTag(114);
                writer.WriteString(PublicAddress);
            }
            if (!string.IsNullOrEmpty(LocalAddress))
            {
                writer.WriteTag(122);
                writer.WriteString(LocalAddress);
            }
            if (!string.IsNullOrEmpty(NetworkType))
            {
                // Field 16 as a string gives 16 * 8 + 2 = 130. As a tag value above 127, it
                // occupies two varint bytes on the wire.
                writer.WriteTag(130);
                writer.WriteString(NetworkType);
            }

            // Each pair becomes its own field-100 entry, with tag 100 * 8 + 2 = 802. Dictionary
            // enumeration decides the entry order, and Decode does not depend on that order.
            foreach (var i in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                // Inside an entry, the key is field 1 (tag 10) and the value is field 2 (tag 18).
                // An empty key or value is left out, and Decode reads it back as "".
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
        /// Resetting every member before the loop means a field absent from the stream ends at its
        /// default, instead of keeping a value from an earlier Decode on the same instance. Fields
        /// may arrive in any order because each tag has its own case. A scalar tag seen twice keeps
        /// the later value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            Platform = "";
            OSVersion = "";
            BundleId = "";
            BundleVersion = "";
            LocaleCountry = "";
            LocaleLanguage = "";
            IsIPV6 = 0;
            PublicAddress = "";
            LocalAddress = "";
            NetworkType = "";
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
                            Platform = reader.ReadString();
                            break;
                        }
                    case 66:
                        {
                            OSVersion = reader.ReadString();
                            break;
                        }
                    case 74:
                        {
                            BundleId = reader.ReadString();
                            break;
                        }
                    case 82:
                        {
                            BundleVersion = reader.ReadString();
                            break;
                        }
                    case 90:
                        {
                            LocaleCountry = reader.ReadString();
                            break;
                        }
                    case 98:
                        {
                            LocaleLanguage = reader.ReadString();
                            break;
                        }
                    case 104:
                        {
                            IsIPV6 = reader.ReadInt32();
                            break;
                        }
                    case 114:
                        {
                            PublicAddress = reader.ReadString();
                            break;
                        }
                    case 122:
                        {
                            LocalAddress = reader.ReadString();
                            break;
                        }
                    case 130:
                        {
                            NetworkType = reader.ReadString();
                            break;
                        }
                    case 802:
                        {
                            // The entry is read only when ReadMessageStart returns true. Otherwise
                            // nothing is added for this tag, and the outer loop goes on.
                            if (reader.ReadMessageStart())  
                            {
                                // Key and value start as "", so an entry missing either part still
                                // adds a pair. For example, an entry holding only tag 18 with "x"
                                // adds ("", "x").
                                string key_i = "";
                                string value_i = "";
                                uint tag_i;
                                // The inner loop stops when ReadTag returns 0 for the entry. Tags
                                // other than 10 and 18 inside it are skipped.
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
                                // Dictionary.Add throws ArgumentException for a key already
                                // present. A stream carrying two entries with the same key
                                // therefore stops Decode with that exception, leaving the members
                                // read so far in place.
                                JsonAttrs.Add(key_i, value_i);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    // Any tag not listed above is passed to SkipLastField, so data that carries
                    // extra field numbers still decodes into the known members.
                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }
                }
            }
        }
        /// <summary>
        /// Assigns the same defaults Decode starts from and clears JsonAttrs in place. Encode
        /// called right afterwards writes nothing.
        /// </summary>
        public void Reset()
        {
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            Platform = "";
            OSVersion = "";
            BundleId = "";
            BundleVersion = "";
            LocaleCountry = "";
            LocaleLanguage = "";
            IsIPV6 = 0;
            PublicAddress = "";
            LocalAddress = "";
            NetworkType = "";
            JsonAttrs.Clear();
        }
    }
}
