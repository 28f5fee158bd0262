/*
 * Reads the ActvVoyageEvent table from a protobuf CodedInputStream into read-only dictionaries and
 * serves it through a lazily loaded static instance. The CActvVoyageEvent constructor walks the
 * top-level fields. Field 1 is a row count, field 2 holds map entries from row ID to
 * CActvVoyageEventCfg, and fields 3 to 5 hold map entries from group keys to list messages. Each
 * row type reads its own nested message, so the outer constructor only frames the entries and
 * passes the reader along. I, Count and ContainsKey all go through Instance, so whichever runs
 * first triggers the load from AssetPath, and Reload replaces the cached table with a new parse.
 */
using pb = global::GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// ConfigBase is given this type, the row type and int, which is the key type that Configs
    /// uses.
    /// </summary>
    public sealed class CActvVoyageEvent : ConfigBase<CActvVoyageEvent, CActvVoyageEventCfg, int>, IConfig<CActvVoyageEventCfg, int>
    {
        /// <summary>
        /// This is the path that both Instance and Reload pass to CreateInstance.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVoyageEvent.bytes";
        public const string FileName = "ActvVoyageEvent.bytes";

        /// <summary>
        /// Holds the cached table behind Instance. It is null until first access and is overwritten
        /// by Reload.
        /// </summary>
        private static CActvVoyageEvent sInstance;

        /// <summary>
        /// Holds the count from field 1 as written in the data. It stays 0 when the stream has no
        /// field 1, and the constructor uses it only to presize Configs.
        /// </summary>
        public int CfgCount
        {
            get;
        } = 0;
        /// <summary>
        /// Maps row ID to row, filled from field 2 entries. An entry that carried no value is
        /// stored with a null row.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvVoyageEventCfg> Configs
        {
            get;
        }
        /// <summary>
        /// Built from field 3 (tag 26) entries, each an int key with a CListInt64InnerMessage
        /// value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt64InnerMessage> Group2Weights
        {
            get;
        }
        /// <summary>
        /// Built from field 4 (tag 34) entries, each an int key with a CListInt32InnerMessage
        /// value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids
        {
            get;
        }
        /// <summary>
        /// Built from field 5 (tag 42) entries, laid out the same way as Group2Ids.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> EventGroup2Ids
        {
            get;
        }

        /// <summary>
        /// Reads tags until ReadTag returns 0. Tags follow protobuf's (field &lt;&lt; 3) |
        /// wire-type rule, so 8 is field 1 as a varint, and 18, 26, 34 and 42 are fields 2 to 5 as
        /// length-delimited entries. Unknown tags are skipped, so data with extra fields still
        /// loads.
        /// </summary>
        public CActvVoyageEvent(pb::CodedInputStream reader)
        {
            // These locals shadow the properties and are filled during the loop. They are assigned
            // to the properties only after the whole stream is read.
            var Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageEventCfg>();
            var Group2Weights = new System.Collections.Generic.Dictionary<int, CListInt64InnerMessage>();
            var Group2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var EventGroup2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is replaced only while it is still empty, so a count that
                        // arrives after some rows does not discard them. For example, a CfgCount
                        // of 120 seen before any row gives a dictionary presized for 120 entries,
                        // while 0 or a negative count keeps the default one.
                        if (CfgCount > 0 && Configs.Count == 0)
                            Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageEventCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Each entry is a small message whose field 1 (tag 8) is the int key
                            // and field 2 (tag 18) is the nested value. A missing key stays 0 and
                            // a missing value stays null, and both are still added.
                            int temp_key = 0;
                            CActvVoyageEventCfg temp_val = null;
                            uint entry_tag;
                            // The entry's own fields are read until ReadTag yields 0. Other tags
                            // inside the entry are skipped.
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor consumes the nested message's
                                            // fields itself, and ReadMessageEnd then closes that
                                            // message before the next entry field is read.
                                            temp_val = new CActvVoyageEventCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a key it already holds.
                            // Two entries with the same row ID therefore end the load with an
                            // exception instead of one replacing the other.
                            Configs.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Same entry layout as field 2, but the value is a CListInt64InnerMessage.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int temp_key = 0;
                            CListInt64InnerMessage temp_val = null;
                            uint entry_tag;
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            temp_val = new CListInt64InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            Group2Weights.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 4 entries go to Group2Ids, with the same key/value framing as above.
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            int temp_key = 0;
                            CListInt32InnerMessage temp_val = null;
                            uint entry_tag;
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            temp_val = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            Group2Ids.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 5 entries go to EventGroup2Ids, framed the same way as field 4.
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            int temp_key = 0;
                            CListInt32InnerMessage temp_val = null;
                            uint entry_tag;
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            temp_val = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            EventGroup2Ids.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Publishing happens only here, so the properties receive the fully built
            // dictionaries.
            this.Configs = Configs;
            this.Group2Weights = Group2Weights;
            this.Group2Ids = Group2Ids;
            this.EventGroup2Ids = EventGroup2Ids;
        }

        /// <summary>
        /// Parses on first access, then returns the same object until Reload assigns a new one.
        /// </summary>
        public static CActvVoyageEvent Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the row for typeID, or null when the ID is absent. It also returns null for an
        /// ID whose entry carried no value, so callers must check for null.
        /// </summary>
        public static CActvVoyageEventCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }
        /// <summary>
        /// Counts the entries actually added to Configs, which can differ from the CfgCount written
        /// in the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Parses AssetPath again and replaces the cached table. Code that still holds the previous
        /// table or its rows keeps seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// A single event row, read-only once built. Any field missing from the row's message leaves
    /// its property at the default shown.
    /// </summary>
    public sealed class CActvVoyageEventCfg : ICfgProtoBase
    {
        public int ID
        {
            get;
        } = 0;
        public int EventGroupID
        {
            get;
        } = 0;
        public int Level
        {
            get;
        } = 0;
        public int EventType
        {
            get;
        } = 0;
        public int EventParameter1
        {
            get;
        } = 0;
        public int EventParameter2
        {
            get;
        } = 0;
        public int Weight
        {
            get;
        } = 0;
        public bool SuperReward
        {
            get;
        } = false;

        [pb::ClientOnly]
        public string DKImg
        {
            get;
        } = "";

        public int WeightPercent
        {
            get;
        } = 0;

        /// <summary>
        /// Fields 1 to 8 and field 10 are varints (tags 8 through 64 in steps of 8, and 80). Field
        /// 9 is length-delimited (tag 74 = 9 &lt;&lt; 3 | 2) and holds DKImg.
        /// </summary>
        public CActvVoyageEventCfg(pb::CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        EventGroupID = reader.ReadInt32();
                        break;
                    case 24:
                        Level = reader.ReadInt32();
                        break;
                    case 32:
                        EventType = reader.ReadInt32();
                        break;
                    case 40:
                        EventParameter1 = reader.ReadInt32();
                        break;
                    case 48:
                        EventParameter2 = reader.ReadInt32();
                        break;
                    case 56:
                        Weight = reader.ReadInt32();
                        break;
                    case 64:
                        // A varint bool: any nonzero value reads as true.
                        SuperReward = reader.ReadBool();
                        break;
                    case 74:
                        // Interning makes equal image names across rows share one string instance.
                        DKImg = string.Intern(reader.ReadString());
                        break;
                    case 80:
                        WeightPercent = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
