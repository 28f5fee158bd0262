/*
 * Decodes the memory data table from a protobuf stream into two int-keyed maps, one of
 * CMemoryDataCfg records and one of CMemoryDataGroupInfos values, and serves them through one
 * lazily built shared instance. Both maps use the same entry layout and hand their nested value
 * bytes to the value type's constructor on the same reader. The static lookups use only Configs
 * and all go through Instance, so the first call loads the asset and Reload swaps it.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 心相数据表配置管理类
    /// </summary>
    public sealed class CMemoryData : ConfigBase<CMemoryData, CMemoryDataCfg, int>, IConfig<CMemoryDataCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MemoryData.bytes";
        public const string FileName = "MemoryData.bytes";

        public int CfgCount {get;} = 0;

        public IReadOnlyDictionary<int, CMemoryDataCfg> Configs {get;}

        public IReadOnlyDictionary<int, CMemoryDataGroupInfos> GroupInfos { get; }
        public CMemoryData(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CMemoryDataCfg> _configs = new Dictionary<int, CMemoryDataCfg>();
            Dictionary<int, CMemoryDataGroupInfos> _groupInfos = new Dictionary<int, CMemoryDataGroupInfos>();
            uint tag;
            // Tag 8 is the count, tag 18 the record map and tag 26 the group map, since a tag is
            // the field number times eight plus the wire type; other tags are skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Only an empty dictionary is presized, so records read before the count
                        // are kept; a count of 500 read first reserves 500 slots.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CMemoryDataCfg>(CfgCount);
                        }
                        break;
                    // The key is field 1 and the record is field 2; a missing record leaves null
                    // under the key, and a missing key uses 0.
                    case 18:
                    {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                CMemoryDataCfg value = default;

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
                                                value = new CMemoryDataCfg(reader);
                                                reader.ReadMessageEnd();
                                            }
                                        }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // A repeated key throws ArgumentException and the load fails.
                                _configs.Add(key, value);

                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        // Group entries follow the same layout, but their value is parsed by
                        // CMemoryDataGroupInfos; GroupInfos is not presized from the count and is
                        // not covered by I, Count or ContainsKey.
                        case 26: {
                                if (reader.ReadMessageStart())
                                { 
                                    int key = default;
                                    CMemoryDataGroupInfos value = default;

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
                                                    value = new CMemoryDataGroupInfos(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }

                                    // Duplicate group keys also throw.
                                    _groupInfos.Add(key, value);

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
            GroupInfos = _groupInfos;
        }
        static CMemoryData sInstance = null;
        /// <summary>
        /// Built from AssetPath on first access and reused until Reload.
        /// </summary>
        public static CMemoryData Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for ids absent from Configs.
        /// </summary>
        public static CMemoryDataCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CMemoryDataCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// References to the old instance keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }

    }

    /// <summary>
    /// One data row; its key in the table comes from the map entry, not from the ID field read
    /// here.
    /// </summary>
    public sealed class CMemoryDataCfg : ICfgProtoBase
    {
        public int ID { get;}
        public int DataGroup { get;}
        public int Level { get;}
        public int Power { get;}
        public int BuffTemplate { get;}
        public int BuffParam { get;}
        /// <summary>
        /// Tags 8 to 48 are fields 1 to 6, all int32 varints; other tags are skipped, and absent
        /// fields stay 0.
        /// </summary>
        public CMemoryDataCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            DataGroup = 0;
            Level = 0;
            Power = 0;
            BuffTemplate = 0;
            BuffParam = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                        case 8:
                        ID = reader.ReadInt32();
                        break;
                        case 16:
                        DataGroup = reader.ReadInt32();
                        break;
                        case 24:
                        Level = reader.ReadInt32();
                        break;
                        case 32:
                        Power = reader.ReadInt32();
                        break;
                        case 40:
                        BuffTemplate = reader.ReadInt32();
                        break;
                        case 48:
                        BuffParam = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

    }

}
