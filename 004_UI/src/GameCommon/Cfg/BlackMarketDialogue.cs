/*
 * Loads the black-market dialogue table from a protobuf-encoded asset into an ID-keyed dictionary
 * and exposes it through a lazily created static instance. The CBlackMarketDialogue constructor
 * walks the top-level stream, reading an optional record count and a sequence of key/value
 * entries, and hands each value's bytes to the CBlackMarketDialogueCfg constructor. The static
 * helpers all go through Instance, so the first lookup loads the asset, and Reload swaps in a
 * freshly built table. Dialogue text is not stored in the stream; each record builds a text key
 * from its ID on first access.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 表名     : 黑市对话表
    /// 表描述   : Assets/Res/Config/ProtoGen/BlackMarketDialogue.bytes
    /// </summary>
    public sealed class CBlackMarketDialogue : ConfigBase<CBlackMarketDialogue, CBlackMarketDialogueCfg, int>, IConfig<CBlackMarketDialogueCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketDialogue.bytes";
        public const string FileName = "BlackMarketDialogue.bytes";
        
        /// <summary>
        /// 记录数量
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CBlackMarketDialogueCfg> Configs { get; }
        
        private static CBlackMarketDialogue sInstance;

        /// <summary>
        /// Parses the top-level message tag by tag until ReadTag returns 0. A tag is field number *
        /// 8 + wire type, so 8 is field 1 as a varint and 18 is field 2 as a length-delimited
        /// entry. Any other tag goes to SkipLastField, so extra fields in the asset are passed
        /// over.
        /// </summary>
        public CBlackMarketDialogue(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CBlackMarketDialogueCfg> configs = new Dictionary<int, CBlackMarketDialogueCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: 
                    {
                        CfgCount = reader.ReadInt32();
                        // The count only presizes the dictionary while it is still empty; if field
                        // 1 arrived after some entries, replacing the dictionary here would
                        // discard them.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CBlackMarketDialogueCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CBlackMarketDialogueCfg val = null;
                            // Reads the entry's own fields until ReadTag yields 0 at the end of
                            // the entry: tag 8 is the int key and tag 18 the nested record.
                            // Reusing tag is harmless because the outer loop reads a fresh tag
                            // next.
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
                                            val = new CBlackMarketDialogueCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                         
                            // Dictionary.Add throws ArgumentException on a repeated key, so each
                            // key may appear only once in the asset. An entry without field 2
                            // stores null, and one without field 1 uses key 0.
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
        

        public static CBlackMarketDialogue Instance
        {
            get
            {
                // Builds the table on first use from AssetPath through the base class's
                // CreateInstance and caches it in sInstance; later reads return the cached table.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }
        
        /// <summary>
        /// Returns null instead of throwing when typeID is absent, so callers must check the
        /// result.
        /// </summary>
        public static CBlackMarketDialogueCfg I(int typeID)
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
        
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 表名     : 黑市对话表
    /// 表描述   : 
    /// </summary>
    public sealed class CBlackMarketDialogueCfg: ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }

        private string mDialogue;
        
        /// <summary>
        /// 黑市礼包对话
        /// </summary>
        public string Dialogue
        {
            get
            {
                // Computed once and cached: for ID 12 the key is
                // TXT_BlackMarketDialogue_Dialogue_12, passed through
                // CfgHelper.CheckAndConvertCfgTxtToEmpty. If the helper returns null, the lookup
                // repeats on the next read.
                if (mDialogue == null)
                {
                    mDialogue = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BlackMarketDialogue_Dialogue_{ID}"));
                }
                return mDialogue;
            }
        }
 
        /// <summary>
        /// Only field 1 (tag 8) is read; every other field of the record is skipped, and ID stays 0
        /// if field 1 is absent.
        /// </summary>
        public CBlackMarketDialogueCfg(CodedInputStream reader)
        {
            ID = 0;
            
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
