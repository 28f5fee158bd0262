/*
 * Loads the CActvKvk table of rows from a protobuf asset and exposes them by ID through a static
 * instance that is created on first use. The table constructor reads only the count hint (field 1)
 * and repeated ID-to-row entries (field 2), and it skips everything else. CActvKvkCfg then parses
 * each row from the same reader up to the row's boundary. A row holds 64-bit times and durations,
 * a set of int IDs and rewards, two packed int lists gathered in pooled lists, and a
 * KillSoldierLevel2Score map.
 */
namespace GameCommon.Cfg {
    public sealed class CActvKvk : ConfigBase<CActvKvk, CActvKvkCfg, int>, IConfig<CActvKvkCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvKvk.bytes";
        public const string FileName = "ActvKvk.bytes";
        private static CActvKvk sInstance;

        /// <summary>
        /// Count hint from field 1, used only to presize Configs.
        /// </summary>
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvKvkCfg> Configs { get; }

        public CActvKvk(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            CfgCount = 0;
            var tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvKvkCfg>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 8:
                    CfgCount = reader.ReadInt32();
                    // Presizes only while the dictionary is still empty, so rows parsed before a
                    // late count stay in place.
                    if (CfgCount > 0 && tmpConfigs.Count == 0) {
                        tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvKvkCfg>(CfgCount);
                    }
                    break;
                case 18:
                    // Tag 18 is field 2: one entry per block, with the key in field 1 and the row
                    // message in field 2; the key defaults to 0 and the row to null.
                    if (reader.ReadMessageStart()) {
                        int key0 = 0;
                        CActvKvkCfg value1 = null;
                        uint tag2;
                        while ((tag2 = reader.ReadTag()) != 0) {
                            switch (tag2) {
                            case 8:
                                key0 = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart()) {
                                    value1 = new CActvKvkCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        // Dictionary.Add throws on a duplicate key, which aborts the load.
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

        public static CActvKvk Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CActvKvkCfg I(int typeID) =>
            Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Replaces the cached instance; rows obtained earlier keep their old values.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }

    /// <summary>
    /// Each property keeps its zero default when its field is absent; Rank and ScoreGroup end as
    /// empty arrays, and KillSoldierLevel2Score as an empty map, never null.
    /// </summary>
    public sealed class CActvKvkCfg : ICfgProtoBase {
        public int ID { get; }
        public long PrepareStartTime { get; }
        public long PrepareDuration { get; }
        public long BattleDuration { get; }
        public long ReviewDuration { get; }
        public int RecureActvID { get; }
        public System.Collections.Generic.IReadOnlyList<int> Rank { get; }
        public System.Collections.Generic.IReadOnlyList<int> ScoreGroup { get; }
        public int ActvTask { get; }
        public int ActvID { get; }
        public int SkinReward { get; }
        public int ItemReward { get; }
        public int WinGuildReward { get; }
        public int WorldReward { get; }
        public int PlayerTitleID { get; }
        public int PlayerTitleID2 { get; }
        public int KVKTemple { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, int> KillSoldierLevel2Score { get; }
        /// <summary>
        /// The text key is built from ID, so ID 3 gives TXT_ActvKvk_KVKTempleName_3; the converted
        /// text is cached after the first read unless it is null.
        /// </summary>
        public string KVKTempleName => mKVKTempleName ??= CfgHelper.CheckAndConvertCfgTxtToEmpty(
            string.Intern($"TXT_ActvKvk_KVKTempleName_{ID}")); private string mKVKTempleName;

        public CActvKvkCfg(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            ID = 0;
            PrepareStartTime = 0L;
            PrepareDuration = 0L;
            BattleDuration = 0L;
            ReviewDuration = 0L;
            RecureActvID = 0;
            // Two pooled lists are held for the whole parse, and the nested using blocks dispose
            // them only after both ToArray copies are made.
            using (GameCommon.Pool.ListPool<int>.Get(out var tmpRank))
            using (GameCommon.Pool.ListPool<int>.Get(out var tmpScoreGroup)) {
                ActvTask = 0;
                ActvID = 0;
                SkinReward = 0;
                ItemReward = 0;
                WinGuildReward = 0;
                WorldReward = 0;
                PlayerTitleID = 0;
                PlayerTitleID2 = 0;
                KVKTemple = 0;
                var tmpKillSoldierLevel2Score = new System.Collections.Generic.Dictionary<int, int>();
                uint tag;
                while ((tag = reader.ReadTag()) != 0) {
                    switch (tag) {
                    case 8:
                        ID = reader.ReadInt32();
                        break;
                    // Tags 24 to 48 are fields 3 to 6 read as 64-bit varints; a tag 16 or 18 would
                    // fall to the default branch and be skipped.
                    case 24:
                        PrepareStartTime = reader.ReadInt64();
                        break;
                    case 32:
                        PrepareDuration = reader.ReadInt64();
                        break;
                    case 40:
                        BattleDuration = reader.ReadInt64();
                        break;
                    case 48:
                        ReviewDuration = reader.ReadInt64();
                        break;
                    case 56:
                        RecureActvID = reader.ReadInt32();
                        break;
                    // Tag 66 is field 8 in packed form (8 << 3 | 2) and tag 74 is field 9; each
                    // block's varints are appended until its limit, so values keep their stream
                    // order.
                    case 66:
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int tmpT = reader.ReadInt32();
                                tmpRank.Add(tmpT);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 74:
                        if (reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit) {
                                int tmpT = reader.ReadInt32();
                                tmpScoreGroup.Add(tmpT);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 80:
                        ActvTask = reader.ReadInt32();
                        break;
                    case 88:
                        ActvID = reader.ReadInt32();
                        break;
                    case 96:
                        SkinReward = reader.ReadInt32();
                        break;
                    case 104:
                        ItemReward = reader.ReadInt32();
                        break;
                    case 112:
                        WinGuildReward = reader.ReadInt32();
                        break;
                    case 120:
                        WorldReward = reader.ReadInt32();
                        break;
                    // From field 16 onward the tag takes two bytes on the wire, but ReadTag
                    // returns the decoded value 128, so the switch matches it like the smaller
                    // tags.
                    case 128:
                        PlayerTitleID = reader.ReadInt32();
                        break;
                    case 136:
                        PlayerTitleID2 = reader.ReadInt32();
                        break;
                    case 144:
                        KVKTemple = reader.ReadInt32();
                        break;
                    // Tag 162 is field 20 (20 << 3 | 2), one map entry per block with a varint key
                    // and value; a repeated key throws from Add, and an entry with only a key
                    // stores 0.
                    case 162:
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

                            tmpKillSoldierLevel2Score.Add(key0, value1);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                    }
                }
                // Both lists are copied to arrays before the using blocks end; the map is handed
                // over as built.
                Rank = tmpRank.ToArray();
                ScoreGroup = tmpScoreGroup.ToArray();
                KillSoldierLevel2Score = tmpKillSoldierLevel2Score;
            }
        }
    }
}
