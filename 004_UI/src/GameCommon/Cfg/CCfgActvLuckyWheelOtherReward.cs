using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One extra reward row of the wheel, with its group, reward, icon name and required time.
    /// </summary>
    public sealed class CActvLuckyWheelOtherRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Group { get; }
        public int RewardID { get; }
        public string BoxIcon { get; } = "";
        public int NeedTime { get; }

        /// <summary>
        /// Absent fields keep 0 or an empty string because protobuf does not write default values.
        /// </summary>
        public CActvLuckyWheelOtherRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            RewardID = 0;
            BoxIcon = "";
            NeedTime = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0: ID = reader.ReadInt32(); break;
                    case (2 << 3) | 0: Group = reader.ReadInt32(); break;
                    case (3 << 3) | 0: RewardID = reader.ReadInt32(); break;
                    // The icon name is interned so equal names share one string instance.
                    case (4 << 3) | 2: BoxIcon = string.Intern(reader.ReadString()); break;
                    case (5 << 3) | 0: NeedTime = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
    }

    /// <summary>
    /// The extra reward table: rows by ID, lists of IDs keyed by int, and an int-to-int map.
    /// </summary>
    public sealed class CActvLuckyWheelOtherReward :
        ConfigBase<CActvLuckyWheelOtherReward, CActvLuckyWheelOtherRewardCfg, int>, IConfig<CActvLuckyWheelOtherRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvLuckyWheelOtherReward.bytes";
        public const string FileName = "ActvLuckyWheelOtherReward.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvLuckyWheelOtherRewardCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        public IReadOnlyDictionary<int, int> ContentIndexMaxNum { get; }
        /// <summary>
        /// All three maps come from nested key/value entry messages, and a repeated key in any of
        /// them makes Add throw.
        /// </summary>
        public CActvLuckyWheelOtherReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvLuckyWheelOtherRewardCfg> configs = new Dictionary<int, CActvLuckyWheelOtherRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, int> contentIndexMaxNum = new Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            CfgCount = reader.ReadInt32();
                            // The capacity hint is used only before the first row, so an
                            // out-of-order count field never discards data.
                            if (CfgCount > 0 && configs.Count == 0)
                                configs = new Dictionary<int, CActvLuckyWheelOtherRewardCfg>(CfgCount);
                        }
                        break;
                    case (2 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Entries lacking a key go under key 0, and entries lacking a
                                // value are stored as null.
                                int key = 0;
                                CActvLuckyWheelOtherRewardCfg value = null;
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
                                                    value = new CActvLuckyWheelOtherRewardCfg(reader);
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
                                // In this map both key and value are plain varints, so a missing
                                // value is stored as 0 rather than null.
                                int key = 0;
                                int value = 0;
                                uint tag2;
                                while ((tag2 = reader.ReadTag()) != 0)
                                {
                                    switch (tag2)
                                    {
                                        case (1 << 3) | 0: key = reader.ReadInt32(); break;
                                        // The value tag is (2 << 3) | 0 = 16, a varint, unlike the
                                        // length-delimited value messages of the other maps.
                                        case (2 << 3) | 0: value = reader.ReadInt32(); break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                contentIndexMaxNum.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default: reader.SkipLastField(); break;
                }
            }
            // The maps are published as read-only views only after the whole stream is consumed.
            Configs = configs;
            ContentIndexIds = contentIndexIds;
            ContentIndexMaxNum = contentIndexMaxNum;
        }

        static CActvLuckyWheelOtherReward sInstance;
        /// <summary>
        /// Lazily loaded with no lock; Reload decodes a fresh instance.
        /// </summary>
        public static CActvLuckyWheelOtherReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Gives null when the ID is not in the table.
        /// </summary>
        public static CActvLuckyWheelOtherRewardCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
