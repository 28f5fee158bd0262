/*
 * Parses the growth-road unlock table from a protobuf byte stream into three read-only lookups:
 * rows keyed by an int, int-list messages keyed by content id, and bool flags keyed by content id.
 * The CActvGrowth constructor walks the top-level fields, reads one key and one value from each
 * map entry, and hands row bodies to the CActvGrowthCfg constructor on the same reader. One lazily
 * created instance, loaded from AssetPath, backs the static helpers I, Count and ContainsKey, and
 * Reload swaps in a fresh one.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 成长之路解锁
    /// </summary>
    public sealed class CActvGrowth : ConfigBase<CActvGrowth, CActvGrowthCfg, int>, IConfig<CActvGrowthCfg, int>
    {
        /// <summary>
        /// Path handed to CreateInstance by both Instance and Reload, so changing it changes where
        /// every static lookup reads from.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvGrowth.bytes";
        public const string FileName = "ActvGrowth.bytes";

        /// <summary>
        /// 成长之路解锁
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 成长之路解锁
        /// </summary>
        public IReadOnlyDictionary<int, CActvGrowthCfg> Configs { get; }

        /// <summary>
        /// 内容编号索引列表
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        /// <summary>
        /// 是否限时索引字典
        /// </summary>
        public IReadOnlyDictionary<int, bool> NeedLimitContentIds { get; }

        /// <summary>
        /// Reads fields until ReadTag returns 0. Each tag is (field number &lt;&lt; 3) | wire type,
        /// so 8 is field 1 as a varint, and 18, 26 and 34 are fields 2, 3 and 4 as length-delimited
        /// entries.
        /// </summary>
        public CActvGrowth(CodedInputStream reader)
        {
            CfgCount = 0;

            // The dictionaries stay local and mutable while parsing and are exposed through the
            // read-only properties only at the end, so callers never see a half-filled table.
            var configDict = new Dictionary<int, CActvGrowthCfg>();
            var contentIndexIds = new Dictionary<int, CListInt32InnerMessage>();
            var needLimitContentIds = new Dictionary<int, bool>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Pre-sizes the row dictionary to the declared count, but only while it is
                        // still empty, so rows read before the count field are not thrown away. A
                        // count of 0 or less keeps the default dictionary, and CfgCount stays the
                        // declared figure, which may differ from Configs.Count.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvGrowthCfg>(this.CfgCount);
                        break;
                    // Each field-2 item is one protobuf map entry, with the key in its field 1
                    // (tag 8) and the row message in its field 2 (tag 18).
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // These defaults stay when an entry omits a field, so a missing key
                            // files the row under 0 and a missing body stores null.
                            int key = default(int);
                            CActvGrowthCfg value = default(CActvGrowthCfg);

                            uint tagInMessage;

                            // The inner loop relies on ReadTag returning 0 at the end of the entry
                            // opened by ReadMessageStart; ReadMessageEnd below then closes that
                            // entry.
                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor consumes fields from the shared
                                            // reader up to the end of the nested message, and
                                            // ReadMessageEnd then returns to the enclosing entry.
                                            value = new CActvGrowthCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws on a repeated key, so two rows with the same
                            // key abort the whole load rather than one replacing the other.
                            configDict.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    // Field 3 maps a content id to its list of ids, using the same key/value entry
                    // layout as field 2.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CListInt32InnerMessage value = default(CListInt32InnerMessage);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A duplicate content id throws here as well, and an entry without a
                            // list stores null.
                            contentIndexIds.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    // Field 4 maps a content id to a bool. Here the value is a varint at tag 16
                    // (field 2, wire type 0), so an entry without it stores false.
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            bool value = default(bool);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadBool();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            needLimitContentIds.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    // Unknown top-level fields are skipped, so data carrying extra fields still
                    // loads.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = configDict;
            this.ContentIndexIds = contentIndexIds;
            this.NeedLimitContentIds = needLimitContentIds;
        }

        /// <summary>
        /// The instance is created from AssetPath on first access and cached; later reads return
        /// the cached object until Reload replaces it.
        /// </summary>
        public static CActvGrowth Instance
        {
            get
            {
                return CActvGrowth.sInstance ??
                    (CActvGrowth.sInstance = CActvGrowth.CreateInstance(CActvGrowth.AssetPath));
            }
        }

        /// <summary>
        /// Returns null when the id has no row. A row stored as null by an entry without a body
        /// also returns null, while ContainsKey reports true for it.
        /// </summary>
        public static CActvGrowthCfg I(int typeID)
        {
            CActvGrowthCfg value;

            if (!CActvGrowth.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// Counts the rows actually parsed, not the declared CfgCount.
        /// </summary>
        public static int Count
        {
            get { return CActvGrowth.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvGrowth.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Replaces the cached instance. References taken from Instance before the call keep the
        /// object they already hold.
        /// </summary>
        public static void Reload()
        {
            CActvGrowth.sInstance = CActvGrowth.CreateInstance(CActvGrowth.AssetPath);
        }

        private static CActvGrowth sInstance;
    }

    /// <summary>
    /// 成长之路解锁
    /// </summary>
    public sealed class CActvGrowthCfg : ICfgProtoBase
    {
        /// <summary>
        /// 配置编号
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 内容编号
        /// </summary>
        public int ContentID { get; }

        /// <summary>
        /// 级别
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// 道具表编号
        /// </summary>
        public int Reward { get; }

        /// <summary>
        /// 限时道具表编号
        /// </summary>
        public int LimitedTimeReward { get; }

        /// <summary>
        /// 限时道具过期时间
        /// </summary>
        public long LimitedTime { get; }

        /// <summary>
        /// Every property starts at 0, so absent fields read as 0. The tags step by 8 because each
        /// is a varint field numbered 1 to 6; for example, 40 is (5 &lt;&lt; 3) | 0, which is
        /// LimitedTimeReward.
        /// </summary>
        public CActvGrowthCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.ContentID = 0;
            this.Level = 0;
            this.Reward = 0;
            this.LimitedTimeReward = 0;
            this.LimitedTime = 0L;

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.ContentID = reader.ReadInt32();
                        break;
                    case 24:
                        this.Level = reader.ReadInt32();
                        break;
                    case 32:
                        this.Reward = reader.ReadInt32();
                        break;
                    case 40:
                        this.LimitedTimeReward = reader.ReadInt32();
                        break;
                    case 48:
                        // LimitedTime is the only 64-bit field and is read with ReadInt64 to keep
                        // its full range.
                        this.LimitedTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
    }
}
