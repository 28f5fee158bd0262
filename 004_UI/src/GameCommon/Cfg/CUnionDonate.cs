/*
 * Reads the donation configuration table from a protobuf-style stream into records keyed by an
 * int. The CUnionDonate constructor scans top-level tags, taking field 1 as a size hint and each
 * field 2 as a key/record map entry. Each CUnionDonateCfg holds five varint fields: ID, Day, two
 * item ids and the max donate count. The static Instance loads the table lazily from AssetPath,
 * and I, Count and ContainsKey read it.
 */
namespace GameCommon.Cfg
{
    /// <summary>
    /// 捐献配置表
    /// </summary>
    public sealed class CUnionDonateCfg : ICfgProtoBase
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionDonateCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Any field left out of the record keeps 0.
            ID = 0;
            Day = 0;
            ItemID1 = 0;
            ItemID2 = 0;
            MaxDonateCount = 0;
            while (true)
            {
                // Tag 0 marks the end of this record's region, so the constructor returns there.
                uint tag = reader.ReadTag();
                if (tag == 0)
                {
                    return;
                }                                                                        switch (tag)
                {
                    // Tags 8, 16, 24, 32 and 40 are fields 1 to 5, all varints: for example 40 =
                    // (5 << 3) | 0.
                    case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }                    case 16:
                        {
                            // Day is a single int32 here.
                            Day = reader.ReadInt32();
                            break;
                        }                    case 24:
                        {
                            ItemID1 = reader.ReadInt32();
                            break;
                        }                    case 32:
                        {
                            ItemID2 = reader.ReadInt32();
                            break;
                        }                    case 40:
                        {
                            // Field 5 with wire type 0 gives tag 40.
                            MaxDonateCount = reader.ReadInt32();
                            break;
                        }                    default:
                        {
                            // Unknown tags are skipped so that newer data still parses.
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
        /// 当天开启：0周一1周二2周三3周四4周五5周六6周日，多个之间逗号分隔，为空全天都不开启。
        /// </summary>
        public int Day { get; }            
        /// <summary>
        /// 捐献道具1（双倍）
        /// </summary>
        public int ItemID1 { get; }            
        /// <summary>
        /// 捐献道具2
        /// </summary>
        public int ItemID2 { get; }            
        /// <summary>
        /// 最大捐献次数
        /// </summary>
        public int MaxDonateCount { get; }        }

    /// <summary>
    /// 捐献配置表
    /// </summary>
    public sealed class CUnionDonate : ConfigBase<CUnionDonate, CUnionDonateCfg, int>, IConfig<CUnionDonateCfg, int>
    {
        /// <summary>
        /// 常规构造函数（流式读取）
        /// </summary>
        /// <param name="reader">流读取类（勿close）</param>
        public CUnionDonate(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Field 1 carries the entry count and field 2 carries map entries; any other tag is
            // skipped.
            CfgCount = 0;
            var t_data = new System.Collections.Generic.Dictionary<int, CUnionDonateCfg>();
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
                            // The dictionary is pre-sized only while it is still empty, so a late
                            // count cannot drop entries already added.
                            if (CfgCount > 0 && t_data.Count == 0)
                            {
                                t_data = new System.Collections.Generic.Dictionary<int, CUnionDonateCfg>(CfgCount);
                            }
                            break;
                        }                    case 18:
                        {
                            // Each field 2 opens an entry region whose inner tags are key (8) and
                            // value (18).
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                // Stays null if the entry has no value field, and Add then stores
                                // null under the key.
                                CUnionDonateCfg val = null;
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
                                                    // The record constructor reads until the value
                                                    // region ends; ReadMessageEnd then returns to the
                                                    // entry level.
                                                    val = new CUnionDonateCfg(reader);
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

                                // A repeated key throws from Dictionary.Add.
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
        /// This is the count declared in field 1; Count reports the number of stored entries
        /// instead.
        /// </summary>
        public int CfgCount { get; }

        public System.Collections.Generic.IReadOnlyDictionary<int, CUnionDonateCfg> Configs { get; }
        

        /// <summary>
        /// 配置表资源路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionDonate.bytes";

        /// <summary>
        /// 配置表文件名
        /// </summary>
        public const string FileName = "UnionDonate.bytes";
        
        private static CUnionDonate sInstance;

        public static CUnionDonate Instance
        {
            // CreateInstance runs once, on first access, and its result is cached in sInstance.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }
        
        public static CUnionDonateCfg I(int typeID)
        {
            // Returns null when the id is absent.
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
            // Swaps the cached table for a fresh load; old references keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }
}
