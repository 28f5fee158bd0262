/*
 * Loads the guild gift table from a protobuf-style stream. CUnionGiftCfgCfg is the per-row record
 * (ID, Type, Reward, GetExp and a 64-bit OverdueTime), and CUnionGiftCfg is the keyed table that
 * builds those records from map entries. The row Name text is looked up lazily from a key built
 * out of ID. The table is shared through the lazily loaded static Instance, which Reload replaces.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 公会赠礼
    /// </summary>
    public sealed class CUnionGiftCfgCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionGiftCfgCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Defaults hold for any field the row omits; OverdueTime stays 0.
            ID = 0;
            Type = 0;
            Reward = 0;
            GetExp = 0;
            OverdueTime = 0;
            while (true)
            {
                // ReadTag yields 0 at the end of the row's region, which ends the constructor.
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    return;
                }                                                                        switch (tag)
                {
                    // Fields 1 to 4 are int32 varints with tags 8, 16, 24 and 32.
                    case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }                    case 16:
                        {
                            Type = reader.ReadInt32();
                            break;
                        }                    case 24:
                        {
                            Reward = reader.ReadInt32();
                            break;
                        }                    case 32:
                        {
                            GetExp = reader.ReadInt32();
                            break;
                        }                    case 40:
                        {
                            // Tag 40 = (5 << 3) | 0 is read as a 64-bit varint, so values beyond
                            // the int range fit.
                            OverdueTime = reader.ReadInt64();
                            break;
                        }                    default:
                        {
                            // Tags not handled here are skipped by wire type.
                            reader.SkipLastField();
                            break;
                        }                    }
                
            }
        }
        /// <summary>
        /// 公会赠礼类型
        /// </summary>
        public int ID { get; }            
        /// <summary>
        /// 赠礼类型
        /// </summary>
        public int Type { get; }            
        /// <summary>
        /// 奖励包IDgift.xml
        /// </summary>
        public int Reward { get; }            
        /// <summary>
        /// 获得经验
        /// </summary>
        public int GetExp { get; }            
        /// <summary>
        /// 礼物失效时间，单位毫秒
        /// </summary>
        public long OverdueTime { get; }


        /// <summary>
        /// Cache for Name; null means not yet computed.
        /// </summary>
        private string mName;
        public string Name
        {
            get
            {
                // 文本
                if (null == mName)
                {
                    // For ID 12 the key is "TXT_UnionGiftCfg_Name_12"; the result is cached, and a
                    // null result is recomputed on the next read.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_UnionGiftCfg_Name_{0}", ID)));
                }
                return mName;
            }
        }
    }

    /// <summary>
    /// 公会赠礼
    /// </summary>
    public sealed class CUnionGiftCfg : ConfigBase<CUnionGiftCfg, CUnionGiftCfgCfg, int>, IConfig<CUnionGiftCfgCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionGiftCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // The table reads field 1 as the count and field 2 as map entries until the stream
            // ends.
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionGiftCfgCfg>();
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
                            // Pre-sizing happens only before the first entry is added; a count of
                            // zero or less leaves the default capacity.
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionGiftCfgCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Default key 0 and null value when the entry leaves them out.
                                int key = 0;
                                CUnionGiftCfgCfg val = null;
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
                                                    // The row constructor consumes the value region, and
                                                    // ReadMessageEnd closes it.
                                                    val = new CUnionGiftCfgCfg(reader);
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

                                // Dictionary.Add throws on a duplicate key, so a repeated row key
                                // fails the load.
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
        /// The count as written in field 1, not necessarily equal to Configs.Count.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionGiftCfgCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionGiftCfg.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionGiftCfg.bytes";
        
        private static CUnionGiftCfg sInstance;

        public static CUnionGiftCfg Instance
        {
            // Loads through CreateInstance on first use and then reuses sInstance.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionGiftCfgCfg I(int typeID)
        {
            // Returns null for an unknown gift id.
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
            // Reloads from AssetPath; previously fetched Instance references still see the old
            // table.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
