/*
 * Loads the CActvKVKBP table from its protobuf asset into a dictionary of rows keyed by ID. The
 * table constructor reads field 1 as a count hint and field 2 as repeated map entries, and hands
 * each row message to CActvKVKBPCfg. That constructor parses the row's own fields and stops at the
 * row's boundary. Access goes through the static Instance, which is loaded on first use and
 * replaced by Reload.
 */
namespace GameCommon.Cfg {
    public sealed class CActvKVKBP : ConfigBase<CActvKVKBP, CActvKVKBPCfg, int>, IConfig<CActvKVKBPCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKVKBP.bytes";
        public const string FileName = "ActvKVKBP.bytes";
        private static CActvKVKBP sInstance;

        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvKVKBPCfg> Configs { get; }

        public CActvKVKBP(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            CfgCount = 0;
            var tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvKVKBPCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Presizes the dictionary only while it is still empty, so rows read before a
                    // late count are kept.
                    if (CfgCount > 0 && tmpConfigs.Count == 0) {
                        tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvKVKBPCfg>(CfgCount);
                    }
                    break;
                case 18:
                    // Tag 18 is field 2: an entry whose field 1 is the key and whose field 2 is
                    // the row message; the key defaults to 0 and the row to null.
                    if (reader.ReadMessageStart()) {
                        int key0 = 0;
                        CActvKVKBPCfg value1 = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0) {
                            switch (tag2) {
                            case 8:
                                key0 = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart()) {
                                    value1 = new CActvKVKBPCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        // A duplicate key throws ArgumentException from Add and the load fails.
                        tmpConfigs.Add(key0, value1);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            Configs = tmpConfigs;
        }

        public static CActvKVKBP Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null, not an exception, for an ID with no row.
        /// </summary>
        public static CActvKVKBPCfg I(int typeID) =>
            Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the cached instance; objects fetched earlier keep the data they were loaded
        /// with.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }

    /// <summary>
    /// Row fields use tags 8, 24, 32, 40, 48, 58, 64, 72 and 88, that is fields 1, 3 to 9 and 11;
    /// any other field is skipped.
    /// </summary>
    public sealed class CActvKVKBPCfg : ICfgProtoBase {
        public int ID { get; }
        public int Pack { get; }
        public int PlackPlus { get; }
        public int PlackPlusLv { get; }
        public int Reward { get; }
        public System.Collections.Generic.IReadOnlyList<int> WeekTask { get; }
        public long TaskRefresh { get; }
        public int SeasonTask { get; }
        [GARBEZO.Google.Protobuf.ClientOnly]
        public int Item { get; }
        /// <summary>
        /// The text key is built from ID, so ID 12 gives TXT_ActvKVKBP_Desc_12; the converted text
        /// is cached after the first read unless it is null.
        /// </summary>
        public string Desc => mDesc ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(
            string.Intern($"TXT_ActvKVKBP_Desc_{ID}")); private string mDesc;

        public CActvKVKBPCfg(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            ID = 0;
            Pack = 0;
            PlackPlus = 0;
            PlackPlusLv = 0;
            Reward = 0;
            // WeekTask is gathered in a pooled list and copied out with ToArray before the using
            // block disposes the list.
            using (GameCommon.Pool.ListPool<int>.Get(out var tmpWeekTask)) {
                TaskRefresh = 0L;
                SeasonTask = 0;
                Item = 0;
                uint tag;
                while ((tag = reader.ReadTag()) != 0) {
                    switch (tag) {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    case 24:
                        Pack = reader.ReadInt32();
                        break;
                    case 32:
                        PlackPlus = reader.ReadInt32();
                        break;
                    case 40:
                        PlackPlusLv = reader.ReadInt32();
                        break;
                    case 48:
                        Reward = reader.ReadInt32();
                        break;
                    // Tag 58 is field 7 in packed form: varints are read until the block's limit,
                    // and several blocks append in stream order, so two blocks holding 1, 2 and 3
                    // give 1, 2, 3.
                    case 58:
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int tmpT = reader.ReadInt32();
                                tmpWeekTask.Add(tmpT);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Tag 64 is field 8 read as a 64-bit varint, so TaskRefresh keeps values
                    // beyond the int range.
                    case 64:
                        TaskRefresh = reader.ReadInt64();
                        break;
                    case 72:
                        SeasonTask = reader.ReadInt32();
                        break;
                    case 88:
                        Item = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                    }
                }
                // The array is taken inside the using block, so WeekTask is a separate object from
                // the pooled list; it is empty when field 7 is absent.
                WeekTask = tmpWeekTask.ToArray();
            }
        }
    }
}
