/*
 * Decodes one protobuf-encoded table into an immutable config object and keeps a lazily created
 * shared copy for lookups. The CIdleLevel constructor walks the top-level fields. It records the
 * declared row count and fills the row map, building one CIdleLevelCfg per map entry, plus four
 * int-keyed side maps. Each map is filled into a local dictionary and published to a get-only
 * property only after the whole input is read. The static members all go through Instance, which
 * loads the asset on first use; Reload swaps in a fresh copy.
 */
using GameCommon;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
using System.Collections.Generic;
using System.Linq;
using GameCommon.Cfg;

namespace GameCommon.Cfg
{
    /// <summary>
    /// Holds everything read from the table: the rows keyed by int id in Configs, and four extra
    /// maps decoded from fields 3 to 6. It is built once by its constructor and never changed
    /// afterwards. A Reload yields a new object rather than mutating this one.
    /// </summary>
    public sealed class CIdleLevel : ConfigBase<CIdleLevel, CIdleLevelCfg, int>, IConfig<CIdleLevelCfg, int>
    {
        /// <summary>
        /// Shared by Instance and Reload, so the first load and a reload always read the same
        /// asset.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/IdleLevel.bytes";

        public const string FileName = "IdleLevel.bytes";

        /// <summary>
        /// Reads top-level fields in whatever order they arrive. Field 1 is the count, field 2
        /// holds row entries, and fields 3 to 6 hold the extra maps. Any other field is skipped.
        /// Each map entry is its own nested message with key as field 1 and value as field 2, the
        /// usual protobuf map layout.
        /// </summary>
        public CIdleLevel(CodedInputStream reader)
        {
            // Locals are filled during decoding and assigned to the properties at the end. Callers
            // of the finished object only ever see complete dictionaries.
            Dictionary<int, CIdleLevelCfg> cfgDic = new Dictionary<int, CIdleLevelCfg>();
            Dictionary<int, int> tmpGroupMinLevel = new Dictionary<int, int>();
            Dictionary<int, int> tmpGroupMaxLevel = new Dictionary<int, int>();
            Dictionary<int, CListInt32InnerMessage> tmpGroupServerRewardLevels = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, int> tmpGoalRewarddLevels = new Dictionary<int, int>();

            uint tag;
            // Each tag packs the field number and wire type as field << 3 | type, with 0 for
            // varints and 2 for length-delimited data. For example, field 2 as a nested message
            // gives 2 << 3 | 2 = 18. A field sent with an unexpected wire type therefore matches
            // no case and is skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field 1 is the number of rows the table declares. It is only used to presize
                    // the row dictionary.
                    case 1 << 3:
                        {
                            CfgCount = reader.ReadInt32();
                            // Presizing happens only while the dictionary is still empty and the
                            // count is positive. If 50 arrives first, the dictionary is rebuilt
                            // with capacity 50. If the count arrives after some rows, the rows
                            // already read are kept. A zero or negative count leaves the default
                            // dictionary.
                            if (CfgCount > 0 && cfgDic.Count == 0)
                            {
                                cfgDic = new Dictionary<int, CIdleLevelCfg>(CfgCount);
                            }
                        }
                        break;
                    // One row map entry. When ReadMessageStart returns false, the whole entry is
                    // passed over and nothing is added.
                    case 2 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // A missing key field leaves 0, and a missing value field leaves
                                // null. Both still get added below.
                                int key = 0;
                                CIdleLevelCfg value = null;
                                // Reads the entry's own fields until ReadTag returns 0, which
                                // marks the end of this nested input.
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row constructor consumes the value's fields
                                                    // with its own tag loop. ReadMessageEnd must follow
                                                    // before the entry loop reads its next tag.
                                                    value = new CIdleLevelCfg(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                // Unknown fields inside an entry are stepped over so
                                                // that the following tags stay aligned.
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                cfgDic.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 3 entries map int to int and are stored in GroupMinLevel. Both parts
                    // default to 0 when absent.
                    case 3 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3:
                                            {
                                                value = reader.ReadInt32();
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                // As with rows, a repeated key here throws from Add.
                                tmpGroupMinLevel.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 4 has the same int-to-int entry shape as field 3 but fills
                    // GroupMaxLevel.
                    case 4 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3:
                                            {
                                                value = reader.ReadInt32();
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                tmpGroupMaxLevel.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 5 entries pair an int key with a nested CListInt32InnerMessage. The
                    // value stays null if the entry carries no field 2.
                    case 5 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CListInt32InnerMessage value = null;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3 | 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    value = new CListInt32InnerMessage(reader);
                                                    reader.ReadMessageEnd(false);
                                                }
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                tmpGroupServerRewardLevels.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Field 6 is another int-to-int map, stored in GoalRewarddLevels.
                    case 6 << 3 | 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                for (uint t; (t = reader.ReadTag()) != 0;)
                                {
                                    switch (t)
                                    {
                                        case 1 << 3:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 2 << 3:
                                            {
                                                value = reader.ReadInt32();
                                            }
                                            break;
                                        default:
                                            {
                                                reader.SkipLastField();
                                            }
                                            break;
                                    }
                                }
                                tmpGoalRewarddLevels.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Top-level fields without a case are skipped whole, so newer data with extra
                    // fields still loads.
                    default:
                        {
                            reader.SkipLastField();
                        }
                        break;
                }
            }

            // Published only after the loop finishes. Each property is assigned exactly once.
            Configs = cfgDic;
            GroupMinLevel = tmpGroupMinLevel;
            GroupMaxLevel = tmpGroupMaxLevel;
            GroupServerRewardLevels = tmpGroupServerRewardLevels;
            GoalRewarddLevels = tmpGoalRewarddLevels;
        }

