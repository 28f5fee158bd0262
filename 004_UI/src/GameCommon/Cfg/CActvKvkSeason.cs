using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季活动全局配置
    /// </summary>
    public sealed class CActvKvkSeason : ConfigBase<CActvKvkSeason, CActvKvkSeasonCfg, System.Int32>, IConfig<CActvKvkSeasonCfg, System.Int32>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKvkSeason.bytes";
        public const string FileName = "ActvKvkSeason.bytes";
        private static CActvKvkSeason sInstance;
        /// <summary>
        /// 配置项总数量
        /// 每次序列化配置的时候重写此值
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 游戏配置映射
        /// </summary>
        public IReadOnlyDictionary<int, CActvKvkSeasonCfg> Configs { get; }
        /// <summary>
        /// 活动构成 内容Id-活动id
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        /// <summary>
        /// 赛季日程 赛季id-活动id
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> MainScheduleIds { get; }
        /// <summary>
        /// KVK奇观活动ID
        /// </summary>
        public IReadOnlyDictionary<int, int> KvkWonderActivityCfgIds { get; }
        /// <summary>
        /// 通过流初始化配置数据
        /// </summary>
        /// <param name="reader"></param>
        public CActvKvkSeason(CodedInputStream reader)
        {
            // Besides the configs this table holds three indexes. Each is filled only from its own
            // field number, and each throws on a repeated key.
            CfgCount = default;
            var cfgsDict = new Dictionary<int, CActvKvkSeasonCfg>();
            var contentIndexIdsDict = new Dictionary<int, CListInt32InnerMessage>();
            var mainScheduleIdsDict = new Dictionary<int, CListInt32InnerMessage>();
            var kvkWonderActivityCfgIdsDict = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // The count is used as a capacity only when no config entry has been read
                        // yet.
                        if (CfgCount > 0 && cfgsDict.Count == 0)
                        {
                            cfgsDict = new Dictionary<int, CActvKvkSeasonCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CActvKvkSeasonCfg innerValue = default;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        innerKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            innerValue = new CActvKvkSeasonCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated ID throws here and the whole season table fails to load.
                            cfgsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CListInt32InnerMessage innerValue = default;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        innerKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            innerValue = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            contentIndexIdsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Tag 34 is field 4, the schedule index. It has the same entry layout as field
                    // 3 but fills a separate dictionary.
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CListInt32InnerMessage innerValue = default;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        innerKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            innerValue = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            mainScheduleIdsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Tag 42 is field 5, a map of int to int. Its value is a plain varint under
                    // tag 16, not a nested message.
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key or value is stored as 0.
                            int key = default;
                            int value = default;
                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws here.
                            kvkWonderActivityCfgIdsDict.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // All four tables are assigned only after the whole stream is read, so a throw leaves
            // no partly loaded instance.
            Configs = cfgsDict;
            ContentIndexIds = contentIndexIdsDict;
            MainScheduleIds = mainScheduleIdsDict;
            KvkWonderActivityCfgIds = kvkWonderActivityCfgIdsDict;
        }
        /// <summary>
        /// 配置管理器
        /// </summary>
        public static CActvKvkSeason Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 配置获取
        /// </summary>
        public static CActvKvkSeasonCfg I(System.Int32 typeID)
        {
            // Returns null for an unknown ID.
            if (!Instance.Configs.TryGetValue(typeID, out var val))
            {
                return null;
            }
            return val;
        }
        /// <summary>
        /// 配置数量
        /// </summary>
        public static int Count => Instance.Configs.Count;
        /// <summary>
        /// 配置是否存在
        /// </summary>
        public static bool ContainsKey(System.Int32 typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// 重新加载
        /// </summary>
        public static void Reload()
        {
            // Reload swaps in a fresh instance. References taken earlier still point at the old
            // tables.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
