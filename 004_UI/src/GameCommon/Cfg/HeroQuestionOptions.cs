/*
 * Loads the question-option config table from its protobuf asset into a row dictionary and a
 * group-to-ids map, and keeps one lazily created shared copy behind static lookups. The table
 * constructor reads a count (field 1), row entries (field 2) and group entries (field 3), each
 * entry holding an int key and a nested value. Rows are decoded by CHeroQuestionOptionsCfg, which
 * takes only ID and Group from the data. Its description text is built from the ID the first time
 * Desc is read.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 版本:GARBEZO.Cfg.Gen
    /// 名字：武将问答选项
    /// </summary>
    public sealed class CHeroQuestionOptions : ConfigBase<CHeroQuestionOptions, CHeroQuestionOptionsCfg, int>, IConfig<CHeroQuestionOptionsCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroQuestionOptions.bytes";
        public const string FileName = "HeroQuestionOptions.bytes";
        private static CHeroQuestionOptions sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CHeroQuestionOptionsCfg> Configs { get; }
        /// <summary>
        /// Filled from top-level field 3 entries. Each key maps to a list of ints decoded by
        /// CListInt32InnerMessage.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Ids { get; }

        public CHeroQuestionOptions(CodedInputStream reader)
        {
            this.CfgCount = 0;
            var tmpConfigs = new Dictionary<int, CHeroQuestionOptionsCfg>();
            var tmpGroup2Ids = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Presizes only before the first row is added, so a count that arrives
                        // late does not discard rows already read.
                        if (CfgCount > 0 && tmpConfigs.Count == 0)
                        {
                            tmpConfigs = new Dictionary<int, CHeroQuestionOptionsCfg>(this.CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CHeroQuestionOptionsCfg titem = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            titem = new CHeroQuestionOptionsCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated key, so duplicate row ids fail the whole
                            // load. A row entry without a value field stores null under its key.
                            tmpConfigs.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CListInt32InnerMessage titem = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            titem = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Same duplicate-key rule as rows: a repeated group key throws and
                            // ends construction.
                            tmpGroup2Ids.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = tmpConfigs;
            this.Group2Ids = tmpGroup2Ids;
        }

                /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroQuestionOptions Instance
        {
            // Loads from AssetPath on first access only; Reload is the only way to replace the
            // cached table.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroQuestionOptionsCfg I(int typeID)
        {
            // Null means either no such id or an entry stored without a value.
            if (!Instance.Configs.TryGetValue(typeID, out var result))
            {
                return null;
            }

            return result;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            // Replaces the shared table; references taken earlier keep pointing at the old one.
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 武将问答选项
    /// </summary>
    public sealed class CHeroQuestionOptionsCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for Desc. It stays null until the first read, and it is recomputed on later reads
        /// if the helper returns null.
        /// </summary>
        private string mDesc;
        public int ID { get; }
        public int Group { get; }

        /// <summary>
        /// Reads the row's fields until ReadTag returns 0, at the end of the value message the
        /// caller opened with ReadMessageStart. Fields not present keep their 0 default.
        /// </summary>
        public CHeroQuestionOptionsCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.Group = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    // Tag 8 is field 1 and tag 16 is field 2, both varints. Any other field is
                    // skipped.
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.Group = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public string Desc
        {
            get
            {
                if (mDesc == null)
                {
                    // For ID 7 the key is "TXT_HeroQuestionOptions_Desc_7". Interning makes equal
                    // keys share one string instance before CfgHelper turns the key into the
                    // returned text.
                    mDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_HeroQuestionOptions_Desc_{0}", this.ID)));
                }

                return mDesc;
            }
        }

    }
}
