/*
 * Loads the donate personal reward table from a protobuf-encoded byte asset into a lazily created
 * singleton that maps IDs to rows and keeps two group-keyed indexes. The constructor walks the
 * top-level fields in whatever order they arrive. An optional count presizes the row map, row
 * entries are parsed by the row constructor on the shared reader, and two kinds of group entries
 * each map an int key to an inner list message. Static accessors all route through Instance, so
 * the first call loads from AssetPath via CreateInstance and Reload replaces the cached object.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 捐赠个人奖励配置表
    /// </summary>
    public sealed class CActvDonatePersonalReward : ConfigBase<CActvDonatePersonalReward, CActvDonatePersonalRewardCfg, int>, IConfig<CActvDonatePersonalRewardCfg, int>
    {
        /// <summary>
        /// 数据源路径
        /// </summary>
        public const string AssetPath = @"Assets/Res/Config/ProtoGen/ActvDonatePersonalReward.bytes";
        
        /// <summary>
        /// 原始数据文件名
        /// </summary>
        public const string FileName = @"ActvDonatePersonalReward.bytes";
        
        /// <summary>
        /// 单例
        /// </summary>
        private static CActvDonatePersonalReward sInstance;
        
        /// <summary>
        /// 配置数量
        /// </summary>
        public int CfgCount { get; }
            
        /// <summary>
        /// 配置所有配置(/不包含被移除ID的)
        /// </summary>
        public IReadOnlyDictionary<int, CActvDonatePersonalRewardCfg> Configs { get; }
        
        /// <summary>
        /// 根据奖励组获取配置的积分要求集
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Scores { get; }
        
        /// <summary>
        /// 根据奖励组获取配置的ID集
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2IDs { get; }
            
        /// <summary>
        /// 构造列表索引
        /// </summary>
        /// <param name="reader"></param>
        public CActvDonatePersonalReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // The empty starting maps mean a stream without some field still produces a usable
            // object.
            CfgCount = 0;
            var configs = new Dictionary<int, CActvDonatePersonalRewardCfg>();
            var group2Scores = new Dictionary<int, CListInt32InnerMessage>();
            var group2IDs = new Dictionary<int, CListInt32InnerMessage>();
                
            uint tag;
            // The loop ends when ReadTag returns 0 at the end of the input or current limit; each
            // tag packs field number and wire type as (field << 3) | type.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                // Field 1, varint: the declared row count. Example: 25 read first swaps in a map
                // presized to 25. If rows were already parsed, or the count is 0 or negative, the
                // map is kept so no rows are lost.
                case 8:
                    CfgCount = reader.ReadInt32();
                    if (CfgCount > 0 && configs.Count == 0)
                    {
                        configs = new Dictionary<int, CActvDonatePersonalRewardCfg>(CfgCount);
                    }
                    break;
                // Field 2, length-delimited (18): a row entry; its inner field 1 is the ID and its
                // inner field 2 the row message.
                case 18:
                {
                    // The entry is read only when ReadMessageStart returns true, and each such
                    // start is matched by ReadMessageEnd(false) after the inner loop.
                    if (reader.ReadMessageStart())
                    {
                        // Missing inner fields leave the defaults, storing key 0 or a null row.
                        int key = 0;
                        CActvDonatePersonalRewardCfg value = null;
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
                                    // The row constructor reads the nested row from the shared
                                    // reader, so this loop resumes right after it.
                                    value = new CActvDonatePersonalRewardCfg(reader);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }
                        // Add throws if an ID repeats, aborting the load instead of overwriting.
                        configs.Add(key, value);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                }
                    // Field 3, length-delimited (26): group entries whose value is a list message,
                    // stored in Group2Scores.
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
                            // A repeated group key throws; an entry without a value is stored as
                            // null.
                            group2Scores.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 4, length-delimited (34): group entries stored in Group2IDs, built
                    // with the same layout as field 3.
                    case 34:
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
                            // Duplicate keys throw here too.
                            group2IDs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                // Unrecognized fields are skipped so extra data does not stop loading.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            
            // The maps are assigned only after the whole stream is read.
            Configs = configs;
            Group2Scores = group2Scores;
            Group2IDs = group2IDs;
        }
        
        /// <summary>
        /// 获取逻辑脚本
        /// </summary>
        /// <returns>ActvDonatePersonalReward</returns>
        public static CActvDonatePersonalReward Instance
        {
            // Lazily created and cached until Reload runs.
            get { return null != sInstance ? sInstance : (sInstance = CreateInstance(AssetPath)); }
        }
        
        /// <summary>
        /// 获取配置
        /// </summary>
        /// <param name="typeID">类型ID</param>
        /// <returns>CActvDonatePersonalRewardCfg</returns>
        public static CActvDonatePersonalRewardCfg I(int typeID)
        {
            // Returns null for an unknown ID.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        
        /// <summary>
        /// 静态获取配置数量(仅只读)
        /// </summary>
        public static int Count
        {
            // Counts parsed rows, which may differ from the CfgCount read from the data.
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
            // Replaces only the cached reference; objects fetched earlier keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
    
    /// <summary>
    /// 配置类
    /// </summary>
    public sealed class CActvDonatePersonalRewardCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
    
        /// <summary>
        /// 个人奖励组
        /// </summary>
        public int RewardGroup { get; }
    
        /// <summary>
        /// 积分要求
        /// </summary>
        public int ScoreCondition { get; }
    
        /// <summary>
        /// 奖励
        /// </summary>
        public int Reward { get; }
        
        /// <summary>
        /// 构造列表节点
        /// </summary>
        /// <param name="reader"></param>
        public CActvDonatePersonalRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every property is read-only after construction, so a field the row leaves out stays
            // at zero.
            ID = 0;
            RewardGroup = 0;
            ScoreCondition = 0;
            Reward = 0;
                
            uint tag;
            // Varint fields 1 to 4 (tags 8, 16, 24, 32) fill the properties; a repeated field
            // keeps its last value and unknown fields are skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        RewardGroup = reader.ReadInt32();
                        break;
                    case 24:
                        ScoreCondition = reader.ReadInt32();
                        break;
                    case 32:
                        Reward = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
