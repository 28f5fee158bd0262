/*
 * Loads the memory level cost table from a protobuf byte asset and serves it through a lazily
 * built static instance. The constructor reads a header count, then repeated entries for two
 * int-keyed maps: cost rows and group infos. Each entry is a nested message with the key in field
 * 1 and the value in field 2. The static lookups I, Count and ContainsKey each go through
 * Instance, which builds from AssetPath on first use. Reload swaps in a freshly built object.
 * CMemoryLevelCostCfg decodes a single row of five ints.
 */
using global::System;
using global::System.Collections;
using global::System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    #region proto cfg

    /// <summary>
    /// 记忆等级消耗
    /// </summary>
    public sealed class CMemoryLevelCost : ConfigBase<CMemoryLevelCost, CMemoryLevelCostCfg, int>, IConfig<CMemoryLevelCostCfg, int>, ICfgBase, ICfgProtoBase
    {
        #region paths

        public const string AssetPath = ("Assets/Res/Config/ProtoGen/MemoryLevelCost.bytes");
        public const string FileName = ("MemoryLevelCost.bytes");

        #endregion
        private static CMemoryLevelCost sInstance;
        /// <summary>
        /// Header value from field 1, kept exactly as read. The static Count instead reports how
        /// many entries Configs really holds.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CMemoryLevelCostCfg> Configs { get; }

        public global::System.Collections.Generic.IReadOnlyDictionary<int, CMemoryLevelGroupInfos> GroupInfos { get; }

        public CMemoryLevelCost(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CMemoryLevelCostCfg> tempConfigs = new global::System.Collections.Generic.Dictionary<int, CMemoryLevelCostCfg>();
            global::System.Collections.Generic.Dictionary<int, CMemoryLevelGroupInfos> tempGroupInfos = new global::System.Collections.Generic.Dictionary<int, CMemoryLevelGroupInfos>();
            global::System.UInt32 tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    // Field 1 only pre-sizes Configs. With CfgCount 50 and no entries read yet,
                    // the dictionary is recreated with capacity 50. If entries have already
                    // arrived, it is left alone so they are not lost.
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tempConfigs.Count == 0)
                        {
                            tempConfigs = new global::System.Collections.Generic.Dictionary<int, CMemoryLevelCostCfg>(CfgCount);
                        }
                    }

                    break;
                    // Field 2 (2 << 3 | 2) is one map entry: a nested message whose field 1 is the
                    // key and field 2 the row. If the key is missing it stays 0, and if the row is
                    // missing it stays null.
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CMemoryLevelCostCfg _value__ = null;
                            // This inner loop reuses tag and ends when ReadTag returns 0 at the
                            // end of the entry. The outer while then reads a fresh tag, so the
                            // outer switch is unaffected.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                    {
                                        _key__ = reader.ReadInt32();
                                    }

                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor reads fields until the nested
                                            // limit ends its own ReadTag loop. ReadMessageEnd then
                                            // closes that limit before the entry's loop continues.
                                            _value__ = new CMemoryLevelCostCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same key stop the whole load.
                            tempConfigs.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                    // Field 3 fills GroupInfos with the same entry layout; each value is decoded
                    // by CMemoryLevelGroupInfos.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int _key__ = 0;
                            CMemoryLevelGroupInfos _value__ = null;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                    {
                                        _key__ = reader.ReadInt32();
                                    }

                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            _value__ = new CMemoryLevelGroupInfos(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                    }

                                    break;
                                }
                            }

                            tempGroupInfos.Add(_key__, _value__);
                            reader.ReadMessageEnd(false);
                        }
                    }

                    break;
                }
            }

            // Both maps are published only after the stream has been fully read.
            Configs = tempConfigs;
            GroupInfos = tempGroupInfos;
        }

        public static CMemoryLevelCost Instance
        {
            // Built on first access and cached in sInstance. Later calls return that same object
            // until Reload runs.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        public static CMemoryLevelCostCfg I(int typeID)
        {
            CMemoryLevelCostCfg m;
            // Returns null instead of throwing when the id is absent, so callers must check the
            // result.
            if (!Instance.Configs.TryGetValue(typeID, out m))
            {
                return null;
            }

            return m;
        }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }


        public static void Reload()
        {
            // Replaces the cached object. References taken earlier still point at the old tables.
            sInstance = CreateInstance(AssetPath);
        }
    }


    /// <summary>
    /// 记忆等级消耗
    /// </summary>
    public sealed class CMemoryLevelCostCfg : ICfgProtoBase
    {
        public int ID { get; }

        public int DataGroup { get; }

        public int Level { get; }

        public int CostItem { get; }

        public int ItemNum { get; }

        /// <summary>
        /// Fields map as tag = number &lt;&lt; 3: 8 is ID, 16 DataGroup, 24 Level, 32 CostItem and
        /// 40 ItemNum. Any field absent from the stream stays 0.
        /// </summary>
        public CMemoryLevelCostCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            DataGroup = 0;
            Level = 0;
            CostItem = 0;
            ItemNum = 0;
            global::System.UInt32 tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                    {
                        ID = reader.ReadInt32();
                    }

                    break;
                    case 16:
                    {
                        DataGroup = reader.ReadInt32();
                    }

                    break;
                    case 24:
                    {
                        Level = reader.ReadInt32();
                    }

                    break;
                    case 32:
                    {
                        CostItem = reader.ReadInt32();
                    }

                    break;
                    case 40:
                    {
                        ItemNum = reader.ReadInt32();
                    }

                    break;
                }
            }
        }
    }

    #endregion
}
