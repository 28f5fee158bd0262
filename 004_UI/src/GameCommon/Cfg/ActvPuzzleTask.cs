/*
 * Loads the ActvPuzzleTask table from protobuf-encoded bytes into a dictionary of task rows and a
 * dictionary of CPuzzleGroupTaskItemInfo group records, both keyed by int. The constructor walks
 * the top-level fields once. Field 1 sets the row dictionary's capacity, field 2 supplies one
 * key/value entry per task row, and field 3 supplies one per group. Each nested message is passed
 * to its type's constructor on the same reader. Each row is also an ITaskCfg and lazily builds a
 * localized custom task text from its ID. A single table instance is created on demand and cached,
 * and the static helpers consult only the task rows.
 */
namespace GameCommon.Cfg
{
    using System.Collections.Generic;
    using GARBEZO;
    using GARBEZO.Google.Protobuf;
    using GameCommon.Task;

    /// <summary>
    /// 扭蛋活动任务表 (ActvPuzzleTask) 配置类
    /// 用于实现将策划在策划表格中配置的实际数据进行通读、加载、验证并转换。
    /// ConfigBase基类用于IConfig、ICfgBase的属性及方法的实现。
    /// </summary>
    public sealed class CActvPuzzleTask : ConfigBase<CActvPuzzleTask, CActvPuzzleTaskCfg, int>, IConfig<CActvPuzzleTaskCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvPuzzleTask.bytes";
        public const string FileName = "ActvPuzzleTask.bytes";

        private static CActvPuzzleTask sInstance;

        public int CfgCount { get; private set; }

        public IReadOnlyDictionary<int, CActvPuzzleTaskCfg> Configs { get; private set; }

        /// <summary>
        /// Group records come from top-level field 3 and are kept separate from the task rows in
        /// Configs.
        /// </summary>
        public IReadOnlyDictionary<int, CPuzzleGroupTaskItemInfo> GroupInfo { get; private set; }

