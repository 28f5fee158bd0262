/*
 * Loads the reward table into a lazily created singleton. Its constructor reads a root message
 * where field 1 is the row count and field 2 repeats entries mapping an ID to a nested CRewardCfg
 * row. Field 3 repeats entries mapping an int key to a nested CAllRewardInfos, collected in
 * RewardInfos. Both maps are built in locals and assigned to the properties after the last tag.
 * The static helpers I, Count and ContainsKey work on Configs through Instance, which builds the
 * table on first use, and Reload replaces it.
 */
using System.Collections.Generic;
using GameCommon;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 静态配置类，全局访问入口
    /// </summary>
    public sealed class CReward : ConfigBase<CReward, CRewardCfg, int>, IConfig<CRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Reward.bytes";
        public const string FileName = "Reward.bytes";
        
        #region 静态访问入口
        /// <summary>
        /// Null until Instance or Reload first assigns it.
        /// </summary>
        private static CReward sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CRewardCfg> Configs { get; }

        public IReadOnlyDictionary<int, CAllRewardInfos> RewardInfos { get; }

        #region 构造与初始化
        public CReward(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs = new Dictionary<int, CRewardCfg>();

            // RewardInfos is never pre-sized; only Configs uses CfgCount.
            var RewardInfos = new Dictionary<int, CAllRewardInfos>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Example: a count of 500 read before any entry makes Configs a new
                        // dictionary with room for 500. The same count after entries, or a count
                        // of 0, changes nothing.
                        if (CfgCount > 0 && Configs.Count == 0)
                        {
                            Configs = new Dictionary<int, CRewardCfg>(CfgCount);
                        }
                        break;
                    
                    case 18:
                        // Each entry is its own message: tag 8 holds the key and tag 18 the nested
                        // row. The inner loop ends when ReadTag returns 0 at the entry's end.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CRewardCfg cfg = null;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            cfg = new CRewardCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            // A missing key means key 0 and a missing row means a null value; a
                            // duplicate key makes Dictionary.Add throw.
                            Configs.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 26:
                        // Field 3 entries (tag 26) follow the same key and nested-value layout,
                        // with CAllRewardInfos decoding the value.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CAllRewardInfos cfg = null;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            cfg = new CAllRewardInfos(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            RewardInfos.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // Assigned once after the loop; the properties have no setter outside the constructor.
            this.Configs = Configs;

            this.RewardInfos = RewardInfos;
        }
        
        /// <summary>
        /// 获取单例实例
        /// </summary>
        public static CReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 静态获取单条配置的便捷方法
        /// </summary>
        /// <param name="typeID">配置ID</param>
        /// <returns>配置项，不存在则返回null</returns>
        public static CRewardCfg I(int typeID)
        {
            // Returns null for an unknown ID instead of throwing.
            return Instance.Configs.TryGetValue(typeID, out var config) ? config : null;
        }


        /// <summary>
        /// 只读配置数量
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 是否包含指定配置
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Rebuilds from AssetPath; any reference to the previous instance still holds the old
        /// maps.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
        #endregion
    }
}
