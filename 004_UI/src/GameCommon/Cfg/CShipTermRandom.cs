/*
 * Loads the ship term random table from a protobuf asset into a map of CShipTermRandomCfg rows and
 * two more int-keyed maps of list messages. A single loop over the stream dispatches each
 * top-level tag to the count, to a row entry, or to one of the two list-map entries. Every entry
 * is a small nested message whose key is field 1 and whose value is field 2. The finished maps are
 * published at the end of the constructor, and static members read the row map through a lazily
 * cached instance.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermRandom : ConfigBase<CShipTermRandom, CShipTermRandomCfg, int>, IConfig<CShipTermRandomCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipTermRandom.bytes";
        public const string FileName = "ShipTermRandom.bytes";
        /// <summary>
        /// Cache behind Instance; Reload overwrites it.
        /// </summary>
        private static CShipTermRandom sInstance;
        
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
        public IReadOnlyDictionary<int, CShipTermRandomCfg> Configs
        {
            get;
        }

        /// <summary>
        /// Built from field 3 entries; it is reachable only through Instance, since no static
        /// helper reads it.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIDs
        {
            get;
        }
        
        /// <summary>
        /// Built from field 4 entries with the same key and value layout as GroupIDs.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupWeights
        {
            get;
        }
        
        #endregion
        
        /// <summary>
        /// Tag 8 sets the count, 18 adds a row, 26 adds to GroupIDs and 34 adds to GroupWeights.
        /// Other tags are passed to SkipLastField.
        /// </summary>
        public CShipTermRandom(CodedInputStream reader)
        {
            CfgCount = default(int);
            var cache_Configs = new Dictionary<int, CShipTermRandomCfg>();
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
                        // Only Configs is pre-sized; for example, a count of 25 read before any
                        // row gives capacity 25.
                        if (CfgCount > 0 && cache_Configs.Count == 0)
                        {
                            cache_Configs = new Dictionary<int, CShipTermRandomCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CShipTermRandomCfg dicValue = default(CShipTermRandomCfg);
                            // Walks the entry until ReadTag returns 0 at its end; the shared tag
                            // variable then carries on in the outer loop.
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
                                            dicValue = new CShipTermRandomCfg(reader);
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
                            // A missing key stores the row under 0, a missing row stores null, and
                            // a repeated key makes Add throw.
                            cache_Configs.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // List-map entry: same nesting as a row entry, with a CListInt32InnerMessage
                    // as its value.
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
                            // The same key rules as Configs apply here, including the throw on a
                            // repeated key.
                            cache_GroupIDs.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Field 4 entries, parsed identically and routed to GroupWeights.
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
                            // A repeated key throws from Add here as well.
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
            // All three maps are assigned together once the stream is exhausted.
            Configs = cache_Configs;
            GroupIDs = cache_GroupIDs;
            GroupWeights = cache_GroupWeights;
        }

        #region 静态方法

        /// <summary>
        /// The first access loads from AssetPath through CreateInstance and caches the result.
        /// </summary>
        public static CShipTermRandom Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Looks up rows only and returns null when the ID is absent.
        /// </summary>
        public static CShipTermRandomCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }
        /// <summary>
        /// Counts stored rows, which may differ from CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Swaps in a freshly loaded table; objects fetched before still hold old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        
        #endregion
    }
}
