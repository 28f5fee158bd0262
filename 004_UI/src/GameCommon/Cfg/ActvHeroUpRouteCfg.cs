/*
 * Decodes protobuf-encoded activity config tables into read-only objects that are built once and
 * then only looked up. Each table class reads a top-level stream that holds a row count and a run
 * of key/value entries, and for each entry it hands the same reader to a row constructor while the
 * reader sits inside that entry's value. Row constructors read one tag at a time into get-only
 * properties. Fields that never appear keep zero, empty-string or empty-list defaults, and tags
 * that no case handles are skipped. Each table holds a lazily created static Instance built by
 * CreateInstance(AssetPath), static lookups that go through it, and Reload, which swaps in a
 * freshly built instance.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// One ActvHeroUpRoute row. All value properties are get-only and set in the constructor, so a
    /// row does not change after decoding, except that GiftDesc is resolved on first read and then
    /// cached.
    /// </summary>
    public sealed class CActvHeroUpRouteCfg : ICfgProtoBase
    {
        /// <summary>
        /// Backing cache for GiftDesc. Null means the text has not been looked up yet.
        /// </summary>
        private string mGiftDesc;
            public string GiftDesc
        {
            get
            {
                // The text key is built from ID, so ID 5 gives "TXT_ActvHeroUpRoute_GiftDesc_5",
                // and that key is passed to CfgHelper. string.Intern makes equal keys share one
                // string instance. The result is stored so later reads skip the lookup.
                if (mGiftDesc == null) mGiftDesc = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvHeroUpRoute_GiftDesc_{ID}"));
                return mGiftDesc;
            }
        }

		/// <summary>
		/// Field 1 of the row message. It also becomes the suffix of the GiftDesc text key.
		/// </summary>
		public int ID { get; }
		public int HeroID { get; }
		public int RouteID { get; }
		public int HeroStrengthenGroupID { get; }
		public int ChapterContent { get; }
		public int ChallengeTime { get; }
		public int HeroNum { get; }
		public int HurtPro { get; }
		public int HurtProFinal { get; }
		public int ProgressRewardGroupID { get; }
		/// <summary>
		/// Filled from packed field 11. It is an empty array, never null, when the field is absent.
		/// </summary>
		public IReadOnlyList<int> UnlockPack { get; }
		/// <summary>
		/// Filled from packed field 12. Like UnlockPack, it is copied into an array at the end of
		/// the constructor.
		/// </summary>
		public IReadOnlyList<int> PackID { get; }
		public int DrawCardGoto { get; }
		/// <summary>
		/// The only 64-bit value in the row, read from field 14 with ReadInt64.
		/// </summary>
		public long RouteHeroHurtTime { get; }
		[ClientOnly]
		public string ActvBg { get; }
		public int HeroPreviewID { get; }
		public int OpenDialogueID { get; }
		[ClientOnly]
		public string RouteBg { get; }
		public int HaveHeroSkin { get; }

        /// <summary>
        /// Expects the reader to be positioned at the first field of one row, with the caller
        /// having already opened the enclosing block through ReadMessageStart and closing it with
        /// ReadMessageEnd afterwards. All defaults are assigned before the loop, so any field the
        /// stream leaves out keeps its zero or "" value.
        /// </summary>
        public CActvHeroUpRouteCfg(CodedInputStream reader)
        {
            ActvBg = "";
            RouteBg = "";
            ID = 0;
            HeroID = 0;
            RouteID = 0;
            HeroStrengthenGroupID = 0;
            ChapterContent = 0;
            ChallengeTime = 0;
            HeroNum = 0;
            HurtPro = 0;
            HurtProFinal = 0;
            ProgressRewardGroupID = 0;
            // The two lists gather packed values only while parsing. They come from ListPool
            // inside using statements and are released when the block exits, which is why their
            // contents are copied out at the end of the block.
            using (ListPool<int>.Get(out var tmpUnlockPack))
            using (ListPool<int>.Get(out var tmpPackID))
            {
                DrawCardGoto = 0;
                RouteHeroHurtTime = 0L;
                ActvBg = "";
                HeroPreviewID = 0;
                OpenDialogueID = 0;
                RouteBg = "";
                HaveHeroSkin = 0;
                uint tag;
                // The loop ends when ReadTag returns 0. A protobuf tag is the field number times 8
                // plus the wire type, so each case below names one field with one wire type.
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        // Tag 8 is field 1 as a varint (1*8+0). The same pattern gives 16 for
                        // field 2, 24 for field 3, and so on up to 80 for field 10.
                        case 8:
                        {
                            ID = reader.ReadInt32();
                            break;
                        }
                        case 16:
                        {
                            HeroID = reader.ReadInt32();
                            break;
                        }
                        case 24:
                        {
                            RouteID = reader.ReadInt32();
                            break;
                        }
                        case 32:
                        {
                            HeroStrengthenGroupID = reader.ReadInt32();
                            break;
                        }
                        case 40:
                        {
                            ChapterContent = reader.ReadInt32();
                            break;
                        }
                        case 48:
                        {
                            ChallengeTime = reader.ReadInt32();
                            break;
                        }
                        case 56:
                        {
                            HeroNum = reader.ReadInt32();
                            break;
                        }
                        case 64:
                        {
                            HurtPro = reader.ReadInt32();
                            break;
                        }
                        case 72:
                        {
                            HurtProFinal = reader.ReadInt32();
                            break;
                        }
                        case 80:
                        {
                            ProgressRewardGroupID = reader.ReadInt32();
                            break;
                        }
                        // Tag 90 is field 11 with wire type 2 (11*8+2), that is, a
                        // length-delimited packed run of int32 values. A plain varint encoding of
                        // field 11 would arrive as tag 88, which has no case and would be skipped.
                        case 90:
                        {
                            // The block is read only when ReadMessageStart returns true. Otherwise
                            // the field adds nothing and the list keeps what it already holds.
                            if (reader.ReadMessageStart())
                            {
                                // Reads values back to back until the reader reports the block's
                                // limit. If the packed field appears more than once, the runs are
                                // appended in stream order.
                                while (!reader.ReachedLimit)
                                {
                                    int objTmpUnlockPack = reader.ReadInt32();
                                    tmpUnlockPack.Add(objTmpUnlockPack);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 98:
                        {
                            // Same packed handling as field 11, but for field 12 (12*8+2=98),
                            // feeding PackID.
                            if (reader.ReadMessageStart())
                            {
                                while (!reader.ReachedLimit)
                                {
                                    int objTmpPackID = reader.ReadInt32();
                                    tmpPackID.Add(objTmpPackID);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                        case 104:
                        {
                            DrawCardGoto = reader.ReadInt32();
                            break;
                        }
                        case 112:
                        {
                            // Tag 112 is field 14 as a varint. It is read as 64 bits, so values
                            // beyond the int range survive.
                            RouteHeroHurtTime = reader.ReadInt64();
                            break;
                        }
                        case 122:
                        {
                            // Tag 122 is field 15 with wire type 2, read as a string and interned
                            // so rows with the same background share one string.
                            ActvBg = string.Intern(reader.ReadString());
                            break;
                        }
                        case 128:
                        {
                            // Tag 128 is field 16 as a varint. From field 16 on, a tag needs two
                            // varint bytes on the wire, and ReadTag returns the decoded number.
                            HeroPreviewID = reader.ReadInt32();
                            break;
                        }
                        case 144:
                        {
                            // Tag 144 is field 18. There is no case for field 17, so that field,
                            // if present, goes to the default branch and is skipped.
                            OpenDialogueID = reader.ReadInt32();
                            break;
                        }
                        case 154:
                        {
                            // Tag 154 is field 19 with wire type 2, read and interned like ActvBg.
                            RouteBg = string.Intern(reader.ReadString());
                            break;
                        }
                        case 160:
                        {
                            // Tag 160 is field 20 as a varint, the last field this row handles.
                            HaveHeroSkin = reader.ReadInt32();
                            break;
                        }
                        default:
                        {
                            // Unknown fields, or known fields that arrive with a different wire
                            // type, are skipped in full so the next ReadTag lands on a field
                            // boundary.
                            reader.SkipLastField();
                            break;
                        }
                    }
                }

                // List.ToArray copies the collected values into new arrays. The row then keeps no
                // reference to the pooled lists after the using block returns them.
                UnlockPack = tmpUnlockPack.ToArray();
                PackID = tmpPackID.ToArray();
            }
        }
    }

    /// <summary>
    /// Table of ActvHeroVerify rows keyed by int. It is loaded from AssetPath on first use of
    /// Instance and queried through the static helpers below.
    /// </summary>
    public sealed class CActvHeroVerify : ConfigBase<CActvHeroVerify, CActvHeroVerifyCfg, int>, IConfig<CActvHeroVerifyCfg, int>
    {
        /// <summary>
        /// The resource path that both Instance and Reload pass to CreateInstance.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvHeroVerify.bytes";
        public const string FileName = "ActvHeroVerify.bytes";

		/// <summary>
		/// The count written in the stream (field 1). It can differ from Configs.Count, which is
		/// the number of entries actually decoded.
		/// </summary>
		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CActvHeroVerifyCfg> Configs { get; }

        /// <summary>
        /// The top-level message has field 1, a varint row count, and field 2, a repeated entry.
        /// Each entry is a sub-message holding an int key in its field 1 and a row message in its
        /// field 2.
        /// </summary>
        public CActvHeroVerify(CodedInputStream reader)
        {
            CfgCount = 0;
            var cfgMap = new Dictionary<int, CActvHeroVerifyCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // When the count arrives before any entry, the map is recreated with that
                    // capacity. For example, CfgCount 40 gives a dictionary pre-sized for 40. If
                    // entries came first, the map is left alone so decoded rows are not thrown
                    // away.
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && cfgMap.Count == 0)
                        {
                            cfgMap = new Dictionary<int, CActvHeroVerifyCfg>(CfgCount);
                        }
                        break;
                    }
                    // Tag 18 is field 2 with wire type 2, so one key/value entry per occurrence.
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // The key starts at 0 and the value at null. An entry with no key
                            // field is stored under key 0, and an entry with no value field is
                            // stored with a null row.
                            var key = 0;
                            CActvHeroVerifyCfg value = null;
                            uint tag1;
                            // This inner loop relies on ReadTag returning 0 once the entry's bytes
                            // are used up. Only then is the entry added and its block closed.
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor reads from the same reader,
                                            // bounded by the nested block opened just above, and
                                            // returns when it sees tag 0. The block is then closed
                                            // here.
                                            value = new CActvHeroVerifyCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same key make the whole table construction fail
                            // instead of one entry overwriting the other.
                            cfgMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            // The dictionary is exposed through the read-only interface, so callers can look up
            // rows but cannot add or remove them through Configs.
            Configs = cfgMap;
        }

        /// <summary>
        /// Holds the current table. It stays null until the first Instance read.
        /// </summary>
        private static CActvHeroVerify sInstance;
        /// <summary>
        /// The first read builds the table through CreateInstance(AssetPath) and stores it. Later
        /// reads return the stored object until Reload replaces it.
        /// </summary>
        public static CActvHeroVerify Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));


        /// <summary>
        /// Returns the row for typeID, or null when no entry has that key. It triggers loading on
        /// first use.
        /// </summary>
        public static CActvHeroVerifyCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        /// <summary>
        /// Counts the decoded entries, not the CfgCount value read from the stream.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Builds a new table and replaces the stored one. Code that kept a reference to the old
        /// Instance or to its rows still sees the old data, while later Instance calls see the new
        /// table.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One ActvHeroVerify row with six int fields read from fields 1 to 6 as varints (tags 8 to
    /// 48). Any field that is absent stays 0.
    /// </summary>
    public sealed class CActvHeroVerifyCfg : ICfgProtoBase
    {
		public int ID { get; }
		public int SkillID { get; }
		public int PackID { get; }
		public int IntelligenceTask { get; }
		public int Item { get; }
		public int ItemNum { get; }

        /// <summary>
        /// Reads until tag 0. The caller opens and closes the enclosing block around this
        /// constructor.
        /// </summary>
        public CActvHeroVerifyCfg(CodedInputStream reader)
        {
            ID = 0;
            SkillID = 0;
            PackID = 0;
            IntelligenceTask = 0;
            Item = 0;
            ItemNum = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        SkillID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        PackID = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        IntelligenceTask = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        Item = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        ItemNum = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        // Unlisted tags are skipped, so fields added to the message later do not
                        // break decoding.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Table of ActvIdle rows. It uses the same count-plus-entries layout, lazy Instance and lookup
    /// helpers as CActvHeroVerify.
    /// </summary>
    public sealed class CActvIdle : ConfigBase<CActvIdle, CActvIdleCfg, int>, IConfig<CActvIdleCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvIdle.bytes";
        public const string FileName = "ActvIdle.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CActvIdleCfg> Configs { get; }

        /// <summary>
        /// Field 1 is the count and field 2 the repeated key/row entries. Any other top-level field
        /// is skipped.
        /// </summary>
        public CActvIdle(CodedInputStream reader)
        {
            CfgCount = 0;
            var cfgMap = new Dictionary<int, CActvIdleCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the map only while it is still empty, so a count seen after
                        // entries keeps the rows already added.
                        if (CfgCount > 0 && cfgMap.Count == 0)
                        {
                            cfgMap = new Dictionary<int, CActvIdleCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CActvIdleCfg value = null;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // Each entry's row is decoded in place from the nested
                                            // block. An entry without field 2 leaves a null row
                                            // under its key.
                                            value = new CActvIdleCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated key throws from Dictionary.Add and stops the load.
                            cfgMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            Configs = cfgMap;
        }

        private static CActvIdle sInstance;
        /// <summary>
        /// Created from AssetPath on first access. Reload replaces it.
        /// </summary>
        public static CActvIdle Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));


        /// <summary>
        /// Returns null rather than throwing for unknown IDs, so callers must check the result.
        /// </summary>
        public static CActvIdleCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One ActvIdle row. It has two packed int lists, HeroGain and HeroUse, and four scalar ints.
    /// </summary>
    public sealed class CActvIdleCfg : ICfgProtoBase
    {
		public int ID { get; }
		public IReadOnlyList<int> HeroGain { get; }
		public int GainValue { get; }
		public IReadOnlyList<int> HeroUse { get; }
		public int HeroNum { get; }
		public int GroupLevel { get; }
		public int RewardGroup { get; }

        /// <summary>
        /// The pooled lists are nested in two using blocks. Both stay open until the final ToArray
        /// copies have been made.
        /// </summary>
        public CActvIdleCfg(CodedInputStream reader)
        {
            ID = 0;
            using (ListPool<int>.Get(out var tmpHeroGain))
            {
                GainValue = 0;
                using (ListPool<int>.Get(out var tmpHeroUse))
                {
                    HeroNum = 0;
                    GroupLevel = 0;
                    RewardGroup = 0;
                    uint tag;
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 8:
                            {
                                ID = reader.ReadInt32();
                                break;
                            }
                            // Tag 18 is field 2 with wire type 2, a packed run of ints appended to
                            // the HeroGain list.
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Reads ints until the block limit. An empty packed block adds
                                    // nothing.
                                    while (!reader.ReachedLimit)
                                    {
                                        int objTmpHeroGain = reader.ReadInt32();
                                        tmpHeroGain.Add(objTmpHeroGain);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            case 24:
                            {
                                GainValue = reader.ReadInt32();
                                break;
                            }
                            // Tag 34 is field 4 with wire type 2 (4*8+2), the packed HeroUse
                            // values.
                            case 34:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int objTmpHeroUse = reader.ReadInt32();
                                        tmpHeroUse.Add(objTmpHeroUse);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            // Tags 40, 48 and 56 are fields 5, 6 and 7 as varints.
                            case 40:
                            {
                                HeroNum = reader.ReadInt32();
                                break;
                            }
                            case 48:
                            {
                                GroupLevel = reader.ReadInt32();
                                break;
                            }
                            case 56:
                            {
                                RewardGroup = reader.ReadInt32();
                                break;
                            }
                            default:
                            {
                                reader.SkipLastField();
                                break;
                            }
                        }
                    }

                    // The arrays are copied before the inner and outer using blocks end. Both are
                    // empty, not null, when their fields never appear.
                    HeroGain = tmpHeroGain.ToArray();
                    HeroUse = tmpHeroUse.ToArray();
                }
            }
        }
    }

    /// <summary>
    /// Table of ActvIdleLvReward rows plus a second map, GroupInfos, decoded from the same stream.
    /// The static lookup helpers only search Configs.
    /// </summary>
    public sealed class CActvIdleLvReward : ConfigBase<CActvIdleLvReward, CActvIdleLvRewardCfg, int>, IConfig<CActvIdleLvRewardCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvIdleLvReward.bytes";
        public const string FileName = "ActvIdleLvReward.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CActvIdleLvRewardCfg> Configs { get; }
		/// <summary>
		/// Keyed by int and filled from field 3 entries. It is independent of the row map and is
		/// not pre-sized by CfgCount.
		/// </summary>
		public IReadOnlyDictionary<int, CActvIdleLvRewardGroupInfo> GroupInfos { get; }

        public CActvIdleLvReward(CodedInputStream reader)
        {
            CfgCount = 0;
            var cfgMap = new Dictionary<int, CActvIdleLvRewardCfg>();
            // Unlike cfgMap, this map is never recreated with a capacity.
            var groupInfoMap = new Dictionary<int, CActvIdleLvRewardGroupInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        // The count only affects the capacity of the row map.
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && cfgMap.Count == 0)
                        {
                            cfgMap = new Dictionary<int, CActvIdleLvRewardCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CActvIdleLvRewardCfg value = null;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CActvIdleLvRewardCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            cfgMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 26 is field 3 with wire type 2. Each occurrence is a key/value entry
                    // whose value is a group-info message.
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Same defaults as a row entry: key 0 and a null value if either field
                            // is missing.
                            var key = 0;
                            CActvIdleLvRewardGroupInfo value = null;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The group-info object is built from the reader while
                                            // it is inside the nested value block, the same way
                                            // rows are built.
                                            value = new CActvIdleLvRewardGroupInfo(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Throws on a repeated group key, which aborts the whole table load
                            // just like a repeated row key.
                            groupInfoMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            Configs = cfgMap;
            // Both maps are published only after the whole stream has been read.
            GroupInfos = groupInfoMap;
        }

        private static CActvIdleLvReward sInstance;
        public static CActvIdleLvReward Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));


        /// <summary>
        /// Looks only in Configs. GroupInfos is reached through Instance.GroupInfos.
        /// </summary>
        public static CActvIdleLvRewardCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One ActvIdleLvReward row with four ints read from fields 1 to 4 as varints. Absent fields
    /// stay 0.
    /// </summary>
    public sealed class CActvIdleLvRewardCfg : ICfgProtoBase
    {
		public int ID { get; }
		public int Group { get; }
		public int Level { get; }
		public int Reward { get; }

        /// <summary>
        /// Reads tags until 0 and skips any tag it does not handle.
        /// </summary>
        public CActvIdleLvRewardCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            Level = 0;
            Reward = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        Group = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        Level = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        Reward = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Table of ActvIntelligence rows with two extra maps, StageInfos and IntelContentIds, read
    /// from fields 3 and 4 of the same stream.
    /// </summary>
    public sealed class CActvIntelligence : ConfigBase<CActvIntelligence, CActvIntelligenceCfg, int>, IConfig<CActvIntelligenceCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvIntelligence.bytes";
        public const string FileName = "ActvIntelligence.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CActvIntelligenceCfg> Configs { get; }
		public IReadOnlyDictionary<int, CActvIntelligenceStageInfo> StageInfos { get; }
		/// <summary>
		/// Maps an int key to a bool read from each field 4 entry. An entry that has no value field
		/// is stored as false.
		/// </summary>
		public IReadOnlyDictionary<int, bool> IntelContentIds { get; }

        /// <summary>
        /// The row map is pre-sized by CfgCount. The stage-info and content-id maps grow as entries
        /// arrive.
        /// </summary>
        public CActvIntelligence(CodedInputStream reader)
        {
            CfgCount = 0;
            var cfgMap = new Dictionary<int, CActvIntelligenceCfg>();
            var stageInfoMap = new Dictionary<int, CActvIntelligenceStageInfo>();
            var intelContentIdMap = new Dictionary<int, bool>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // A count that arrives after rows have been added leaves the existing map
                        // and its rows in place.
                        if (CfgCount > 0 && cfgMap.Count == 0)
                        {
                            cfgMap = new Dictionary<int, CActvIntelligenceCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CActvIntelligenceCfg value = null;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row's constructor consumes the nested value
                                            // block up to its end, and the block is closed right
                                            // after.
                                            value = new CActvIntelligenceCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated row key throws from Dictionary.Add.
                            cfgMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        // Tag 26 is field 3, a key/value entry whose value is a stage-info message
                        // decoded from the nested block.
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CActvIntelligenceStageInfo value = null;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CActvIntelligenceStageInfo(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated stage key throws and stops the load.
                            stageInfoMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    // Tag 34 is field 4 with wire type 2, a key/value entry whose value is a plain
                    // bool rather than a nested message.
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            // Defaults to false, so an entry that carries only a key records false
                            // for that key.
                            bool value = false;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        // Inside the entry, tag 16 is field 2 as a varint, read as
                                        // a bool.
                                        value = reader.ReadBool();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated content key throws from Dictionary.Add, the same as in
                            // the other maps.
                            intelContentIdMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            Configs = cfgMap;
            StageInfos = stageInfoMap;
            IntelContentIds = intelContentIdMap;
        }

        private static CActvIntelligence sInstance;
        /// <summary>
        /// Built on first access from AssetPath and replaced by Reload.
        /// </summary>
        public static CActvIntelligence Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));


        /// <summary>
        /// Returns the row for typeID, or null when it is missing. Stage infos and content flags
        /// are read through Instance directly.
        /// </summary>
        public static CActvIntelligenceCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One ActvIntelligence row. It also serves as a GameCommon.Task.ITaskCfg. Its ten int fields
    /// come from fields 1 to 10 as varints (tags 8 to 80).
    /// </summary>
    public sealed class CActvIntelligenceCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
    {
        /// <summary>
        /// Null until CustomTaskText is first read, after which it holds the resolved text.
        /// </summary>
        private string mCustomTaskText;
        public string CustomTaskText
        {
            get
            {
                // For ID 12 the key is "TXT_ActvIntelligence_CustomTaskText_12". The converted
                // text is stored so later reads return the cached value.
                if (mCustomTaskText == null) mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvIntelligence_CustomTaskText_{ID}"));
                return mCustomTaskText;
            }
        }

		public int ID { get; }
		public int ContentID { get; }
		public int StageID { get; }
		public int TaskType { get; }
		/// <summary>
		/// A per-row value from field 5. It is unrelated to the static CActvIntelligence.Count,
		/// which counts table entries.
		/// </summary>
		public int Count { get; }
		public int Parameter1 { get; }
		public int Parameter2 { get; }
		public int PreTrace { get; }
		public int Reward { get; }
		[ClientOnly]
		public int Order { get; }

        /// <summary>
        /// All fields default to 0 before reading, so a row message with no fields gives a row of
        /// zeros.
        /// </summary>
        public CActvIntelligenceCfg(CodedInputStream reader)
        {
            ID = 0;
            ContentID = 0;
            StageID = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            Order = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        ContentID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        StageID = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        TaskType = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        Count = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        Parameter1 = reader.ReadInt32();
                        break;
                    }
                    case 56:
                    {
                        Parameter2 = reader.ReadInt32();
                        break;
                    }
                    case 64:
                    {
                        PreTrace = reader.ReadInt32();
                        break;
                    }
                    case 72:
                    {
                        Reward = reader.ReadInt32();
                        break;
                    }
                    case 80:
                    {
                        // Tag 80 is field 10 as a varint, the last field this row reads.
                        Order = reader.ReadInt32();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Table of ActvInvasion rows. It has the same single-map layout, lazy Instance, Reload and
    /// lookup helpers as the other row-only tables here.
    /// </summary>
    public sealed class CActvInvasion : ConfigBase<CActvInvasion, CActvInvasionCfg, int>, IConfig<CActvInvasionCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvInvasion.bytes";
        public const string FileName = "ActvInvasion.bytes";

		public int CfgCount { get; }
		public IReadOnlyDictionary<int, CActvInvasionCfg> Configs { get; }

        /// <summary>
        /// Field 1 sets the count and the map capacity, field 2 supplies the key/row entries, and
        /// anything else is skipped.
        /// </summary>
        public CActvInvasion(CodedInputStream reader)
        {
            CfgCount = 0;
            var cfgMap = new Dictionary<int, CActvInvasionCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the map only if no row has been added yet.
                        if (CfgCount > 0 && cfgMap.Count == 0)
                        {
                            cfgMap = new Dictionary<int, CActvInvasionCfg>(CfgCount);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            var key = 0;
                            CActvInvasionCfg value = null;
                            uint tag1;
                            while ((tag1 = reader.ReadTag()) != 0)
                            {
                                switch (tag1)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row is decoded from inside the entry's value
                                            // block, which is closed right after.
                                            value = new CActvInvasionCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // A repeated key throws ArgumentException and the table is not built.
                            cfgMap.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }

            Configs = cfgMap;
        }

        private static CActvInvasion sInstance;
        /// <summary>
        /// Lazily created from AssetPath. Reload swaps in a new instance.
        /// </summary>
        public static CActvInvasion Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));


        /// <summary>
        /// Returns null for IDs that have no row.
        /// </summary>
        public static CActvInvasionCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }

        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One ActvInvasion row. It holds a packed list of 64-bit values, a packed int list, four
    /// scalar fields and an int-to-int map built from repeated key/value entries.
    /// </summary>
    public sealed class CActvInvasionCfg : ICfgProtoBase
    {
		public int ID { get; }
		/// <summary>
		/// Filled from packed field 2 and read as 64-bit values. It is empty when absent.
		/// </summary>
		public IReadOnlyList<long> InvasionTime { get; }
		public long InvasionDuration { get; }
		public IReadOnlyList<int> ScoreGroup { get; }
		public int ActvTask { get; }
		public int RecureActvID { get; }
		public int ReviveStartTime { get; }
		/// <summary>
		/// Built from field 8 entries. Each entry's field 1 is the key and its field 2 is the
		/// value.
		/// </summary>
		public IReadOnlyDictionary<int, int> KillSoldierLevel2Score { get; }

        /// <summary>
        /// Two pooled lists are nested in using blocks. The map is a regular Dictionary that the
        /// row keeps after construction.
        /// </summary>
        public CActvInvasionCfg(CodedInputStream reader)
        {
            ID = 0;
            using (ListPool<long>.Get(out var tmpInvasionTime))
            {
                InvasionDuration = 0L;
                using (ListPool<int>.Get(out var tmpScoreGroup))
                {
                    ActvTask = 0;
                    RecureActvID = 0;
                    ReviveStartTime = 0;
                    // Not pooled, because this dictionary object itself becomes
                    // KillSoldierLevel2Score.
                    var tmpKillSoldierLevel2Score = new Dictionary<int, int>();
                    uint tag;
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 8:
                            {
                                ID = reader.ReadInt32();
                                break;
                            }
                            // Tag 18 is field 2 with wire type 2, a packed run read with
                            // ReadInt64, so each element keeps full 64-bit range.
                            case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        long objTmpInvasionTime = reader.ReadInt64();
                                        tmpInvasionTime.Add(objTmpInvasionTime);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            // Tag 24 is field 3 as a varint, read as 64 bits.
                            case 24:
                            {
                                InvasionDuration = reader.ReadInt64();
                                break;
                            }
                            // Tag 34 is field 4 with wire type 2, packed int32 values appended to
                            // ScoreGroup.
                            case 34:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int objTmpScoreGroup = reader.ReadInt32();
                                        tmpScoreGroup.Add(objTmpScoreGroup);
                                    }
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            // Tags 40, 48 and 56 are fields 5, 6 and 7 as varints, each read as
                            // int32.
                            case 40:
                            {
                                ActvTask = reader.ReadInt32();
                                break;
                            }
                            case 48:
                            {
                                RecureActvID = reader.ReadInt32();
                                break;
                            }
                            case 56:
                            {
                                ReviveStartTime = reader.ReadInt32();
                                break;
                            }
                            // Tag 66 is field 8 with wire type 2 (8*8+2), one key/value map entry
                            // per occurrence.
                            case 66:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Both default to 0, so an entry that omits its value maps the
                                    // key to 0, and one that omits its key uses key 0.
                                    var key = 0;
                                    var value = 0;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                            {
                                                key = reader.ReadInt32();
                                                break;
                                            }
                                            case 16:
                                            {
                                                value = reader.ReadInt32();
                                                break;
                                            }
                                            default:
                                            {
                                                reader.SkipLastField();
                                                break;
                                            }
                                        }
                                    }
                                    // A repeated key throws from Dictionary.Add, which aborts this
                                    // row's constructor and with it the table load.
                                    tmpKillSoldierLevel2Score.Add(key, value);
                                    reader.ReadMessageEnd(false);
                                }
                                break;
                            }
                            default:
                            {
                                reader.SkipLastField();
                                break;
                            }
                        }
                    }

                    // Both pooled lists are copied into new arrays before their using blocks
                    // release them.
                    InvasionTime = tmpInvasionTime.ToArray();
                    ScoreGroup = tmpScoreGroup.ToArray();
                    // The dictionary is handed over as is and exposed through the read-only
                    // interface.
                    KillSoldierLevel2Score = tmpKillSoldierLevel2Score;
                }
            }
        }
    }
}
