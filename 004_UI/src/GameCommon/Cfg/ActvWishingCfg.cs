/*
 * Decodes the wishing activity table from a protobuf-encoded byte asset into read-only lookups.
 * The table constructor reads the top-level fields in one pass. These are a declared row count,
 * key/row entries whose nested rows CActvWishingCfg decodes field by field, and two int-to-list
 * tables whose values CListInt32InnerMessage decodes. The static accessors build one shared
 * instance on first use and serve every lookup from it. Reload swaps that instance for a newly
 * created one.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One row of the table, decoded from the bytes of a single nested message.
    /// </summary>
    public sealed class CActvWishingCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int ContentID { get; }
        public int Time { get; }
        public int Cost { get; }
        public int CostNum { get; }
        public int Reward { get; }
        public int RewardNum { get; }

        public CActvWishingCfg(CodedInputStream reader)
        {
            // No field is required: a field absent from the row's bytes leaves its property at 0.
            ID = 0;
            ContentID = 0;
            Time = 0;
            Cost = 0;
            CostNum = 0;
            Reward = 0;
            RewardNum = 0;
            uint tag;
            // ReadTag returns 0 at the end of this row's bytes, which ends the loop. Each tag is
            // the field number shifted left by three plus the wire type, so 8, 16, …, 56 are
            // fields 1 to 7 as varints; for example 40 = 5 << 3 | 0 is CostNum.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ContentID = reader.ReadInt32();
                        break;
                    case 24:
                        Time = reader.ReadInt32();
                        break;
                    case 32:
                        Cost = reader.ReadInt32();
                        break;
                    case 40:
                        CostNum = reader.ReadInt32();
                        break;
                    case 48:
                        Reward = reader.ReadInt32();
                        break;
                    case 56:
                        RewardNum = reader.ReadInt32();
                        break;
                    default:
                        // Unrecognised field numbers or wire types are skipped, so rows carrying
                        // extra fields still decode; a known field that appears twice keeps its
                        // last value.
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Holds the whole table. Configs maps each entry's key to its row, and Content2Ids and
    /// Content2Rewards are stored as read; nothing here checks their keys against Configs.
    /// </summary>
    public sealed class CActvWishing : ConfigBase<CActvWishing, CActvWishingCfg, int>, IConfig<CActvWishingCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWishing.bytes";
        public const string FileName = "ActvWishing.bytes";
        private static CActvWishing sInstance = null;
        public IReadOnlyDictionary<int, CActvWishingCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Content2Ids { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Content2Rewards { get; }
        /// <summary>
        /// Count written in the file itself. It serves only as a capacity hint and can differ from
        /// Configs.Count.
        /// </summary>
        public int CfgCount { get; }

        public CActvWishing(CodedInputStream reader)
        {
            CfgCount = 0;
            // Plain dictionaries are filled while parsing and are exposed only through read-only
            // interfaces once the loop ends.
            Dictionary<int, CActvWishingCfg> configs = new Dictionary<int, CActvWishingCfg>();
            Dictionary<int, CListInt32InnerMessage> content2Ids = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, CListInt32InnerMessage> content2Rewards = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // Tag 8 is field 1. A positive count seen before any entry replaces the
                        // empty dictionary with one presized to it, so 120 leaves room for 120
                        // rows without regrowth. If an entry was already added, the existing
                        // dictionary is kept so no rows are lost.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvWishingCfg>(CfgCount);
                        }

                        break;
                    // Tag 18 is field 2, length-delimited: one map entry whose own field 1 is the
                    // int key and field 2 the nested row.
                    case 18:
                        // When ReadMessageStart returns false, the entry is skipped and nothing is
                        // added.
                        if (reader.ReadMessageStart())
                        {
                            // An entry missing its key is stored under 0, and one missing its row
                            // is stored with a null value.
                            int tempKey = 0;
                            CActvWishingCfg tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor loops until ReadTag returns 0,
                                            // so it relies on the ReadMessageStart/ReadMessageEnd
                                            // pair to bound it to this nested message; without
                                            // that bound it would run on into the following
                                            // entries.
                                            tempVal = new CActvWishingCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws ArgumentException on a repeated key, so two entries with
                            // the same key abort the whole load rather than one replacing the
                            // other.
                            configs.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // Tag 26 (field 3) and tag 34 (field 4) below share this entry layout, with
                    // list values decoded by CListInt32InnerMessage.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CListInt32InnerMessage tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            tempVal = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            content2Ids.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CListInt32InnerMessage tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            tempVal = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            content2Rewards.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = configs;
            Content2Ids = content2Ids;
            Content2Rewards = content2Rewards;
        }

        /// <summary>
        /// On first access, creates the shared table through the inherited CreateInstance with this
        /// asset path; later accesses return the same object until Reload.
        /// </summary>
        public static CActvWishing Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the row stored under typeID, or null when the key is absent or its stored row is
        /// null.
        /// </summary>
        public static CActvWishingCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var item) ? item : null;
        }

        /// <summary>
        /// Counts parsed rows, not the declared CfgCount. Like every static accessor here, the
        /// first call triggers the load.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Builds a new instance and replaces the shared one. Code still holding the old instance
        /// or its rows keeps seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
