/*
 * Loads the invasion task table from a protobuf-encoded asset. Top-level field 1 is a row-count
 * hint. Field 2 repeats map entries that pair an ID with a task row, and field 3 repeats entries
 * that pair an int key with a CListInt32InnerMessage. Each row message is parsed by
 * CActvInvasionTaskCfg from the shared reader, which stops at the row's boundary so the outer loop
 * resumes at the next top-level tag. Lookups go through the static Instance, which is created on
 * first use and swapped out by Reload.
 */
namespace GameCommon.Cfg {
    public sealed class CActvInvasionTask : ConfigBase<CActvInvasionTask, CActvInvasionTaskCfg, int>, IConfig<CActvInvasionTaskCfg, int> {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvInvasionTask.bytes";
        public const string FileName = "ActvInvasionTask.bytes";
        private static CActvInvasionTask sInstance;

        /// <summary>
        /// Count hint from field 1, used only to presize Configs; it is 0 when the stream omits it.
        /// </summary>
        public int CfgCount { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CActvInvasionTaskCfg> Configs { get; }
        public System.Collections.Generic.IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        public CActvInvasionTask(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            CfgCount = 0;
            var tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvInvasionTaskCfg>();
            var tmpContentIndexIds = new System.Collections.Generic.Dictionary<int, CListInt32InnerMessage>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                // Presizes the row dictionary only if no row has been added yet, so a count that
                // follows rows in the stream leaves those rows in place.
                case 8:
                    CfgCount = reader.ReadInt32();
                    if (CfgCount > 0 && tmpConfigs.Count == 0) {
                        tmpConfigs = new System.Collections.Generic.Dictionary<int, CActvInvasionTaskCfg>(CfgCount);
                    }
                    break;
                case 18:
                    if (reader.ReadMessageStart()) {
                        int key0 = 0;
                        CActvInvasionTaskCfg value1 = null;
                        uint tag2;
                        // The entry loop ends at the entry's boundary before ReadMessageEnd, so a
                        // row's unknown fields never leak into the top-level loop.
                        while ((tag2 = reader.ReadTag()) != 0) {
                            switch (tag2) {
                            case 8:
                                key0 = reader.ReadInt32();
                                break;
                            case 18:
                                if (reader.ReadMessageStart()) {
                                    value1 = new CActvInvasionTaskCfg(reader);
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                            }
                        }

                        // An entry without field 1 is stored under key 0, and one without a row
                        // stores null; a duplicate key throws ArgumentException and aborts the
                        // load.
                        tmpConfigs.Add(key0, value1);
                        reader.ReadMessageEnd();
                    }
                    break;
                // Tag 26 is field 3: the value is a nested message built by
                // CListInt32InnerMessage's constructor between ReadMessageStart and
                // ReadMessageEnd, and it stays null if the entry has no value field.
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

                        // A repeated key here also throws from Add and aborts the load.
                        tmpContentIndexIds.Add(key3, value4);
                        reader.ReadMessageEnd();
                    }
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
            Configs = tmpConfigs;
            ContentIndexIds = tmpContentIndexIds;
        }

        /// <summary>
        /// Created through ConfigBase's CreateInstance on first access and cached until Reload.
        /// </summary>
        public static CActvInvasionTask Instance =>
            sInstance ?? (sInstance = CreateInstance(AssetPath));
        /// <summary>
        /// Returns null for an unknown ID instead of throwing.
        /// </summary>
        public static CActvInvasionTaskCfg I(int typeID) =>
            Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        /// <summary>
        /// Counts the rows actually loaded, which can differ from CfgCount if the hint and the
        /// stream disagree.
        /// </summary>
        public static int Count => Instance.Configs.Count;
        public static bool ContainsKey(int typeID) => Instance.Configs.ContainsKey(typeID);
        /// <summary>
        /// Swaps in a freshly loaded instance; rows fetched earlier still belong to the old one.
        /// </summary>
        public static void Reload() => sInstance = CreateInstance(AssetPath);
    }

    /// <summary>
    /// A task row exposed to task code through ITaskCfg; its eight fields are varint ints on tags 8
    /// to 64 (fields 1 to 8), and each is 0 when absent.
    /// </summary>
    public sealed class CActvInvasionTaskCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg {
        public int ID { get; }
        public int TaskGroup { get; }
        public int TaskType { get; }
        public int Count { get; }
        public int Parameter1 { get; }
        public int Parameter2 { get; }
        public int PreTrace { get; }
        public int Reward { get; }

        public CActvInvasionTaskCfg(GARBEZO.Google.Protobuf.CodedInputStream reader) {
            ID = 0;
            TaskGroup = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            uint tag;
            // Unknown tags are skipped, so a row carrying extra fields still parses, and the loop
            // ends at the row's boundary.
            while ((tag = reader.ReadTag()) != 0) {
                switch (tag) {
                case 8:
                    ID = reader.ReadInt32();
                    break;
                case 16:
                    TaskGroup = reader.ReadInt32();
                    break;
                case 24:
                    TaskType = reader.ReadInt32();
                    break;
                case 32:
                    Count = reader.ReadInt32();
                    break;
                case 40:
                    Parameter1 = reader.ReadInt32();
                    break;
                case 48:
                    Parameter2 = reader.ReadInt32();
                    break;
                case 56:
                    PreTrace = reader.ReadInt32();
                    break;
                case 64:
                    Reward = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }
    }
}
