using System;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using UnityEngine;

namespace GameCommon.Cfg
{
    /// <summary>
    /// KVK赛季BP任务信息表
    /// </summary>
    public sealed class CActvKVKBPTask : ConfigBase<CActvKVKBPTask, CActvKVKBPTaskCfg, System.Int32>, IConfig<CActvKVKBPTaskCfg, System.Int32>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKVKBPTask.bytes";
        public const string FileName = "ActvKVKBPTask.bytes";
        private static CActvKVKBPTask sInstance;
        /// <summary>
        /// 配置项总数量
        /// 每次序列化配置的时候重写此值
        /// </summary>
        public int CfgCount { get; }
        /// <summary>
        /// 游戏配置映射
        /// </summary>
        public IReadOnlyDictionary<int, CActvKVKBPTaskCfg> Configs { get; }
        /// <summary>
        /// 分组信息
        /// </summary>
        public IReadOnlyDictionary<int, CTaskInfos> GroupInfos { get; }
        /// <summary>
        /// 通过流初始化配置数据
        /// </summary>
        /// <param name="reader"></param>
        public CActvKVKBPTask(CodedInputStream reader)
        {
            CfgCount = default;
            // The dictionary gets a real capacity only if the count arrives before any entry. If
            // an entry came first, the Count check keeps that entry instead of replacing the
            // dictionary.
            var cfgsDict = new Dictionary<int, CActvKVKBPTaskCfg>();
            var groupInfosDict = new Dictionary<int, CTaskInfos>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // A zero or negative count leaves the default dictionary in place, so a
                        // bad count never reaches the capacity constructor.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && cfgsDict.Count == 0)
                        {
                            cfgsDict = new Dictionary<int, CActvKVKBPTaskCfg>(CfgCount);
                        }
                        break;
                    // Tag 18 is field 2 with wire type 2, a length-delimited map entry holding key
                    // field 1 and value field 2.
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry missing its key is stored under 0, and one missing its
                            // value is stored as null.
                            int innerKey = default;
                            CActvKVKBPTaskCfg innerValue = default;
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
                                            innerValue = new CActvKVKBPTaskCfg(reader);
                                            // This pops the inner value's length limit so the
                                            // entry loop can see further entry fields.
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated key, so two entries with one ID make the
                            // whole table fail to load.
                            cfgsDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Tag 26 is field 3, the group index, decoded with the same entry layout as
                    // the configs.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int innerKey = default;
                            CTaskInfos innerValue = default;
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
                                            innerValue = new CTaskInfos(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            groupInfosDict.Add(innerKey, innerValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The tables are exposed only as read-only views, so callers cannot change the loaded
            // data.
            Configs = cfgsDict;
            GroupInfos = groupInfosDict;
        }
        /// <summary>
        /// 配置管理器
        /// </summary>
        public static CActvKVKBPTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// 配置获取
        /// </summary>
        public static CActvKVKBPTaskCfg I(System.Int32 typeID)
        {
            // A missing ID returns null rather than throwing, so callers must null-check the
            // result.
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
            // Reload replaces the instance. Anyone holding the old Instance or its Configs keeps
            // the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }
}