        /// <summary>
        /// Holds the count as sent in field 1 and stays 0 if the field is absent. It can differ
        /// from Configs.Count, which is what the static Count reports.
        /// </summary>
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CIdleLevelCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> GroupMinLevel { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> GroupMaxLevel { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> GroupServerRewardLevels { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> GoalRewarddLevels { get; }

        #region ClassAgent

        /// <summary>
        /// Cache behind Instance. It stays null until the first access or a Reload.
        /// </summary>
        private static CIdleLevel sInstance = null;

        /// <summary>
        /// The first access loads the asset through the base class CreateInstance and stores the
        /// result. Later accesses return the cached object until Reload replaces it.
        /// </summary>
        public static CIdleLevel Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the row for the id, or null when the id is absent. A row stored as null also
        /// comes back as null. Touching this loads the table if it is not yet loaded.
        /// </summary>
        public static CIdleLevelCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out CIdleLevelCfg cfg))
            {
                return null;
            }
            return cfg;
        }

        /// <summary>
        /// Counts the decoded rows in Configs rather than reporting the declared CfgCount.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// Like I, this goes through Instance and so may trigger the first load.
        /// </summary>
        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// 热更新重读表
        /// </summary>
        public static void Reload()
        {
            // Builds a new instance and replaces the cache, so later calls see the new data.
            // References callers already took from the old Instance or its rows keep pointing at
            // the old object.
            sInstance = CreateInstance(AssetPath);
        }

        #endregion
    }

    /// <summary>
    /// One row of the table. Every property is read-only and fixed when the constructor finishes.
    /// </summary>
    public sealed class CIdleLevelCfg : ICfgProtoBase
    {
        /// <summary>
        /// Fields absent from the input keep the zero defaults set at the start. Scalar fields use
        /// varint wire type 0. Fields 8 to 10 are packed repeated numbers gathered in pooled lists
        /// and copied to arrays at the end.
        /// </summary>
        public CIdleLevelCfg(CodedInputStream reader)
        {
            ID = 0;
            Number = 0;
            IsElite = 0;
            TimeLimit = 0;
            Boss = 0;
            BossHp = 0;
            CompleteReward = 0;
            // The pooled lists live only inside this using block. Their contents must be copied
            // out before the block ends.
            using (ListPool<int>.Get(out List<int> tmpConstReward))
            using (ListPool<long>.Get(out List<long> tmpConstRate))
            using (ListPool<int>.Get(out List<int> tmpConstFactor))
            {
                IdleReward = 0;
                Group = 0;
                SeverReward = 0;
                GoalReward = 0;
                uint tag;
                // Loops until ReadTag returns 0. Here that is the end of the value message opened
                // by the caller.
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 1 << 3:
                            {
                                ID = reader.ReadInt32();
                            }
                            break;
                        case 2 << 3:
                            {
                                Number = reader.ReadInt32();
                            }
                            break;
                        case 3 << 3:
                            {
                                IsElite = reader.ReadInt32();
                            }
                            break;
                        case 4 << 3:
                            {
                                // TimeLimit is read as a 64-bit varint, unlike the int32 fields
                                // around it.
                                TimeLimit = reader.ReadInt64();
                            }
                            break;
                        case 5 << 3:
                            {
                                Boss = reader.ReadInt32();
                            }
                            break;
                        case 6 << 3:
                            {
                                BossHp = reader.ReadInt32();
                            }
                            break;
                        case 7 << 3:
                            {
                                CompleteReward = reader.ReadInt32();
                            }
                            break;
                        // A packed list is one length-delimited block of varints, for example
                        // three values giving a ConstReward array of length 3. A zero-length block
                        // adds nothing. If the field appears twice, both blocks append to the same
                        // list.
                        case 8 << 3 | 2:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Reads values until the limit of the length-delimited block
                                    // is reached, so the block length alone decides how many
                                    // values there are.
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        tmpConstReward.Add(value);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                            }
                            break;
                        // Field 9 is a packed list like field 8, but of 64-bit values.
                        case 9 << 3 | 2:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        long value = reader.ReadInt64();
                                        tmpConstRate.Add(value);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                            }
                            break;
                        // Field 10 is packed int32 values, read the same way as field 8.
                        case 10 << 3 | 2:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        tmpConstFactor.Add(value);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                            }
                            break;
                        // Fields 11 to 14 are plain int32 scalars.
                        case 11 << 3:
                            {
                                IdleReward = reader.ReadInt32();
                            }
                            break;
                        case 12 << 3:
                            {
                                Group = reader.ReadInt32();
                            }
                            break;
                        case 13 << 3:
                            {
                                SeverReward = reader.ReadInt32();
                            }
                            break;
                        case 14 << 3:
                            {
                                GoalReward = reader.ReadInt32();
                            }
                            break;
                        default:
                            {
                                reader.SkipLastField();
                            }
                            break;
                    }
                }

                // ToArray copies the pooled lists into new arrays. This way the properties never
                // hold a list that goes back to the pool. A field that never appeared yields an
                // empty array rather than null.
                ConstReward = tmpConstReward.ToArray();
                ConstRate = tmpConstRate.ToArray();
                ConstFactor = tmpConstFactor.ToArray();
            }
        }

        public int ID { get; }
        public int Number { get; }
        public int IsElite { get; }
        public long TimeLimit { get; }
        public int Boss { get; }
        public int BossHp { get; }
        public int CompleteReward { get; }
        public System.Collections.Generic.IReadOnlyList<int> ConstReward { get; }
        public System.Collections.Generic.IReadOnlyList<long> ConstRate { get; }
        public System.Collections.Generic.IReadOnlyList<int> ConstFactor { get; }
        public int IdleReward { get; }
        public int Group { get; }
        public int SeverReward { get; }
        public int GoalReward { get; }
    }
}
