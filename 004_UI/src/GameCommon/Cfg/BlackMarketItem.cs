/*
 * Loads the black-market exchange item table from a protobuf asset into two read-only maps: item
 * records keyed by ID, and a separate int-to-int map exposed as WeightInfos. The CBlackMarketItem
 * constructor reads a record count, item entries whose values are parsed by CBlackMarketItemCfg,
 * and weight entries, in whatever order they appear in the stream. All static accessors go through
 * the lazily built Instance, so the first call loads the asset and Reload rebuilds it. Each item
 * record carries numeric fields plus an icon string, while its display name is resolved from its
 * ID only when first read.
 */
using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 表名     : 黑市兑换道具表
    /// 表描述   : Assets/Res/Config/ProtoGen/BlackMarketItem.bytes
    /// </summary>
    public sealed class CBlackMarketItem : ConfigBase<CBlackMarketItem, CBlackMarketItemCfg, int>, IConfig<CBlackMarketItemCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketItem.bytes";
        public const string FileName = "BlackMarketItem.bytes";
        
        /// <summary>
        /// 记录数量
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CBlackMarketItemCfg> Configs { get; }
        
        public IReadOnlyDictionary<int, int> WeightInfos { get; }
        
        private static CBlackMarketItem sInstance;

        /// <summary>
        /// Dispatches on tag until ReadTag returns 0: 8 is the count (field 1, varint), 18 an item
        /// entry and 26 a weight entry (fields 2 and 3, length-delimited). Any other tag is
        /// skipped.
        /// </summary>
        public CBlackMarketItem(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CBlackMarketItemCfg> configs = new Dictionary<int, CBlackMarketItemCfg>();
            Dictionary<int, int> weightInfos = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizes only while the map is still empty, so a count that arrives
                        // after entries cannot replace a map that already holds records.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CBlackMarketItemCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CBlackMarketItemCfg val = null;
                            // Tag 8 carries the entry's key and tag 18 the nested record, whose
                            // constructor reads its own fields before ReadMessageEnd closes the
                            // nested message.
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            val = new CBlackMarketItemCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            configs.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                    }
                        break;
                    // Weight entries are flat key/value pairs: tag 8 reads the key (field 1) and
                    // tag 16 the value (field 2, varint). An entry carrying key 3 and value 50
                    // adds WeightInfos[3] = 50; a missing field leaves 0.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;
                            while ((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8: 
                                        key = reader.ReadInt32();
                                        break;
                                    case 16: 
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Dictionary.Add throws on a repeated key here too, so each weight key
                            // may appear once in the asset.
                            weightInfos.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                    }
                        break;
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // Assigned after the loop because configs may have been swapped for the presized map
            // during parsing, and get-only properties can only be set in the constructor.
            Configs = configs;
            WeightInfos = weightInfos;
        }
        

        public static CBlackMarketItem Instance
        {
            get
            {
                // First access builds the table from AssetPath via the base class's
                // CreateInstance; later accesses reuse sInstance until Reload replaces it.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null for an unknown typeID rather than throwing.
        /// </summary>
        public static CBlackMarketItemCfg I(int typeID)
        {
            if (Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return cfg;
            }

            return null;
        }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        /// <summary>
        /// Checks Configs only; keys that exist only in WeightInfos are not found here.
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 表名     : 黑市兑换道具表
    /// 表描述   : 
    /// </summary>
    public sealed class CBlackMarketItemCfg: ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 礼包类型
        /// </summary>
        public int Type { get; }

        private string mName;
        
        /// <summary>
        /// 礼包名
        /// </summary>
        public string Name
        {
            get
            {
                // Name is derived, not read from the stream: for ID 7 the key is
                // TXT_BlackMarketItem_Name_7, passed through
                // CfgHelper.CheckAndConvertCfgTxtToEmpty and cached in mName. A null result is not
                // cached, so the lookup would repeat.
                if (mName == null)
                {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BlackMarketItem_Name_{ID}"));
                }
                return mName;
            }
        }

        /// <summary>
        /// 资源UIIcon
        /// </summary>
        [ClientOnly]
        public string DKIcon { get; } = "";
        
        /// <summary>
        /// 系列
        /// </summary>
        public int Series { get; }

        /// <summary>
        /// 星级
        /// </summary>
        public int Star { get; }

        /// <summary>
        /// 抽取权重
        /// </summary>
        public int Weight { get; }
 
        /// <summary>
        /// Fields left out of the record keep the defaults set here: 0 for the numbers and an empty
        /// string for DKIcon.
        /// </summary>
        public CBlackMarketItemCfg(CodedInputStream reader)
        {
            ID = 0;
            Type = 0;
            DKIcon = "";
            Series = 0;
            Star = 0;
            Weight = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Numeric fields are varints: tags 8, 16, 40, 48 and 56 are fields 1, 2, 5, 6
                    // and 7.
                    case 8: 
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: 
                    {
                        Type = reader.ReadInt32();
                        break;
                    }
                    // Tag 34 is field 4 as a length-delimited string. Tags jump from 16 to 34, so
                    // a field 3 value falls to the default branch and is skipped. Interning lets
                    // records with the same icon name share one string instance.
                    case 34: 
                    {
                        DKIcon = string.Intern(reader.ReadString());
                        break;
                    }
                    case 40: 
                    {
                        Series = reader.ReadInt32();
                        break;
                    }
                    case 48: 
                    {
                        Star = reader.ReadInt32();
                        break;
                    }
                    case 56: 
                    {
                        Weight = reader.ReadInt32();
                        break;
                    }

                    // Unknown fields are skipped, so records with extra fields still load.
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }// end while
        }
    }
}
