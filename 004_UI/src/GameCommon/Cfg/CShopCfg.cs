/*
 * Loads the shop table from a protobuf asset into a map of CShopCfgCfg rows and a second int-keyed
 * map of list messages, RefreshTypeInfo. One pass over the stream handles the count, the row
 * entries (field 2) and the RefreshTypeInfo entries (field 3). Each entry is a nested message with
 * the key in field 1 and the value in field 2. Static members read rows through a lazily loaded
 * instance cached in sInstance, and Reload replaces that instance.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShopCfg : ConfigBase<CShopCfg, CShopCfgCfg, int>, IConfig<CShopCfgCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShopCfg.bytes";
        public const string FileName = "ShopCfg.bytes";
        /// <summary>
        /// Cached table used by every static member.
        /// </summary>
        private static CShopCfg sInstance;
        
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
        public IReadOnlyDictionary<int, CShopCfgCfg> Configs
        {
            get;
        }

        /// <summary>
        /// Filled from field 3 of the asset; no static helper reads it, so it is reached through
        /// Instance.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> RefreshTypeInfo
        {
            get;
        }
        
        #endregion
        
        /// <summary>
        /// Tag 8 is the count, 18 a row entry and 26 a RefreshTypeInfo entry. Any other tag is
        /// skipped so the parse can continue past it.
        /// </summary>
        public CShopCfg(CodedInputStream reader)
        {
            CfgCount = default(int);
            var cache_Configs = new Dictionary<int, CShopCfgCfg>();
            var cache_RefreshTypeInfo = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the row map only, and only before the first row is added; a
                        // count of 0 or below changes nothing.
                        if (CfgCount > 0 && cache_Configs.Count == 0)
                        {
                            cache_Configs = new Dictionary<int, CShopCfgCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CShopCfgCfg dicValue = default(CShopCfgCfg);
                            // Reads key and row in any order until ReadTag returns 0 at the
                            // entry's end.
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
                                            dicValue = new CShopCfgCfg(reader);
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
                            // a repeated key throws.
                            cache_Configs.Add(dicKey, dicValue);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // RefreshTypeInfo entry: same nesting, with a CListInt32InnerMessage value.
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
                            // A repeated key throws here too, which aborts the whole load.
                            cache_RefreshTypeInfo.Add(dicKey, dicValue);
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
            // Both maps are published only after the stream is fully read.
            Configs = cache_Configs;
            RefreshTypeInfo = cache_RefreshTypeInfo;
        }

        #region 静态方法

        /// <summary>
        /// Loads on first access and then reuses the cached table.
        /// </summary>
        public static CShopCfg Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null instead of throwing when no row has that ID.
        /// </summary>
        public static CShopCfgCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }
        /// <summary>
        /// Counts rows in Configs, not entries in RefreshTypeInfo.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Reloads from AssetPath; earlier references keep the old maps.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        
        #endregion
    }
}
