/*
 * Decodes the memory break-cost table from a protobuf stream into CMemoryBreakCostCfg records
 * keyed by int, served through one lazily built shared instance. The manager reads a count and map
 * entries and hands each record's nested bytes to the CMemoryBreakCostCfg constructor on the same
 * reader. The static lookups all go through Instance, so the first call loads the asset.
 */
using GameCommon;
using GameCommon.Pool;
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 心相突破配置管理类
    /// </summary>
    public sealed class CMemoryBreakCost : ConfigBase<CMemoryBreakCost, CMemoryBreakCostCfg, int>, IConfig<CMemoryBreakCostCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/MemoryBreakCost.bytes";
        public const string FileName = "MemoryBreakCost.bytes";

        /// <summary>
        /// The count as written in the stream, used only to presize; it may differ from
        /// Configs.Count.
        /// </summary>
        public int CfgCount {get;} = 0;

        public IReadOnlyDictionary<int, CMemoryBreakCostCfg> Configs {get;}
        public CMemoryBreakCost(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CMemoryBreakCostCfg> _configs = new Dictionary<int, CMemoryBreakCostCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Sizing applies only before any entry is added, so a late count never
                        // discards records; a count of 30 read first reserves 30 slots.
                        if (CfgCount > 0 && _configs.Count == 0)
                        {
                            _configs = new Dictionary<int, CMemoryBreakCostCfg>(CfgCount);
                        }
                        break;
                    // In each entry the key is field 1 and the record is field 2; without a record
                    // the key maps to null, and without a key the record is stored under 0.
                    case 18:
                    {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                CMemoryBreakCostCfg value = default;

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
                                                value = new CMemoryBreakCostCfg(reader);
                                                reader.ReadMessageEnd();
                                            }
                                        }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // A duplicate key throws ArgumentException and aborts the load.
                                _configs.Add(key, value);

                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = _configs;
        }
        static CMemoryBreakCost sInstance = null;
        /// <summary>
        /// Created from AssetPath on first use and kept until Reload.
        /// </summary>
        public static CMemoryBreakCost Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null for ids that are not in the table.
        /// </summary>
        public static CMemoryBreakCostCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CMemoryBreakCostCfg cfg))
            {
                return null;
            }
            return cfg;
        }
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Holders of the old instance keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }

    }

    /// <summary>
    /// One break record per nested message; its place in the table comes from the map entry's key,
    /// which is read separately from the ID field.
    /// </summary>
    public sealed class CMemoryBreakCostCfg : ICfgProtoBase
    {
        public int ID { get;}
        public int DataGroup { get;}
        public int Star { get;}
        public int LevelCap { get;}
        public int CostItem { get;}
        public int ItemNum { get;}
        public int Power { get;}
        /// <summary>
        /// Tags 8 to 56, in steps of 8, are fields 1 to 7, all int32 varints; any other tag is
        /// skipped. A field absent from the message leaves its value at 0.
        /// </summary>
        public CMemoryBreakCostCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            DataGroup = 0;
            Star = 0;
            LevelCap = 0;
            CostItem = 0;
            ItemNum = 0;
            Power = 0;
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
                        Star = reader.ReadInt32();
                        break;
                        case 32:
                        LevelCap = reader.ReadInt32();
                        break;
                        case 40:
                        CostItem = reader.ReadInt32();
                        break;
                        case 48:
                        ItemNum = reader.ReadInt32();
                        break;
                        case 56:
                        Power = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

    }

}
