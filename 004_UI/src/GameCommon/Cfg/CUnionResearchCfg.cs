/*
 * Loads the union research table from a protobuf stream into one read-only container and serves it
 * through a lazily created static instance. The constructor loops over top-level tags and fills
 * local dictionaries and a pooled list. It publishes them to the get-only properties only after
 * the stream ends. Rows, max levels, category infos, column infos and the two id-list maps are all
 * map fields, where each entry carries an int key in field 1 and a value in field 2. The
 * special-effect ids arrive as a packed int32 list. Every static member goes through Instance, so
 * the first call to any of them triggers the load.
 */
#pragma warning disable CS1591, CS0612, CS3021, IDE1006
#region Designer generated code

namespace GameCommon.Cfg
{
    /// <summary>配置文件容器</summary>
    public sealed class CUnionResearchCfg : ConfigBase<CUnionResearchCfg, CUnionResearchCfgCfg, int>, IConfig<CUnionResearchCfgCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/UnionResearchCfg.bytes";
        public const string FileName = "UnionResearchCfg.bytes";

        /// <summary>
        /// Row count as stored in field 1. It is used only to pre-size the row dictionary and is
        /// never compared with the rows actually read, so it can differ from Configs.Count.
        /// </summary>
        public int CfgCount { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CUnionResearchCfgCfg> Configs { get; }

        /// <summary>
        /// Filled from map field 3. Each entry pairs two varints, and a key or value missing from
        /// an entry defaults to 0.
        /// </summary>
        public global::System.Collections.Generic.IReadOnlyDictionary<int, int> MaxLevels { get; }

        /// <summary>
        /// Filled from map field 4. An entry without its value field stores a null CCategoryInfos
        /// under its key.
        /// </summary>
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CCategoryInfos> CategoryInfos { get; }

        /// <summary>
        /// Filled from map field 5, with the same entry layout as MaxLevels.
        /// </summary>
        public global::System.Collections.Generic.IReadOnlyDictionary<int, int> ColInfos { get; }

        /// <summary>
        /// Single varint fields 6 and 7. Each stays 0 when the stream omits it.
        /// </summary>
        public int UnionTrapResearchID { get; }

        public int UnionTrapBuildingID { get; }

        /// <summary>
        /// Packed int32 list from field 8. It is exposed as an array copy so that it outlives the
        /// pooled buffer used while reading.
        /// </summary>
        public global::System.Collections.Generic.IReadOnlyList<int> SpecialEffectResearchIds { get; }
        /// <summary>
        /// Maps from fields 9 and 10. Each value is an int-list message parsed by
        /// CListInt32InnerMessage.
        /// </summary>
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> EffectType2ResearchIds { get; }
        public global::System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> Category2ResearchIds { get; }

        /// <summary>
        /// Reads until ReadTag returns 0, so the reader must be positioned at the start of this
        /// container's data. Locals are assigned to the properties only after the loop, so if any
        /// read throws, the constructor fails and no partly filled container is returned.
        /// </summary>
        public CUnionResearchCfg(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            CfgCount = 0;
            global::System.Collections.Generic.Dictionary<int, CUnionResearchCfgCfg> unionResearchCfgInfos = new();
            global::System.Collections.Generic.Dictionary<int, int> maxLevels = new(); // 最大研究等级 K= 研究大类别999 V=最大研究等级
            global::System.Collections.Generic.Dictionary<int, CCategoryInfos> categoryInfos = new();
            global::System.Collections.Generic.Dictionary<int, int> colInfos = new(); // 多列研究大类配置 K=大类别 V=该类别研究列的差值
            UnionTrapResearchID = 0;
            UnionTrapBuildingID = 0;
            // Borrows a pooled int list for the special-effect ids. The using declaration disposes
            // the pool handle when the constructor exits, which is why the ids are copied out with
            // ToArray before being published.
            using var unused2_ = global::GameCommon.Pool.ListPool<int>.Get(out var researchIds);
            global::System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tempEffectType2ResearchIds = new();
            global::System.Collections.Generic.Dictionary<int, CListInt32InnerMessage> tempCategory2ResearchIds = new();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        CfgCount = reader.ReadInt32();
                        // Pre-sizes the row dictionary only while it is still empty. If the count
                        // arrived after some rows (say a count of 40 after 3 rows were added),
                        // replacing the dictionary would drop those 3 rows, so it is kept as is. A
                        // count of zero or less also leaves the default dictionary in place.
                        if (CfgCount > 0 && unionResearchCfgInfos.Count == 0)
                        {
                            unionResearchCfgInfos = new global::System.Collections.Generic.Dictionary<int, CUnionResearchCfgCfg>(CfgCount);
                        }
                        break;
                    // Tag 18 is field 2 with wire type 2 (2·8 + 2). There is one map entry per
                    // occurrence, so a table with 50 rows carries 50 tag-18 records.
                    case 18:
                        if (reader.ReadMessageStart())
                        {
							// Key and value restart at their defaults for each entry. An entry
							// missing field 2 therefore adds a null row under its key, and one
							// missing field 1 lands under key 0.
							int key__ = 0;
							CUnionResearchCfgCfg value__ = default;

                            uint tag__;
                            // The inner loop ends when ReadTag returns 0, which marks the end of
                            // this entry's bytes, and then control returns to the top-level loop.
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor consumes the nested row message.
                                            // Each successful ReadMessageStart is matched by a
                                            // ReadMessageEnd at the same nesting level, and the
                                            // reader's position depends on that pairing.
                                            value__ = new global::GameCommon.Cfg.CUnionResearchCfgCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

							// Dictionary.Add throws ArgumentException on a key seen before, so
							// duplicate row keys abort the whole load instead of overwriting.
							unionResearchCfgInfos.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Tag 26 is field 3. Its key and value are both read with wire type 0 (tags 8
                    // and 16 inside the entry).
                    case 26:
                        if (reader.ReadMessageStart())
                        {
							int key__ = 0;
							int value__ = 0;

                            uint tag__;
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value__ = reader.ReadInt32();
                                        break;
                                }
                            }

							// Same duplicate-key rule as the rows. For example, an entry holding
							// only key 3 stores 3 → 0.
							maxLevels.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 4 entries, whose value is parsed as CCategoryInfos from its own nested
                    // message.
                    case 34:
                        if (reader.ReadMessageStart())
                        {
							int key__ = 0;
							CCategoryInfos value__ = default;

                            uint tag__;
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value__ = new global::GameCommon.Cfg.CCategoryInfos(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

							categoryInfos.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Field 5 entries, decoded the same way as the max-level map.
                    case 42:
                        if (reader.ReadMessageStart())
                        {
							int key__ = 0;
							int value__ = 0;

                            uint tag__;
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value__ = reader.ReadInt32();
                                        break;
                                }
                            }

							colInfos.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Tags 48 and 56 are fields 6 and 7 as plain varints. A repeated occurrence
                    // overwrites the earlier value.
                    case 48:
                        UnionTrapResearchID = reader.ReadInt32();
                        break;
                    case 56:
                        UnionTrapBuildingID = reader.ReadInt32();
                        break;
                    // Tag 66 is field 8 in packed form: one length-delimited block of consecutive
                    // varints, read until ReachedLimit reports the block is used up. Several
                    // blocks append to the same list, so blocks [3,5] then [7] give 3,5,7.
                    case 66:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int value__ = reader.ReadInt32();
                                researchIds.Add(value__);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    // Fields 9 and 10 both map an int key to a CListInt32InnerMessage and are
                    // decoded identically. Only the target dictionary differs.
                    case 74:
                        if (reader.ReadMessageStart())
                        {
							int key__ = 0;
							CListInt32InnerMessage value__ = default;

                            uint tag__;
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value__ = new global::GameCommon.Cfg.CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

							// A repeated effect-type key throws from Add, just as with the row
							// map.
							tempEffectType2ResearchIds.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 82:
                        if (reader.ReadMessageStart())
                        {
							int key__ = 0;
							CListInt32InnerMessage value__ = default;

                            uint tag__;
                            while ((tag__ = reader.ReadTag()) != 0)
                            {
                                switch (tag__)
                                {
                                    default:
                                        reader.SkipLastField();
                                        break;
                                    case 8:
                                        key__ = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value__ = new global::GameCommon.Cfg.CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                }
                            }

							// A repeated category key throws from Add, just as with the row map.
							tempCategory2ResearchIds.Add(key__, value__);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }

            // Each property is set exactly once here. The dictionaries are handed over directly
            // behind read-only interfaces, while the pooled list has to be copied.
            Configs = unionResearchCfgInfos;
            MaxLevels = maxLevels;
            CategoryInfos = categoryInfos;
            ColInfos = colInfos;
            SpecialEffectResearchIds = researchIds.ToArray();
            EffectType2ResearchIds = tempEffectType2ResearchIds;
            Category2ResearchIds = tempCategory2ResearchIds;
        }

        /// <summary>
        /// Cached table shared by every static accessor below. It is null until the first access.
        /// </summary>
        private static CUnionResearchCfg sInstance;
        /// <summary>
        /// Loads from AssetPath through the base class's CreateInstance on first access and caches
        /// the result. Later calls reuse it until Reload.
        /// </summary>
        public static CUnionResearchCfg Instance => sInstance ??= CreateInstance(AssetPath);
        /// <summary>
        /// Returns null rather than throwing when typeID is not a map key, so callers must check
        /// the result.
        /// </summary>
        public static CUnionResearchCfgCfg I(int typeID) { return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null; }
        /// <summary>
        /// Counts the rows actually parsed, which may differ from the CfgCount field.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        /// <summary>
        /// Checks the map key, not a row's own ID field. The two come from separate fields in the
        /// stream.
        /// </summary>
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the cached table unconditionally by reading the asset again. References taken
        /// from the earlier Instance keep the old data.
        /// </summary>
        public static void Reload() { sInstance = CreateInstance(AssetPath); }
    }
}

#endregion Designer generated code
