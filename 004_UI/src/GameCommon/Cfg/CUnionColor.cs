/*
 * Loads the guild member color table from a protobuf-style stream into records keyed by an int.
 * The CUnionColor constructor reads the declared count and a series of map entries, building one
 * CUnionColorCfg per entry value. Each record holds an id and an interned color string. Lookups go
 * through the lazily created static Instance, and Reload rebuilds that instance from AssetPath.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 公会成员颜色表
    /// </summary>
    public sealed class CUnionColorCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionColorCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            id = 0;
            // Without field 2 the color stays an empty string rather than null.
            Color = "";
            while (true)
            {
                // The record ends when ReadTag returns 0 at the limit set by the enclosing
                // ReadMessageStart.
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    return;
                }                                  switch (tag)
                {
                    case 8:
                        {
                            id = reader.ReadInt32();
                            break;
                        }                    case 18:
                        {
                            // Tag 18 = (2 << 3) | 2, a length-delimited string; interning lets
                            // records that share a color share one string instance.
                            Color = string.Intern(reader.ReadString());
                            break;
                        }                    default:
                        {
                            reader.SkipLastField();
                            break;
                        }                    }
                
            }
        }
        public int id { get; }            
        /// <summary>
        /// RGBA四组数值,支持<color=NewColor>字段直接拼接的格式
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string Color { get; } = "";
        }

    /// <summary>
    /// A table keyed by the entry key from the stream, not by the record's own id field; the two
    /// are read separately and are not compared.
    /// </summary>
    public sealed class CUnionColor : ConfigBase<CUnionColor, CUnionColorCfg, int>, IConfig<CUnionColorCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionColor(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionColorCfg>();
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
                            // Capacity comes from field 1 only if no entries have arrived yet,
                            // which keeps any entries already read.
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionColorCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The key defaults to 0 and the value to null when the entry omits
                                // them.
                                int key = 0;
                                CUnionColorCfg val = null;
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
                                                    // Reads the nested color record up to the value
                                                    // region's end, after which the region is closed.
                                                    val = new CUnionColorCfg(reader);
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

                                // A duplicate key makes Dictionary.Add throw and stops the load.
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
        /// Holds field 1 as stored in the data, independent of how many entries were actually
        /// added.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionColorCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionColor.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionColor.bytes";
        
        private static CUnionColor sInstance;

        public static CUnionColor Instance
        {
            // The first access loads the table via CreateInstance; later accesses reuse sInstance
            // until Reload replaces it.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionColorCfg I(int typeID)
        {
            // Gives null for a missing key.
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
            // Callers that cached Instance keep the previous table after this runs.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
