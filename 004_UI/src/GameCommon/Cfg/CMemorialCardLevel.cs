/*
 * Decodes the memorial-card level table from a protobuf stream into level records keyed by int,
 * plus a second int-to-int map exposed as GroupInfoMaxLevels, and serves both through one lazily
 * built shared instance. The manager constructor hands each record's bytes to the
 * CMemorialCardLevelCfg constructor on the same reader, and that constructor fills its own
 * int-to-long map. Static lookups all go through Instance, so the first call loads the asset and
 * Reload replaces it.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 纪念卡升阶配置管理类
    /// </summary>
    public sealed class CMemorialCardLevel : ConfigBase<CMemorialCardLevel, CMemorialCardLevelCfg, int>, IConfig<CMemorialCardLevelCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MemorialCardLevel.bytes";
        public const string FileName = "MemorialCardLevel.bytes";

        public int CfgCount {get;} = 0;

        public IReadOnlyDictionary<int, CMemorialCardLevelCfg> Configs {get;}

        public IReadOnlyDictionary<int, int> GroupInfoMaxLevels { get; }
        public CMemorialCardLevel(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CMemorialCardLevelCfg> _configs = new Dictionary<int, CMemorialCardLevelCfg>();
            Dictionary<int, int> _groupInfoMaxLevels = new Dictionary<int, int>();
            uint tag;
            // Tags 8, 18 and 26 are fields 1 to 3, since a tag is the field number times eight
            // plus the wire type; any other tag is skipped, so fields this code does not know are
            // passed over.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Resizes only while nothing has been added yet; a count of 40 arriving
                        // first gives room for 40 levels, while a count arriving after entries is
                        // recorded but not used for sizing.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CMemorialCardLevelCfg>(CfgCount);
                        }
                        break;
                    // Each entry nests a message with the key in field 1 and the record in field
                    // 2; without field 2 the entry stores null, and without field 1 it lands under
                    // key 0.
                    case 18:
                    {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                CMemorialCardLevelCfg value = default;

                                uint keyValueTag;
                                while ((keyValueTag = reader.ReadTag()) != 0)
                                {
                                    switch (keyValueTag)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 18:
                                        {
                                            if (reader.ReadMessageStart())
                                            {
                                                value = new CMemorialCardLevelCfg(reader);
                                                reader.ReadMessageEnd();
                                            }
                                        }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // A repeated key makes Add throw ArgumentException, which aborts
                                // construction of the whole table.
                                _configs.Add(key, value);

                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        // Unlike in the record map, both key and value here are plain varints, so
                        // the value is tag 16 (field 2, wire type 0); an absent value stores 0 for
                        // that key.
                        case 26: {
                                if (reader.ReadMessageStart())
                                { 
                                    int key = default;
                                    int value = default;

                                    uint keyValueTag;
                                    while ((keyValueTag = reader.ReadTag()) != 0)
                                    {
                                        switch (keyValueTag)
                                        {
                                            case 8:
                                                key = reader.ReadInt32();
                                                break;
                                            case 16:
                                                value = reader.ReadInt32();
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }

                                    // The same duplicate-key rule applies here: a repeated key
                                    // throws.
                                    _groupInfoMaxLevels.Add(key, value);

                                    reader.ReadMessageEnd();
                                }
                            }
                            break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
            GroupInfoMaxLevels = _groupInfoMaxLevels;
        }
        static CMemorialCardLevel sInstance = null;
        /// <summary>
        /// The first access builds the table through CreateInstance with AssetPath; later accesses
        /// reuse it until Reload.
        /// </summary>
        public static CMemorialCardLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Gives null, not an exception, for an id missing from Configs.
        /// </summary>
        public static CMemorialCardLevelCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CMemorialCardLevelCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the cached instance; objects already fetched from the old one are not updated.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }

    }

    /// <summary>
    /// One level record, built by the manager's constructor from a nested message.
    /// </summary>
    public sealed class CMemorialCardLevelCfg : ICfgProtoBase
    {
        public int Id { get;}
        public int Group { get;}
        public int Level { get;}
        public int Num { get;}
        public int PropType { get;}
        public long PropNum { get;}
        public int Power { get;}
        public IReadOnlyDictionary<int, long> AffixInfos { get; }
        /// <summary>
        /// Fields 1 to 5 and 7 are int32 varints, and field 6, PropNum, is read as int64, so values
        /// beyond the int range are kept; tag 66 is field 8, the AffixInfos map. All other tags are
        /// skipped.
        /// </summary>
        public CMemorialCardLevelCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            Id = 0;
            Group = 0;
            Level = 0;
            Num = 0;
            PropType = 0;
            PropNum = 0L;
            Power = 0;
            Dictionary<int, long> _affixInfos = new Dictionary<int, long>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                        case 8:
                        Id = reader.ReadInt32();
                        break;
                        case 16:
                        Group = reader.ReadInt32();
                        break;
                        case 24:
                        Level = reader.ReadInt32();
                        break;
                        case 32:
                        Num = reader.ReadInt32();
                        break;
                        case 40:
                        PropType = reader.ReadInt32();
                        break;
                        case 48:
                        PropNum = reader.ReadInt64();
                        break;
                        case 56:
                        Power = reader.ReadInt32();
                        break;
                        case 66: {
                                // Each AffixInfos entry has an int key (tag 8) and a long value
                                // (tag 16); a missing value is stored as 0, and a repeated key
                                // makes Add throw.
                                if (reader.ReadMessageStart())
                                { 
                                    int key = default;
                                    long value = default;

                                    uint keyValueTag;
                                    while ((keyValueTag = reader.ReadTag()) != 0)
                                    {
                                        switch (keyValueTag)
                                        {
                                            case 8:
                                                key = reader.ReadInt32();
                                                break;
                                            case 16:
                                                value = reader.ReadInt64();
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }

                                    _affixInfos.Add(key, value);

                                    reader.ReadMessageEnd();
                                }
                            }
                            break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            AffixInfos = _affixInfos;
        }

    }

}
