/*
 * Reads the ActvVoyageIsland table from a protobuf CodedInputStream and exposes its rows plus four
 * group lookups through a lazily loaded static instance. The CActvVoyageIsland constructor reads
 * field 1 as a row count, field 2 as ID-to-row map entries, and fields 3 to 6 as group-keyed map
 * entries whose values are list messages. Each CActvVoyageIslandCfg reads its own nested message.
 * It builds its display name and story text lazily from its ID, through CfgHelper, on first
 * access. The static accessors all go through Instance, which loads on first use, and Reload
 * replaces the cached table with a new parse.
 */
using pb = global::GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One parsed copy of the island table. ConfigBase is given this type, its row type and int as
    /// the Configs key type.
    /// </summary>
    public sealed class CActvVoyageIsland : ConfigBase<CActvVoyageIsland, CActvVoyageIslandCfg, int>, IConfig<CActvVoyageIslandCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVoyageIsland.bytes";
        public const string FileName = "ActvVoyageIsland.bytes";

        /// <summary>
        /// Backing store for Instance. It is null until the first access and reassigned by Reload.
        /// </summary>
        private static CActvVoyageIsland sInstance;

        /// <summary>
        /// Row count taken from field 1, or 0 when absent. The constructor uses it only as a
        /// capacity hint for Configs.
        /// </summary>
        public int CfgCount
        {
            get;
        } = 0;
        /// <summary>
        /// Maps row ID to island row. A null row is stored when an entry came without a value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvVoyageIslandCfg> Configs
        {
            get;
        }
        /// <summary>
        /// Built from field 3 (tag 26) entries: an int key with a CListInt32InnerMessage value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids
        {
            get;
        }
        /// <summary>
        /// Built from field 4 (tag 34) entries, laid out the same way as Group2Ids.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2FirstRewardLandIds
        {
            get;
        }
        /// <summary>
        /// Built from field 5 (tag 42) entries, laid out the same way as Group2Ids.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Group2MysticalBoxLandIds
        {
            get;
        }
        /// <summary>
        /// Built from field 6 (tag 50) entries, whose values are CListInt64InnerMessage.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt64InnerMessage> Group2Weights
        {
            get;
        }

        /// <summary>
        /// Tag 8 is field 1 as a varint, and tags 18, 26, 34, 42 and 50 are fields 2 to 6 as
        /// length-delimited entries, per protobuf's (field &lt;&lt; 3) | wire-type rule. The loop
        /// stops when ReadTag returns 0, and any other tag is skipped.
        /// </summary>
        public CActvVoyageIsland(pb::CodedInputStream reader)
        {
            // Work is done in locals that shadow the properties. The properties are assigned only
            // once the loop has finished.
            var Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageIslandCfg>();
            var Group2Ids = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var Group2FirstRewardLandIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var Group2MysticalBoxLandIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var Group2Weights = new System.Collections.Generic.Dictionary<int, CListInt64InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The dictionary is swapped for a presized one only while no row has been
                        // added. For example, a CfgCount of 40 read first gives room for 40 rows.
                        // A count read after rows keeps the existing dictionary and its contents.
                        if (CfgCount > 0 && Configs.Count == 0)
                            Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageIslandCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Entry field 1 is the int key and field 2 is the nested row. If
                            // either is missing, key 0 or value null is added as is.
                            int temp_key = 0;
                            CActvVoyageIslandCfg temp_val = null;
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
                                            // The row constructor reads the nested message's
                                            // fields, and ReadMessageEnd closes that message
                                            // before the next entry field.
                                            temp_val = new CActvVoyageIslandCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws ArgumentException on a repeated key, so a duplicate
                            // island ID stops the load with an exception.
                            Configs.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Same key/value framing as field 2, with a CListInt32InnerMessage as the
                    // value.
                    case 26:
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
                    // Field 4 entries, framed like field 3, go to Group2FirstRewardLandIds.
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
                            Group2FirstRewardLandIds.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 5 entries, framed like field 3, go to Group2MysticalBoxLandIds.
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
                            Group2MysticalBoxLandIds.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 6 entries go to Group2Weights, with a CListInt64InnerMessage value.
                    case 50:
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
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The properties receive the dictionaries only here, after every field has been read.
            this.Configs = Configs;
            this.Group2Ids = Group2Ids;
            this.Group2FirstRewardLandIds = Group2FirstRewardLandIds;
            this.Group2MysticalBoxLandIds = Group2MysticalBoxLandIds;
            this.Group2Weights = Group2Weights;
        }

        /// <summary>
        /// Parses on first access and then keeps returning the same object until Reload.
        /// </summary>
        public static CActvVoyageIsland Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the island row for typeID, or null when there is none or the entry had no value.
        /// </summary>
        public static CActvVoyageIslandCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }
        /// <summary>
        /// Counts the rows actually in Configs, not the CfgCount read from the data.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Builds a new table from AssetPath and replaces the cache. References to the old table
        /// and its rows still show the old values.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One island row. Its properties are fixed at construction, and the two text properties are
    /// resolved lazily from ID.
    /// </summary>
    public sealed class CActvVoyageIslandCfg : ICfgProtoBase
    {
        public int ID
        {
            get;
        } = 0;
        public int IslandGroup
        {
            get;
        } = 0;
        public int IslandID
        {
            get;
        } = 0;
        public int IslandType
        {
            get;
        } = 0;
        public int ExpGroup
        {
            get;
        } = 0;
        public int EventGroupID
        {
            get;
        } = 0;

        /// <summary>
        /// Reads varint fields 1 to 5 (tags 8 to 40) and field 8 (tag 64). Any other tag, including
        /// fields 6 and 7, goes to the default branch and is skipped.
        /// </summary>
        public CActvVoyageIslandCfg(pb::CodedInputStream reader)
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
                        IslandGroup = reader.ReadInt32();
                        break;
                    case 24:
                        IslandID = reader.ReadInt32();
                        break;
                    case 32:
                        IslandType = reader.ReadInt32();
                        break;
                    case 40:
                        ExpGroup = reader.ReadInt32();
                        break;
                    case 64:
                        EventGroupID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Holds the IslandName result. The null check in the getter means a null result would be
        /// looked up again on the next access.
        /// </summary>
        private string mIslandName;
        public string IslandName
        {
            get
            {
                // The key is built from ID. For example, a row with ID 7 asks CfgHelper for
                // "TXT_ActvVoyageIsland_IslandName_7".
                if (mIslandName == null)
                    mIslandName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvVoyageIsland_IslandName_{ID}"));
                return mIslandName;
            }
        }

        /// <summary>
        /// Holds the IslandStory result, cached the same way as mIslandName.
        /// </summary>
        private string mIslandStory;
        public string IslandStory
        {
            get
            {
                // Same pattern as IslandName with the IslandStory prefix, so ID 7 gives the key
                // "TXT_ActvVoyageIsland_IslandStory_7".
                if (mIslandStory == null)
                    mIslandStory = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvVoyageIsland_IslandStory_{ID}"));
                return mIslandStory;
            }
        }
    }
}
