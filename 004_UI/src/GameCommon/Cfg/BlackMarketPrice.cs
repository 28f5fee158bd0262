/*
 * Loads the star price table from a protobuf asset into two read-only maps: price records keyed by
 * ID, parsed by CBlackMarketPriceCfg, and StarInfos, whose values are CStarInfos objects built
 * from nested messages. The CBlackMarketPrice constructor reads the top-level fields in whatever
 * order they arrive and assigns both maps once the stream ends. The static helpers I, Count and
 * ContainsKey cover Configs only, so StarInfos is reached through Instance directly. Instance is
 * created on first use, and Reload rebuilds the whole table from the asset.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 表名     : 星级价格表
    /// 表描述   : Assets/Res/Config/ProtoGen/BlackMarketPrice.bytes
    /// </summary>
    public sealed class CBlackMarketPrice : ConfigBase<CBlackMarketPrice, CBlackMarketPriceCfg, int>, IConfig<CBlackMarketPriceCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketPrice.bytes";
        public const string FileName = "BlackMarketPrice.bytes";
        
        /// <summary>
        /// 记录数量
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CBlackMarketPriceCfg> Configs { get; }
        
        public IReadOnlyDictionary<int, CStarInfos> StarInfos { get; }
        
        private static CBlackMarketPrice sInstance;

        /// <summary>
        /// Dispatches on tag until ReadTag returns 0: 8 is the count (field 1, varint), 18 a price
        /// record entry and 26 a StarInfos entry (fields 2 and 3, length-delimited). Other tags are
        /// skipped.
        /// </summary>
        public CBlackMarketPrice(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CBlackMarketPriceCfg> configs = new Dictionary<int, CBlackMarketPriceCfg>();
            Dictionary<int, CStarInfos> starInfos = new Dictionary<int, CStarInfos>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        CfgCount = reader.ReadInt32();
                        // The count only presizes the map while it is empty; replacing it after
                        // entries were added would lose them.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CBlackMarketPriceCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CBlackMarketPriceCfg val = null;
                            // Tag 8 is the entry's int key and tag 18 the nested price record,
                            // read by CBlackMarketPriceCfg and closed with ReadMessageEnd.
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
                                            val = new CBlackMarketPriceCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Dictionary.Add throws on a duplicate key. An entry without field 1
                            // uses key 0, and one without field 2 stores null.
                            configs.Add(key, val);
                            reader.ReadMessageEnd();
                        }
                    }
                        break;
                    // A StarInfos entry mirrors a record entry: tag 8 is the int key and tag 18
                    // the nested CStarInfos message, whose constructor reads its own fields before
                    // ReadMessageEnd closes it.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CStarInfos val = null;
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
                                            val = new CStarInfos(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Add throws on a repeated key; an entry without field 2 stores null
                            // under its key.
                            starInfos.Add(key, val);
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
            // Assigned here because configs may have been swapped for the presized map during the
            // loop, and get-only properties can only be set in the constructor.
            Configs = configs;
            StarInfos = starInfos;
        }
        

        public static CBlackMarketPrice Instance
        {
            get
            {
                // First access builds the table from AssetPath through the base class's
                // CreateInstance; later accesses reuse sInstance until Reload.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null for an unknown typeID rather than throwing; StarInfos keys are not looked
        /// up here.
        /// </summary>
        public static CBlackMarketPriceCfg I(int typeID)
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

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Rebuilds both Configs and StarInfos; references obtained earlier keep the old maps.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 表名     : 星级价格表
    /// 表描述   : 
    /// </summary>
    public sealed class CBlackMarketPriceCfg: ICfgProtoBase
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 星级
        /// </summary>
        public int Star { get; }

        /// <summary>
        /// 星级权重
        /// </summary>
        public int Weight { get; }

        /// <summary>
        /// 该星级最低价格
        /// </summary>
        public int PriceMin { get; }

        /// <summary>
        /// 该星级最高价格
        /// </summary>
        public int PriceMax { get; }
 
        /// <summary>
        /// Reads fields 1 to 5 as varints (tags 8, 16, 24, 32, 40), skips anything else, and leaves
        /// absent fields at 0.
        /// </summary>
        public CBlackMarketPriceCfg(CodedInputStream reader)
        {
            ID = 0;
            Star = 0;
            Weight = 0;
            PriceMin = 0;
            PriceMax = 0;
            
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16: 
                    {
                        Star = reader.ReadInt32();
                        break;
                    }
                    case 24: 
                    {
                        Weight = reader.ReadInt32();
                        break;
                    }
                    case 32: 
                    {
                        PriceMin = reader.ReadInt32();
                        break;
                    }
                    case 40: 
                    {
                        PriceMax = reader.ReadInt32();
                        break;
                    }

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
