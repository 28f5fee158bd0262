/*
 * Turns protobuf-encoded config tables into read-only lookup objects, one pair of classes per
 * table: a table class for the whole file and a row class ending in Cfg. Each table constructor
 * reads a stream of tagged fields: a row count, a map from integer ID to row, and, for some
 * tables, extra index maps or packed integer lists. Each map value is decoded by handing the same
 * reader to the row or index constructor, so all classes advance one shared stream position. A
 * static Instance loads the table from AssetPath through CreateInstance on first use and caches
 * it; Reload swaps in a freshly loaded copy. Row text is looked up lazily from keys built out of
 * the row ID.
 */
#pragma warning disable 1591, 8981
namespace GameCommon.Cfg
{
    /// <summary>
    /// Table of daily task rewards keyed by row ID, plus an ID list carried alongside the rows.
    /// </summary>
    public sealed class CDailyTaskReward : ConfigBase<CDailyTaskReward, CDailyTaskRewardCfg, int>, IConfig<CDailyTaskRewardCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// Passed to CreateInstance by both Instance and Reload, so changing it moves where this
        /// table is loaded from.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DailyTaskReward.bytes";
        public const string FileName = "DailyTaskReward.bytes";
        
        /// <summary>
        /// The count written into the stream. It is used only to pre-size the dictionary and is not
        /// checked against the number of rows actually read, so it can differ from Configs.Count.
        /// </summary>
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CDailyTaskRewardCfg> Configs { get; }
        /// <summary>
        /// Filled in the order the integers appear in the stream. The constructor does no sorting
        /// of its own.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> SortedIDs { get; }
        
