/*
 * Loads the ship term group table from a protobuf asset into three read-only maps. The first holds
 * rows by ID; GroupIDs and GroupWeights each map an int key to a list message. All three fill in
 * one pass over the stream, each from its own repeated entry field, and are assigned only after
 * the stream is exhausted. Each entry is a nested message with its key in field 1 and its value in
 * field 2. Static members reach the row map through a lazily loaded cached instance that Reload
 * replaces.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermGroup : ConfigBase<CShipTermGroup, CShipTermGroupCfg, int>, IConfig<CShipTermGroupCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipTermGroup.bytes";
        public const string FileName = "ShipTermGroup.bytes";
        /// <summary>
        /// Cached table shared by all static members; null until first loaded.
        /// </summary>
        private static CShipTermGroup sInstance;
        
        #region 成员变量

        /// <summary>
        /// 字典长度
        /// </summary>
        public int CfgCount
        {
            get;
        }

        /// <summary>
        /// 字典
        /// </summary>
        public IReadOnlyDictionary<int, CShipTermGroupCfg> Configs
        {
            get;
        }

        /// <summary>
        /// Filled from field 3 of the asset. The static helpers do not read this map, so callers
        /// reach it through Instance.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIDs
        {
            get;
        }
        
        /// <summary>
        /// Filled from field 4 by the same entry decoding as GroupIDs, independently of it.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupWeights
        {
            get;
        }
        
        #endregion
        
        /// <summary>
        /// Top-level tags: 8 is the count (field 1, varint), and 18, 26 and 34 are length-delimited
        /// entries for fields 2, 3 and 4. Everything else is skipped.
        /// </summary>
        public CShipTermGroup(CodedInputStream reader)
        {
            CfgCount = default(int);
            var cache_Configs = new Dictionary<int, CShipTermGroupCfg>();
            var cache_GroupIDs = new Dictionary<int, CListInt32InnerMessage>();
            var cache_GroupWeights = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizing affects Configs only; GroupIDs and GroupWeights grow from
                        // default capacity. A count of 0 or below leaves the default dictionary in
                        // place.
                        if (CfgCount > 0 && cache_Configs.Count == 0)
                        {
                            cache_Configs = new Dictionary<int, CShipTermGroupCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CShipTermGroupCfg dicValue = default(CShipTermGroupCfg);
                            // The inner loop reuses tag and ends when ReadTag returns 0 at the
                            // entry's end. The outer loop then resumes with the next top-level
                            // tag.
                            while((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                    {
                                        dicKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        bool limit2 = reader.ReadMessageStart();
                                        if (limit2)
                                        {
                                            dicValue = new CShipTermGroupCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A missing key gives 0 and a missing row gives null; a repeated key
                            // throws from Add and aborts the whole load.
                            cache_Configs.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Same entry layout as the rows, but the value parsed is a
                    // CListInt32InnerMessage.
                    case 26:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CListInt32InnerMessage dicValue = default(CListInt32InnerMessage);
                            while((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                    {
                                        dicKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        bool limit2 = reader.ReadMessageStart();
                                        if (limit2)
                                        {
                                            dicValue = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Same key rules as Configs: an absent key maps to 0, and a repeated
                            // key throws.
                            cache_GroupIDs.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 4 entries, decoded exactly like field 3 but stored in GroupWeights.
                    case 34:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CListInt32InnerMessage dicValue = default(CListInt32InnerMessage);
                            while((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                    {
                                        dicKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        bool limit2 = reader.ReadMessageStart();
                                        if (limit2)
                                        {
                                            dicValue = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            cache_GroupWeights.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
            // The maps are published only after the whole stream is read. A throw mid-parse
            // escapes the constructor, so no half-filled table is returned.
            Configs = cache_Configs;
            GroupIDs = cache_GroupIDs;
            GroupWeights = cache_GroupWeights;
        }

        #region 静态方法

        /// <summary>
        /// Loads on first access and hands back the cached table afterward.
        /// </summary>
        public static CShipTermGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Searches Configs only and returns null for an unknown ID.
        /// </summary>
        public static CShipTermGroupCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }
        /// <summary>
        /// Number of rows in Configs, not of entries in the group maps.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Rebuilds from AssetPath; references taken earlier keep pointing at the old maps.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        
        #endregion
    }
}
