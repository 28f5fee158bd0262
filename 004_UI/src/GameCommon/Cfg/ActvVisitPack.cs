/*
 * Loads the ActvVisitPack table from a protobuf-encoded config asset and serves it through a
 * lazily created static instance. The CActvVisitPack constructor reads an optional row count to
 * pre-size the dictionary, then decodes each map entry, with the key in tag 8 and the nested row
 * in tag 18, into a CActvVisitPackCfg. The dictionary becomes read-only once the stream ends. Each
 * row looks up its DailyRewardDesc text lazily from a key built with its ID.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    public sealed class CActvVisitPack : ConfigBase<CActvVisitPack, CActvVisitPackCfg, int>, IConfig<CActvVisitPackCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVisitPack.bytes";
        public const string FileName = "ActvVisitPack.bytes";

        /// <summary>
        /// Null until Instance or Reload loads the asset; Reload overwrites it with a new table.
        /// </summary>
        private static CActvVisitPack sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvVisitPackCfg> Configs { get; }

        public CActvVisitPack(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvVisitPackCfg> _Configs_temp = new Dictionary<int, CActvVisitPackCfg>();
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // CfgCount
                    {
                        CfgCount = reader.ReadInt32();
                        // A pre-sized dictionary replaces the default one only while no rows are
                        // stored; a count of 30, say, reserves 30 slots.
                        if(CfgCount > 0 && _Configs_temp.Count == 0)
                        {
                            _Configs_temp = new Dictionary<int, CActvVisitPackCfg>(CfgCount);
                        }
                    }
                    break;
                case 18: // Configs
                    {
                        if (reader.ReadMessageStart())
                        {
                            // If an entry lacks its key field, the row is stored under 0; if it
                            // lacks the row message, the stored value is null.
                            int Config_columnid = 0;
                            CActvVisitPackCfg Config_temp = default;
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
                                            Config_temp = new CActvVisitPackCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Adding a second entry with the same key throws ArgumentException and
                            // stops the load.
                            _Configs_temp.Add(Config_columnid, Config_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;

                default:
                    reader.SkipLastField();
                    break;
                }
            }

            Configs = _Configs_temp;
        }

        public static CActvVisitPack Instance
        {
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// Returns the row for typeID, or null when the key is absent.
        /// </summary>
        public static CActvVisitPackCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvVisitPackCfg cfg))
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

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One visit-pack row. Its values are fixed after construction; only the DailyRewardDesc cache
    /// is filled later.
    /// </summary>
    public sealed class CActvVisitPackCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for DailyRewardDesc; null until the first successful lookup.
        /// </summary>
        private string mDailyRewardDesc;

        public int ID { get; }
        public int PackID { get; }
        public int StageReward { get; }
        public int InvationItem { get; }
        public int InvationNmu { get; }
        public int InvationReward { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string DKPackIcon { get; } = "";

        public CActvVisitPackCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Absent fields keep these defaults of 0 and the empty string.
            ID = 0;
            PackID = 0;
            StageReward = 0;
            InvationItem = 0;
            InvationNmu = 0;
            InvationReward = 0;
            DKPackIcon = "";
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // ID
                    ID = reader.ReadInt32();
                 break;
                case 16: // PackID
                    PackID = reader.ReadInt32();
                 break;
                case 24: // StageReward
                    StageReward = reader.ReadInt32();
                 break;
                case 32: // InvationItem
                    InvationItem = reader.ReadInt32();
                 break;
                case 40: // InvationNmu
                    InvationNmu = reader.ReadInt32();
                 break;
                case 48: // InvationReward
                    InvationReward = reader.ReadInt32();
                 break;
                // Tag 66 is field 8 as a string (8 << 3 | 2). Field 7 has no case and is skipped,
                // and the string is interned so equal icon names share an instance.
                case 66: // DKPackIcon
                    DKPackIcon = string.Intern(reader.ReadString());
                 break;

                default:
                 reader.SkipLastField();
                 break;
                }
            }
        }

        public string DailyRewardDesc
        {
            get
            {
                // On first read, the row ID forms the key (ID 2 gives
                // TXT_ActvVisitPack_DailyRewardDesc_2), and the helper's result is cached for
                // later reads.
                if (mDailyRewardDesc == null)
                {
                    mDailyRewardDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvVisitPack_DailyRewardDesc_{ID}"));
                }
                return mDailyRewardDesc;
            }
        }
    }
}
