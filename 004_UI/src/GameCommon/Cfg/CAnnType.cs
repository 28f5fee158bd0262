/*
 * Loads the AnnType table from protobuf data into a read-only map from int ID to rows that hold
 * only their ID, with a lazily loaded shared instance and lookup helpers. Each map entry nests a
 * key in field 1 and a row message in field 2. The row reads field 1 as its ID and skips
 * everything else. A row's Name is a text key built from that ID, passed through CfgHelper and
 * then cached.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CAnnType : ConfigBase<CAnnType, CAnnTypeCfg, int>, IConfig<CAnnTypeCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/AnnType.bytes";
        public const string FileName = "AnnType.bytes";
        /// <summary>
        /// Reads top-level tags until ReadTag returns 0. Tag 8 is field 1 as a varint, tag 18 is
        /// field 2 as a length-delimited entry, and any other tag is skipped.
        /// </summary>
        public CAnnType(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CAnnTypeCfg> configs = new Dictionary<int, CAnnTypeCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Presizing happens only while the dictionary is still empty, so a count that
                    // appears after rows can't replace the filled dictionary.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            if (configs.Count == 0)
                            {
                                configs = new Dictionary<int, CAnnTypeCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int cfgKey = 0;
                            CAnnTypeCfg cfgValue = null;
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
                                            cfgValue = new CAnnTypeCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // An entry without a row stores null under its key, and a duplicate
                            // key makes Add throw.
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
        /// Stays null until first accessed; the getter then builds the table from AssetPath and
        /// keeps it.
        /// </summary>
        private static CAnnType sInstance;
        public static CAnnType Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = CreateInstance(AssetPath);
                return sInstance;
            }
        }
        /// <summary>
        /// Returns null for an ID with no row.
        /// </summary>
        public static CAnnTypeCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CAnnTypeCfg> Configs { get; }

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
        /// Callers that kept the old Instance still see the old rows after this.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CAnnTypeCfg : ICfgProtoBase
    {
        private string mName;

        public CAnnTypeCfg(CodedInputStream reader)
        {
            this.ID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }

        /// <summary>
        /// ID 3 gives the key TXT_AnnType_Name_3. The helper's result is kept in mName, so later
        /// reads skip the lookup unless the helper returned null.
        /// </summary>
        public string Name
        {
            get
            {
                if (mName == null)
                {
                    mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_AnnType_Name_{ID}"));
                }
                return mName;
            }
        }
    }
}
