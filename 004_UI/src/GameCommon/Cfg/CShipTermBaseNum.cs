/*
 * Loads a table of CShipTermBaseNumCfg rows from a protobuf-encoded asset and serves lookups by
 * int ID through static members. The constructor walks the top-level fields of the stream. A count
 * field pre-sizes the dictionary. Each repeated entry message holds a key and a nested row, and
 * CShipTermBaseNumCfg parses that row itself. Instance loads the asset on first use through
 * CreateInstance and caches it in sInstance; I, Count and ContainsKey all read through that cached
 * object, and Reload swaps in a fresh one.
 */
using System.Collections.Generic;

using GARBEZO.Google.Protobuf;

using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CShipTermBaseNum : ConfigBase<CShipTermBaseNum, CShipTermBaseNumCfg, int>, IConfig<CShipTermBaseNumCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ShipTermBaseNum.bytes";
        public const string FileName = "ShipTermBaseNum.bytes";
        /// <summary>
        /// Cached table shared by every static member; it stays null until Instance or Reload first
        /// assigns it.
        /// </summary>
        private static CShipTermBaseNum sInstance;
        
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
        public IReadOnlyDictionary<int, CShipTermBaseNumCfg> Configs
        {
            get;
        }

        #endregion
        
        /// <summary>
        /// Tags follow the protobuf wire layout, which is the field number shifted left three bits
        /// plus the wire type. So 8 is field 1 as a varint and 18 is field 2 as a length-delimited
        /// block. Any other tag is skipped, so extra fields in the data do not stop the parse.
        /// </summary>
        public CShipTermBaseNum(CodedInputStream reader)
        {
            CfgCount = default(int);
            var cache_Configs = new Dictionary<int, CShipTermBaseNumCfg>();
            uint tag;
            while((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes only when the count is positive and no entry has been added
                        // yet. For example, a count of 40 read first gives capacity 40, while a
                        // count read after entries keeps the already filled dictionary.
                        if (CfgCount > 0 && cache_Configs.Count == 0)
                        {
                            cache_Configs = new Dictionary<int, CShipTermBaseNumCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        bool limit = reader.ReadMessageStart();
                        if (limit)
                        {
                            int dicKey = default(int);
                            CShipTermBaseNumCfg dicValue = default(CShipTermBaseNumCfg);
                            // Reads the entry's own fields until ReadTag returns 0 at the end of
                            // the nested message, so key and row may arrive in either order.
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
                                            dicValue = new CShipTermBaseNumCfg(reader);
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
                            // An entry without a key field is stored under 0, and one without a
                            // row stores null. A key seen twice makes Dictionary.Add throw.
                            cache_Configs.Add(dicKey, dicValue);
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
            Configs = cache_Configs;
        }

        #region 静态方法

        /// <summary>
        /// The asset is loaded on first access; later reads reuse the cached table until Reload
        /// runs.
        /// </summary>
        public static CShipTermBaseNum Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null rather than throwing when the ID has no row.
        /// </summary>
        public static CShipTermBaseNumCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }
        /// <summary>
        /// Counts rows actually stored, which can differ from the CfgCount value read from the
        /// data.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }
        /// <summary>
        /// Replaces the cached table; callers still holding the old instance or its rows keep
        /// seeing the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
        
        #endregion
    }
}