        /// <summary>
        /// Reads top-level fields until ReadTag returns 0. Field 1 is the count, field 2 holds one
        /// map entry per occurrence, and field 3 is a packed int32 list. Unknown tags are skipped,
        /// so extra fields in the data do not stop loading. If a field repeats, the repeats add
        /// more entries or list items, but the count is overwritten.
        /// </summary>
        public CDailyTaskReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs_tmp = new System.Collections.Generic.Dictionary<int, CDailyTaskRewardCfg>();
            // The pooled list only collects IDs during parsing. It is disposed when the
            // constructor exits, which is why its contents are copied out with ToArray first.
            using var __pooledSortedIds_tmp = GameCommon.Pool.ListPool<int>.Get(out var __sortedIds_tmp);
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    // A protobuf tag is (field number << 3) | wire type, so 8 = (1 << 3) | 0 is
                    // field 1 as a varint.
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // The dictionary is pre-sized only while it is still empty, so rows
                        // already read are never thrown away. For example, a count of 120 seen
                        // first gives a dictionary with room for 120 rows and avoids rehashing. A
                        // count that arrives after rows, or that is zero or negative, leaves the
                        // current dictionary as it is.
                        if(CfgCount > 0 && __configs_tmp.Count == 0)
                        {
                            __configs_tmp = new System.Collections.Generic.Dictionary<int, CDailyTaskRewardCfg>(CfgCount);
                        }
                        break;
                    }
                    // 18 = (2 << 3) | 2 is field 2, length-delimited. Each occurrence is one map
                    // entry whose own field 1 is the key and field 2 is the row message.
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CDailyTaskRewardCfg __value_tmp = null;
                            // The inner loop reuses __tag__ and stops when ReadTag returns 0,
                            // which here marks the end of the entry opened by ReadMessageStart.
                            // The outer loop reads a fresh tag afterwards, so the reuse does no
                            // harm.
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor reads from the same reader
                                            // inside the nested message, so it consumes exactly
                                            // the row's bytes before ReadMessageEnd closes that
                                            // level.
                                            __value_tmp = new CDailyTaskRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            // Dictionary.Add throws ArgumentException when a key repeats, so two
                            // entries with the same ID make the whole table fail to load.
                            __configs_tmp.Add(__key_tmp, __value_tmp);
                            // This must follow the inner loop so that the outer loop resumes
                            // reading top-level tags after the entry.
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 26 = (3 << 3) | 2 is field 3, length-delimited, the packed form of a
                    // repeated int32: one length followed by back-to-back varints.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Reads varints until the packed block's limit is reached, so an empty
                            // block adds nothing.
                            while (!reader.ReachedLimit)
                            {
                                int __sortedIdsE0 = reader.ReadInt32();
                                __sortedIds_tmp.Add(__sortedIdsE0);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // Any other tag, including wire types this switch does not expect for a known
                    // field, is skipped whole.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The dictionary is exposed through its read-only interface without being copied.
            Configs = __configs_tmp;
            // ToArray copies the IDs out before the pooled list is disposed at the end of the
            // constructor.
            SortedIDs = __sortedIds_tmp.ToArray();
        }
        
        /// <summary>
        /// Cached table shared by every static accessor below. It stays null until first use and is
        /// replaced by Reload.
        /// </summary>
        private static CDailyTaskReward sInstance;
        public static CDailyTaskReward Instance
        {
            get
            {
                // The first access loads the table from AssetPath, and later accesses return the
                // cached object. While sInstance is null, each access tries to load again.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null both for an unknown ID and for an entry stored without a value.
        /// </summary>
        public static CDailyTaskRewardCfg I(int typeID) { return (Instance.Configs.TryGetValue(typeID, out var __item)) ? __item : null; }
        /// <summary>
        /// Counts the rows actually stored, which can differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) { return (Instance.Configs.ContainsKey(typeID));}
        /// <summary>
        /// Loads a new table into sInstance without waiting for first use. Row objects that callers
        /// already hold still belong to the old table.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One daily reward row. All values are set once in the constructor, and the class has no
    /// setters.
    /// </summary>
    public sealed class CDailyTaskRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int RequiredScore { get; }
        public int Reward { get; }

        /// <summary>
        /// Each field starts at 0 and takes the last value read for its tag. A field absent from
        /// the stream therefore reads as 0.
        /// </summary>
        public CDailyTaskRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            RequiredScore = 0;
            Reward = 0;
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    // 16 = (2 << 3) | 0 is field 2 as a varint.
                    case 16:
                    {
                        RequiredScore = reader.ReadInt32();
                        break;
                    }
                    // 24 = (3 << 3) | 0 is field 3 as a varint.
                    case 24:
                    {
                        Reward = reader.ReadInt32();
                        break;
                    }
                    // Unknown fields are skipped, so a row with extra fields still decodes.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Date event table keyed by row ID, with two extra indexes and two ID lists that are decoded
    /// together in one pass.
    /// </summary>
    public sealed class CDateEvent : ConfigBase<CDateEvent, CDateEventCfg, int>, IConfig<CDateEventCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DateEvent.bytes";
        public const string FileName = "DateEvent.bytes";
        
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CDateEventCfg> Configs { get; }
        /// <summary>
        /// Maps each integer key to a list message decoded by CListInt32InnerMessage, read from
        /// field 3 of the table.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> TimeCycleIndexIds { get; }
        /// <summary>
        /// Read from the packed field 4 in stream order.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> AllTimeCycleIDs { get; }
        /// <summary>
        /// Read from the packed field 5 in stream order.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> NeedRecordUnlockTime { get; }
        
        /// <summary>
        /// Follows the same loop as CDailyTaskReward, with two pooled lists and two dictionaries
        /// being filled side by side. Fields 1 and 2 are the count and the rows, field 3 is the
        /// index map, and fields 4 and 5 are packed lists.
        /// </summary>
        public CDateEvent(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs_tmp = new System.Collections.Generic.Dictionary<int, CDateEventCfg>();
            var __timeCycleIndexIds_tmp = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            using var __pooledAllTimeCycleIds_tmp = GameCommon.Pool.ListPool<int>.Get(out var __allTimeCycleIds_tmp);
            using var __pooledNeedRecordUnlockTime_tmp = GameCommon.Pool.ListPool<int>.Get(out var __needRecordUnlockTime_tmp);
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // As in the other tables, pre-sizing happens only while no rows have been
                        // read yet.
                        if(CfgCount > 0 && __configs_tmp.Count == 0)
                        {
                            __configs_tmp = new System.Collections.Generic.Dictionary<int, CDateEventCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CDateEventCfg __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CDateEventCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            __configs_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 26 = (3 << 3) | 2 is a map entry with an integer key and a
                    // CListInt32InnerMessage value. It is parsed the same way as the rows, so a
                    // missing value also stores null here.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CListInt32InnerMessage __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            // A repeated key throws here just as it does for rows, which aborts
                            // the whole table.
                            __timeCycleIndexIds_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 34 = (4 << 3) | 2 is a packed int32 list.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int __allTimeCycleIdsE0 = reader.ReadInt32();
                                __allTimeCycleIds_tmp.Add(__allTimeCycleIdsE0);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 42 = (5 << 3) | 2 is the second packed int32 list.
                    case 42:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int __needRecordUnlockTimeE0 = reader.ReadInt32();
                                __needRecordUnlockTime_tmp.Add(__needRecordUnlockTimeE0);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = __configs_tmp;
            TimeCycleIndexIds = __timeCycleIndexIds_tmp;
            // Both lists are copied into arrays before their pooled buffers are disposed when the
            // constructor returns.
            AllTimeCycleIDs = __allTimeCycleIds_tmp.ToArray();
            NeedRecordUnlockTime = __needRecordUnlockTime_tmp.ToArray();
        }
        
        private static CDateEvent sInstance;
        public static CDateEvent Instance
        {
            get
            {
                // Loads lazily on first access, the same way as the other tables.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null when the ID is missing or its entry had no value.
        /// </summary>
        public static CDateEventCfg I(int typeID) { return (Instance.Configs.TryGetValue(typeID, out var __item)) ? __item : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) { return (Instance.Configs.ContainsKey(typeID));}
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One date event row. The display name comes from localization rather than from the stream.
    /// </summary>
    public sealed class CDateEventCfg : ICfgProtoBase
    {
        public int ID { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKImage { get; } = ""; 

        /// <summary>
        /// Backing store for Name. It holds the looked-up text after the first successful call.
        /// </summary>
        private string mName;

        public System.Collections.Generic.IReadOnlyList<int> MemoryList { get; }
        public int Reward { get; }
        public int DailyFree { get; }
        /// <summary>
        /// Built from map entries in field 9, where field 1 of each entry is the key and field 2 is
        /// the value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, int> ServerTimeCycles { get; }

        /// <summary>
        /// Fields keep their defaults when absent from the stream. A field that repeats overwrites
        /// the earlier value, except for the list and the map, which accumulate.
        /// </summary>
        public CDateEventCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            DKImage = "";
            ID = 0;
            DKImage = "";
            // Collects MemoryList while parsing. The list is returned to its pool when the
            // constructor ends.
            using var __pooledMemoryList_tmp = GameCommon.Pool.ListPool<int>.Get(out var __memoryList_tmp);
            Reward = 0;
            DailyFree = 0;
            var __serverTimeCycles_tmp = new System.Collections.Generic.Dictionary<int, int>();
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    // 34 = (4 << 3) | 2 is field 4, a length-delimited string.
                    case 34:
                    {
                        // string.Intern makes equal path strings across all rows share one
                        // instance.
                        DKImage = string.Intern(reader.ReadString());
                        break;
                    }
                    // 42 = (5 << 3) | 2 is the packed int32 MemoryList.
                    case 42:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int __memoryListE0 = reader.ReadInt32();
                                __memoryList_tmp.Add(__memoryListE0);
                            }

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 48 = (6 << 3) | 0 is field 6 as a varint.
                    case 48:
                    {
                        Reward = reader.ReadInt32();
                        break;
                    }
                    // 56 = (7 << 3) | 0 is field 7 as a varint.
                    case 56:
                    {
                        DailyFree = reader.ReadInt32();
                        break;
                    }
                    // 74 = (9 << 3) | 2 is one int-to-int map entry. A missing key or value
                    // defaults to 0 rather than null.
                    case 74:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            int __value_tmp = 0;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    // 16 = (2 << 3) | 0 means the map value is a plain varint, not
                                    // a nested message.
                                    case 16:
                                        __value_tmp = reader.ReadInt32();
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            // A repeated key inside one row makes Add throw, which aborts the row
                            // and with it the table.
                            __serverTimeCycles_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // The array copy keeps MemoryList valid after the pooled list is disposed.
            MemoryList = __memoryList_tmp.ToArray();
            ServerTimeCycles = __serverTimeCycles_tmp;
        }
        
        /// <summary>
        /// Builds the key TXT_DateEvent_Name_{ID}, for example TXT_DateEvent_Name_7 for ID 7, and
        /// caches what CfgHelper returns. A null result is not cached, so the lookup runs again on
        /// the next call.
        /// </summary>
        public string Name => mName ?? (mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_DateEvent_Name_{ID}")));
    }

    /// <summary>
    /// Details table keyed by row ID, plus a group weight index read from the same stream.
    /// </summary>
    public sealed class CDetails : ConfigBase<CDetails, CDetailsCfg, int>, IConfig<CDetailsCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Details.bytes";
        public const string FileName = "Details.bytes";
        
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CDetailsCfg> Configs { get; }
        /// <summary>
        /// Maps an integer key to a CTavernAdventureGroupWeightInfo read from field 3. A missing
        /// value is stored as null.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CTavernAdventureGroupWeightInfo> GroupWeight { get; }
        
        /// <summary>
        /// Uses the same tag loop as CDailyTaskReward, with field 2 holding rows and field 3
        /// holding group weight entries.
        /// </summary>
        public CDetails(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs_tmp = new System.Collections.Generic.Dictionary<int, CDetailsCfg>();
            var __groupWeight_tmp = new System.Collections.Generic.Dictionary<int, CTavernAdventureGroupWeightInfo>();
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if(CfgCount > 0 && __configs_tmp.Count == 0)
                        {
                            __configs_tmp = new System.Collections.Generic.Dictionary<int, CDetailsCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CDetailsCfg __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CDetailsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            __configs_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 26 = (3 << 3) | 2 is a group weight entry, where field 1 is the key and
                    // field 2 is the nested message.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CTavernAdventureGroupWeightInfo __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CTavernAdventureGroupWeightInfo(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            // A repeated group key throws and aborts loading, just as a repeated
                            // row ID does.
                            __groupWeight_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = __configs_tmp;
            GroupWeight = __groupWeight_tmp;
        }
        
        private static CDetails sInstance;
        public static CDetails Instance
        {
            get
            {
                // Cached after the first load from AssetPath.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        public static CDetailsCfg I(int typeID) { return (Instance.Configs.TryGetValue(typeID, out var __item)) ? __item : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) { return (Instance.Configs.ContainsKey(typeID));}
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One details row. All values are integers apart from the flag read as a bool.
    /// </summary>
    public sealed class CDetailsCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int GroupId { get; }
        public int RefreshGroupId { get; }
        public int Weight { get; }
        public int GoldNum { get; }
        public int SliverNum { get; }
        public bool IsBigReward { get; }

        /// <summary>
        /// Fields 1 to 7 are all varints (tags 8 to 56 in steps of 8). Any field left out of the
        /// stream stays at 0 or false.
        /// </summary>
        public CDetailsCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            GroupId = 0;
            RefreshGroupId = 0;
            Weight = 0;
            GoldNum = 0;
            SliverNum = 0;
            IsBigReward = false;
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        GroupId = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        RefreshGroupId = reader.ReadInt32();
                        break;
                    }
                    // 32 = (4 << 3) | 0 is field 4.
                    case 32:
                    {
                        Weight = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        GoldNum = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        SliverNum = reader.ReadInt32();
                        break;
                    }
                    case 56:
                    {
                        // 56 = (7 << 3) | 0 is field 7. ReadBool treats any nonzero varint as
                        // true.
                        IsBigReward = reader.ReadBool();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Dialogue table keyed by row ID, with no extra indexes.
    /// </summary>
    public sealed class CDialogue : ConfigBase<CDialogue, CDialogueCfg, int>, IConfig<CDialogueCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Dialogue.bytes";
        public const string FileName = "Dialogue.bytes";
        
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CDialogueCfg> Configs { get; }
        
        /// <summary>
        /// Reads only the count and the row map. Every other top-level field is skipped.
        /// </summary>
        public CDialogue(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs_tmp = new System.Collections.Generic.Dictionary<int, CDialogueCfg>();
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if(CfgCount > 0 && __configs_tmp.Count == 0)
                        {
                            __configs_tmp = new System.Collections.Generic.Dictionary<int, CDialogueCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CDialogueCfg __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CDialogueCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            // A repeated dialogue ID throws here and stops the table from loading.
                            __configs_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = __configs_tmp;
        }
        
        private static CDialogue sInstance;
        public static CDialogue Instance
        {
            get
            {
                // Loads lazily on first access and then reuses the cached table.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        public static CDialogueCfg I(int typeID) { return (Instance.Configs.TryGetValue(typeID, out var __item)) ? __item : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) { return (Instance.Configs.ContainsKey(typeID));}
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One dialogue row. The four text properties at the end are resolved from localization keys
    /// and are not read from the stream.
    /// </summary>
    public sealed class CDialogueCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int NextID { get; }
        public int Type { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int TxtType { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string RoleBust { get; } = ""; 
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKSpine { get; } = ""; 
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int RoleSide { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKBackground { get; } = ""; 
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Audio { get; }
        /// <summary>
        /// The only 64-bit field in this row, read with ReadInt64 from tag 96.
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public long DialogueTime { get; }
        public int DialogueReward { get; }
        public int OptionsNextType1 { get; }
        public int OptionsValue1 { get; }
        public int OptionsNextType2 { get; }
        public int OptionsValue2 { get; }
        public bool RewardPopup { get; }

        /// <summary>
        /// Each field caches the result of its text property after the first non-null lookup.
        /// </summary>
        private string mDialogueTxt;
        private string mRoleName;
        private string mOptionsTxt1;
        private string mOptionsTxt2;

        /// <summary>
        /// Tags are matched to exact field numbers. Any field number without a case, for example 4,
        /// 6, 14 or 17, goes to the default branch and is skipped if present.
        /// </summary>
        public CDialogueCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            NextID = 0;
            Type = 0;
            TxtType = 0;
            RoleBust = "";
            DKSpine = "";
            RoleSide = 0;
            DKBackground = "";
            Audio = 0;
            DialogueTime = 0;
            DialogueReward = 0;
            OptionsNextType1 = 0;
            OptionsValue1 = 0;
            OptionsNextType2 = 0;
            OptionsValue2 = 0;
            RewardPopup = false;
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        NextID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        Type = reader.ReadInt32();
                        break;
                    }
                    // 40 = (5 << 3) | 0 is field 5 as a varint.
                    case 40:
                    {
                        TxtType = reader.ReadInt32();
                        break;
                    }
                    // 58 = (7 << 3) | 2 is field 7, a string. It is interned like the other path
                    // strings.
                    case 58:
                    {
                        RoleBust = string.Intern(reader.ReadString());
                        break;
                    }
                    case 66:
                    {
                        DKSpine = string.Intern(reader.ReadString());
                        break;
                    }
                    case 72:
                    {
                        RoleSide = reader.ReadInt32();
                        break;
                    }
                    case 82:
                    {
                        DKBackground = string.Intern(reader.ReadString());
                        break;
                    }
                    case 88:
                    {
                        Audio = reader.ReadInt32();
                        break;
                    }
                    // 96 = (12 << 3) | 0 is field 12. The value is read as a 64-bit integer to
                    // match the long property.
                    case 96:
                    {
                        DialogueTime = reader.ReadInt64();
                        break;
                    }
                    case 104:
                    {
                        DialogueReward = reader.ReadInt32();
                        break;
                    }
                    // 120 = (15 << 3) | 0 is field 15.
                    case 120:
                    {
                        OptionsNextType1 = reader.ReadInt32();
                        break;
                    }
                    // 128 = (16 << 3) | 0 is field 16. Tags above 127 take two varint bytes, but
                    // ReadTag returns the whole value, so the case still matches.
                    case 128:
                    {
                        OptionsValue1 = reader.ReadInt32();
                        break;
                    }
                    case 144:
                    {
                        OptionsNextType2 = reader.ReadInt32();
                        break;
                    }
                    case 152:
                    {
                        OptionsValue2 = reader.ReadInt32();
                        break;
                    }
                    // 160 = (20 << 3) | 0 is field 20, read as a bool.
                    case 160:
                    {
                        RewardPopup = reader.ReadBool();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Each text key ends in the row ID, for example TXT_Dialogue_DialogueTxt_12 for ID 12.
        /// Only a non-null result from CfgHelper is cached.
        /// </summary>
        public string DialogueTxt => mDialogueTxt ?? (mDialogueTxt = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Dialogue_DialogueTxt_{ID}")));
        public string RoleName => mRoleName ?? (mRoleName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Dialogue_RoleName_{ID}")));
        public string OptionsTxt1 => mOptionsTxt1 ?? (mOptionsTxt1 = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Dialogue_OptionsTxt1_{ID}")));
        public string OptionsTxt2 => mOptionsTxt2 ?? (mOptionsTxt2 = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_Dialogue_OptionsTxt2_{ID}")));
    }

    /// <summary>
    /// Table of dialogue content entries keyed by row ID, plus two indexes that map integer keys to
    /// lists of integers.
    /// </summary>
    public sealed class CDialogueContentInfo : ConfigBase<CDialogueContentInfo, CDialogueContentInfoCfg, int>, IConfig<CDialogueContentInfoCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/DialogueContentInfo.bytes";
        public const string FileName = "DialogueContentInfo.bytes";
        
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CDialogueContentInfoCfg> Configs { get; }
        /// <summary>
        /// Read from map field 3. Each value is a CListInt32InnerMessage, or null if the entry has
        /// no value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }
        /// <summary>
        /// Read from map field 4, using the same layout as Group2Ids.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> UnlockCondition2Ids { get; }
        
        /// <summary>
        /// The same single pass as the other tables: field 1 is the count, field 2 holds the rows,
        /// and fields 3 and 4 are the two list-valued index maps.
        /// </summary>
        public CDialogueContentInfo(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var __configs_tmp = new System.Collections.Generic.Dictionary<int, CDialogueContentInfoCfg>();
            var __group2Ids_tmp = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var __unlockCondition2Ids_tmp = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if(CfgCount > 0 && __configs_tmp.Count == 0)
                        {
                            __configs_tmp = new System.Collections.Generic.Dictionary<int, CDialogueContentInfoCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CDialogueContentInfoCfg __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CDialogueContentInfoCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            __configs_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CListInt32InnerMessage __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            __group2Ids_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // 34 = (4 << 3) | 2 is an entry for the unlock condition index.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int __key_tmp = 0;
                            CListInt32InnerMessage __value_tmp = null;
                            while ((__tag__ = reader.ReadTag()) != 0)
                            {
                                switch (__tag__)
                                {
                                    case 8: __key_tmp = reader.ReadInt32(); break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            __value_tmp = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        ;
                                        break;
                                    default: reader.SkipLastField(); break;
                                }
                            }

                            // A repeated key throws, so each condition key may appear only once in
                            // field 4.
                            __unlockCondition2Ids_tmp.Add(__key_tmp, __value_tmp);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = __configs_tmp;
            Group2Ids = __group2Ids_tmp;
            UnlockCondition2Ids = __unlockCondition2Ids_tmp;
        }
        
        private static CDialogueContentInfo sInstance;
        public static CDialogueContentInfo Instance
        {
            get
            {
                // Loads lazily from AssetPath on first access.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        public static CDialogueContentInfoCfg I(int typeID) { return (Instance.Configs.TryGetValue(typeID, out var __item)) ? __item : null; }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) { return (Instance.Configs.ContainsKey(typeID));}
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One dialogue content row. The title comes from localization, and the image path comes from
    /// the stream.
    /// </summary>
    public sealed class CDialogueContentInfoCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int DialogueID { get; }
        public int UnlockCondition { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKDialogueImg { get; } = ""; 
        public int DialogueGroupID { get; }

        private string mTitle;

        /// <summary>
        /// Fields default to 0 or the empty string and take the last value read for their tag.
        /// </summary>
        public CDialogueContentInfoCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            DialogueID = 0;
            UnlockCondition = 0;
            DKDialogueImg = "";
            DialogueGroupID = 0;
            uint __tag__;
            while((__tag__ = reader.ReadTag()) != 0)
            {
                switch(__tag__)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        DialogueID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        UnlockCondition = reader.ReadInt32();
                        break;
                    }
                    // 42 = (5 << 3) | 2 is field 5, a string that is interned for sharing.
                    case 42:
                    {
                        DKDialogueImg = string.Intern(reader.ReadString());
                        break;
                    }
                    // 48 = (6 << 3) | 0 is field 6 as a varint.
                    case 48:
                    {
                        DialogueGroupID = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
        
        /// <summary>
        /// Builds TXT_DialogueContentInfo_Title_{ID} and caches any non-null text returned by
        /// CfgHelper, so a null result leads to a new lookup on each access.
        /// </summary>
        public string Title => mTitle ?? (mTitle = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_DialogueContentInfo_Title_{ID}")));
    }
}
#pragma warning restore 1591
