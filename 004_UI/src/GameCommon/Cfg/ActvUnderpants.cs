/*
 * Loads the ActvUnderpants task table from a protobuf-encoded config asset and serves it through a
 * lazily created static instance. The CActvUnderpants constructor reads a row count, row entries
 * keyed by column id and decoded by CActvUnderpantsCfg, and group entries whose values are
 * CListInt32InnerMessage. It collects both into local dictionaries that become read-only
 * properties once the stream ends. The static lookups I, Count and ContainsKey all go through
 * Instance, so the first call loads the asset, and Reload replaces the cached instance. Each row
 * also yields a text on demand, looked up with a key built from its ID.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    public sealed class CActvUnderpants : ConfigBase<CActvUnderpants, CActvUnderpantsCfg, int>, IConfig<CActvUnderpantsCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvUnderpants.bytes";
        public const string FileName = "ActvUnderpants.bytes";

        /// <summary>
        /// Null until the first Instance access or Reload; after that it holds the table that every
        /// static lookup reads.
        /// </summary>
        private static CActvUnderpants sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvUnderpantsCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupInfos { get; }

        /// <summary>
        /// Tag 8 is field 1 as a varint (the row count), while 18 and 26 are fields 2 and 3 as
        /// length-delimited map entries.
        /// </summary>
        public CActvUnderpants(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvUnderpantsCfg> _Configs_temp = new Dictionary<int, CActvUnderpantsCfg>();
            Dictionary<int, CListInt32InnerMessage> _GroupInfos_temp = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // CfgCount
                    {
                        CfgCount = reader.ReadInt32();
                        // The dictionary is replaced by a pre-sized one only while it is still
                        // empty, so rows read before the count are kept. For example, a count of
                        // 40 reserves room for 40 rows.
                        if(CfgCount > 0 && _Configs_temp.Count == 0)
                        {
                            _Configs_temp = new Dictionary<int, CActvUnderpantsCfg>(CfgCount);
                        }
                    }
                    break;
                case 18: // Configs
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Without a key field the entry goes under 0, and without a row
                            // message the stored row is null.
                            int Config_columnid = 0;
                            CActvUnderpantsCfg Config_temp = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8: // Config.columnid
                                        Config_columnid = reader.ReadInt32();
                                        break;
                                    case 18: // Config.Config
                                        if (reader.ReadMessageStart())
                                        {
                                            Config_temp = new CActvUnderpantsCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated key makes Dictionary.Add throw ArgumentException and
                            // stops the load.
                            _Configs_temp.Add(Config_columnid, Config_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;
                // Group entries share the row layout: key in tag 8, nested CListInt32InnerMessage
                // in tag 18. Unknown inner fields are skipped.
                case 26: // GroupInfos
                    {
                        if (reader.ReadMessageStart())
                        {
                            int GroupInfo_columnid = 0;
                            CListInt32InnerMessage GroupInfo_temp = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8: // GroupInfo.columnid
                                        GroupInfo_columnid = reader.ReadInt32();
                                        break;
                                    case 18: // GroupInfo.GroupInfo
                                        if (reader.ReadMessageStart())
                                        {
                                            GroupInfo_temp = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            _GroupInfos_temp.Add(GroupInfo_columnid, GroupInfo_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;

                default:
                    reader.SkipLastField();
                    break;
                }
            }

            // Both dictionaries are exposed only after the last tag, so the properties never show
            // a half-read table.
            Configs = _Configs_temp;
            GroupInfos = _GroupInfos_temp;
        }

        public static CActvUnderpants Instance
        {
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// Returns null when typeID has no row; it also returns null when the stored row itself was
        /// missing from its entry.
        /// </summary>
        public static CActvUnderpantsCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvUnderpantsCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count
        {
            get { return Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Rereads the asset and replaces the cached table for later lookups; rows fetched earlier
        /// keep their old values.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One task row of the table. Its fields are read once in the constructor; only CustomTaskText
    /// is filled later.
    /// </summary>
    public sealed class CActvUnderpantsCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
    {
        /// <summary>
        /// Cache for CustomTaskText; stays null until the first read, or after a lookup that
        /// returned null.
        /// </summary>
        private string mCustomTaskText;

        public int ID { get; }
        public int ContentID { get; }
        public int TaskType { get; }
        /// <summary>
        /// This row field comes from tag 32. It is not the static CActvUnderpants.Count, which
        /// counts rows.
        /// </summary>
        public int Count { get; }
        public int Parameter1 { get; }
        public int Parameter2 { get; }
        public int PreTrace { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Order { get; }
        public int Reward { get; }
        public bool OpenIntel { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int UnderpantsID { get; }
        public int HeroID { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int ShowOrder { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int SuccessTalk { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int FailTalk { get; }

        public CActvUnderpantsCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Each field defaults to 0 or false, so a row missing a field keeps that default.
            ID = 0;
            ContentID = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Order = 0;
            Reward = 0;
            OpenIntel = false;
            UnderpantsID = 0;
            HeroID = 0;
            ShowOrder = 0;
            SuccessTalk = 0;
            FailTalk = 0;
            uint tag;
            // ReadTag returns 0 at the end of the row message, ending the loop; fields may come in
            // any order.
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // ID
                    ID = reader.ReadInt32();
                 break;
                case 16: // ContentID
                    ContentID = reader.ReadInt32();
                 break;
                case 24: // TaskType
                    TaskType = reader.ReadInt32();
                 break;
                case 32: // Count
                    Count = reader.ReadInt32();
                 break;
                case 40: // Parameter1
                    Parameter1 = reader.ReadInt32();
                 break;
                case 48: // Parameter2
                    Parameter2 = reader.ReadInt32();
                 break;
                case 56: // PreTrace
                    PreTrace = reader.ReadInt32();
                 break;
                case 64: // Order
                    Order = reader.ReadInt32();
                 break;
                case 72: // Reward
                    Reward = reader.ReadInt32();
                 break;
                case 80: // OpenIntel
                    // Tag 80 is field 10 as a varint, read as a bool.
                    OpenIntel = reader.ReadBool();
                 break;
                // Tag 96 is field 12; field 11 has no case and is skipped like any unknown field.
                case 96: // UnderpantsID
                    UnderpantsID = reader.ReadInt32();
                 break;
                case 104: // HeroID
                    HeroID = reader.ReadInt32();
                 break;
                case 112: // ShowOrder
                    ShowOrder = reader.ReadInt32();
                 break;
                case 120: // SuccessTalk
                    SuccessTalk = reader.ReadInt32();
                 break;
                // Tag 128 is field 16 (16 << 3 = 128). Its tag takes two bytes in the stream, but
                // ReadTag returns the decoded value, so the case matches as usual.
                case 128: // FailTalk
                    FailTalk = reader.ReadInt32();
                 break;

                default:
                 reader.SkipLastField();
                 break;
                }
            }
        }

        public string CustomTaskText
        {
            get
            {
                if (mCustomTaskText == null)
                {
                    // Builds the text key from the row ID on first read (for example, ID 7 gives
                    // TXT_ActvUnderpants_CustomTaskText_7) and caches the helper's result.
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvUnderpants_CustomTaskText_{ID}"));
                }
                return mCustomTaskText;
            }
        }
    }
}
