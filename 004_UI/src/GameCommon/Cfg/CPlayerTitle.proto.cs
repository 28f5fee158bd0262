//此文件由工具自动生成，请勿直接修改。
using GARBEZO;
using System.Collections.Generic;
using GameCommon.Pool;
using IEnumerable = System.Collections.IEnumerable;
using IEnumerator = System.Collections.IEnumerator;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 海盗头衔配置表
    /// </summary>
    public sealed class CPlayerTitle : ConfigBase<CPlayerTitle, CPlayerTitleCfg, int>, IConfig<CPlayerTitleCfg, int>
    {
        /// <summary>
        /// Path that both Instance and Reload load from.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PlayerTitle.bytes";
        public const string FileName = "PlayerTitle.bytes";
        /// <summary>
        /// Count from field 1, used only to presize Configs. It may not match the rows actually
        /// read.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CPlayerTitleCfg> Configs { get; }
        /// <summary>
        /// IDs from packed field 3 in data order; duplicates are kept as they are.
        /// </summary>
        public IReadOnlyList<int> AllIDs { get; }
        #region 构造函数
        /// <summary>
        /// Decodes the count (tag 8), ID-to-row entries (tag 18 = 2 &lt;&lt; 3 | 2) and the packed
        /// ID list (tag 26). Unknown tags are skipped.
        /// </summary>
        public CPlayerTitle(CodedInputStream reader)
        {
            CfgCount = 0;
            var configs = new Dictionary<int, CPlayerTitleCfg>();
            // Pooled scratch list, disposed when the constructor ends, hence the ToArray copy at
            // the end.
            using var __scope_AllIDs = ListPool<int>.Get(out var allIDs); 
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizes only while nothing has been added, so rows read before a late
                        // count are not discarded.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CPlayerTitleCfg>(CfgCount);
                        }

                    }
                    break;
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // An entry missing inner field 1 is keyed 0, and one missing inner
                            // field 2 stores null.
                            var key = 0;
                            CPlayerTitleCfg value = null;

                            uint inner_tag;
                            while ((inner_tag = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                    }
                                    break;
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CPlayerTitleCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated ID makes Dictionary.Add throw, aborting the load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Reads packed int32 values until the block's limit; the block length,
                            // not a stored count, decides how many are read.
                            while (!reader.ReachedLimit)
                            {
                                var item = reader.ReadInt32();
                                allIDs.Add(item);
                            }
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
            // Copied to a new array before the pooled list is disposed.
            AllIDs = allIDs.ToArray();
        }
        #endregion
        #region 静态方法
        private static CPlayerTitle sInstance;
        /// <summary>
        /// Created on first use and reused until Reload.
        /// </summary>
        public static CPlayerTitle Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// 通过ID获取条目
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        /// <returns>条目内容实体</returns>
        public static CPlayerTitleCfg I(int typeID)
        {
            // Returns null for an unknown ID.
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// 条目总数量
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 条目是否包含指定ID
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 重载配置
        /// </summary>
        public static void Reload()
        {
            // Loads a new table and replaces the cached one. Rows fetched before keep the old
            // values.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }

    /// <summary>
    /// 海盗头衔配置表
    /// </summary>
    public sealed class CPlayerTitleCfg : ICfgProtoBase
    {
        /// <summary>
        /// Caches for the localized Name and ObtainDesc, filled on first access.
        /// </summary>
        private string mName;
        private string mObtainDesc;
        public int ID { get; }
        /// <summary>
        /// Stays "" when the row has no field 3.
        /// </summary>
        public string DKIcon { get; } = "";
        /// <summary>
        /// Packed ints from field 4 in data order; empty when the field is absent.
        /// </summary>
        public IReadOnlyList<int> Reimburse { get; }
        [ClientOnly]
        public string DKSmallIcon { get; } = "";
        [ClientOnly]
        public int Quality { get; }
        [ClientOnly]
        public int Order { get; }
        public IReadOnlyDictionary<int, int> AffixInfos { get; }
        /// <summary>
        /// Reads one row. Fields 1, 7 and 8 are varints, fields 3 and 6 are strings, field 4 is a
        /// packed int list and field 9 holds map entries (74 = 9 &lt;&lt; 3 | 2). Other tags, such
        /// as fields 2 and 5, are skipped.
        /// </summary>
        public CPlayerTitleCfg(CodedInputStream reader)
        {
            ID = 0;
            DKIcon = "";
            // Scratch list for Reimburse, disposed at the end of the constructor, so it is copied
            // out with ToArray first.
            using var __scope_Reimburse = ListPool<int>.Get(out var reimburse); 
            DKSmallIcon = "";
            Quality = 0;
            Order = 0;
            var affixInfos = new Dictionary<int, int>();
            uint inner_tag;
            while ((inner_tag = reader.ReadTag()) != 0)
            {
                switch (inner_tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                    }
                    break;
                    case 26:
                    {
                        DKIcon = string.Intern(reader.ReadString());
                    }
                    break;
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Consumes values until the packed block ends. A block holding 10 and
                            // 20 gives Reimburse [10, 20].
                            while (!reader.ReachedLimit)
                            {
                                var item = reader.ReadInt32();
                                reimburse.Add(item);
                            }
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 50:
                    {
                        DKSmallIcon = string.Intern(reader.ReadString());
                    }
                    break;
                    case 56:
                    {
                        Quality = reader.ReadInt32();
                    }
                    break;
                    case 64:
                    {
                        Order = reader.ReadInt32();
                    }
                    break;
                    case 74:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            // An entry missing either inner field leaves that side 0.
                            var value = 0;

                            uint inner_tag_1;
                            while ((inner_tag_1 = reader.ReadTag()) != 0)
                            {
                                switch (inner_tag_1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                    }
                                    break;
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A duplicate affix key makes Dictionary.Add throw and stops the row
                            // from loading.
                            affixInfos.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Reimburse = reimburse.ToArray();
            AffixInfos = affixInfos;
            #region 生成代码
            #endregion
        }
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // The key is built from the ID, e.g. ID 2 gives "TXT_PlayerTitle_Name_2", and
                    // the helper's result is cached. If the helper returns null, the lookup
                    // repeats on the next call.
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PlayerTitle_Name_{ID}"));
                }
                return mName;
            }
        }

        public string ObtainDesc
        {
            get
            {
                if (mObtainDesc == null)
                {
                    // Same lazy lookup as Name, keyed "TXT_PlayerTitle_ObtainDesc_{ID}".
                    mObtainDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PlayerTitle_ObtainDesc_{ID}"));
                }
                return mObtainDesc;
            }
        }

    }
}
