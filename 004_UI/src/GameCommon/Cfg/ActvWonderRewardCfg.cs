/*
 * Decodes the wonder reward table from a protobuf byte asset into two read-only lookups. Configs
 * holds rows decoded by CActvWonderRewardCfg, and GroupInfo holds values built by the
 * CActvWonderScoreRewardGroupInfo constructor, each keyed by the int in its entry. One top-level
 * loop reads a declared count and both kinds of entry, telling them apart by tag. Static accessors
 * load the shared instance on first use and serve lookups until Reload replaces it.
 */
using System.Collections.Generic;
using GameCommon.Cfg;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One reward row of four ints, each 0 when its field is absent.
    /// </summary>
    public sealed class CActvWonderRewardCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int Group { get; }
        public int Integral { get; }
        public int Reward { get; }

        public CActvWonderRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            Integral = 0;
            Reward = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags 8 to 32 are fields 1 to 4 as varints, e.g. 24 = 3 << 3 | 0 is Integral.
                // Anything else is skipped by the default branch.
                switch (tag)
                {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 16:
                        Group = reader.ReadInt32();
                        break;
                    case 24:
                        Integral = reader.ReadInt32();
                        break;
                    case 32:
                        Reward = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }

    public sealed class CActvWonderReward : ConfigBase<CActvWonderReward, CActvWonderRewardCfg, int>, IConfig<CActvWonderRewardCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWonderReward.bytes";
        public const string FileName = "ActvWonderReward.bytes";
        private static CActvWonderReward sInstance = null;
        public IReadOnlyDictionary<int, CActvWonderRewardCfg> Configs { get; }
        /// <summary>
        /// Read directly from the file's field 3; nothing here computes it from the rows or checks
        /// it against Configs.
        /// </summary>
        public IReadOnlyDictionary<int, CActvWonderScoreRewardGroupInfo> GroupInfo { get; }
        public int CfgCount { get; }

        public CActvWonderReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvWonderRewardCfg> configs = new Dictionary<int, CActvWonderRewardCfg>();
            Dictionary<int, CActvWonderScoreRewardGroupInfo> groupInfo = new Dictionary<int, CActvWonderScoreRewardGroupInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // Capacity hint only: a positive count before the first entry presizes
                        // Configs, and a count arriving after an entry has been added is ignored.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && configs.Count == 0)
                        {
                            configs = new Dictionary<int, CActvWonderRewardCfg>(CfgCount);
                        }

                        break;
                    // Tag 18 (field 2): an entry with its key in field 1 and its row in field 2. A
                    // false ReadMessageStart skips it, and a missing key or row is stored as 0 or
                    // null.
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CActvWonderRewardCfg tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The nested constructor reads until ReadTag returns
                                            // 0, which the ReadMessageStart/ReadMessageEnd pair
                                            // makes happen at the end of the row.
                                            tempVal = new CActvWonderRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Duplicate keys make Add throw, aborting the load.
                            configs.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // Tag 26 (field 3) fills GroupInfo using the same entry layout, with the value
                    // parsed by CActvWonderScoreRewardGroupInfo.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tempKey = 0;
                            CActvWonderScoreRewardGroupInfo tempVal = null;
                            uint kvTag;
                            while ((kvTag = reader.ReadTag()) != 0)
                            {
                                switch (kvTag)
                                {
                                    case 8:
                                        tempKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            tempVal = new CActvWonderScoreRewardGroupInfo(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated group key throws here too.
                            groupInfo.Add(tempKey, tempVal);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Configs = configs;
            GroupInfo = groupInfo;
        }

        /// <summary>
        /// Creates and caches the table through the inherited CreateInstance on first read.
        /// </summary>
        public static CActvWonderReward Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when the key is unknown.
        /// </summary>
        public static CActvWonderRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var item) ? item : null;
        }

        /// <summary>
        /// Counts parsed rows rather than CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Swaps in a freshly created instance; references taken earlier keep the old tables.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }
}
