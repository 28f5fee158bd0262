using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季奖励
    /// </summary>
    public sealed class CActvKvKWonder : ConfigBase<CActvKvKWonder, CActvKvKWonderCfg, System.Int32>, IConfig<CActvKvKWonderCfg, System.Int32>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKvKWonder.bytes";
        public const string FileName = "ActvKvKWonder.bytes";
        private static CActvKvKWonder sInstance;
        /// <summary>
        /// 配置项总数量
        /// 每次序列化配置的时候重写此值
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 游戏配置映射
        /// </summary>
        public IReadOnlyDictionary<int, CActvKvKWonderCfg> Configs { get; }
        /// <summary>
        /// 通过流初始化配置数据
        /// </summary>
        /// <param name="reader"></param>
        public CActvKvKWonder(CodedInputStream reader)
        {
            // Only fields 1 and 2 are read. Every other top-level field is skipped.
            CfgCount = default;
            var cfgsDict = new Dictionary<int, CActvKvKWonderCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // A positive count arriving first sets the capacity. Otherwise the default
                        // dictionary is kept.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && cfgsDict.Count == 0)
                        {
                            cfgsDict = new Dictionary<int, CActvKvKWonderCfg>(CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CActvKvKWonderCfg innerValue = default;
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
                                            innerValue = new CActvKvKWonderCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated ID throws, and an entry without a value is stored as
                            // null.
                            cfgsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Assigned once the stream ends.
            Configs = cfgsDict;
        }
        /// <summary>
        /// 配置管理器
        /// </summary>
        public static CActvKvKWonder Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 配置获取
        /// </summary>
        public static CActvKvKWonderCfg I(System.Int32 typeID)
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
