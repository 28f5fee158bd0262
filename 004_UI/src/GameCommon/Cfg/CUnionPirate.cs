/*
 * Reads the pirate group table from a protobuf-style stream. Each CUnionPirateCfg record holds ID,
 * Type, a packed list PiratGroup and Reward. CUnionPirate builds those records from key/value map
 * entries and also reads a table-wide MaxLevel. The lazily loaded static Instance serves I, Count
 * and ContainsKey, and Reload rebuilds it.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 海贼团
    /// </summary>
    public sealed class CUnionPirateCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionPirateCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            ID = 0;
            Type = 0;
            // The pooled list collects PiratGroup entries; the using block disposes the handle
            // when the constructor returns.
            using (GameCommon.Pool.ListPool<int>.Get(out var t_PiratGroup))
            {
                              // Reward stays 0 if field 4 is absent.
                              Reward = 0;
                while (true)
                {
                    uint tag = reader.ReadTag();
                    if (tag == 0)
                    {
                        // The array is built before the return exits the using block; with no
                        // field 3 it is empty.
                        PiratGroup = t_PiratGroup.ToArray();
                        return;
                    }
                    switch (tag)
                    {
                        // Tags 8 and 16 are fields 1 and 2 as varints.
                        case 8:
                            {
                                ID = reader.ReadInt32();
                                break;
                            }                        case 16:
                            {
                                Type = reader.ReadInt32();
                                break;
                            }                        case 26:
                            {
                                // PiratGroup数组, 不读取tag只读取Length和Message的start
                                if (reader.ReadMessageStart())
                                {
                                    // Tag 26 = (3 << 3) | 2, a packed run of int32 read up to the
                                    // region limit. An unpacked element would come as tag 24, fall
                                    // to default and be skipped.
                                    while (!reader.ReachedLimit)
                                    {
                                        int arrEle = reader.ReadInt32();
                                        t_PiratGroup.Add(arrEle);
                                    }
                                    // Closing the packed region returns reading to the record's
                                    // remaining fields.
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }                        case 32:
                            {
                                // Tag 32 = (4 << 3) | 0, field 4.
                                Reward = reader.ReadInt32();
                                break;
                            }                    default:
                            {
                                reader.SkipLastField();
                                break;
                            }                    }
                
                }
            }
        }
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }        
        /// <summary>
        /// 类型
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Type { get; }                    /// <summary>
        /// 需要匹配的海贼类型
        /// </summary>
        public System.Collections.Generic.IReadOnlyList<int> PiratGroup { get; }                /// <summary>
        /// 奖杯。奖励库内概率下发的奖杯数量，下发配置读取的团表。
        /// </summary>
        public int Reward { get; }    }

    /// <summary>
    /// 海贼团
    /// </summary>
    public sealed class CUnionPirate : ConfigBase<CUnionPirate, CUnionPirateCfg, int>, IConfig<CUnionPirateCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionPirate(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionPirateCfg>();
            // Defaults to 0 when the stream has no field 3 at the top level.
            MaxLevel = 0;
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
                            // Pre-sizes only while the dictionary is empty; the count is kept in
                            // CfgCount either way.
                            CfgCount = reader.ReadInt32();
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionPirateCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                // Null if the entry omits its value, and that null is stored.
                                CUnionPirateCfg val = null;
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
                                                    // Reads the record up to the value region's end,
                                                    // then closes that region.
                                                    val = new CUnionPirateCfg(reader);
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

                                // Dictionary.Add throws if a key repeats.
                                t_data.Add(key, val);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }                    case 24:
                        {
                            // Top-level tag 24 = (3 << 3) | 0; it can appear before or after the
                            // entries.
                            MaxLevel = reader.ReadInt32();
                            break;
                        }                default:
                        {
                            reader.SkipLastField();
                            break;
                        }                }
                
            }
        }

        /// <summary>
        /// The count from field 1, not the number of entries actually stored.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionPirateCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionPirate.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionPirate.bytes";
        
        private static CUnionPirate sInstance;

        public static CUnionPirate Instance
        {
            // CreateInstance runs on first access and the result is reused afterwards.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionPirateCfg I(int typeID)
        {
            // Returns null for an unknown id.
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
            // Replaces the shared table; held references keep the previous one.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion

        /// <summary>
        /// Table-wide value from top-level field 3, separate from the per-id records.
        /// </summary>
        public int MaxLevel { get; }
    }
}
