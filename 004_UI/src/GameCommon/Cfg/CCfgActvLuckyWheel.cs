using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One lucky wheel row: integer settings read as varints, then client display strings at fields
    /// 14 to 17.
    /// </summary>
    public sealed class CActvLuckyWheelCfg : ICfgProtoBase
    {
        public int ID { get; }
        public bool CloseDailyFree { get; }
        public int Consume { get; }
        public int ItemNum { get; }
        public int ItemNum10 { get; }
        public int OtherRewardGroup { get; }
        [ClientOnly] public string DKTurntable { get; } = "";
        [ClientOnly] public string DKTurntablePointer { get; } = "";
        public int RewardGroup { get; }
        [ClientOnly] public string DKBG { get; } = "";
        public string TagStr { get; } = "";
        public int OneDayMax { get; }
        public int SRewardNum { get; }
        public int SRewardSeverNum { get; }
        public int DrawCardNum { get; }
        public int PackID { get; }
        public int ServerRank { get; }

        /// <summary>
        /// Every field is set to its default before decoding, so any field the message omits keeps
        /// 0, false or an empty string.
        /// </summary>
        public CActvLuckyWheelCfg(CodedInputStream reader)
        {
            ID = 0;
            CloseDailyFree = false;
            Consume = 0;
            ItemNum = 0;
            ItemNum10 = 0;
            OtherRewardGroup = 0;
            RewardGroup = 0;
            OneDayMax = 0;
            SRewardNum = 0;
            SRewardSeverNum = 0;
            DrawCardNum = 0;
            PackID = 0;
            ServerRank = 0;
            DKTurntable = "";
            DKTurntablePointer = "";
            DKBG = "";
            TagStr = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0: ID = reader.ReadInt32(); break;
                    // A bool is a varint, so its tag uses wire type 0, e.g. (2 << 3) | 0 = 16.
                    case (2 << 3) | 0: CloseDailyFree = reader.ReadBool(); break;
                    case (3 << 3) | 0: Consume = reader.ReadInt32(); break;
                    case (4 << 3) | 0: ItemNum = reader.ReadInt32(); break;
                    case (5 << 3) | 0: ItemNum10 = reader.ReadInt32(); break;
                    case (6 << 3) | 0: OtherRewardGroup = reader.ReadInt32(); break;
                    case (7 << 3) | 0: RewardGroup = reader.ReadInt32(); break;
                    case (8 << 3) | 0: OneDayMax = reader.ReadInt32(); break;
                    case (9 << 3) | 0: SRewardNum = reader.ReadInt32(); break;
                    case (10 << 3) | 0: SRewardSeverNum = reader.ReadInt32(); break;
                    case (11 << 3) | 0: DrawCardNum = reader.ReadInt32(); break;
                    case (12 << 3) | 0: PackID = reader.ReadInt32(); break;
                    case (13 << 3) | 0: ServerRank = reader.ReadInt32(); break;
                    // Strings use wire type 2, e.g. (14 << 3) | 2 = 114; a field number of 16 or
                    // more needs two bytes as a varint tag, but this is handled by ReadTag.
                    case (14 << 3) | 2: DKTurntable = string.Intern(reader.ReadString()); break;
                    case (15 << 3) | 2: DKTurntablePointer = string.Intern(reader.ReadString()); break;
                    case (16 << 3) | 2: DKBG = string.Intern(reader.ReadString()); break;
                    // Interning lets equal tag strings on different rows share a single instance.
                    case (17 << 3) | 2: TagStr = string.Intern(reader.ReadString()); break;
                    // Unknown fields are skipped, so extra fields in the data do not break
                    // decoding.
                    default: reader.SkipLastField(); break;
                }
            }
        }
    }

    /// <summary>
    /// The lucky wheel table keyed by ID.
    /// </summary>
    public sealed class CActvLuckyWheel :
        ConfigBase<CActvLuckyWheel, CActvLuckyWheelCfg, int>, IConfig<CActvLuckyWheelCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvLuckyWheel.bytes";
        public const string FileName = "ActvLuckyWheel.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvLuckyWheelCfg> Configs { get; }
        /// <summary>
        /// Decodes entries nested as key/value messages; a duplicate key throws from Add.
        /// </summary>
        public CActvLuckyWheel(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvLuckyWheelCfg> configs = new Dictionary<int, CActvLuckyWheelCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizing is applied only while the dictionary is empty, keeping any
                            // rows already read.
                            if (CfgCount > 0 && configs.Count == 0)
                                configs = new Dictionary<int, CActvLuckyWheelCfg>(CfgCount);
                        }
                        break;
                    case (2 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // If an entry omits its key or value it is stored as key 0 or a
                                // null value.
                                int key = 0;
                                CActvLuckyWheelCfg value = null;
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
                                                    value = new CActvLuckyWheelCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                configs.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
            Configs = configs;
        }

        static CActvLuckyWheel sInstance;
        /// <summary>
        /// First access decodes the asset; Reload replaces it, and callers holding the old instance
        /// keep the old data.
        /// </summary>
        public static CActvLuckyWheel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an ID that is not present.
        /// </summary>
        public static CActvLuckyWheelCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
