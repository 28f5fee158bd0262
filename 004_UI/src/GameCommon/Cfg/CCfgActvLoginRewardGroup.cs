using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One daily reward row with its group, day and reward values.
    /// </summary>
    public sealed class CActvLoginRewardGroupCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Group { get; }
        public int Day { get; }
        public int Reward { get; }

        /// <summary>
        /// All four fields are varints; any that are absent remain 0.
        /// </summary>
        public CActvLoginRewardGroupCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            Day = 0;
            Reward = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0: ID = reader.ReadInt32(); break;
                    case (2 << 3) | 0: Group = reader.ReadInt32(); break;
                    case (3 << 3) | 0: Day = reader.ReadInt32(); break;
                    case (4 << 3) | 0: Reward = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
    }

    /// <summary>
    /// The daily reward group table, holding rows by ID and a map from int keys to ID lists.
    /// </summary>
    public sealed class CActvLoginRewardGroup :
        ConfigBase<CActvLoginRewardGroup, CActvLoginRewardGroupCfg, int>, IConfig<CActvLoginRewardGroupCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvLoginRewardGroup.bytes";
        public const string FileName = "ActvLoginRewardGroup.bytes";
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvLoginRewardGroupCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        /// <summary>
        /// Both maps are decoded from nested key/value entries; a repeated key in either one makes
        /// Add throw.
        /// </summary>
        public CActvLoginRewardGroup(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvLoginRewardGroupCfg> configs = new Dictionary<int, CActvLoginRewardGroupCfg>();
            Dictionary<int, CListInt32InnerMessage> contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case (1 << 3) | 0:
                        {
                            CfgCount = reader.ReadInt32();
                            // The dictionary is only resized while it is still empty, so a count
                            // field that comes after rows does not drop them.
                            if (CfgCount > 0 && configs.Count == 0)
                                configs = new Dictionary<int, CActvLoginRewardGroupCfg>(CfgCount);
                        }
                        break;
                    case (2 << 3) | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Missing key or value fields yield key 0 or a null value, not an
                                // error.
                                int key = 0;
                                CActvLoginRewardGroupCfg value = null;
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
                                                    value = new CActvLoginRewardGroupCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // The entry is added only after its inner loop reaches the message
                                // limit.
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
                    default: reader.SkipLastField(); break;
                }
            }
            // Exposed as read-only views once decoding ends.
            Configs = configs;
            ContentIndexIds = contentIndexIds;
        }

        static CActvLoginRewardGroup sInstance;
        /// <summary>
        /// Lazily created on first access; not guarded against concurrent first use.
        /// </summary>
        public static CActvLoginRewardGroup Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// An unknown ID returns null.
        /// </summary>
        public static CActvLoginRewardGroupCfg I(int typeID) => Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
