/*
 * Parses the guild KVK donation table from a protobuf-style stream. CUnionKVKDonate reads a
 * declared count and key/record map entries, building a CUnionKVKDonateCfg for each. Each record
 * holds ID, ItemID, NeedMP and RewardBox as int32 varints. Access goes through the lazily built
 * static Instance, and Reload rebuilds it.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 公会KVK捐献
    /// </summary>
    public sealed class CUnionKVKDonateCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionKVKDonateCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Unread fields stay 0.
            ID = 0;
            ItemID = 0;
            NeedMP = 0;
            RewardBox = 0;
            while (true)
            {
                // Returns when ReadTag gives 0 at the end of this record's region.
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    return;
                }                                                                        switch (tag)
                {
                    case 8:
                        {
                            // Tag 8 = (1 << 3) | 0, field 1.
                            ID = reader.ReadInt32();
                            break;
                        }                    case 16:
                        {
                            ItemID = reader.ReadInt32();
                            break;
                        }                    case 24:
                        {
                            // Tag 24 = (3 << 3) | 0, field 3.
                            NeedMP = reader.ReadInt32();
                            break;
                        }                    case 32:
                        {
                            // Tag 32 = (4 << 3) | 0, field 4.
                            RewardBox = reader.ReadInt32();
                            break;
                        }                    default:
                        {
                            // Skips any other field so that parsing stays in step.
                            reader.SkipLastField();
                            break;
                        }                    }
                
            }
        }
        /// <summary>
        /// 公会变色龙
        /// </summary>
        public int ID { get; }            
        /// <summary>
        /// 对应感染药物的id
        /// </summary>
        public int ItemID { get; }            
        /// <summary>
        /// 增加的MP数值
        /// </summary>
        public int NeedMP { get; }            
        /// <summary>
        /// 获得MP额外奖励包，参照boardreward.xml，3值：1,2,3；宝箱图标AtlasAtlas_ICON_BOX_1/2/3.png
        /// </summary>
        public int RewardBox { get; }        }

    /// <summary>
    /// 公会KVK捐献
    /// </summary>
    public sealed class CUnionKVKDonate : ConfigBase<CUnionKVKDonate, CUnionKVKDonateCfg, int>, IConfig<CUnionKVKDonateCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionKVKDonate(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // The top level holds field 1 (count) and repeated field 2 (entries).
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionKVKDonateCfg>();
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
                            // Uses the count as capacity only if no entry came first; for example
                            // 12 gives capacity 12.
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionKVKDonateCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            // Only when the entry region opens does it read a key and value and
                            // add them; its ReadMessageEnd is paired inside this branch.
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CUnionKVKDonateCfg val = null;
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
                                                // The entry key, which becomes the dictionary key;
                                                // it is not checked against the record's ID.
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                        case 18:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    val = new CUnionKVKDonateCfg(reader);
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

                                // A duplicate key throws from Dictionary.Add; a missing value
                                // stores null.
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
        /// The count read from field 1, which may differ from the stored entry count.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionKVKDonateCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionKVKDonate.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionKVKDonate.bytes";
        
        private static CUnionKVKDonate sInstance;

        public static CUnionKVKDonate Instance
        {
            // Creates the table on first access through CreateInstance with AssetPath.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionKVKDonateCfg I(int typeID)
        {
            // Returns null when the id is missing.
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
            // Rebuilds sInstance; the next Instance access returns the new table.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
