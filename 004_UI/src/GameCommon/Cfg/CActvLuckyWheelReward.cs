/*
 * Loads the lucky-wheel reward table from a protobuf-encoded asset and exposes it as a lazily
 * created singleton. The CActvLuckyWheelReward constructor reads the top-level fields once: a
 * record count, a map of int keys to CActvLuckyWheelRewardCfg rows, and four maps of int keys to
 * int lists. Each row is parsed by the CActvLuckyWheelRewardCfg constructor from the same reader,
 * between ReadMessageStart and ReadMessageEnd calls. The static helpers I, Count and ContainsKey
 * all go through Instance, so whichever runs first triggers the load, and Reload swaps in a
 * freshly built table.
 */
using System.Collections.Generic;
using GARBEZO.Collections;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Holds the whole table plus four int-to-int-list lookups; every collection is read-only to
    /// callers and fixed once the constructor returns, so changing the data means building a new
    /// instance.
    /// </summary>
    public sealed class CActvLuckyWheelReward : ConfigBase<CActvLuckyWheelReward, CActvLuckyWheelRewardCfg, int>, IConfig<CActvLuckyWheelRewardCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// Reads top-level tags until ReadTag returns 0. Each tag is the field number times 8 plus
        /// the wire type, so 8 is field 1 as a varint and 18, 26, 34, 42 and 50 are fields 2 to 6
        /// as length-delimited entries. Fields it does not recognise are skipped, so extra fields
        /// in the data do not stop loading.
        /// </summary>
        public CActvLuckyWheelReward(CodedInputStream reader)
        {
            // Collections are filled as locals and assigned to the getter-only properties only
            // after the loop, so the properties never expose a half-filled table.
            CfgCount = 0;
            var configs = new Dictionary<int, CActvLuckyWheelRewardCfg>();
            var contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            var contentIndexWeighs = new Dictionary<int, CListInt32InnerMessage>();
            var contentIndexNormalIds = new Dictionary<int, CListInt32InnerMessage>();
            var contentIndexNormalWeighs = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Field 1 sizes the rows dictionary in advance, but only while it is still
                        // empty; if rows arrive before the count, the existing dictionary is kept
                        // so those rows are not lost. For example, a count of 120 read first
                        // creates a dictionary with capacity 120.
                        if(CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvLuckyWheelRewardCfg>(CfgCount);
                        }
                        break;
                    }
                    // Each field-2 entry is one map entry: sub-field 1 (tag 8) is the int key and
                    // sub-field 2 (tag 18) is the nested row message.
                    case 18:
                    {
                        if(reader.ReadMessageStart())
                        {
                            // A missing key stays 0 and a missing or unstarted row stays null, and
                            // the pair is still added below.
                            var key = 0;
                            CActvLuckyWheelRewardCfg value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CActvLuckyWheelRewardCfg(reader);
                                            reader.ReadMessageEnd();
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
                            // Dictionary.Add throws ArgumentException if the same key appears
                            // twice, so duplicate IDs in the data abort the whole load instead of
                            // overwriting.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    // Fields 3 to 6 share the entry shape of field 2, but each value is a
                    // CListInt32InnerMessage and each field goes to its own dictionary: field 3
                    // ContentIndexIds, 4 ContentIndexWeighs, 5 ContentIndexNormalIds, 6
                    // ContentIndexNormalWeighs.
                    case 26:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            contentIndexIds.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 34:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            contentIndexWeighs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 42:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            contentIndexNormalIds.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    case 50:
                    {
                        if(reader.ReadMessageStart())
                        {
                            var key = 0;
                            CListInt32InnerMessage value = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if(reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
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
                            contentIndexNormalWeighs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    }
                    // Unknown top-level fields are skipped whole, including any length-delimited
                    // payload they carry.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            Configs = configs;
            ContentIndexIds = contentIndexIds;
            ContentIndexWeighs = contentIndexWeighs;
            ContentIndexNormalIds = contentIndexNormalIds;
            ContentIndexNormalWeighs = contentIndexNormalWeighs;
        }

        /// <summary>
        /// Last value read from field 1, or 0 if absent; nothing here checks it against
        /// Configs.Count, so use Count for the real number of rows.
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// Asset path passed to CreateInstance by both Instance and Reload.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvLuckyWheelReward.bytes";

        public const string FileName = "ActvLuckyWheelReward.bytes";

        private static CActvLuckyWheelReward sInstance;

        /// <summary>
        /// Created on first access through ??= and cached in sInstance; later reads return the same
        /// object until Reload replaces it.
        /// </summary>
        public static CActvLuckyWheelReward Instance => sInstance ??= ConfigBase<CActvLuckyWheelReward, CActvLuckyWheelRewardCfg, int>.CreateInstance(AssetPath);

        /// <summary>
        /// Returns the row for typeID, or null when the table has no such key, so callers must
        /// null-check rather than expect an exception.
        /// </summary>
        public static CActvLuckyWheelRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public IReadOnlyDictionary<int, CActvLuckyWheelRewardCfg> Configs { get; }

        /// <summary>
        /// Number of rows actually loaded, which can differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// These four lookups come straight from fields 3 to 6 of the asset; the constructor does
        /// not derive them from Configs or check them against it.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexWeighs { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexNormalIds { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexNormalWeighs { get; }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Builds a new table from AssetPath and replaces the cached one; code that already holds
        /// the old Instance or rows taken from it keeps the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = ConfigBase<CActvLuckyWheelReward, CActvLuckyWheelRewardCfg, int>.CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One reward row, read field by field from its nested message; all properties are getter-only,
    /// so a row cannot change after parsing.
    /// </summary>
    public sealed class CActvLuckyWheelRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// Every property is first set to its default, so a field absent from the data reads as 0,
        /// false or an empty string. The loop ends when ReadTag returns 0, after which the calling
        /// table constructor calls ReadMessageEnd.
        /// </summary>
        public CActvLuckyWheelRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            ItemID = 0;
            ItemNum = 0;
            Weight = 0;
            SReward = false;
            Order = 0;
            WeighStr = "";
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Tags 8 to 56 (except 48) are varint fields whose tag is the field number
                    // times 8, e.g. 40 is 5 times 8 for Weight; if a field appears twice, the
                    // later value wins.
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        Group = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        ItemID = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        ItemNum = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        Weight = reader.ReadInt32();
                        break;
                    }
                    // Tag 48 is field 6, read as a bool.
                    case 48:
                    {
                        SReward = reader.ReadBool();
                        break;
                    }
                    case 56:
                    {
                        Order = reader.ReadInt32();
                        break;
                    }
                    case 66:
                    {
                        // Tag 66 is 8 times 8 plus 2, field 8 as a length-delimited string.
                        // Interning makes rows with equal text share one string instance.
                        WeighStr = string.Intern(reader.ReadString());
                        break;
                    }
                    // Unknown row fields are skipped, so data with extra columns still loads.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public int ID { get; }

        public int Group { get; }

        public int ItemID { get; }

        public int ItemNum { get; }

        public int Weight { get; }

        public bool SReward { get; }

        public int Order { get; }

        public string WeighStr { get; } = "";
    }

}
