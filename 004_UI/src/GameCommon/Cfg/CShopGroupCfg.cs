/*
 * Loads the shop group table from a protobuf asset into a map of CShopGroupCfgCfg rows and a plain
 * int-to-int map, ShopItemType2ShopID. One loop over the stream handles the count (field 1), the
 * row entries (field 2) and the int pairs (field 3). Each entry is a nested message with its key
 * in field 1 and its value in field 2. Static members reach the rows through a lazily loaded
 * cached instance, and Reload replaces it.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShopGroupCfg : ConfigBase<CShopGroupCfg, CShopGroupCfgCfg, int>, IConfig<CShopGroupCfgCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShopGroupCfg.bytes";
        public const string FileName = "ShopGroupCfg.bytes";
        /// <summary>
        /// Cached table shared by the static members; null until first loaded.
        /// </summary>
        private static CShopGroupCfg sInstance;
        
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
        public IReadOnlyDictionary<int, CShopGroupCfgCfg> Configs
        {
            get;
        }

        /// <summary>
        /// Filled from field 3; the static helpers do not use it, so callers read it through
        /// Instance.
        /// </summary>
        public IReadOnlyDictionary<int, int> ShopItemType2ShopID
        {
            get;
        }
        
        #endregion
        
        /// <summary>
        /// Tag 8 is the count, 18 a row entry and 26 an int pair entry. Other tags are skipped.
        /// </summary>
        public CShopGroupCfg(CodedInputStream reader)
        {
            CfgCount = default(int);
            var cache_Configs = new Dictionary<int, CShopGroupCfgCfg>();
            var cache_ShopItemType2ShopID = new Dictionary<int, int>();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes only the row map, and only when the count is positive and no
                        // row has been added yet.
                        if (CfgCount > 0 && cache_Configs.Count == 0)
                        {
                            cache_Configs = new Dictionary<int, CShopGroupCfgCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CShopGroupCfgCfg dicValue = default(CShopGroupCfgCfg);
                            // Reads the entry until ReadTag returns 0 at its end, so key and row
                            // may come in either order.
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
                                            dicValue = new CShopGroupCfgCfg(reader);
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
                            // a repeated key throws from Add.
                            cache_Configs.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Int pair entry: unlike the other maps, its value is a bare varint, not a
                    // nested message.
                    case 26:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            int dicValue = default(int);
                            // Inner tag 8 is the key and tag 16 the value (field 2, varint). A
                            // pair with no value field maps its key to 0.
                            while((tag = reader.ReadTag()) != 0)
                            {
                                switch (tag)
                                {
                                    case 8:
                                    {
                                        dicKey = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        dicValue = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated key throws, which aborts the load.
                            cache_ShopItemType2ShopID.Add(dicKey, dicValue);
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
            // Both maps are published once the stream is exhausted.
            Configs = cache_Configs;
            ShopItemType2ShopID = cache_ShopItemType2ShopID;
        }

        #region 静态方法

        /// <summary>
        /// The first access loads from AssetPath; later accesses return the cached table.
        /// </summary>
        public static CShopGroupCfg Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an ID that has no row.
        /// </summary>
        public static CShopGroupCfgCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }
        /// <summary>
        /// Counts rows in Configs, not pairs in ShopItemType2ShopID.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Swaps in a new table; objects fetched earlier still hold old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        
        #endregion
    }
}
