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
    /// 个性化头像框
    /// </summary>
    public sealed class CPersonalizeAvatarFrameCfg : ConfigBase<CPersonalizeAvatarFrameCfg, CPersonalizeAvatarFrameCfgCfg, int>, IConfig<CPersonalizeAvatarFrameCfgCfg, int>
    {
        /// <summary>
        /// Path that both Instance and Reload pass to CreateInstance, so both load the same
        /// serialized table.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/PersonalizeAvatarFrameCfg.bytes";
        public const string FileName = "PersonalizeAvatarFrameCfg.bytes";
        /// <summary>
        /// Count read from field 1 of the data. It only presizes the dictionary and is never
        /// checked against the entries actually read, so it can differ from Configs.Count.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CPersonalizeAvatarFrameCfgCfg> Configs { get; }
        /// <summary>
        /// Frame IDs from the packed field 3, kept in the order they appear in the data; duplicates
        /// are kept as they are.
        /// </summary>
        public IReadOnlyList<int> AutoUnlockFrameIds { get; }
        #region 构造函数
        /// <summary>
        /// Parses the whole table from the stream. Each top-level tag is (field number &lt;&lt; 3)
        /// | wire type, e.g. 18 = (2 &lt;&lt; 3) | 2 for field 2, length-delimited. Unknown tags
        /// are skipped, so data with extra fields still loads.
        /// </summary>
        public CPersonalizeAvatarFrameCfg(CodedInputStream reader)
        {
            CfgCount = 0;
            // Starts with a default-sized map; it is replaced below only if the count arrives
            // before any entry.
            var configs = new Dictionary<int, CPersonalizeAvatarFrameCfgCfg>();
            // The pooled list is only a scratch buffer for this constructor. The using scope
            // disposes it when the constructor ends, which is why its contents are copied out with
            // ToArray before then.
            using var __scope_AutoUnlockFrameIds = ListPool<int>.Get(out var autoUnlockFrameIds); 
            uint tag;
            // ReadTag returns 0 at the end of the input, which ends the loop.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Presizes only while nothing has been added yet, so a count that arrives
                        // after some entries does not discard them. A count of 0 or less keeps the
                        // default map.
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CPersonalizeAvatarFrameCfgCfg>(CfgCount);
                        }

                    }
                    break;
                    case 18:
                    {
                        // Each field-2 record is one map entry: an int key in inner field 1 and a
                        // nested row message in inner field 2.
                        if (reader.ReadMessageStart())
                        {
                            // An entry with no inner field 1 gets key 0. An entry with no inner
                            // field 2 is stored with a null value.
                            var key = 0;
                            CPersonalizeAvatarFrameCfgCfg value = null;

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
                                            // The row constructor reads its own fields from the
                                            // same reader until the nested message ends.
                                            value = new CPersonalizeAvatarFrameCfgCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    }
                                    break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same ID stop the whole load.
                            configs.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                    }
                    break;
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Packed encoding: values are read back to back until the
                            // length-limited block is used up, so the block length, not a count,
                            // bounds the loop. For example, a 3-byte block holding 1, 2, 3 yields
                            // three IDs.
                            while (!reader.ReachedLimit)
                            {
                                var item = reader.ReadInt32();
                                autoUnlockFrameIds.Add(item);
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
            // Copied into a fresh array because the pooled list is disposed when the constructor
            // returns.
            AutoUnlockFrameIds = autoUnlockFrameIds.ToArray();
        }
        #endregion
        #region 静态方法
        private static CPersonalizeAvatarFrameCfg sInstance;
        /// <summary>
        /// Loaded on first access, then reused until Reload replaces it.
        /// </summary>
        public static CPersonalizeAvatarFrameCfg Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// 通过ID获取条目
        /// </summary>
        /// <param name="typeID">条目的ID</param>
        /// <returns>条目内容实体</returns>
        public static CPersonalizeAvatarFrameCfgCfg I(int typeID)
        {
            // Returns null for an unknown ID instead of throwing, so callers must check the
            // result.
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
            // Builds a fresh table and swaps it in. Rows and dictionaries already fetched from the
            // old instance keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
        #endregion
    }

    /// <summary>
    /// 个性化头像框
    /// </summary>
    public sealed class CPersonalizeAvatarFrameCfgCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for the localized text; it stays null until the SourceDesc getter first runs.
        /// </summary>
        private string mSourceDesc;
        private string mName;
        /// <summary>
        /// Fields that are absent from a row keep the defaults set in the constructor: 0 for
        /// numbers and "" for strings.
        /// </summary>
        public int ID { get; }
        [ClientOnly]
        public int Order { get; }
        public int Unlock { get; }
        [ClientOnly]
        public string ImgRes { get; } = "";
        public int PropType { get; }
        public int PropNum { get; }
        public int Power { get; }
        [ClientOnly]
        public string FramePrefab { get; } = "";
        /// <summary>
        /// Filled from repeated field 11, one key/value pair per entry message.
        /// </summary>
        public IReadOnlyDictionary<int, int> AffixInfos { get; }
        /// <summary>
        /// Reads one row. Fields 1 to 3 and 6 to 8 are varints, fields 4 and 10 are strings, and
        /// field 11 holds map entries. Any other tag, such as fields 5 or 9, is skipped.
        /// </summary>
        public CPersonalizeAvatarFrameCfgCfg(CodedInputStream reader)
        {
            ID = 0;
            Order = 0;
            Unlock = 0;
            ImgRes = "";
            PropType = 0;
            PropNum = 0;
            Power = 0;
            FramePrefab = "";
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
                    case 16:
                    {
                        Order = reader.ReadInt32();
                    }
                    break;
                    case 24:
                    {
                        Unlock = reader.ReadInt32();
                    }
                    break;
                    case 34:
                    {
                        // Interned so that rows sharing a resource path share one string instance.
                        ImgRes = string.Intern(reader.ReadString());
                    }
                    break;
                    case 48:
                    {
                        PropType = reader.ReadInt32();
                    }
                    break;
                    case 56:
                    {
                        PropNum = reader.ReadInt32();
                    }
                    break;
                    case 64:
                    {
                        Power = reader.ReadInt32();
                    }
                    break;
                    case 82:
                    {
                        FramePrefab = string.Intern(reader.ReadString());
                    }
                    break;
                    case 90:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // If either inner field is missing from a map entry, that side stays
                            // 0.
                            var key = 0;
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

                            // A repeated affix key makes Dictionary.Add throw, which aborts
                            // parsing of the row.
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
            AffixInfos = affixInfos;
            #region 生成代码
            #endregion
        }
        public string SourceDesc
        {
            get
            {
                if (mSourceDesc == null)
                {
                    // The text key is built from the row ID, e.g. ID 3 gives
                    // "TXT_PersonalizeAvatarFrameCfg_SourceDesc_3", and the helper's result is
                    // cached. If the helper returns null, the lookup runs again on the next call.
                    mSourceDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PersonalizeAvatarFrameCfg_SourceDesc_{ID}"));
                }
                return mSourceDesc;
            }
        }

        public string Name
        {
            get
            {
                if (mName == null)
                {
                    // Same lazy lookup as SourceDesc, keyed
                    // "TXT_PersonalizeAvatarFrameCfg_Name_{ID}".
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_PersonalizeAvatarFrameCfg_Name_{ID}"));
                }
                return mName;
            }
        }

    }
}
