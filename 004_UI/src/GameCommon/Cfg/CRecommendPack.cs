/*
 * Loads the recommended pack table as a lazily created singleton. The constructor reads the root
 * message field by field: field 1 gives the row count, field 2 repeats map entries keyed by ID
 * with a nested CRecommendPackCfg, field 3 is BlackMarkTriggerId, and field 4 repeats map entries
 * whose value is a CListInt32InnerMessage list, collected into TaskIds. Both dictionaries are
 * built in locals and assigned to the properties only after the stream ends. The static helpers I,
 * Count and ContainsKey read Configs through Instance, which loads on first use, and Reload
 * rebuilds it.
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
    public sealed class CRecommendPack : ConfigBase<CRecommendPack, CRecommendPackCfg, int>, IConfig<CRecommendPackCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/RecommendPack.bytes";
        public const string FileName = "RecommendPack.bytes";
        
        #region 静态访问入口
        /// <summary>
        /// Null until Instance or Reload first builds it.
        /// </summary>
        private static CRecommendPack sInstance;

        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CRecommendPackCfg> Configs { get; }

        public int BlackMarkTriggerId { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> TaskIds { get; }

        #region 构造与初始化
        public CRecommendPack(CodedInputStream reader)
        {
            CfgCount = 0;
            var Configs = new Dictionary<int, CRecommendPackCfg>();

            BlackMarkTriggerId = 0;

            // TaskIds gets no pre-sizing; only Configs uses the count from field 1.
            var TaskIds = new Dictionary<int, CListInt32InnerMessage>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Example: if field 1 reads 40 before any entry, Configs is replaced by
                        // one with capacity 40. If it reads 0 or a negative number, or entries
                        // came first, the existing dictionary stays.
                        if (CfgCount > 0 && Configs.Count == 0)
                        {
                            Configs = new Dictionary<int, CRecommendPackCfg>(CfgCount);
                        }
                        break;
                    
                    case 18:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CRecommendPackCfg cfg = null;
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
                                            cfg = new CRecommendPackCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            // A repeated key makes Dictionary.Add throw, and an entry without
                            // field 2 stores a null row under its key.
                            Configs.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 24:
                        BlackMarkTriggerId = reader.ReadInt32();
                        break;
                    
                    case 34:
                        // Same entry layout as tag 18 (key in field 1, nested message in field 2),
                        // but the value is an int list message; a repeated key throws here too.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage cfg = null;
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
                                            cfg = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            TaskIds.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // Published only here, after the loop, so the property never exposes a partly filled
            // dictionary from this constructor.
            this.Configs = Configs;

            this.TaskIds = TaskIds;
        }
        
        /// <summary>
        /// 获取单例实例
        /// </summary>
        public static CRecommendPack Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 静态获取单条配置的便捷方法
        /// </summary>
        /// <param name="typeID">配置ID</param>
        /// <returns>配置项，不存在则返回null</returns>
        public static CRecommendPackCfg I(int typeID)
        {
            // Returns null rather than throwing when the ID is absent, so callers must check the
            // result.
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
        /// Replaces the cached instance; old references keep their old dictionaries.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
        #endregion
    }
}
