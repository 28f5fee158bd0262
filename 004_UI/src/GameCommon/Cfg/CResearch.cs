/*
 * Loads the research table and six lookup maps into a lazily created singleton. The constructor
 * walks the root message once: field 1 is the row count and field 2 holds ID-to-CResearchCfg
 * entries. Fields 3, 5 and 6 hold int-to-int maps (MaxLevels, ColInfos, TypeInfos), and fields 4,
 * 7 and 8 hold maps whose values are nested CCategoryTypeInfos, CResearchInfo and
 * CListInt32InnerMessage messages. Every map is built in a local and assigned to its property
 * after the loop. I, Count and ContainsKey query only Configs and go through Instance, which loads
 * on first use, and Reload rebuilds everything.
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
    public sealed class CResearch : ConfigBase<CResearch, CResearchCfg, int>, IConfig<CResearchCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/Research.bytes";
        public const string FileName = "Research.bytes";
        
        #region 静态访问入口
        /// <summary>
        /// Cached instance; it stays null until Instance or Reload builds it.
        /// </summary>
        private static CResearch sInstance;

        /// <summary>
        /// Holds the value of field 1 as read. It is used as a capacity hint and is not checked
        /// against the final number of entries in Configs.
        /// </summary>
        public int CfgCount { get; }

        public IReadOnlyDictionary<int, CResearchCfg> Configs { get; }

        /// <summary>
        /// Filled from field 3 entries, each with a key in entry field 1 and a value in entry field
        /// 2, both varint int32.
        /// </summary>
        public IReadOnlyDictionary<int, int> MaxLevels { get; }

        public IReadOnlyDictionary<int, CCategoryTypeInfos> CategoryInfos { get; }

        public IReadOnlyDictionary<int, int> ColInfos { get; }

        public IReadOnlyDictionary<int, int> TypeInfos { get; }

        public IReadOnlyDictionary<int, CResearchInfo> ResearchInfos { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos { get; }

        #region 构造与初始化
        public CResearch(CodedInputStream reader)
        {
            CfgCount = 0;
            // The locals below shadow the properties of the same names; the this. assignments
            // after the loop publish them.
            var Configs = new Dictionary<int, CResearchCfg>();

            var MaxLevels = new Dictionary<int, int>();

            var CategoryInfos = new Dictionary<int, CCategoryTypeInfos>();

            var ColInfos = new Dictionary<int, int>();

            var TypeInfos = new Dictionary<int, int>();

            var ResearchInfos = new Dictionary<int, CResearchInfo>();

            var GroupInfos = new Dictionary<int, CListInt32InnerMessage>();

            uint tag;
            // Each root tag is the field number times 8 plus the wire type. That gives 0 for the
            // count (8) and 2 for the length-delimited entries (18, 26, 34, 42, 50, 58, 66), so
            // each map is a repeated field from 2 through 8.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Capacity is applied only before the first entry lands; a count of 0 or
                        // less, or one that arrives after entries, keeps the current dictionary.
                        if (CfgCount > 0 && Configs.Count == 0)
                        {
                            Configs = new Dictionary<int, CResearchCfg>(CfgCount);
                        }
                        break;
                    
                    case 18:
                        // The entry loop ends when ReadTag returns 0 at the end of the entry
                        // message, and ReadMessageEnd is then called to close the entry opened by
                        // ReadMessageStart.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            // Stays null unless the entry contains field 2 and ReadMessageStart
                            // accepts it.
                            CResearchCfg cfg = null;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        // CResearchCfg's constructor consumes tags until the
                                        // nested message ends; ReadMessageEnd then closes that
                                        // nested scope before the entry loop continues.
                                        if (reader.ReadMessageStart())
                                        {
                                            cfg = new CResearchCfg(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            // Entries with no key go in under 0 and entries with no row go in as
                            // null. A second entry with the same key makes Dictionary.Add throw
                            // and stops the load.
                            Configs.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 26:
                        // Int-to-int entry: tag 8 is the key and tag 16 the value, both defaulting
                        // to 0. Example: an entry with key 101 and value 5 adds MaxLevels[101] =
                        // 5, while an entry carrying only the key adds MaxLevels[101] = 0.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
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
                            
                            MaxLevels.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 34:
                        // The value is a nested CCategoryTypeInfos decoded by its own constructor
                        // from the same reader, inside the scope opened by ReadMessageStart.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CCategoryTypeInfos cfg = null;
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
                                            cfg = new CCategoryTypeInfos(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            CategoryInfos.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 42:
                        // Same int-to-int layout as field 3, stored in ColInfos.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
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
                            
                            ColInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 50:
                        // Same int-to-int layout again, for TypeInfos; the field number here is 6
                        // (tag 50 = 6<<3 | 2).
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint contentTag;
                            while ((contentTag = reader.ReadTag()) != 0)
                            {
                                switch (contentTag)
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
                            
                            TypeInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 58:
                        // Field 7 entries carry a CResearchInfo value in their field 2; missing
                        // values are stored as null.
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            CResearchInfo cfg = null;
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
                                            cfg = new CResearchInfo(reader);
                                            reader.ReadMessageEnd();
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            
                            ResearchInfos.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    
                    case 66:
                        // Field 8 entries carry an int list message; a repeated key throws as in
                        // the other maps.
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
                            
                            GroupInfos.Add(key, cfg);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Unknown root fields are skipped, so data with extra fields still loads.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            // Published only after the stream is exhausted, together with the six other maps
            // below.
            this.Configs = Configs;

            this.MaxLevels = MaxLevels;

            this.CategoryInfos = CategoryInfos;

            this.ColInfos = ColInfos;

            this.TypeInfos = TypeInfos;

            this.ResearchInfos = ResearchInfos;

            this.GroupInfos = GroupInfos;
        }
        
        /// <summary>
        /// 获取单例实例
        /// </summary>
        public static CResearch Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// 静态获取单条配置的便捷方法
        /// </summary>
        /// <param name="typeID">配置ID</param>
        /// <returns>配置项，不存在则返回null</returns>
        public static CResearchCfg I(int typeID)
        {
            // Looks up only Configs; the other maps are read through Instance directly.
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
            // Triggers the lazy load like every static helper here, so the first call may read the
            // asset.
            return Instance.Configs.ContainsKey(typeID);
        }
        
        /// <summary>
        /// Rebuilds all seven maps from AssetPath; references to the previous instance still see
        /// the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
        #endregion
    }
}
