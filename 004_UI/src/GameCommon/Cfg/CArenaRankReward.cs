/*
 * Loads the ArenaRankReward table from protobuf data in one pass over the stream. It produces rows
 * keyed by int ID, a map from int key to CListInt32InnerMessage values, and a single MaxRewardNum.
 * Both maps are written as nested entries with a key in field 1 and a value message in field 2,
 * and each value type reads its inner message from the shared reader. Rows implement
 * IRankRewardBase and hold a group, a rank slot begin and end, and a reward ID. A lazily built
 * shared instance backs I, Count and ContainsKey.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CArenaRankReward : ConfigBase<CArenaRankReward, CArenaRankRewardCfg, int>, IConfig<CArenaRankRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ArenaRankReward.bytes";
        public const string FileName = "ArenaRankReward.bytes";
        public CArenaRankReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CArenaRankRewardCfg> configs = new Dictionary<int, CArenaRankRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> groupRewardIds = new Dictionary<int, CListInt32InnerMessage>();
            // MaxRewardNum stays 0 unless field 4 (tag 32) is present; if that field repeats, the
            // last value wins.
            MaxRewardNum = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field 1 is the row count. It presizes the rows dictionary only while it is
                    // still empty, and 0 or below leaves the default size.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            if (configs.Count == 0)
                            {
                                configs = new Dictionary<int, CArenaRankRewardCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // A missing key files the row under 0 and a missing row message stores
                            // null. A repeated key makes Add throw.
                            int cfgKey = 0;
                            CArenaRankRewardCfg cfgValue = null;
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
                                            cfgValue = new CArenaRankRewardCfg(reader);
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
                    // Tag 26 is field 3, entries of GroupRewardIds in the same key/value layout. A
                    // missing key becomes 0, a missing value becomes null, and a repeated key
                    // throws.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int cfgKey = 0;
                            CListInt32InnerMessage cfgValue = null;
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
                                            cfgValue = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            groupRewardIds.Add(cfgKey, cfgValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 32:
                        MaxRewardNum = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // Both maps are published only after the stream ends, so a load that throws leaves no
            // half-filled table.
            Configs = configs;
            GroupRewardIds = groupRewardIds;
        }

        /// <summary>
        /// Stays null until first accessed; the getter then builds the table from AssetPath.
        /// </summary>
        private static CArenaRankReward sInstance;
        public static CArenaRankReward Instance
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
        public static CArenaRankRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CArenaRankRewardCfg> Configs { get; }

        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupRewardIds { get; }

        public int MaxRewardNum { get; }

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
        /// Replaces the shared table; callers holding the old Instance or its maps keep the old
        /// data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CArenaRankRewardCfg : ICfgProtoBase, IRankRewardBase
    {
        /// <summary>
        /// Reads ID, Group, RankSlotBegin, RankSlotEnd and RewardID as varints with tags 8 to 40.
        /// Absent fields stay 0, and other tags are skipped.
        /// </summary>
        public CArenaRankRewardCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.Group = 0;
            this.RankSlotBegin = 0;
            this.RankSlotEnd = 0;
            this.RewardID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        RankSlotBegin = reader.ReadInt32();
                        break;
                    case 32:
                        RankSlotEnd = reader.ReadInt32();
                        break;
                    case 40:
                        RewardID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public int ID { get; }
        public int Group { get; }
        public int RankSlotBegin { get; }
        public int RankSlotEnd { get; }
        public int RewardID { get; }
    }
}
