using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季奖励
    /// </summary>
    public sealed class CActvKvKWonderSeasonAward : ConfigBase<CActvKvKWonderSeasonAward, CActvKvKWonderSeasonAwardCfg, System.Int32>, IConfig<CActvKvKWonderSeasonAwardCfg, System.Int32>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKvKWonderSeasonAward.bytes";
        public const string FileName = "ActvKvKWonderSeasonAward.bytes";
        private static CActvKvKWonderSeasonAward sInstance;
        /// <summary>
        /// 配置项总数量
        /// 每次序列化配置的时候重写此值
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 游戏配置映射
        /// </summary>
        public IReadOnlyDictionary<int, CActvKvKWonderSeasonAwardCfg> Configs { get; }
        /// <summary>
        /// 索引
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfo { get; }
        /// <summary>
        /// 通过流初始化配置数据
        /// </summary>
        /// <param name="reader"></param>
        public CActvKvKWonderSeasonAward(CodedInputStream reader)
        {
            // Holds the configs plus a list index in field 3. Both throw on a duplicate key.
            CfgCount = default;
            var cfgsDict = new Dictionary<int, CActvKvKWonderSeasonAwardCfg>();
            var groupInfoDict = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // The capacity only applies when the count is positive and comes before
                        // any entry.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && cfgsDict.Count == 0)
                        {
                            cfgsDict = new Dictionary<int, CActvKvKWonderSeasonAwardCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CActvKvKWonderSeasonAwardCfg innerValue = default;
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
                                            innerValue = new CActvKvKWonderSeasonAwardCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate ID throws and the award table fails to load.
                            cfgsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Field 3's lists are kept as read. Their order and content are not checked
                    // against the configs.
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
                            groupInfoDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Assigned after the full read.
            Configs = cfgsDict;
            GroupInfo = groupInfoDict;
        }
        /// <summary>
        /// 配置管理器
        /// </summary>
        public static CActvKvKWonderSeasonAward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 配置获取
        /// </summary>
        public static CActvKvKWonderSeasonAwardCfg I(System.Int32 typeID)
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
            // Old references keep the previous data after a reload.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
