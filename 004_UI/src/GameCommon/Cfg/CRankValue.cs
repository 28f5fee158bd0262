/*
 * Holds the rank value table as a lazily created singleton keyed by int ID. The constructor
 * decodes a protobuf root message: field 1 is the row count, field 2 repeats one map entry per
 * row, and field 3 is MaxID. Each entry nests a CRankValueCfg, which is decoded from the same
 * reader. The static helpers I, Count and ContainsKey all go through Instance, so whichever runs
 * first triggers the load, and Reload swaps in a freshly built instance.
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
    public sealed class CRankValue : ConfigBase<CRankValue, CRankValueCfg, int>, IConfig<CRankValueCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/RankValue.bytes";
        public const string FileName = "RankValue.bytes";
        
        #region 静态访问入口
        /// <summary>
        /// Cache behind Instance; it is null until the first access or Reload.
        /// </summary>
        private static CRankValue sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CRankValueCfg> Configs { get; }

        public int MaxID { get; }

        #region 构造与初始化
        public CRankValue(CodedInputStream reader)
        {
            CfgCount = 0;
            // This local shadows the Configs property; it is filled here and published to the
            // property only after the whole stream is read.
            var Configs = new Dictionary<int, CRankValueCfg>();

            MaxID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the dictionary only when no entry has arrived yet; if the
                        // count follows some entries, the existing dictionary is kept so those
                        // entries are not lost.
                        if (CfgCount > 0 && Configs.Count == 0)
                        {
                            Configs = new Dictionary<int, CRankValueCfg>(CfgCount);
                        }
                        break;
                    
                    case 18:
                        // The entry has its key in field 1 and its row in field 2. A missing key
                        // leaves 0 and a missing row leaves null, and the entry is still added.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CRankValueCfg cfg = null;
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
                                            cfg = new CRankValueCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same ID abort the whole load.
                            Configs.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 24:
                        MaxID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = Configs;
        }
        
        /// <summary>
        /// 获取单例实例
        /// </summary>
        public static CRankValue Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 静态获取单条配置的便捷方法
        /// </summary>
        /// <param name="typeID">配置ID</param>
        /// <returns>配置项，不存在则返回null</returns>
        public static CRankValueCfg I(int typeID)
        {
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
        /// Callers that kept a reference to the old instance keep seeing its data; only later calls
        /// through Instance see the rebuilt one.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
        #endregion
    }
}