        /// <summary>
        /// Tag 8 carries the row count, tag 18 a task entry and tag 26 a group entry. Unknown tags
        /// are skipped.
        /// </summary>
        public CActvPuzzleTask(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvPuzzleTaskCfg> configs = new Dictionary<int, CActvPuzzleTaskCfg>();
            Dictionary<int, CPuzzleGroupTaskItemInfo> groupInfo = new Dictionary<int, CPuzzleGroupTaskItemInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            {
                                this.CfgCount = reader.ReadInt32();
                                // Applies the count as a capacity only while no row is stored yet.
                                // The group dictionary is never presized.
                                if (CfgCount > 0 && configs.Count == 0)
                                {
                                    configs = new Dictionary<int, CActvPuzzleTaskCfg>(CfgCount);
                                }
                            }
                        }
                        break;
                    case 18:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Entry key in field 1, row in field 2. An entry missing the
                                    // key files its row under 0, and one missing the row stores
                                    // null.
                                    int _ = 0;
                                    CActvPuzzleTaskCfg v = null;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                                _ = reader.ReadInt32();
                                                break;
                                            case 18:
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row is parsed inside the bounds set by
                                                    // ReadMessageStart, so its tag loop stops at the end
                                                    // of this row.
                                                    v = new CActvPuzzleTaskCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    // Dictionary.Add throws when a task ID repeats, which stops
                                    // construction.
                                    configs.Add(_, v);
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    case 26:
                        {
                            {
                                if (reader.ReadMessageStart())
                                {
                                    // Group entries share the same key/value shape. A missing
                                    // value stores null, and a duplicate group key throws in Add.
                                    int _ = 0;
                                    CPuzzleGroupTaskItemInfo v = null;
                                    uint tag1;
                                    while ((tag1 = reader.ReadTag()) != 0)
                                    {
                                        switch (tag1)
                                        {
                                            case 8:
                                                _ = reader.ReadInt32();
                                                break;
                                            case 18:
                                                if (reader.ReadMessageStart())
                                                {
                                                    v = new CPuzzleGroupTaskItemInfo(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }
                                    groupInfo.Add(_, v);
                                    reader.ReadMessageEnd();
                                }
                            }
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            this.Configs = configs;
            this.GroupInfo = groupInfo;
        }

        public static CActvPuzzleTask Instance
        {
            get
            {
                // The first access builds the table from AssetPath. Later accesses return the
                // stored instance until Reload runs.
                return sInstance ?? (sInstance = CreateInstance(AssetPath));
            }
        }

        /// <summary>
        /// Looks only in Configs and returns null for unknown IDs or entries without a row.
        /// </summary>
        public static CActvPuzzleTaskCfg I(int typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
            {
                return null;
            }
            return cfg;
        }

        /// <summary>
        /// This static Count is the number of task rows. It is unrelated to the per-row Count
        /// property of CActvPuzzleTaskCfg.
        /// </summary>
        public static int Count
        {
            get
            {
                return Instance.Configs.Count;
            }
        }

        public static bool ContainsKey(int typeID)
        {
            return Instance.Configs.ContainsKey(typeID);
        }

        public static void Reload()
        {
            // Replaces the cached table without altering objects already handed out.
            sInstance = CreateInstance(AssetPath);
        }
    }

    public sealed class CActvPuzzleTaskCfg : ICfgProtoBase, ITaskCfg
    {

        /// <summary>
        /// Null until CustomTaskText is first read.
        /// </summary>
        private string mCustomTaskText;

        public int ID { get; private set; }

        public int Group { get; private set; }

        public int TaskType { get; private set; }

        /// <summary>
        /// Read from field 4 of each row. It is a per-row value and is separate from the table's
        /// static Count.
        /// </summary>
        public int Count { get; private set; }

        public int Parameter1 { get; private set; }

        public int Parameter2 { get; private set; }

        public int PreTrace { get; private set; }

        public int Reward { get; private set; }

        public int Row { get; private set; }

        public int Column { get; private set; }

        public int FinishCost { get; private set; }

        /// <summary>
        /// All properties start at 0, so a field absent from the row data reads as 0.
        /// </summary>
        public CActvPuzzleTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            Group = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            Row = 0;
            Column = 0;
            FinishCost = 0;
            uint tag;
            // Fields 1 to 8 map to tags 8 through 64 in steps of 8, since each is a varint and the
            // tag is field << 3. No field 9 is read, so tag 72 is skipped. Row, Column and
            // FinishCost come from fields 10 to 12, for example 80 = 10 << 3 | 0 for Row.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            this.ID = reader.ReadInt32();
                        }
                        break;
                    case 16:
                        {
                            this.Group = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            this.TaskType = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            this.Count = reader.ReadInt32();
                        }
                        break;
                    case 40:
                        {
                            this.Parameter1 = reader.ReadInt32();
                        }
                        break;
                    case 48:
                        {
                            this.Parameter2 = reader.ReadInt32();
                        }
                        break;
                    case 56:
                        {
                            this.PreTrace = reader.ReadInt32();
                        }
                        break;
                    case 64:
                        {
                            this.Reward = reader.ReadInt32();
                        }
                        break;
                    case 80:
                        {
                            this.Row = reader.ReadInt32();
                        }
                        break;
                    case 88:
                        {
                            this.Column = reader.ReadInt32();
                        }
                        break;
                    case 96:
                        {
                            this.FinishCost = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public string CustomTaskText
        {
            get
            {
                if (mCustomTaskText == null)
                {
                    // The key is built from ID, so ID 1201 gives
                    // "TXT_ActvPuzzleTask_CustomTaskText_1201", which
                    // CfgHelper.CheckAndConvertCfgTxtToEmpty turns into the text. Only a non-null
                    // result is kept, so a null result is looked up again on the next read.
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvPuzzleTask_CustomTaskText_{ID}"));
                }
                return mCustomTaskText;
            }
        }
    }
}
