/*
 * Loads the black-market series welfare table from a protobuf asset into an ID-keyed dictionary of
 * CBlackMarketSeriesWelfareCfg records. The outer constructor reads an optional count and
 * key/value entries, passing each value's bytes to the record constructor, which reads an ID, an
 * icon string and a packed list of ints. That list is gathered in a pooled List<int> and copied
 * into an array before the pool handle is released. Access goes through the lazily created
 * Instance, Reload rebuilds it, and each record's name is built from its ID on first read.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 表名     : 黑市系列福利配置
    /// 表描述   : Assets/Res/Config/ProtoGen/BlackMarketSeriesWelfare.bytes
    /// </summary>
    public sealed class CBlackMarketSeriesWelfare : ConfigBase<CBlackMarketSeriesWelfare, CBlackMarketSeriesWelfareCfg, int>, IConfig<CBlackMarketSeriesWelfareCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketSeriesWelfare.bytes";
        public const string FileName = "BlackMarketSeriesWelfare.bytes";
        
        /// <summary>
        /// 记录数量
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CBlackMarketSeriesWelfareCfg> Configs { get; }
        
        private static CBlackMarketSeriesWelfare sInstance;

        /// <summary>
        /// Dispatches on tag until ReadTag returns 0: 8 is the count (field 1, varint) and 18 an
        /// entry (field 2, length-delimited); anything else is skipped.
        /// </summary>
        public CBlackMarketSeriesWelfare(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CBlackMarketSeriesWelfareCfg> configs = new Dictionary<int, CBlackMarketSeriesWelfareCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizes only while the map is still empty, so a count that follows some
                        // entries cannot discard them.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CBlackMarketSeriesWelfareCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CBlackMarketSeriesWelfareCfg val = null;
                            // Tag 8 is the entry's key and tag 18 the nested record, parsed by
                            // CBlackMarketSeriesWelfareCfg and closed with ReadMessageEnd.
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
                                            val = new CBlackMarketSeriesWelfareCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Dictionary.Add throws on a repeated key. An entry without field 1
                            // uses key 0, and one without field 2 stores null.
                            configs.Add(key, val);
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
            Configs = configs;
        }
        

        public static CBlackMarketSeriesWelfare Instance
        {
            get
            {
                // Builds the table from AssetPath through the base class's CreateInstance on first
                // access, then reuses sInstance.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null instead of throwing when typeID is not in the table.
        /// </summary>
        public static CBlackMarketSeriesWelfareCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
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
        /// Replaces the cached table; previously fetched records keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 表名     : 黑市系列福利配置
    /// 表描述   : 
    /// </summary>
    public sealed class CBlackMarketSeriesWelfareCfg: ICfgProtoBase
    {
        /// <summary>
        /// 系列ID
        /// </summary>
        public int ID { get; }

        private string mName;
        
        /// <summary>
        /// 系列名
        /// </summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // Computed on first read: for ID 2 the key is
                    // TXT_BlackMarketSeriesWelfare_Name_2, passed through
                    // CfgHelper.CheckAndConvertCfgTxtToEmpty and cached in mName unless the result
                    // is null.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BlackMarketSeriesWelfare_Name_{ID}"));
                }
                return mName;
            }
        }

        /// <summary>
        /// 资源UIIcon
        /// </summary>
        public string DKIcon { get; }
        
        /// <summary>
        /// 系列福利道具
        /// </summary>
        public IReadOnlyList<int> Gain { get; }
 
        /// <summary>
        /// ID is field 1 (tag 8), DKIcon field 3 (tag 26) and Gain field 4 (tag 34); field 2 has no
        /// case and is skipped, like any other unknown field.
        /// </summary>
        public CBlackMarketSeriesWelfareCfg(CodedInputStream reader)
        {
            DKIcon = "";
            ID = 0;
            DKIcon = "";
            // The pooled list is released when the constructor returns, so Gain must be copied out
            // before then.
            using var pooledGain = ListPool<int>.Get(out var Gain_);
            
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
                    case 26: 
                    {
                        DKIcon = string.Intern(reader.ReadString());
                        break;
                    }
                    // Gain is a packed int list: one length-delimited body of untagged varints
                    // read until ReachedLimit. A body holding 101, 102 appends both; a repeated
                    // field 4 appends further values rather than replacing.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt32();
                                Gain_.Add(value);
                            }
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
            }// end while
            // ToArray copies the pooled list's contents; Gain is an empty array when field 4 is
            // absent.
            Gain = Gain_.ToArray();
        }
    }
}
