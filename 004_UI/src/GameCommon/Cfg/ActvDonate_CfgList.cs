/*
 * Loads the donate activity base table from a protobuf-encoded byte asset into a lazily created
 * singleton keyed by ID. The constructor reads an optional count that presizes the map and
 * repeated entries that pair an int ID with a row. The row constructor parses each row from the
 * same reader. Static accessors go through Instance, which loads from AssetPath on first use, and
 * Reload replaces the cached object.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 运营活动基础配置
    /// </summary>
    public sealed class CActvDonate : ConfigBase<CActvDonate, CActvDonateCfg, int>, IConfig<CActvDonateCfg, int>
    {
        /// <summary>
        /// 数据源路径
        /// </summary>
        public const string AssetPath = @"Assets/Res/Config/ProtoGen/ActvDonate.bytes";
        
        /// <summary>
        /// 原始数据文件名
        /// </summary>
        public const string FileName = @"ActvDonate.bytes";
        
        /// <summary>
        /// 单例
        /// </summary>
        private static CActvDonate sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
            
        /// <summary>
        /// 配置所有配置(/不包含被移除ID的)
        /// </summary>
        public IReadOnlyDictionary<int, CActvDonateCfg> Configs { get; }
            
        /// <summary>
        /// 构造列表索引
        /// </summary>
        /// <param name="reader"></param>
        public CActvDonate(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // A stream without any field still yields an object with an empty map.
            CfgCount = 0;
            var configs = new Dictionary<int, CActvDonateCfg>();
                
            uint tag;
            // ReadTag returns 0 at the end of the input or current limit, ending the loop; tags
            // are (field << 3) | wire type.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Field 1, varint: the row count. Example: 8 read before any row presizes the map
                // to 8; once rows exist, or for 0 or a negative value, the current map is kept.
                case 8:
                    CfgCount = reader.ReadInt32();
                    if (CfgCount > 0 && configs.Count == 0)
                    {
                        configs = new Dictionary<int, CActvDonateCfg>(CfgCount);
                    }
                    break;
                // Field 2, length-delimited (18): an entry with the ID in inner field 1 and the
                // row in inner field 2.
                case 18:
                {
                    // Parsing happens only when ReadMessageStart returns true, and that start is
                    // matched by ReadMessageEnd(false) after the inner loop.
                    if (reader.ReadMessageStart())
                    {
                        // A missing ID stores the row under 0, and a missing row stores null.
                        int key = 0;
                        CActvDonateCfg value = null;
                        uint innerTag;
                        while ((innerTag = reader.ReadTag()) != 0)
                        {
                            switch (innerTag)
                            {
                            case 8:
                                key = reader.ReadInt32();
                                break;
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    value = new CActvDonateCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Add throws on a duplicate ID, stopping the load.
                        configs.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                // Unknown top-level fields are skipped.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            
            Configs = configs;
        }
        
        /// <summary>
        /// 获取逻辑脚本
        /// </summary>
        /// <returns>ActvDonate</returns>
        public static CActvDonate Instance
        {
            // Loaded on first access and reused until Reload runs.
            get { return null != sInstance ? sInstance : (sInstance = CreateInstance(AssetPath)); }
        }
        
        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="typeID">类型ID</param>
        /// <returns>CActvDonateCfg</returns>
        public static CActvDonateCfg I(int typeID)
        {
            // Returns null when the ID is not present.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        
        /// <summary>
        /// 静态获取配置数量(仅只读)
        /// </summary>
        public static int Count
        {
            // Counts parsed rows, which may differ from CfgCount.
            get { return Instance.Configs.Count; }
        }
        
        /// <summary>
        /// 是否包含指定ID
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// 重新加载(数据会重置,请注意)
        /// </summary>
        public static void Reload()
        {
            // Callers holding the old object keep its data.
            sInstance = CreateInstance(AssetPath);
        }
    }
    
    /// <summary>
    /// 配置类
    /// </summary>
    public sealed class CActvDonateCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
    
        /// <summary>
        /// 物品配置组
        /// </summary>
        public int ItemGroup { get; }
    
        /// <summary>
        /// 个人奖励组
        /// </summary>
        public int PersonalReward { get; }
    
        /// <summary>
        /// 区服奖励组
        /// </summary>
        public int ServerReward { get; }
    
        /// <summary>
        /// 个人请求次数
        /// </summary>
        public int RequestCount { get; }
    
        /// <summary>
        /// 转赠积分
        /// </summary>
        public int GiveScore { get; }
    
        /// <summary>
        /// 额外增益
        /// </summary>
        public int AdditionBuff { get; }
        
        /// <summary>
        /// 构造列表节点
        /// </summary>
        /// <param name="reader"></param>
        public CActvDonateCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every property is read-only after construction, so zero is what a field the row
            // omits keeps.
            ID = 0;
            ItemGroup = 0;
            PersonalReward = 0;
            ServerReward = 0;
            RequestCount = 0;
            GiveScore = 0;
            AdditionBuff = 0;
                
            uint tag;
            // Seven varint fields (tags 8 to 56 in steps of 8) map to the properties in
            // declaration order; a repeated field keeps its last value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ItemGroup = reader.ReadInt32();
                        break;
                    case 24:
                        PersonalReward = reader.ReadInt32();
                        break;
                    case 32:
                        ServerReward = reader.ReadInt32();
                        break;
                    case 40:
                        RequestCount = reader.ReadInt32();
                        break;
                    case 48:
                        GiveScore = reader.ReadInt32();
                        break;
                    case 56:
                        AdditionBuff = reader.ReadInt32();
                        break;
                    // Unknown fields are skipped, so rows with extra data still load.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
