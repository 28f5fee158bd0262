/*
 * Loads the guild log configuration table from a protobuf-style stream into records keyed by an
 * int. The CUnionLog constructor reads the count and map entries and builds a CUnionLogCfg per
 * value. Each record carries ID and ArgsNum, plus a Content text resolved lazily from its ID. The
 * static Instance loads once on demand, and Reload replaces it.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 公会日志配置
    /// </summary>
    public sealed class CUnionLogCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionLogCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields default to 0 if absent.
            ID = 0;
            ArgsNum = 0;
            while (true)
            {
                // A tag of 0 ends the record at its region boundary.
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    return;
                }                                                                        switch (tag)
                {
                    // Tag 8 is field 1, the ID.
                    case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }                    case 24:
                        {
                            // Tag 24 = (3 << 3) | 0, field 3; field 2 or any other field goes to
                            // default and is skipped.
                            ArgsNum = reader.ReadInt32();
                            break;
                        }                    default:
                        {
                            // Skipping by wire type keeps the reader aligned on unknown fields.
                            reader.SkipLastField();
                            break;
                        }                    }
                
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }            
        /// <summary>
        /// 参数个数
        /// </summary>
        public int ArgsNum { get; }


        private string mContent;
        public string Content
        {
            get
            {
                // 文本
                if (null == mContent)
                {
                    // For ID 7 the key is "TXT_UnionLog_Content_7"; the value is cached after the
                    // first non-null result.
                    mContent = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnionLog_Content_{0}", ID)));
                }
                return mContent;
            }
        }
    }

    /// <summary>
    /// 公会日志配置
    /// </summary>
    public sealed class CUnionLog : ConfigBase<CUnionLog, CUnionLogCfg, int>, IConfig<CUnionLogCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionLog(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Reads field 1 as a count hint and field 2 as entries until ReadTag returns 0.
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionLogCfg>();
            while (true)
            {
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    // 读取完成
                    Configs = t_data;
                    return;
                }                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Pre-sizes only while the dictionary is empty, so that entries read
                            // before the count are kept.
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionLogCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            // Opens one map entry; if it does not open, nothing is added for this
                            // tag.
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CUnionLogCfg val = null;
                                while (true)
                                {
                                    uint mapTag = reader.ReadTag();
                                    if (mapTag == 0)
                                    {
                                        break;
                                    }
                                    switch (mapTag)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The log record reads up to its region's end before
                                                    // the region is closed.
                                                    val = new CUnionLogCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }

                                                break;
                                            }
                                        default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                    }
                                }

                                // Null is stored if the entry had no value, and a repeated key
                                // makes Add throw.
                                t_data.Add(key, val);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }                default:
                        {
                            reader.SkipLastField();
                            break;
                        }                }
                
            }
        }

        /// <summary>
        /// The declared count from field 1.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionLogCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionLog.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionLog.bytes";
        
        private static CUnionLog sInstance;

        public static CUnionLog Instance
        {
            // The lazy load happens on first access only.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionLogCfg I(int typeID)
        {
            // Yields null for a log id with no row.
            return Instance.Configs.TryGetValue(typeID, out var data) ? data : null;
        }

        #region 扩展方法

        /// <summary>
        /// 对应配置表的数量
        /// </summary>
        public static int Count { get { return Instance.Configs.Count; } }

        /// <summary>
        /// 是否包含指定 key 的配置
        /// </summary>
        public static bool ContainsKey(int typeID) { return Instance.Configs.ContainsKey(typeID); }

        /// <summary>
        /// 手动重载
        /// </summary>
        public static void Reload()
        {
            // Reloads from AssetPath into the shared instance.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
