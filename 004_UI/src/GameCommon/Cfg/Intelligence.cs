/*
 * Decodes the Intelligence table into an immutable id-to-row map plus an int-to-int map named
 * LevelToIDLookup, and shares a lazily loaded copy. The constructor reads the declared count, the
 * row entries built as CIntelligenceCfg, and field 3 entries for the lookup. Each row mixes int32,
 * int64 and float scalars with two packed int lists. The lists are collected in pooled lists and
 * copied to arrays before the pools are released. Static helpers use Instance, which loads on
 * first access; Reload swaps in a new copy.
 */
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Holds Configs and LevelToIDLookup, both fixed once the constructor returns.
    /// </summary>
    public sealed class CIntelligence : ConfigBase<CIntelligence, CIntelligenceCfg, int>, IConfig<CIntelligenceCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Intelligence.bytes";

        public const string FileName = "Intelligence.bytes";

        public CIntelligence(CodedInputStream reader)
        {
            Dictionary<int, CIntelligenceCfg> cfgDic = new Dictionary<int, CIntelligenceCfg>();
            // Filled from field 3 entries of int key and int value. It is exposed as
            // LevelToIDLookup after decoding.
            Dictionary<int, int> tmpLevelToIDLookup = new Dictionary<int, int>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // A positive count read before any row presizes the row dictionary. A later or
                    // non-positive count only sets CfgCount.
                    case 1 << 3:
                        {
                            CfgCount = reader.ReadInt32();
                            if (CfgCount > 0 && cfgDic.Count == 0)
                            {
                                cfgDic = new Dictionary<int, CIntelligenceCfg>(CfgCount);
                            }
                        }
                        break;
                    // Row entry with key field 1 and nested row field 2. The key defaults to 0 and
                    // the row to null when absent.
                    case 2 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CIntelligenceCfg value = null;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CIntelligenceCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // Duplicate keys make Add throw, ending the load.
                                cfgDic.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 3 entries are int to int, and both default to 0. An entry that carries
                    // only field 1 still adds its key with value 0.
                    case 3 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3:
                                            {
                                                value = reader.ReadInt32();
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // Duplicate keys throw here too.
                                tmpLevelToIDLookup.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }

            Configs = cfgDic;
            // Both maps are assigned only after the whole input is consumed.
            LevelToIDLookup = tmpLevelToIDLookup;
        }

        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CIntelligenceCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> LevelToIDLookup { get; }

        #region ClassAgent

        private static CIntelligence sInstance = null;

        public static CIntelligence Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when the id is absent, or when the stored row is null.
        /// </summary>
        public static CIntelligenceCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CIntelligenceCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 热更新重读表
        /// </summary>
        public static void Reload()
        {
            // Later Instance calls read the new data, while held references keep the old object.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// One row, with every value fixed at construction. The two list properties are arrays copied
    /// out of pooled lists.
    /// </summary>
    public sealed class CIntelligenceCfg : ICfgProtoBase
    {
        /// <summary>
        /// Scalars start at 0 and stay there if absent. Fields 10 to 13 use wire type 5 and are
        /// read as 32-bit floats. Fields 3 and 14 are packed int lists.
        /// </summary>
        public CIntelligenceCfg(CodedInputStream reader)
        {
            ID = 0;
            Level = 0;
            // The first pooled list collects field 3. It lives until the outer using ends, after
            // the copy into TaskFixedQuality.
            using (ListPool<int>.Get(out List<int> tmpTaskFixedQuality))
            {
                TaskGroup = 0;
                TaskNum = 0;
                TaskNumMax = 0;
                TaskNumAddTime = 0;
                LevelUpNum = 0;
                LevelUpTaskAdd = 0;
                ScopeRadius = 0;
                ScopeRadiusMin = 0;
                MainRadius = 0;
                MainRadiusMin = 0;
                // The second pooled list collects field 14. The tag loop sits inside both using
                // blocks, so both lists are available while fields arrive in any order.
                using (ListPool<int>.Get(out List<int> tmpQualityWeightSums))
                {
                    uint tag;
                    // Loops until ReadTag returns 0 at the end of the value message being read.
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 1 << 3:
                                {
                                    ID = reader.ReadInt32();
                                }
                                break;
                            case 2 << 3:
                                {
                                    Level = reader.ReadInt32();
                                }
                                break;
                            // Field 3 is a packed block of int32 varints. A block holding two
                            // values yields two entries, and repeated blocks append.
                            case 3 << 3 | 2:
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        // Reads until the length-delimited block's limit is
                                        // reached. An empty block adds nothing.
                                        while (!reader.ReachedLimit)
                                        {
                                            int value = reader.ReadInt32();
                                            tmpTaskFixedQuality.Add(value);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                }
                                break;
                            case 4 << 3:
                                {
                                    TaskGroup = reader.ReadInt32();
                                }
                                break;
                            case 5 << 3:
                                {
                                    TaskNum = reader.ReadInt32();
                                }
                                break;
                            case 6 << 3:
                                {
                                    TaskNumMax = reader.ReadInt32();
                                }
                                break;
                            case 7 << 3:
                                {
                                    // TaskNumAddTime is the only 64-bit integer field in this row.
                                    TaskNumAddTime = reader.ReadInt64();
                                }
                                break;
                            case 8 << 3:
                                {
                                    LevelUpNum = reader.ReadInt32();
                                }
                                break;
                            case 9 << 3:
                                {
                                    LevelUpTaskAdd = reader.ReadInt32();
                                }
                                break;
                            // Wire type 5 is a fixed 4-byte value, so this tag is 10 << 3 | 5 =
                            // 85. A float sent as another wire type would not match and would be
                            // skipped.
                            case 10 << 3 | 5:
                                {
                                    ScopeRadius = reader.ReadFloat();
                                }
                                break;
                            case 11 << 3 | 5:
                                {
                                    ScopeRadiusMin = reader.ReadFloat();
                                }
                                break;
                            case 12 << 3 | 5:
                                {
                                    MainRadius = reader.ReadFloat();
                                }
                                break;
                            case 13 << 3 | 5:
                                {
                                    MainRadiusMin = reader.ReadFloat();
                                }
                                break;
                            // Field 14 is another packed int32 block, gathered into the second
                            // pooled list.
                            case 14 << 3 | 2:
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int value = reader.ReadInt32();
                                            tmpQualityWeightSums.Add(value);
                                        }
                                        reader.ReadMessageEnd(false);
                                    }
                                }
                                break;
                            // Unknown fields are skipped so that the next tag is read from the
                            // right position.
                            default:
                                {
                                    reader.SkipLastField();
                                }
                                break;
                        }
                    }

                    // ToArray copies into new arrays before the using blocks dispose the pooled
                    // lists. An absent field yields an empty array, not null.
                    TaskFixedQuality = tmpTaskFixedQuality.ToArray();
                    QualityWeightSums = tmpQualityWeightSums.ToArray();
                }
            }
        }

        public int ID { get; }
        public int Level { get; }
        /// <summary>
        /// This is an array copy, so it stays valid after the pooled list is reused.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> TaskFixedQuality { get; }
        public int TaskGroup { get; }
        public int TaskNum { get; }
        public int TaskNumMax { get; }
        public long TaskNumAddTime { get; }
        public int LevelUpNum { get; }
        public int LevelUpTaskAdd { get; }
        public float ScopeRadius { get; }
        public float ScopeRadiusMin { get; }
        public float MainRadius { get; }
        public float MainRadiusMin { get; }
        /// <summary>
        /// Filled from field 14, and empty when that field is absent.
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> QualityWeightSums { get; }
    }
}
