/*
 * Loads the ActvTransportShip table from a protobuf-encoded config asset and serves it through a
 * lazily created static instance. The CActvTransportShip constructor walks the top-level tags of
 * the stream. It reads a count used to pre-size the row dictionary, row entries keyed by a column
 * id and decoded by CActvTransportShipCfg, and three side tables: group info, group legends and
 * quality names. Each table fills a local dictionary, which is published to its read-only property
 * only after the stream ends. The static members I, Count and ContainsKey all go through Instance,
 * so whichever runs first triggers the load, and Reload swaps in a freshly loaded instance.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    public sealed class CActvTransportShip : ConfigBase<CActvTransportShip, CActvTransportShipCfg, int>, IConfig<CActvTransportShipCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvTransportShip.bytes";
        public const string FileName = "ActvTransportShip.bytes";

        /// <summary>
        /// Holds the loaded table. It stays null until Instance or Reload first assigns it, and
        /// Reload replaces it without touching references that callers already hold.
        /// </summary>
        private static CActvTransportShip sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvTransportShipCfg> Configs { get; }
        public IReadOnlyDictionary<int, CGroupInfo> GroupInfos { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupLegends { get; }
        public IReadOnlyDictionary<int, string> Quality2Name { get; }

        /// <summary>
        /// Each top-level tag packs the field number and wire type as (field &lt;&lt; 3) | type. So
        /// 8 is field 1 as a varint, and 18, 26, 34 and 42 are fields 2 to 5 as length-delimited
        /// entries.
        /// </summary>
        public CActvTransportShip(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvTransportShipCfg> _Configs_temp = new Dictionary<int, CActvTransportShipCfg>();
            Dictionary<int, CGroupInfo> _GroupInfos_temp = new Dictionary<int, CGroupInfo>();
            Dictionary<int, CListInt32InnerMessage> _GroupLegends_temp = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, string> _Quality2Name_temp = new Dictionary<int, string>();
            uint tag;
            // ReadTag returns 0 at the end of the stream, which ends the loop. Fields may arrive
            // in any order and may repeat.
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // CfgCount
                    {
                        CfgCount = reader.ReadInt32();
                        // The row dictionary is pre-sized only while it is still empty, so a count
                        // that arrives after rows does not discard them. For example, CfgCount 120
                        // gives a dictionary with room for 120 rows, while 0 or a negative count
                        // keeps the default one.
                        if(CfgCount > 0 && _Configs_temp.Count == 0)
                        {
                            _Configs_temp = new Dictionary<int, CActvTransportShipCfg>(CfgCount);
                        }
                    }
                    break;
                // Each row is a nested map entry, with the key in field 1 (tag 8) and the row
                // message in field 2 (tag 18).
                case 18: // Configs
                    {
                        if (reader.ReadMessageStart())
                        {
                            int Config_columnid = 0;
                            CActvTransportShipCfg Config_temp = default;
                            uint tag2;
                            // ReadTag returns 0 at the end of the current entry, which ends this
                            // inner loop; unknown inner fields are skipped.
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
                                            Config_temp = new CActvTransportShipCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws ArgumentException when two entries carry the
                            // same key, which aborts the whole load.
                            _Configs_temp.Add(Config_columnid, Config_temp);
                            // Closes the entry, so the outer loop goes back to reading top-level
                            // tags.
                            reader.ReadMessageEnd();
                        }

                    }
                    break;
                // Group info entries use the same key-then-message layout as rows, with the value
                // decoded by CGroupInfo.
                case 26: // GroupInfos
                    {
                        if (reader.ReadMessageStart())
                        {
                            int GroupInfo_columnid = 0;
                            CGroupInfo GroupInfo_temp = default;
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
                                            GroupInfo_temp = new CGroupInfo(reader);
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
                // Group legend entries follow the same layout again, with each value decoded by
                // CListInt32InnerMessage.
                case 34: // GroupLegends
                    {
                        if (reader.ReadMessageStart())
                        {
                            int GroupLegend_columnid = 0;
                            CListInt32InnerMessage GroupLegend_temp = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8: // GroupLegend.columnid
                                        GroupLegend_columnid = reader.ReadInt32();
                                        break;
                                    case 18: // GroupLegend.GroupLegend
                                        if (reader.ReadMessageStart())
                                        {
                                            GroupLegend_temp = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            _GroupLegends_temp.Add(GroupLegend_columnid, GroupLegend_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;
                // Quality names are plain strings in field 2 of each entry, so no nested message
                // is opened, and an entry without a value stores the empty string.
                case 42: // Quality2Name
                    {
                        if (reader.ReadMessageStart())
                        {
                            int Quality2Name_columnid = 0;
                            string Quality2Name_temp = "";
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8: // Quality2Name.columnid
                                        Quality2Name_columnid = reader.ReadInt32();
                                        break;
                                    case 18: // Quality2Name.Quality2Name
                                        // Interning makes identical names across the table share
                                        // one string instance.
                                        Quality2Name_temp = string.Intern(reader.ReadString());
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            _Quality2Name_temp.Add(Quality2Name_columnid, Quality2Name_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;

                // Unknown top-level fields are skipped, so assets that carry extra fields still
                // load.
                default:
                    reader.SkipLastField();
                    break;
                }
            }

            // The locals are published only here, so each read-only property is set once, after
            // every tag has been read.
            Configs = _Configs_temp;
            GroupInfos = _GroupInfos_temp;
            GroupLegends = _GroupLegends_temp;
            Quality2Name = _Quality2Name_temp;
        }

        public static CActvTransportShip Instance
        {
            // The first access loads through CreateInstance; later reads return the cached
            // instance until Reload replaces it.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// Returns the row whose key equals typeID, or null when no such key is present.
        /// </summary>
        public static CActvTransportShipCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvTransportShipCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        /// <summary>
        /// Counts the row entries actually stored, not the CfgCount value read from the stream; the
        /// two can differ.
        /// </summary>
        public static int Count
        {
            get { return Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Loads a fresh instance and replaces the cached one; rows already taken from the old
        /// instance stay as they were.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One transport-ship row, decoded field by field from a nested message. Every value is fixed
    /// once the constructor returns, except the cached QualityName.
    /// </summary>
    public sealed class CActvTransportShipCfg : ICfgProtoBase
    {
        /// <summary>
        /// Cache for QualityName; null means the lookup has not run yet.
        /// </summary>
        private string mQualityName;

        public int ID { get; }
        public int Group { get; }
        public int Quality { get; }
        public int Weight { get; }
        public int EscortReward { get; }
        public int PlunderReward { get; }
        public int PlunderReward2 { get; }
        public int SystemReward { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string Model { get; } = "";
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string Icon { get; } = "";
        public string MoveEffect { get; } = "";

        public CActvTransportShipCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field starts at 0 or the empty string, so fields absent from the stream keep
            // these values.
            ID = 0;
            Group = 0;
            Quality = 0;
            Weight = 0;
            Model = "";
            Icon = "";
            EscortReward = 0;
            PlunderReward = 0;
            PlunderReward2 = 0;
            SystemReward = 0;
            MoveEffect = "";
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // ID
                    ID = reader.ReadInt32();
                 break;
                case 16: // Group
                    Group = reader.ReadInt32();
                 break;
                case 24: // Quality
                    Quality = reader.ReadInt32();
                 break;
                case 32: // Weight
                    Weight = reader.ReadInt32();
                 break;
                // Field 5 with wire type 2 (5 << 3 | 2 = 42) holds a string. Strings are interned,
                // so repeated model, icon and effect names share instances.
                case 42: // Model
                    Model = string.Intern(reader.ReadString());
                 break;
                case 50: // Icon
                    Icon = string.Intern(reader.ReadString());
                 break;
                case 56: // EscortReward
                    EscortReward = reader.ReadInt32();
                 break;
                case 64: // PlunderReward
                    PlunderReward = reader.ReadInt32();
                 break;
                case 72: // PlunderReward2
                    PlunderReward2 = reader.ReadInt32();
                 break;
                case 80: // SystemReward
                    SystemReward = reader.ReadInt32();
                 break;
                // Tag 98 is field 12. Field 11 has no case here and, like any other unknown field,
                // is skipped.
                case 98: // MoveEffect
                    MoveEffect = string.Intern(reader.ReadString());
                 break;

                default:
                 reader.SkipLastField();
                 break;
                }
            }
        }

        public string QualityName
        {
            get
            {
                // The text is looked up on first read, using a key built from the row ID; for
                // example, ID 3 gives TXT_ActvTransportShip_QualityName_3. The result is cached,
                // but if the helper returns null the lookup runs again on the next read.
                if (mQualityName == null)
                {
                    mQualityName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvTransportShip_QualityName_{ID}"));
                }
                return mQualityName;
            }
        }
    }
}
