/*
 * Loads the sentence-activity config table from its protobuf asset into a row dictionary, two
 * hero-keyed maps and an ordered id list, and shares a lazily loaded copy. The constructor walks
 * top-level tags once. Field 1 is a count used for presizing. Fields 2 to 4 are key/value entries
 * for rows, Hero2Group and Hero2Id. Field 5 is a packed run of ints appended to a pooled list that
 * is copied into OrderList at the end. Rows are decoded by CHeroSecretActvCfg, which reads six
 * varint fields.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 版本:GARBEZO.Cfg.Gen
    /// 名字：武将句子活动
    /// </summary>
    public sealed class CHeroSecretActv : ConfigBase<CHeroSecretActv, CHeroSecretActvCfg, int>, IConfig<CHeroSecretActvCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSecretActv.bytes";
        public const string FileName = "HeroSecretActv.bytes";
        private static CHeroSecretActv sInstance;
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CHeroSecretActvCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Hero2Group { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Hero2Id { get; }
        /// <summary>
        /// Keeps the ints in the order they appear in the data, across every field 5 run.
        /// </summary>
        public IReadOnlyList<int> OrderList { get; }

        public CHeroSecretActv(CodedInputStream reader)
        {
            this.CfgCount = 0;
            var tmpConfigs = new Dictionary<int, CHeroSecretActvCfg>();
            var tmpHero2Group = new Dictionary<int, CListInt32InnerMessage>();
            var tmpHero2Id = new Dictionary<int, CListInt32InnerMessage>();
            // The list comes from ListPool and its handle is disposed when the constructor exits.
            // For that reason OrderList gets a copy via ToArray instead of this list.
            using var reserved_OrderList = ListPool<int>.Get(out var tmpOrderList);
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Presizes only before any row is added, so a count that arrives after
                        // rows keeps the rows already read.
                        if (CfgCount > 0 && tmpConfigs.Count == 0)
                        {
                            tmpConfigs = new Dictionary<int, CHeroSecretActvCfg>(this.CfgCount);
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CHeroSecretActvCfg titem = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            titem = new CHeroSecretActvCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated id, failing the whole load. A
                            // row entry with no value field stores null.
                            tmpConfigs.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CListInt32InnerMessage titem = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The list constructor reads from the shared reader
                                            // until the value message ends. ReadMessageEnd then
                                            // returns control to the entry loop.
                                            titem = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated hero key throws here as it does for rows.
                            tmpHero2Group.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CListInt32InnerMessage titem = null;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            titem = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Same layout and duplicate rule as Hero2Group, filling Hero2Id.
                            tmpHero2Id.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Tag 42 is field 5, length-delimited, which here carries packed varints.
                    // Several such runs in the data simply append to the list.
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            // Reads ints until the message bound set by ReadMessageStart is
                            // reached. For example, a run holding 3, 1 and 2 appends 3, 1, 2 in
                            // that order.
                            while (!reader.ReachedLimit)
                            {
                                int item = reader.ReadInt32();
                                tmpOrderList.Add(item);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = tmpConfigs;
            this.Hero2Group = tmpHero2Group;
            this.Hero2Id = tmpHero2Id;
            // ToArray copies the ints, so OrderList stays valid after the pooled list is disposed
            // and cannot be changed through it.
            this.OrderList = tmpOrderList.ToArray();
        }

                /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSecretActv Instance
        {
            // Loads from AssetPath on first access and reuses the result until Reload.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSecretActvCfg I(int typeID)
        {
            // Null is returned for an unknown id and also for an id stored without a value.
            if (!Instance.Configs.TryGetValue(typeID, out var result))
            {
                return null;
            }

            return result;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            // Previously obtained Instance references keep the old data, including the old
            // OrderList array.
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// 武将句子活动
    /// </summary>
    public sealed class CHeroSecretActvCfg : ICfgProtoBase
    {
        public int ID { get; }
        public int MainHero { get; }
        public int Group { get; }
        public int RewardGroup { get; }
        public int FinalReward { get; }
        public int Order { get; }

        /// <summary>
        /// Fields absent from the row message keep their 0 default.
        /// </summary>
        public CHeroSecretActvCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.MainHero = 0;
            this.Group = 0;
            this.RewardGroup = 0;
            this.FinalReward = 0;
            this.Order = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    // Tags 8 to 48 step by 8, which is fields 1 to 6, all varints. Other fields
                    // are skipped.
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.MainHero = reader.ReadInt32();
                        break;
                    case 24:
                        this.Group = reader.ReadInt32();
                        break;
                    case 32:
                        this.RewardGroup = reader.ReadInt32();
                        break;
                    case 40:
                        this.FinalReward = reader.ReadInt32();
                        break;
                    case 48:
                        this.Order = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

    }
}
