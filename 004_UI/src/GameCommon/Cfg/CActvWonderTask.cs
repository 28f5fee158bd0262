/*
 * Decodes a protobuf config table into two read-only lookups: task rows keyed by int ID, and
 * CActvWonderScoreTaskWeightInfo values keyed by int. The constructor walks the top-level stream
 * tag by tag. Each map entry is a nested message with a key in field 1 and a value message in
 * field 2, and the value's own constructor reads that inner message from the same reader. The
 * static Instance builds one shared table from AssetPath on first use, and I, Count and
 * ContainsKey all read through it, so the first call to any of them triggers the load.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Pool;

namespace GameCommon.Cfg
{
    public sealed class CActvWonderTask : ConfigBase<CActvWonderTask, CActvWonderTaskCfg, int>, IConfig<CActvWonderTaskCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvWonderTask.bytes";
        public const string FileName = "ActvWonderTask.bytes";
        /// <summary>
        /// Reads tags until ReadTag returns 0, which marks the end of the input. A tag packs field
        /// number and wire type as (field &lt;&lt; 3) | type, so 8 is field 1 as a varint and 18
        /// and 26 are fields 2 and 3 as length-delimited messages. Every other tag is skipped with
        /// SkipLastField, so unknown fields don't stop the parse.
        /// </summary>
        public CActvWonderTask(CodedInputStream reader)
        {
            CfgCount = 0;
            Dictionary<int, CActvWonderTaskCfg> configs = new Dictionary<int, CActvWonderTaskCfg>();
            Dictionary<int, CActvWonderScoreTaskWeightInfo> groupWeight = new Dictionary<int, CActvWonderScoreTaskWeightInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Field 1 is the row count. It presizes the dictionary only while no entry has
                    // been added, so a count that arrives after entries can't discard them. A
                    // count of 0 or less keeps the default dictionary, and a count of 120 read
                    // first gives capacity 120.
                    case 8:
                        CfgCount = reader.ReadInt32();
                        if (CfgCount > 0)
                        {
                            if (configs.Count == 0)
                            {
                                configs = new Dictionary<int, CActvWonderTaskCfg>(CfgCount);
                            }
                        }
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int cfgKey = 0;
                            CActvWonderTaskCfg cfgValue = null;
                            uint dTag;
                            while ((dTag = reader.ReadTag()) != 0)
                            {
                                switch (dTag)
                                {
                                    case 8:
                                        cfgKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            // The row constructor consumes the inner message's
                                            // fields until ReadTag returns 0. ReadMessageEnd then
                                            // closes that message before the entry's remaining
                                            // tags are read.
                                            cfgValue = new CActvWonderTaskCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws on a key that is already present, so a
                            // repeated ID aborts the whole load instead of overwriting the earlier
                            // row.
                            configs.Add(cfgKey, cfgValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 26:
                        // Field 3 uses the same key/value entry layout to fill GroupWeight; a
                        // repeated key throws here too.
                        if (reader.ReadMessageStart())
                        {
                            int cfgKey = 0;
                            CActvWonderScoreTaskWeightInfo cfgValue = null;
                            uint dTag;
                            while ((dTag = reader.ReadTag()) != 0)
                            {
                                switch (dTag)
                                {
                                    case 8:
                                        cfgKey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            cfgValue = new CActvWonderScoreTaskWeightInfo(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            groupWeight.Add(cfgKey, cfgValue);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
            // The dictionaries are published only after the whole stream has been read.
            Configs = configs;
            GroupWeight = groupWeight;
        }

        /// <summary>
        /// Holds the shared table; it stays null until the first access to Instance.
        /// </summary>
        private static CActvWonderTask sInstance;
        public static CActvWonderTask Instance
        {
            get
            {
                if (sInstance == null)
                    sInstance = CreateInstance(AssetPath);
                return sInstance;
            }
        }
        /// <summary>
        /// Returns null rather than throwing when typeID has no row.
        /// </summary>
        public static CActvWonderTaskCfg I(int typeID)
        {
            return Instance.Configs.TryGetValue(typeID, out var cfg) ? cfg : null;
        }
        public int CfgCount { get; }
        public IReadOnlyDictionary<int, CActvWonderTaskCfg> Configs { get; }

        public IReadOnlyDictionary<int, CActvWonderScoreTaskWeightInfo> GroupWeight { get; }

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

        /// <summary>
        /// Builds a new table and replaces the shared one; callers that kept the previous Instance,
        /// or rows taken from it, keep the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// Scalars default to 0 and Icon to empty, so fields absent from the row's message keep those
    /// values.
    /// </summary>
    public sealed class CActvWonderTaskCfg : ICfgProtoBase, GameCommon.Task.ITaskCfg
    {
        public CActvWonderTaskCfg(CodedInputStream reader)
        {
            this.Icon = "";
            this.ID = 0;
            this.Group = 0;
            this.Weight = 0;
            this.Icon = "";
            this.Star = 0;
            this.TaskType = 0;
            this.Count = 0;
            this.Parameter1 = 0;
            this.Parameter2 = 0;
            this.PreTrace = 0;
            this.Integral = 0;
            this.Jump = 0;
            // The repeated values collect in pooled lists only during parsing. ToArray copies them
            // into new arrays before the using blocks dispose the list handles.
            using (var ___TriggerConditionObj = ListPool<int>.Get(out var ___TriggerCondition))
            {
                using (var ___ScoreObj = ListPool<float>.Get(out var ___Score))
                {
                    uint tag;
                    while ((tag = reader.ReadTag()) != 0)
                    {
                        switch (tag)
                        {
                            case 8:
                                ID = reader.ReadInt32();
                                break;
                            case 16:
                                Group = reader.ReadInt32();
                                break;
                            case 24:
                                Weight = reader.ReadInt32();
                                break;
                            case 34:
                                // Tag 34 is field 4, a length-delimited string; interning lets
                                // rows with the same icon share one string instance.
                                Icon = string.Intern(reader.ReadString());
                                break;
                            case 40:
                                Star = reader.ReadInt32();
                                break;
                            case 48:
                                TaskType = reader.ReadInt32();
                                break;
                            case 56:
                                Count = reader.ReadInt32();
                                break;
                            case 64:
                                Parameter1 = reader.ReadInt32();
                                break;
                            case 72:
                                Parameter2 = reader.ReadInt32();
                                break;
                            case 80:
                                PreTrace = reader.ReadInt32();
                                break;
                            case 88:
                                Integral = reader.ReadInt32();
                                break;
                            case 96:
                                Jump = reader.ReadInt32();
                                break;
                            // Tag 106 is field 13, sent packed as one length-delimited block of
                            // varints that is read until ReachedLimit. A block holding 3, 5, 9
                            // yields TriggerCondition [3, 5, 9], and an absent field leaves an
                            // empty array.
                            case 106:
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        ___TriggerCondition.Add(value);
                                    }
                                    reader.ReadMessageEnd();
                                }
                                break;
                            // Tag 114 is field 14, a packed block of floats that is collected into
                            // Score the same way.
                            case 114:
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        float value = reader.ReadFloat();
                                        ___Score.Add(value);
                                    }
                                    reader.ReadMessageEnd();
                                }
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                    }
                    TriggerCondition = ___TriggerCondition.ToArray();
                    Score = ___Score.ToArray();
                }
            }
        }
        public int ID { get; }
        public int Group { get; }
        public int Weight { get; }
        public string Icon { get; }
        public int Star { get; }
        public int TaskType { get; }
        public int Count { get; }
        public int Parameter1 { get; }
        public int Parameter2 { get; }
        public int PreTrace { get; }
        public int Integral { get; }

        [ClientOnly]
        public int Jump { get; }

        public IReadOnlyList<int> TriggerCondition { get; }

        public IReadOnlyList<float> Score { get; }
    }
}
