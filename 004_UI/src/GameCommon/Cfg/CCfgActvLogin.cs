using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One row of the daily login table, decoded from a protobuf message whose field numbers are
    /// fixed by the tag constants below; fields 2 and 5 are not read and fall to the skip branch.
    /// </summary>
    public sealed class CActvLoginCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int StageID { get; }
        [ClientOnly] public string DKBg { get; } = "";
        [ClientOnly] public bool HeroFullbody { get; }
        [ClientOnly] public bool Effect { get; }
        public int Reward { get; }
        public int ReSignCost { get; }

        private string mName;
        public string Name
        {
            get
            {
                // The display name is looked up lazily from a text key built from ID, e.g. ID 12
                // gives "TXT_ActvLogin_Name_12", and cached after the first read.
                if (mName == null) mName = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(string.Format("TXT_ActvLogin_Name_{0}", ID)));
                return mName;
            }
        }

        /// <summary>
        /// The reader must be positioned inside this row's message; the loop stops when ReadTag
        /// returns 0 at the message limit, so the caller's ReadMessageStart and ReadMessageEnd
        /// bracket it.
        /// </summary>
        public CActvLoginCfg(CodedInputStream reader)
        {
            // Defaults are set first because protobuf omits fields equal to their default, so any
            // field absent from the message keeps these values.
            ID = 0;
            StageID = 0;
            DKBg = "";
            HeroFullbody = false;
            Effect = false;
            Reward = 0;
            ReSignCost = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Each case is (field number << 3) | wire type: wire type 0 is a varint and 2
                    // is length-delimited, e.g. field 4 as a string gives 4 * 8 + 2 = 34.
                    case (1 << 3) | 0: ID = reader.ReadInt32(); break;
                    case (3 << 3) | 0: StageID = reader.ReadInt32(); break;
                    // Interning makes repeated strings across rows share one instance in memory.
                    case (4 << 3) | 2: DKBg = string.Intern(reader.ReadString()); break;
                    case (6 << 3) | 0: HeroFullbody = reader.ReadBool(); break;
                    case (7 << 3) | 0: Effect = reader.ReadBool(); break;
                    case (8 << 3) | 0: Reward = reader.ReadInt32(); break;
                    case (9 << 3) | 0: ReSignCost = reader.ReadInt32(); break;
                    // Unknown fields are skipped rather than rejected, so newer data with extra
                    // fields still decodes.
                    default: reader.SkipLastField(); break;
                }
            }
        }
    }

    /// <summary>
    /// The whole login table: rows keyed by ID plus the index maps carried in the same asset.
    /// </summary>
    public sealed class CActvLogin :
        ConfigBase<CActvLogin, CActvLoginCfg, int>, IConfig<CActvLoginCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvLogin.bytes";
        public const string FileName = "ActvLogin.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvLoginCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> ContentStageId2ID { get; }
        /// <summary>
        /// Map entries arrive as nested key/value messages; a later entry with a key already seen
        /// makes Dictionary.Add throw, so keys must be unique in the asset.
        /// </summary>
        public CActvLogin(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvLoginCfg> configs = new Dictionary<int, CActvLoginCfg>();
            Dictionary<int, CListInt32InnerMessage> contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, CDictInt32Int32InnerMessage> contentStageId2ID = new Dictionary<int, CDictInt32Int32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizing only happens while the dictionary is still empty, so a
                            // count field that arrives after some rows does not discard them.
                            if (CfgCount > 0 && configs.Count == 0)
                                configs = new Dictionary<int, CActvLoginCfg>(CfgCount);
                        }
                        break;
                    case (2 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Key and value start at 0 and null, so an entry missing either
                                // field is stored under key 0 or with a null value.
                                int key = 0;
                                CActvLoginCfg value = null;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | 0: key = reader.ReadInt32(); break;
                                        case (2 << 3) | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CActvLoginCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // Add runs before ReadMessageEnd, after the inner loop has
                                // consumed the whole entry up to its limit.
                                configs.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case (3 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CListInt32InnerMessage value = null;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | 0: key = reader.ReadInt32(); break;
                                        case (2 << 3) | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CListInt32InnerMessage(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                contentIndexIds.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case (4 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CDictInt32Int32InnerMessage value = null;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | 0: key = reader.ReadInt32(); break;
                                        case (2 << 3) | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CDictInt32Int32InnerMessage(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                contentStageId2ID.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
            // The mutable dictionaries are exposed only through read-only interfaces once decoding
            // is complete.
            Configs = configs;
            ContentIndexIds = contentIndexIds;
            ContentStageId2ID = contentStageId2ID;
        }

        static CActvLogin sInstance;
        /// <summary>
        /// The first access loads and decodes the asset; there is no lock, so concurrent first
        /// access can create it more than once.
        /// </summary>
        public static CActvLogin Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CActvLoginCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the shared instance; references taken from the old instance keep the old data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
