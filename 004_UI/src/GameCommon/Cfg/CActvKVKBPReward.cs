/*
 * Loads the CActvKVKBPReward table from a protobuf asset into four read-only maps. Field 1 is a
 * count hint that presizes the row dictionary. Field 2 carries ID-to-row entries whose row
 * messages are parsed by CActvKVKBPRewardCfg. Fields 3 and 4 carry entries that map an int to a
 * CListInt32InnerMessage, and field 5 maps int to int into MaxLevels. Each entry is a nested
 * message with its key in field 1 and its value in field 2, read up to its boundary before
 * ReadMessageEnd. Static accessors all resolve through Instance, which is built on first use.
 */
namespace GameCommon.Cfg {
    public sealed class CActvKVKBPReward : ConfigBase<CActvKVKBPReward, CActvKVKBPRewardCfg, int>, IConfig<CActvKVKBPRewardCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKVKBPReward.bytes";
        public const string FileName = "ActvKVKBPReward.bytes";
        private static CActvKVKBPReward sInstance;

        /// <summary>
        /// Count hint from field 1; Configs.Count, not this value, is what the static Count
        /// returns.
        /// </summary>
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvKVKBPRewardCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> SpecialRewardIds { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> MaxLevels { get; }

        /// <summary>
        /// All four maps start empty, so a section absent from the stream yields an empty map
        /// rather than null.
        /// </summary>
        public CActvKVKBPReward(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            CfgCount = 0;
            var tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvKVKBPRewardCfg>();
            var tmpContentIndexIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var tmpSpecialRewardIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            var tmpMaxLevels = new System.Collections.Generic.Dictionary<int, int>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Presizes only while no row has been added, so rows that come before the
                    // count are not discarded.
                    if (CfgCount > 0 && tmpConfigs.Count == 0) {
                        tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvKVKBPRewardCfg>(CfgCount);
                    }
                    break;
                case 18:
                    if (reader.ReadMessageStart()) {
                        int key0 = 0;
                        CActvKVKBPRewardCfg value1 = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0) {
                            switch (tag2) {
                            case 8:
                                key0 = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart()) {
                                    value1 = new CActvKVKBPRewardCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        // Entries without a key land under 0 and entries without a row store null;
                        // a duplicate key throws ArgumentException and aborts the load.
                        tmpConfigs.Add(key0, value1);
                        reader.ReadMessageEnd();
                    }
                    break;
                // Tag 26 is field 3: each value is a nested CListInt32InnerMessage parsed by its
                // own constructor, null if the entry has no value field.
                case 26:
                    if (reader.ReadMessageStart()) {
                        int key3 = 0;
                        CListInt32InnerMessage value4 = null;
                        uint tag5;
                        while ((tag5 = reader.ReadTag()) != 0) {
                            switch (tag5) {
                            case 8:
                                key3 = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart()) {
                                    value4 = new CListInt32InnerMessage(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        tmpContentIndexIds.Add(key3, value4);
                        reader.ReadMessageEnd();
                    }
                    break;
                // Tag 34 is field 4; it has the same entry layout as field 3 but fills
                // SpecialRewardIds.
                case 34:
                    if (reader.ReadMessageStart()) {
                        int key6 = 0;
                        CListInt32InnerMessage value7 = null;
                        uint tag8;
                        while ((tag8 = reader.ReadTag()) != 0) {
                            switch (tag8) {
                            case 8:
                                key6 = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart()) {
                                    value7 = new CListInt32InnerMessage(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        // A key repeated within SpecialRewardIds throws from Add, independently of
                        // the keys used in ContentIndexIds.
                        tmpSpecialRewardIds.Add(key6, value7);
                        reader.ReadMessageEnd();
                    }
                    break;
                // Tag 42 is field 5: key and value are both varints (tags 8 and 16); an entry with
                // only a key stores 0, and a repeated key throws from Add.
                case 42:
                    if (reader.ReadMessageStart()) {
                        int key9 = 0;
                        int value10 = 0;
                        uint tag11;
                        while ((tag11 = reader.ReadTag()) != 0) {
                            switch (tag11) {
                            case 8:
                                key9 = reader.ReadInt32();
                                break;
                            case 16:
                                value10 = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        tmpMaxLevels.Add(key9, value10);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            // The built dictionaries are exposed through read-only interfaces, so callers cannot
            // add or remove entries through these properties.
            Configs = tmpConfigs;
            ContentIndexIds = tmpContentIndexIds;
            SpecialRewardIds = tmpSpecialRewardIds;
            MaxLevels = tmpMaxLevels;
        }

        /// <summary>
        /// Loaded through ConfigBase's CreateInstance on first access, then cached until Reload.
        /// </summary>
        public static CActvKVKBPReward Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an ID that has no row.
        /// </summary>
        public static CActvKVKBPRewardCfg I(int typeID) =>
            Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the cached instance; references obtained earlier keep the old maps.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }
}
