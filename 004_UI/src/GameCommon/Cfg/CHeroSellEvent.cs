/*
 * Decodes one protobuf-encoded config table into read-only int-keyed dictionaries and shares a
 * lazily loaded copy through static helpers. The constructor walks the top-level tags once. Field
 * 1 gives a row count that is used to presize the row dictionary. Each of fields 2 to 7 carries
 * one key/value entry, and each field fills a different dictionary. The results are published only
 * after the whole stream is read. Instance loads the table from AssetPath on first use, Reload
 * swaps in a fresh copy, and I, Count and ContainsKey all read through Instance.
 */
using System.Collections.Generic;
using GARBEZO;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 版本:GARBEZO.Cfg.Gen
    /// 名字：英雄出售事件
    /// </summary>
    public sealed class CHeroSellEvent : ConfigBase<CHeroSellEvent, CHeroSellEventCfg, int>, IConfig<CHeroSellEventCfg, int>
    {
        /// <summary>
        /// Instance and Reload both load from this path, so changing it changes the asset behind
        /// every static helper of this table.
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/HeroSellEvent.bytes";
        public const string FileName = "HeroSellEvent.bytes";
        /// <summary>
        /// Shared table; null until the first Instance access, then replaced as a whole by each
        /// Reload.
        /// </summary>
        private static CHeroSellEvent sInstance;
        /// <summary>
        /// Value of top-level field 1 as written in the data, not the number of rows decoded; Count
        /// reports Configs.Count instead.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CHeroSellEventCfg> Configs { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Weights { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> IDs { get; }
        /// <summary>
        /// Unlike the other maps, the values here are plain ints read directly from the entry, not
        /// nested messages.
        /// </summary>
        public IReadOnlyDictionary<int, int> Group2HeroId { get; }
        public IReadOnlyDictionary<int, CListInt32InnerMessage> Group2Star { get; }
        public IReadOnlyDictionary<int, CDictInt32Int32InnerMessage> Group2Star2Ids { get; }

        public CHeroSellEvent(CodedInputStream reader)
        {
            this.CfgCount = 0;
            // Every map is filled in a local and assigned to its getter-only property at the end,
            // so a half-read table is never visible through the properties.
            var tmpConfigs = new Dictionary<int, CHeroSellEventCfg>();
            var tmpWeights = new Dictionary<int, CListInt32InnerMessage>();
            var tmpIDs = new Dictionary<int, CListInt32InnerMessage>();
            var tmpGroup2HeroId = new Dictionary<int, int>();
            var tmpGroup2Star = new Dictionary<int, CListInt32InnerMessage>();
            var tmpGroup2Star2Ids = new Dictionary<int, CDictInt32Int32InnerMessage>();
            uint tag;
            // ReadTag returns 0 when the input ends. Each tag is (field number << 3) | wire type,
            // so 8 is field 1 as a varint, 18 is field 2 length-delimited, and so on up to 58 for
            // field 7.
            while ((tag = reader.ReadTag()) != 0u)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Presizes only while no row has been added yet. For example, a count of
                        // 120 arriving first gives capacity 120, but a count arriving after rows
                        // keeps the filled dictionary so those rows are not dropped. The capacity
                        // is only a hint; more rows than the count still fit.
                        if (CfgCount > 0 && tmpConfigs.Count == 0)
                        {
                            tmpConfigs = new Dictionary<int, CHeroSellEventCfg>(this.CfgCount);
                        }
                        break;
                    case 18:
                        // Each map entry is a nested message with the key in field 1 (tag 8) and
                        // the value in field 2 (tag 18). The entry is read only when
                        // ReadMessageStart reports true.
                        if (reader.ReadMessageStart())
                        {
                            // Defaults used when the entry omits a field: a missing key becomes 0
                            // and a missing value is stored as null.
                            int tid = 0;
                            CHeroSellEventCfg titem = null;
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
                                            // The row constructor keeps reading tags from the same
                                            // reader until its own ReadTag returns 0.
                                            // ReadMessageEnd then closes the value message so the
                                            // entry loop resumes after it.
                                            titem = new CHeroSellEventCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        // Unknown fields inside an entry are skipped, so entries
                                        // that carry extra fields still decode.
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a repeated key, so two entries with the
                            // same id, including two with no key that both default to 0, make the
                            // whole constructor fail.
                            tmpConfigs.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 3 entries have the same key/value layout as rows, with a list of ints
                    // as the value.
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
                                            titem = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpWeights.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 4 entries fill IDs, using the same layout and value type as Weights.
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
                            tmpIDs.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 42:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            int titem = 0;
                            uint subTag;
                            while ((subTag = reader.ReadTag()) != 0u)
                            {
                                switch (subTag)
                                {
                                    case 8:
                                        tid = reader.ReadInt32();
                                        break;
                                    // Tag 16 is field 2 as a varint, so the hero id is read in
                                    // place. A missing value leaves 0, not null.
                                    case 16:
                                        titem = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpGroup2HeroId.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 6 entries map a group to a list of ints, read the same way as Weights.
                    case 50:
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
                            tmpGroup2Star.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 7 values are nested int-to-int dictionary messages, decoded by their
                    // own constructor from the same reader.
                    case 58:
                        if (reader.ReadMessageStart())
                        {
                            int tid = 0;
                            CDictInt32Int32InnerMessage titem = null;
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
                                            titem = new CDictInt32Int32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpGroup2Star2Ids.Add(tid, titem);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        // Unknown top-level fields are skipped instead of failing the load.
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = tmpConfigs;
            this.Weights = tmpWeights;
            this.IDs = tmpIDs;
            this.Group2HeroId = tmpGroup2HeroId;
            this.Group2Star = tmpGroup2Star;
            this.Group2Star2Ids = tmpGroup2Star2Ids;
        }

                /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSellEvent Instance
        {
            // The first access calls the inherited CreateInstance with AssetPath and caches the
            // result. Later accesses return the cached table until Reload replaces it.
            get { return sInstance ?? (sInstance = CreateInstance(AssetPath)); }
        }

        /// <summary>
        /// 使用时请用使用Instance
        /// </summary>
        public static CHeroSellEventCfg I(int typeID)
        {
            // Returns null both when the id is absent and when its entry was stored with a null
            // value, so a null result does not prove the id is missing.
            if (!Instance.Configs.TryGetValue(typeID, out var result))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Counts decoded rows, which can differ from CfgCount when the data's count and its
        /// entries disagree.
        /// </summary>
        public static int Count => Instance.Configs.Count;

        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);

        public static void Reload()
        {
            // Code that kept an earlier Instance reference still sees the old data. The static
            // helpers pick up the new table on their next call.
            sInstance = CreateInstance(AssetPath);
        }
    }

}
