/*
 * Loads the ActvVisitPackReward table from a protobuf-encoded config asset and serves it through a
 * lazily created static instance. The CActvVisitPackReward constructor reads a row count, row
 * entries decoded by CActvVisitPackRewardCfg, and group entries whose values are
 * CListInt32InnerMessage. Each set goes into a local dictionary keyed by the entry's column id and
 * is published as read-only when the stream ends. Each row also implements ITaskCfg by presenting
 * its own fields under the TaskType, Count and Parameter1 names.
 */
using System.Collections.Generic;

namespace GameCommon.Cfg
{
    public sealed class CActvVisitPackReward : ConfigBase<CActvVisitPackReward, CActvVisitPackRewardCfg, int>, IConfig<CActvVisitPackRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvVisitPackReward.bytes";
        public const string FileName = "ActvVisitPackReward.bytes";

        private static CActvVisitPackReward sInstance;

        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvVisitPackRewardCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIndexIds { get; }

        public CActvVisitPackReward(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvVisitPackRewardCfg> _Configs_temp = new Dictionary<int, CActvVisitPackRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> _GroupIndexIds_temp = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // CfgCount
                    {
                        CfgCount = reader.ReadInt32();
                        // The count pre-sizes the row dictionary only while it is still empty; for
                        // example, 12 reserves 12 slots, and a zero or negative count leaves the
                        // default dictionary.
                        if(CfgCount > 0 && _Configs_temp.Count == 0)
                        {
                            _Configs_temp = new Dictionary<int, CActvVisitPackRewardCfg>(CfgCount);
                        }
                    }
                    break;
                case 18: // Configs
                    {
                        if (reader.ReadMessageStart())
                        {
                            // A missing key stores the row under 0, and a missing row message
                            // stores null.
                            int Config_columnid = 0;
                            CActvVisitPackRewardCfg Config_temp = default;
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
                                            Config_temp = new CActvVisitPackRewardCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Duplicate keys make Add throw ArgumentException, which ends the
                            // load.
                            _Configs_temp.Add(Config_columnid, Config_temp);
                            reader.ReadMessageEnd();
                        }

                    }
                    break;
                // Group index entries are field 3 (tag 26), using the same key-in-tag-8,
                // message-in-tag-18 layout as rows.
                case 26: // GroupIndexIds
                    {
                        if (reader.ReadMessageStart())
                        {
                            int GroupIndexIds_columnid = 0;
                            CListInt32InnerMessage GroupIndexIds_temp = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8: // GroupIndexIds.columnid
                                        GroupIndexIds_columnid = reader.ReadInt32();
                                        break;
                                    case 18: // GroupIndexIds.GroupIndexIds
                                        if (reader.ReadMessageStart())
                                        {
                                            GroupIndexIds_temp = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // As with rows, an entry without a key lands under 0, and a repeated
                            // key throws.
                            _GroupIndexIds_temp.Add(GroupIndexIds_columnid, GroupIndexIds_temp);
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
            // Both dictionaries are published together after the final tag, so neither is visible
            // while still partly filled.
            GroupIndexIds = _GroupIndexIds_temp;
        }

        public static CActvVisitPackReward Instance
        {
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// Returns null when no row has the key typeID.
        /// </summary>
        public static CActvVisitPackRewardCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CActvVisitPackRewardCfg cfg))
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
        /// Replaces the cached table with a fresh load; callers holding the old rows keep seeing
        /// old values.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One reward row. Its six fields are read from the stream, and the properties below expose
    /// some of them a second time under ITaskCfg member names.
    /// </summary>
    public sealed class CActvVisitPackRewardCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
    {
        public int ID { get; }
        public int RewardGroup { get; }
        public int TaskTypeID { get; }
        public int ScoreCondition { get; }
        public int PreTrace { get; }
        public int Reward { get; }

        public CActvVisitPackRewardCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Fields absent from the row message stay 0.
            ID = 0;
            RewardGroup = 0;
            TaskTypeID = 0;
            ScoreCondition = 0;
            PreTrace = 0;
            Reward = 0;
            uint tag;
            while (0 != (tag = reader.ReadTag()))
            {
                switch (tag)
                {
                case 8: // ID
                    ID = reader.ReadInt32();
                 break;
                case 16: // RewardGroup
                    RewardGroup = reader.ReadInt32();
                 break;
                case 24: // TaskTypeID
                    TaskTypeID = reader.ReadInt32();
                 break;
                case 32: // ScoreCondition
                    ScoreCondition = reader.ReadInt32();
                 break;
                case 40: // PreTrace
                    PreTrace = reader.ReadInt32();
                 break;
                case 48: // Reward
                    Reward = reader.ReadInt32();
                 break;

                // Only tags 8 to 48 (fields 1 to 6 as varints) are read; any other tag is skipped.
                default:
                 reader.SkipLastField();
                 break;
                }
            }
        }

        /// <summary>
        /// Presents TaskTypeID under the TaskType name, which CActvUnderpantsCfg, another ITaskCfg,
        /// reads straight from the stream.
        /// </summary>
        public int TaskType
        {
            get { return TaskTypeID; }
        }

        /// <summary>
        /// Returns ScoreCondition; for example, a row with ScoreCondition 500 reports Count 500.
        /// </summary>
        public int Count
        {
            get { return ScoreCondition; }
        }

        /// <summary>
        /// Also returns ScoreCondition, so Count and Parameter1 always match for these rows.
        /// </summary>
        public int Parameter1
        {
            get { return ScoreCondition; }
        }

        /// <summary>
        /// Has no setter and is never assigned in the constructor, so it stays 0.
        /// </summary>
        public int Parameter2 { get; }
    }
}
