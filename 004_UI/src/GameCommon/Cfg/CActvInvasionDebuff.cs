/*
 * Loads the invasion-debuff table from a protobuf-encoded asset into read-only lookups and exposes
 * it through a static instance that is created on first use. The table constructor reads the
 * top-level fields. Field 1 is a count hint. Field 2 repeats one entry per config row. Field 3
 * repeats DefeatNum2Index entries. Field 4 is MaxLevel, and field 5 is a packed list of ints. Each
 * row's body goes to the CActvInvasionDebuffCfg constructor, which parses its own fields from the
 * same reader and stops at the row's boundary, so the outer loop carries on with the next
 * top-level tag. Every static helper goes through Instance, so the first call of any of them
 * triggers the load.
 */
namespace GameCommon.Cfg {
    public sealed class CActvInvasionDebuff : ConfigBase<CActvInvasionDebuff, CActvInvasionDebuffCfg, int>, IConfig<CActvInvasionDebuffCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvInvasionDebuff.bytes";
        public const string FileName = "ActvInvasionDebuff.bytes";
        private static CActvInvasionDebuff sInstance;

        /// <summary>
        /// Row count read from field 1, used only to presize the row dictionary; the static Count
        /// reports Configs.Count, not this value.
        /// </summary>
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvInvasionDebuffCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> DefeatNum2Index { get; }
        public int MaxLevel { get; }
        public System.Collections.Generic.IReadOnlyList<int> Ids { get; }

        /// <summary>
        /// Fields may arrive in any order and unknown tags are skipped, so every property starts at
        /// its default and is overwritten only when its tag appears; ReadTag returning 0 ends the
        /// loop at the end of input.
        /// </summary>
        public CActvInvasionDebuff(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            CfgCount = 0;
            var tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvInvasionDebuffCfg>();
            var tmpDefeatNum2Index = new System.Collections.Generic.Dictionary<int, int>();
            MaxLevel = 0;
            using (GameCommon.Pool.ListPool<int>.Get(out var tmpIds)) {
                uint tag;
                while ((tag = reader.ReadTag()) != 0) {
                    switch (tag) {
                    // Tag 8 is field 1 as a varint (1 << 3 | 0). If the count arrives before any
                    // row, the dictionary is replaced by one with that capacity, so a count of 40
                    // read first presizes for 40 entries; if rows were already added, the Count ==
                    // 0 check keeps the existing dictionary so they are not lost.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0 && tmpConfigs.Count == 0) {
                            tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvInvasionDebuffCfg>(CfgCount);
                        }
                        break;
                    // Tag 18 is field 2, length-delimited: one map entry whose key is field 1 and
                    // whose row message is field 2. A key absent from the entry stays 0, and an
                    // absent row stays null and is stored as null.
                    case 18:
                        if (reader.ReadMessageStart()) {
                            int key0 = 0;
                            CActvInvasionDebuffCfg value1 = null;
                            uint tag2;
                            // This inner loop ends at the entry's boundary, and ReadMessageEnd is
                            // called only after it, so the outer loop resumes at the next
                            // top-level tag.
                            while ((tag2 = reader.ReadTag()) != 0) {
                                switch (tag2) {
                                case 8:
                                    key0 = reader.ReadInt32();
                                    break;
                                case 18:
                                    if (reader.ReadMessageStart()) {
                                        value1 = new CActvInvasionDebuffCfg(reader);
                                        reader.ReadMessageEnd();
                                    }
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }

                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // entries with the same key make the whole load fail.
                            tmpConfigs.Add(key0, value1);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 26:
                        if (reader.ReadMessageStart()) {
                            int key2 = 0;
                            int value3 = 0;
                            uint tag4;
                            while ((tag4 = reader.ReadTag()) != 0) {
                                switch (tag4) {
                                case 8:
                                    key2 = reader.ReadInt32();
                                    break;
                                case 16:
                                    value3 = reader.ReadInt32();
                                    break;
                                default:
                                    reader.SkipLastField();
                                    break;
                                }
                            }

                            // Key and value are both varints (tags 8 and 16); an entry that has
                            // only a key stores 0, and a repeated key throws from Add.
                            tmpDefeatNum2Index.Add(key2, value3);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 32:
                        MaxLevel = reader.ReadInt32();
                        break;
                    // Tag 42 is field 5 in packed form: one length-delimited block of varints read
                    // until the block's limit. A block holding 3, 5, 9 appends three ints, and
                    // further blocks append to the same list in stream order.
                    case 42:
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int tmpT = reader.ReadInt32();
                                tmpIds.Add(tmpT);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                    }
                }
                // Ids is copied with ToArray inside the using block, so the exposed array is a
                // separate object from the pooled list that the block disposes.
                Configs = tmpConfigs;
                DefeatNum2Index = tmpDefeatNum2Index;
                Ids = tmpIds.ToArray();
            }
        }

        /// <summary>
        /// Loaded on first access through CreateInstance from ConfigBase; later calls reuse the
        /// cached object until Reload replaces it.
        /// </summary>
        public static CActvInvasionDebuff Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null, rather than throwing, when no row has the given ID.
        /// </summary>
        public static CActvInvasionDebuffCfg I(int typeID) =>
            Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the cached instance; references to the old instance or its rows taken earlier
        /// keep the old data.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }

    /// <summary>
    /// One debuff row, parsed from the row message that the table constructor has opened; only
    /// fields 1, 3, 4 and 5 are read, and other fields are skipped.
    /// </summary>
    public sealed class CActvInvasionDebuffCfg : ICfgProtoBase {
        public int ID { get; }
        public int DefeatNum { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> AffixInfos { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public string BuffIcon { get; } = "";
        /// <summary>
        /// The text key is built from ID, so ID 7 gives TXT_ActvInvasionDebuff_BuffName_7; it is
        /// passed to CfgHelper.CheckAndConvertCfgTxtToEmpty on first read and cached, though a null
        /// result is not kept and would be computed again next time.
        /// </summary>
        public string BuffName => mBuffName ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(
            string.Intern($"TXT_ActvInvasionDebuff_BuffName_{ID}")); private string mBuffName;

        public CActvInvasionDebuffCfg(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            ID = 0;
            BuffIcon = "";
            DefeatNum = 0;
            var tmpAffixInfos = new System.Collections.Generic.Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 8:
                    ID = reader.ReadInt32();
                    break;
                case 26:
                    // Tag 26 is field 3 as a string; interning makes rows with the same icon name
                    // share one string instance.
                    BuffIcon = string.Intern(reader.ReadString());
                    break;
                case 32:
                    DefeatNum = reader.ReadInt32();
                    break;
                // Tag 42 is field 5, one AffixInfos entry per block with a varint key and value; a
                // key repeated across entries throws from Dictionary.Add.
                case 42:
                    if (reader.ReadMessageStart()) {
                        int key0 = 0;
                        int value1 = 0;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0) {
                            switch (tag2) {
                            case 8:
                                key0 = reader.ReadInt32();
                                break;
                            case 16:
                                value1 = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        tmpAffixInfos.Add(key0, value1);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }

            AffixInfos = tmpAffixInfos;
        }
    }
}
