/*
 * Loads the daily rank reward table from a protobuf-encoded byte asset into a lazily created
 * singleton, then serves lookups by ID. The outer constructor walks the top-level fields in
 * whatever order they arrive. An optional count presizes the ID map, repeated entries pair an int
 * ID with a row, and repeated score-group entries pair an int key with an inner list message. Rows
 * are parsed by the row constructor on the same reader. Every static accessor goes through
 * Instance, so the first lookup loads from AssetPath via CreateInstance, and Reload swaps in a
 * freshly loaded object.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 每日排名奖励
    /// </summary>
    public sealed class CActvDailyRankReward : ConfigBase<CActvDailyRankReward, CActvDailyRankRewardCfg, int>, IConfig<CActvDailyRankRewardCfg, int>
    {
        /// <summary>
        /// 数据源路径
        /// </summary>
        public const string AssetPath = @"Assets/Res/Config/ProtoGen/ActvDailyRankReward.bytes";
        
        /// <summary>
        /// 原始数据文件名
        /// </summary>
        public const string FileName = @"ActvDailyRankReward.bytes";
        
        /// <summary>
        /// 单例
        /// </summary>
        private static CActvDailyRankReward sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
            
        /// <summary>
        /// 配置所有配置(/不包含被移除ID的)
        /// </summary>
        public IReadOnlyDictionary<int, CActvDailyRankRewardCfg> Configs { get; }
        
        /// <summary>
        /// 根据积分组获取配置的ID集
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ScoreGroup2IDs { get; }
            
        /// <summary>
        /// 构造列表索引
        /// </summary>
        /// <param name="reader"></param>
        public CActvDailyRankReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Everything starts at zero or empty, so a stream that lacks any of the fields still
            // produces an object with empty maps rather than nulls.
            CfgCount = 0;
            var configs = new Dictionary<int, CActvDailyRankRewardCfg>();
            var scoreGroup2IDs = new Dictionary<int, CListInt32InnerMessage>();
                
            uint tag;
            // ReadTag yields 0 once the input or the current limit is exhausted, which ends the
            // loop; each tag is (field number << 3) | wire type.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Field 1, varint: the declared row count. Example: a count of 40 arriving before
                // any row replaces the empty map with one presized to 40. If rows were already
                // added, or the count is 0 or negative, the existing map is kept, so no parsed
                // rows are lost.
                case 8:
                    CfgCount = reader.ReadInt32();
                    if (CfgCount > 0 && configs.Count == 0)
                    {
                        configs = new Dictionary<int, CActvDailyRankRewardCfg>(CfgCount);
                    }
                    break;
                // Field 2, length-delimited (2 << 3 | 2 = 18): one map entry whose own field 1 is
                // the int ID and whose field 2 is the nested row message.
                case 18:
                {
                    // The entry is parsed only when ReadMessageStart returns true, and each
                    // successful start is closed by a matching ReadMessageEnd(false) once the
                    // entry's fields are consumed.
                    if (reader.ReadMessageStart())
                    {
                        // These defaults survive when the entry omits a field: a missing ID is
                        // stored as key 0 and a missing row as a null value.
                        int key = 0;
                        CActvDailyRankRewardCfg value = null;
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
                                    // The row constructor reads from this same reader until its
                                    // own tag loop sees 0, so parsing resumes right after the row.
                                    value = new CActvDailyRankRewardCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Dictionary.Add throws on a repeated key, so two entries with the same ID
                        // abort loading instead of one replacing the other.
                        configs.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                    // Field 3, length-delimited (3 << 3 | 2 = 26): score-group entries with the
                    // same key/value layout as the rows, but the value is the inner list message.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage value = null;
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
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated score-group key also throws here; a group entry without a
                            // value is stored as null.
                            scoreGroup2IDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                // Unrecognized fields are skipped, so data carrying extra fields still loads.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            
            // The maps are published only after the whole stream has been read, so a failed load
            // leaves no partly filled object assigned.
            Configs = configs;
            ScoreGroup2IDs = scoreGroup2IDs;
        }
        
        /// <summary>
        /// 获取逻辑脚本
        /// </summary>
        /// <returns>ActvDailyRankReward</returns>
        public static CActvDailyRankReward Instance
        {
            // Created on first access and cached; later calls reuse the same object until Reload
            // replaces it.
            get { return null != sInstance ? sInstance : (sInstance = CreateInstance(AssetPath)); }
        }
        
        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="typeID">类型ID</param>
        /// <returns>CActvDailyRankRewardCfg</returns>
        public static CActvDailyRankRewardCfg I(int typeID)
        {
            // Returns null rather than throwing when the ID is absent, so callers must check the
            // result.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        
        /// <summary>
        /// 静态获取配置数量(仅只读)
        /// </summary>
        public static int Count
        {
            // Counts rows actually parsed, which can differ from CfgCount, the count value read
            // from the data.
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
            // Only the cached reference changes; code that kept the previous object or rows taken
            // from it keeps seeing the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
    
    /// <summary>
    /// 配置类
    /// </summary>
    public sealed class CActvDailyRankRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
    
        /// <summary>
        /// 分数组
        /// </summary>
        public int ScoreGroup { get; }
    
        /// <summary>
        /// 目标积分
        /// </summary>
        public int AimScore { get; }
    
        /// <summary>
        /// 奖励
        /// </summary>
        public int Reward { get; }
    
        /// <summary>
        /// 客户端参数
        /// </summary>
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Value { get; }
        
        
        /// <summary>
        /// 构造列表节点
        /// </summary>
        /// <param name="reader"></param>
        public CActvDailyRankRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Each property is read-only after construction, so every value has to be set inside
            // this constructor; zero stands in for any field the row omits.
            ID = 0;
            ScoreGroup = 0;
            AimScore = 0;
            Reward = 0;
            Value = 0;
                
            uint tag;
            // Fields 1 to 5 are varints (tags 8, 16, 24, 32, 40); a field that appears twice keeps
            // its last value.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        ScoreGroup = reader.ReadInt32();
                        break;
                    case 24:
                        AimScore = reader.ReadInt32();
                        break;
                    case 32:
                        Reward = reader.ReadInt32();
                        break;
                    case 40:
                        Value = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
