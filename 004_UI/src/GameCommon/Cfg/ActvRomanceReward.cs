/*
 * Loads the ActvRomanceReward table from protobuf-encoded bytes into two int-keyed dictionaries.
 * One holds reward rows and the other holds CListInt32InnerMessage values under ContentIndexIds.
 * The constructor reads a row count that sets the row dictionary's capacity, row entries from
 * field 2 and content entries from field 3, handing each nested message to its own type's
 * constructor on the same reader. The table is created lazily from AssetPath and cached. I, Count
 * and ContainsKey work on the reward rows only, and the content map is read through
 * Instance.ContentIndexIds.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;

    /// <summary>
    /// 活动2（浪漫的总结）：勇者参与度完成情况奖励表 (ActvRomanceReward) 配置类
    /// 用于实现将策划在策划表格中配置的实际数据进行通读、加载、验证并转换。
    /// ConfigBase基类用于IConfig、ICfgBase的属性及方法的实现。
    /// </summary>
    public sealed class CActvRomanceReward : ConfigBase<CActvRomanceReward, CActvRomanceRewardCfg, int>, IConfig<CActvRomanceRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvRomanceReward.bytes";
        public const string FileName = "ActvRomanceReward.bytes";

        private static CActvRomanceReward sInstance;

        public int CfgCount { get; private set; }

        public IReadOnlyDictionary<int, CActvRomanceRewardCfg> Configs { get; private set; }

        /// <summary>
        /// Filled from top-level field 3 as a separate map from int keys to CListInt32InnerMessage
        /// values.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; private set; }

        /// <summary>
        /// Tags are (field &lt;&lt; 3) | type: 8 is the row count, 18 a row entry and 26 a content
        /// entry. Other tags are skipped.
        /// </summary>
        public CActvRomanceReward(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvRomanceRewardCfg> configs = new Dictionary<int, CActvRomanceRewardCfg>();
            Dictionary<int, CListInt32InnerMessage> contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            {
                                this.CfgCount = reader.ReadInt32();
                                // The reward dictionary is replaced with a presized one only while
                                // still empty. contentIndexIds is never presized.
                                if (CfgCount > 0 && configs.Count == 0)
                                {
                                    configs = new Dictionary<int, CActvRomanceRewardCfg>(CfgCount);
                                }
                            }
                        }
                        break;
                    case 18:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // The key is read from field 1 and the row from field 2 of the
                                    // entry. Either may be absent, giving key 0 or a null value.
                                    int _ = 0;
                                    CActvRomanceRewardCfg v = null;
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
                                                    v = new CActvRomanceRewardCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // Add throws on a key already present, so a repeated reward ID
                                    // stops the load.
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
                                    // Content entries follow the same key/value layout. Missing
                                    // values are stored as null, and repeated keys throw in Add.
                                    int _ = 0;
                                    CListInt32InnerMessage v = null;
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
                                                    // The value is parsed by CListInt32InnerMessage's
                                                    // constructor from the shared reader, inside the
                                                    // nested message bounds.
                                                    v = new CListInt32InnerMessage(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    contentIndexIds.Add(_, v);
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
            this.ContentIndexIds = contentIndexIds;
        }

        public static CActvRomanceReward Instance
        {
            get
            {
                // Builds from AssetPath on the first call and returns the stored instance
                // afterwards.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }

        /// <summary>
        /// Looks up reward rows only and returns null when the ID is absent or its entry had no
        /// row.
        /// </summary>
        public static CActvRomanceRewardCfg I(int typeID)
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
                // Counts reward rows, not content entries.
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Swaps in a freshly built table. Older references keep their data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvRomanceRewardCfg : ICfgProtoBase
    {

        public int ID { get; private set; }

        public int ContentID { get; private set; }

        public int RequiredScore { get; private set; }

        public int Reward { get; private set; }

        /// <summary>
        /// The four fields are varints in fields 1 to 4 at tags 8, 16, 24 and 32, for example 24 =
        /// 3 &lt;&lt; 3 | 0 for RequiredScore. Missing fields stay 0.
        /// </summary>
        public CActvRomanceRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            ContentID = 0;
            RequiredScore = 0;
            Reward = 0;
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
                            this.ContentID = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            this.RequiredScore = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            this.Reward = reader.ReadInt32();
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
