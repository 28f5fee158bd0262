/*
 * Loads the ActvPuzzleReward table from protobuf-encoded bytes into two int-keyed dictionaries.
 * One holds reward rows and the other holds CPuzzleGroupItemInfo group records. The constructor
 * makes a single pass over the top-level fields: a row count that sets the capacity of the row
 * dictionary, repeated row entries from field 2, and repeated group entries from field 3. Each
 * value message is handed to its own type's constructor on the shared reader. The table is created
 * lazily from AssetPath and cached. I, Count and ContainsKey read only the row dictionary; group
 * data is reached through Instance.GroupInfo.
 */
namespace GameCommon.Cfg
{
    using System;
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 扭蛋抽奖表 (ActvPuzzleReward) 配置类
    /// 用于实现将策划在策划表格中配置的实际数据进行通读、加载、验证并转换。
    /// ConfigBase基类用于IConfig、ICfgBase的属性及方法的实现。
    /// </summary>
    public sealed class CActvPuzzleReward : ConfigBase<CActvPuzzleReward, CActvPuzzleRewardCfg, int>, IConfig<CActvPuzzleRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvPuzzleReward.bytes";
        public const string FileName = "ActvPuzzleReward.bytes";

        private static CActvPuzzleReward sInstance;

        public int CfgCount { get; private set; }

        public IReadOnlyDictionary<int, CActvPuzzleRewardCfg> Configs { get; private set; }

        /// <summary>
        /// Filled from top-level field 3, a second key/value map whose values are group records,
        /// kept apart from the reward rows in Configs.
        /// </summary>
        public IReadOnlyDictionary<int, CPuzzleGroupItemInfo> GroupInfo { get; private set; }

        /// <summary>
        /// Tag 8 is field 1 (the row count), tag 18 is field 2 (row entries) and tag 26 is field 3
        /// (group entries). Any other tag is skipped.
        /// </summary>
        public CActvPuzzleReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvPuzzleRewardCfg> configs = new Dictionary<int, CActvPuzzleRewardCfg>();
            Dictionary<int, CPuzzleGroupItemInfo> groupInfo = new Dictionary<int, CPuzzleGroupItemInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            {
                                this.CfgCount = reader.ReadInt32();
                                // Only the row dictionary takes the count as a capacity hint, and
                                // only before any row has been added. groupInfo always keeps its
                                // default capacity.
                                if (CfgCount > 0 && configs.Count == 0)
                                {
                                    configs = new Dictionary<int, CActvPuzzleRewardCfg>(CfgCount);
                                }
                            }
                        }
                        break;
                    case 18:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // A row entry carries its key in field 1 and its row message
                                    // in field 2. If either is absent, the row is stored under key
                                    // 0 or stored as null.
                                    int _ = 0;
                                    CActvPuzzleRewardCfg v = null;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                                _ = reader.ReadInt32();
                                                break;
                                            case 18:
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The bracketing calls keep the row constructor's
                                                    // tag loop inside this one row message.
                                                    v = new CActvPuzzleRewardCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // Add throws on a duplicate key, so a repeated reward ID stops
                                    // the load.
                                    configs.Add(_, v);
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    case 26:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Group entries use the same key/value layout as row entries.
                                    // A missing value stores null, and a repeated group key makes
                                    // Add throw.
                                    int _ = 0;
                                    CPuzzleGroupItemInfo v = null;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                                _ = reader.ReadInt32();
                                                break;
                                            case 18:
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The group record is parsed by
                                                    // CPuzzleGroupItemInfo's own constructor from the
                                                    // same reader, within the nested bounds.
                                                    v = new CPuzzleGroupItemInfo(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    groupInfo.Add(_, v);
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = configs;
            this.GroupInfo = groupInfo;
        }

        public static CActvPuzzleReward Instance
        {
            get
            {
                // Builds the table on first access and reuses it afterwards, until Reload assigns
                // a new one.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }

        /// <summary>
        /// Searches Configs only. Group keys are not found here even if they match, and missing or
        /// row-less keys return null.
        /// </summary>
        public static CActvPuzzleRewardCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }

        public static int Count
        {
            get
            {
                // Reports the number of reward rows, excluding group entries, regardless of the
                // CfgCount read from the data.
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            // Replaces the cached table. Earlier references to the instance, Configs or GroupInfo
            // keep the old data.
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvPuzzleRewardCfg : ICfgProtoBase
    {

        public int ID { get; private set; }

        [ClientOnly]
        public int Type { get; private set; }

        [ClientOnly]
        public int Order { get; private set; }

        public int Group { get; private set; }

        public int RewardID { get; private set; }

        /// <summary>
        /// All five fields are single varints in fields 1 to 5. For example, 40 = 5 &lt;&lt; 3 | 0
        /// is RewardID. Unread fields stay 0.
        /// </summary>
        public CActvPuzzleRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Type = 0;
            Order = 0;
            Group = 0;
            RewardID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.ID = reader.ReadInt32();
                        }
                        break;
                    case 16:
                        {
                            this.Type = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            this.Order = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            this.Group = reader.ReadInt32();
                        }
                        break;
                    case 40:
                        {
                            this.RewardID = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
