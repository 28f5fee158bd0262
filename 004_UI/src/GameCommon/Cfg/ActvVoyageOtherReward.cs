/*
 * Reads the ActvVoyageOtherReward table from a protobuf CodedInputStream into rows keyed by ID
 * plus two lookups keyed by an int index, and serves it through a lazily loaded static instance.
 * The constructor takes field 1 as a row count and field 2 as ID-to-row map entries. Field 3 holds
 * entries mapping to a CListInt32InnerMessage, and field 4 holds entries whose value is a plain
 * int, read directly instead of as a nested message. Rows read their own four varint fields. The
 * static accessors go through Instance, which loads on first use, and Reload replaces the cached
 * table.
 */
using pb = global::GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CActvVoyageOtherReward : ConfigBase<CActvVoyageOtherReward, CActvVoyageOtherRewardCfg, int>, IConfig<CActvVoyageOtherRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVoyageOtherReward.bytes";
        public const string FileName = "ActvVoyageOtherReward.bytes";

        /// <summary>
        /// Cache for Instance. It is null until the first access and reassigned by Reload.
        /// </summary>
        private static CActvVoyageOtherReward sInstance;

        /// <summary>
        /// Count from field 1, or 0 when absent. It serves only as a capacity hint for Configs.
        /// </summary>
        public int CfgCount
        {
            get;
        } = 0;
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvVoyageOtherRewardCfg> Configs
        {
            get;
        }
        /// <summary>
        /// Built from field 3 (tag 26) entries: an int key with a CListInt32InnerMessage value.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds
        {
            get;
        }
        /// <summary>
        /// Built from field 4 (tag 34) entries whose value is a scalar int, not a message.
        /// </summary>
        public System.Collections.Generic.IReadOnlyDictionary<int, int> ContentIndexMaxNum
        {
            get;
        }

        /// <summary>
        /// Tags 8, 18, 26 and 34 are fields 1 to 4 under protobuf's (field &lt;&lt; 3) | wire-type
        /// rule. Reading stops when ReadTag returns 0, and unknown tags are skipped.
        /// </summary>
        public CActvVoyageOtherReward(pb::CodedInputStream reader)
        {
            // These locals shadow the properties and are published only once the loop has ended.
            var Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageOtherRewardCfg>();
            var ContentIndexIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var ContentIndexMaxNum = new System.Collections.Generic.Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Configs is replaced with a presized dictionary only while it is still
                        // empty. For example, a CfgCount of 25 read before any row reserves room
                        // for 25, while a count read after rows leaves them in place.
                        if (CfgCount > 0 && Configs.Count == 0)
                            Configs = new System.Collections.Generic.Dictionary<int, CActvVoyageOtherRewardCfg>(CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Entry field 1 is the key and field 2 is the nested row. If either is
                            // missing, key 0 or value null is added.
                            int temp_key = 0;
                            CActvVoyageOtherRewardCfg temp_val = null;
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
                                            temp_val = new CActvVoyageOtherRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated reward ID makes Add throw ArgumentException and ends the
                            // load.
                            Configs.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Same framing as field 2, with a CListInt32InnerMessage as the value.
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
                            ContentIndexIds.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Here the entry value is field 2 as a varint (tag 16), not a nested message.
                    // An entry without it stores 0 for its key.
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            int temp_key = 0;
                            int temp_val = 0;
                            uint entry_tag;
                            while ((entry_tag = reader.ReadTag()) != 0)
                            {
                                switch (entry_tag)
                                {
                                    case 8:
                                        temp_key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        temp_val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated index key throws ArgumentException here as well.
                            ContentIndexMaxNum.Add(temp_key, temp_val);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The properties receive the dictionaries only after every field has been read.
            this.Configs = Configs;
            this.ContentIndexIds = ContentIndexIds;
            this.ContentIndexMaxNum = ContentIndexMaxNum;
        }

        public static CActvVoyageOtherReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the reward row for typeID, or null when absent or stored without a value.
        /// </summary>
        public static CActvVoyageOtherRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var result) ? result : null;
        }
        /// <summary>
        /// Counts the rows actually in Configs, which can differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Builds a new table from AssetPath and swaps the cache. Objects obtained earlier keep the
        /// old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One reward row, read-only after construction. Absent fields keep 0.
    /// </summary>
    public sealed class CActvVoyageOtherRewardCfg : ICfgProtoBase
    {
        public int ID
        {
            get;
        } = 0;
        public int Group
        {
            get;
        } = 0;
        public int RewardID
        {
            get;
        } = 0;
        public int NeedTime
        {
            get;
        } = 0;

        /// <summary>
        /// Reads four varints from fields 1 to 4 (tags 8, 16, 24, 32). Anything else is skipped.
        /// </summary>
        public CActvVoyageOtherRewardCfg(pb::CodedInputStream reader)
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
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        RewardID = reader.ReadInt32();
                        break;
                    case 32:
                        NeedTime = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
