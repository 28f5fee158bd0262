using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK日常任务
    /// </summary>
    public sealed class CActvKvkTask : ConfigBase<CActvKvkTask, CActvKvkTaskCfg, System.Int32>, IConfig<CActvKvkTaskCfg, System.Int32>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKvkTask.bytes";
        public const string FileName = "ActvKvkTask.bytes";
        private static CActvKvkTask sInstance;
        /// <summary>
        /// 配置项总数量
        /// 每次序列化配置的时候重写此值
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 游戏配置映射
        /// </summary>
        public IReadOnlyDictionary<int, CActvKvkTaskCfg> Configs { get; }
        /// <summary>
        /// 分组索引任务Ids
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIds { get; }
        /// <summary>
        /// 通过流初始化配置数据
        /// </summary>
        /// <param name="reader"></param>
        public CActvKvkTask(CodedInputStream reader)
        {
            // The daily task table holds the configs plus a group index. Both throw on a repeated
            // key.
            CfgCount = default;
            var cfgsDict = new Dictionary<int, CActvKvkTaskCfg>();
            var groupIdsDict = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // The capacity is used only if the count precedes every entry and is
                        // positive.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && cfgsDict.Count == 0)
                        {
                            cfgsDict = new Dictionary<int, CActvKvkTaskCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CActvKvkTaskCfg innerValue = default;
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
                                            innerValue = new CActvKvkTaskCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate task ID throws and aborts the load.
                            cfgsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Field 3 holds, for each key, a list read by CListInt32InnerMessage.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key is stored as 0 and a missing list as null.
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
                            groupIdsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Assigned only after the stream is fully read.
            Configs = cfgsDict;
            GroupIds = groupIdsDict;
        }
        /// <summary>
        /// 配置管理器
        /// </summary>
        public static CActvKvkTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 配置获取
        /// </summary>
        public static CActvKvkTaskCfg I(System.Int32 typeID)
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
            // Earlier references keep the old data after a reload.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
