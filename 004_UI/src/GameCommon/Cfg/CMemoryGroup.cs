/*
 * Decodes the memory group table from a protobuf stream into CMemoryGroupCfg records keyed by int,
 * plus a GroupInfos map to CListInt32InnerMessage values, served through one lazily built shared
 * instance. Each map entry's nested value is parsed by its type's constructor on the same reader.
 * I, Count and ContainsKey read only Configs and go through Instance, so the first call loads the
 * asset.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 心相组配置管理类
    /// </summary>
    public sealed class CMemoryGroup : ConfigBase<CMemoryGroup, CMemoryGroupCfg, int>, IConfig<CMemoryGroupCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MemoryGroup.bytes";
        public const string FileName = "MemoryGroup.bytes";

        /// <summary>
        /// The count as written in the stream is only a sizing hint; the static Count reports
        /// Configs.Count.
        /// </summary>
        public int CfgCount {get;} = 0;

        public IReadOnlyDictionary<int, CMemoryGroupCfg> Configs {get;}

        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos { get; }
        public CMemoryGroup(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CMemoryGroupCfg> _configs = new Dictionary<int, CMemoryGroupCfg>();
            Dictionary<int, CListInt32InnerMessage> _groupInfos = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            // Tag 8 is the count, tag 18 the record map and tag 26 the group map; anything else is
            // skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Presizing is skipped once any record is in, so none are lost; a count of
                        // 12 read first reserves 12 slots.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CMemoryGroupCfg>(CfgCount);
                        }
                        break;
                    // The key is field 1 and the record is field 2; a missing record leaves null,
                    // and a missing key becomes 0.
                    case 18:
                    {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                CMemoryGroupCfg value = default;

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
                                                value = new CMemoryGroupCfg(reader);
                                                reader.ReadMessageEnd();
                                            }
                                        }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // Duplicate keys make Add throw ArgumentException, which fails the
                                // load.
                                _configs.Add(key, value);

                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                        // Uses the same entry layout, with the value parsed by
                        // CListInt32InnerMessage; duplicate keys throw here too.
                        case 26: {
                                if (reader.ReadMessageStart())
                                { 
                                    int key = default;
                                    CListInt32InnerMessage value = default;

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
                                                    value = new CListInt32InnerMessage(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }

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
        static CMemoryGroup sInstance = null;
        /// <summary>
        /// Created from AssetPath on first access, then reused until Reload.
        /// </summary>
        public static CMemoryGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public static CMemoryGroupCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CMemoryGroupCfg cfg))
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

}
