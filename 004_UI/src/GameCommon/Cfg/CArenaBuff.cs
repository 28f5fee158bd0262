/*
 * Loads the ArenaBuff table from protobuf data into a read-only map of rows keyed by int ID,
 * served through a lazily built shared instance. Each map entry nests a key (field 1) and a row
 * message (field 2), and CArenaBuffCfg reads that inner message from the same reader. Each row
 * holds five int fields.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CArenaBuff : ConfigBase<CArenaBuff, CArenaBuffCfg, int>, IConfig<CArenaBuffCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ArenaBuff.bytes";
        public const string FileName = "ArenaBuff.bytes";
        /// <summary>
        /// Reads tags until ReadTag returns 0. A tag is (field &lt;&lt; 3) | wire type, so 8 is
        /// field 1 as a varint and 18 is field 2 as length-delimited; every other tag is skipped.
        /// </summary>
        public CArenaBuff(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CArenaBuffCfg> configs = new Dictionary<int, CArenaBuffCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // The count presizes the dictionary only before any row is added; a value of 0
                    // or below leaves the default dictionary.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            if (configs.Count == 0)
                            {
                                configs = new Dictionary<int, CArenaBuffCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int cfgKey = 0;
                            CArenaBuffCfg cfgValue = null;
                            uint dTag;
                            while ((dTag = reader.ReadTag()) != 0)
                            {
                                switch (dTag)
                                {
                                    case 8:
                                        cfgKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            cfgValue = new CArenaBuffCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            configs.Add(cfgKey, cfgValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            Configs = configs;
        }

        /// <summary>
        /// Stays null until first use; the getter then builds the table from AssetPath.
        /// </summary>
        private static CArenaBuff sInstance;
        public static CArenaBuff Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = CreateInstance(AssetPath);
                return sInstance;
            }
        }
        /// <summary>
        /// Returns null instead of throwing for an unknown ID.
        /// </summary>
        public static CArenaBuffCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CArenaBuffCfg> Configs { get; }

        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Swaps in a newly built table; previously obtained rows are not updated.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CArenaBuffCfg : ICfgProtoBase
    {
        /// <summary>
        /// Reads fields 1 to 5 as varints with tags 8, 16, 24, 32 and 40. Absent fields keep 0, and
        /// unknown ones are skipped.
        /// </summary>
        public CArenaBuffCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.MemoryID = 0;
            this.Buff = 0;
            this.BuffValue = 0;
            this.PackID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        MemoryID = reader.ReadInt32();
                        break;
                    case 24:
                        Buff = reader.ReadInt32();
                        break;
                    case 32:
                        BuffValue = reader.ReadInt32();
                        break;
                    case 40:
                        PackID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }
        public int MemoryID { get; }
        public int Buff { get; }
        public int BuffValue { get; }
        public int PackID { get; }
    }
}
