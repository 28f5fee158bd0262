/*
 * Loads the romance activity task table from a protobuf-encoded asset into read-only dictionaries
 * and serves it through a lazily created static instance. The table constructor walks the
 * top-level fields: a row count that can pre-size the row dictionary, repeated key/value entry
 * messages that each build a CActvRomanceTaskCfg from the shared reader, and a second map of stage
 * info objects built the same way. Each nested value is parsed by its own constructor while the
 * reader sits inside that value message. ReadMessageEnd then closes each level before the
 * enclosing loop goes on. I, Count and ContainsKey all go through Instance, so whichever runs
 * first triggers the load, and Reload swaps in a freshly loaded table.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Cfg;
using GameCommon.Task;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 活动配置：浪漫之歌 引導 每日 返航 解鎖
    /// </summary>
    public sealed class CActvRomanceTask : ConfigBase<CActvRomanceTask, CActvRomanceTaskCfg, int>, IConfig<CActvRomanceTaskCfg, int>, ICfgBase, ICfgProtoBase
    {
        /// <summary>
        /// 资源文件路径
        /// </summary>
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvRomanceTask.bytes";
        /// <summary>
        /// Bare file name matching the last segment of AssetPath; the loading code here uses
        /// AssetPath only.
        /// </summary>
        public const string FileName = "ActvRomanceTask.bytes";

        /// <summary>
        /// Cached table; null until Instance is first read or Reload runs, after which every static
        /// helper reads through it.
        /// </summary>
        private static CActvRomanceTask sInstance;

        /// <summary>
        /// 查看静态实例
        /// </summary>
        public static CActvRomanceTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// ⚠️访问下标器(编辑器请改用Configs.TryGetValue)
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static CActvRomanceTaskCfg I(int typeID)
        {
            // A missing key yields null rather than the KeyNotFoundException a dictionary indexer
            // would throw. A key whose entry carried no value message also yields null, because
            // such entries are stored with a null value.
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
                return null;
            return cfg;
        }

        /// <summary>
        /// 获得当前行数
        /// </summary>
        public static int Count => Instance.Configs.Count;

        /// <summary>
        /// 判断是否含有
        /// </summary>
        /// <param name="typeID">typeID</param>
        public static bool ContainsKey(int typeID)
        {
            // Tests key presence only; a present key can still map to a null row.
            return Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// ⚠️重置
        /// </summary>
        public static void Reload()
        {
            // Loads eagerly and replaces the cache; code that kept the previous Instance or rows
            // taken from it keeps seeing the old data, while later static calls see the new table.
            sInstance = CreateInstance(AssetPath);
        }

        /// <summary>
        /// 行数
        /// </summary>

        public int CfgCount { get; }

        /// <summary>
        /// 配置集合
        /// </summary>

        public IReadOnlyDictionary<int, CActvRomanceTaskCfg> Configs { get; }

        /// <summary>
        /// 对应编号
        /// </summary>

        public IReadOnlyDictionary<int, CActvRomanceTaskStageInfo> StageInfos { get; }

        /// <summary>
        /// Each tag is (field number &lt;&lt; 3) | wire type, so 8 is field 1 as a varint and 16 +
        /// 2 = 18 is field 2 length-delimited; parsing stops when ReadTag returns 0.
        /// </summary>
        public CActvRomanceTask(CodedInputStream reader)
        {
            // Stays 0 if the data has no count field; it is the declared row count and need not
            // equal Configs.Count, which the static Count reports.
            CfgCount = 0;
            // A default-sized dictionary, swapped for a pre-sized one only if the count field is
            // read before any entry.
            var tmp_Configs = new Dictionary<int, CActvRomanceTaskCfg>();
            var tmp_StageInfos = new Dictionary<int, CActvRomanceTaskStageInfo>();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        {
                            CfgCount = reader.ReadInt32();
                            // Example: a count of 120 read first gives a dictionary with capacity
                            // 120. A count of 0 or below, or one read after entries were added,
                            // keeps the existing dictionary so no entry is dropped.
                            if (CfgCount > 0 && tmp_Configs.Count == 0)
                            {
                                tmp_Configs = new Dictionary<int, CActvRomanceTaskCfg>(CfgCount);
                            }
                        }
                        break;
                    // Field 2 is a map sent as repeated entry messages, each holding the key in
                    // field 1 and the value message in field 2.
                    case 16 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Defaults for entries that omit a field: a missing key becomes 0
                                // and a missing value stays null.
                                int key = 0;
                                CActvRomanceTaskCfg val = null;
                                uint tag_Configs;
                                while ((tag_Configs = reader.ReadTag()) != 0)
                                {
                                    switch (tag_Configs)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 16 + 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    // The row constructor consumes the value message's
                                                    // fields from the same reader, so ReadMessageEnd
                                                    // must follow before the entry loop reads its next
                                                    // tag.
                                                    val = new CActvRomanceTaskCfg(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            // Unmatched fields inside an entry are skipped, so
                                            // entries with extra fields still load.
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws ArgumentException on a repeated key, so
                                // two entries with the same key abort the whole load.
                                tmp_Configs.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    // Field 3 (tag 26) is a second map, from int to stage info, decoded with the
                    // same entry layout as the rows.
                    case 24 + 2:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                CActvRomanceTaskStageInfo val = null;
                                uint tag_StageInfos;
                                while ((tag_StageInfos = reader.ReadTag()) != 0)
                                {
                                    switch (tag_StageInfos)
                                    {
                                        case 8:
                                            {
                                                key = reader.ReadInt32();
                                            }
                                            break;
                                        case 16 + 2:
                                            {
                                                if (reader.ReadMessageStart())
                                                {
                                                    val = new CActvRomanceTaskStageInfo(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Same duplicate-key rule as the row map; a missing value is
                                // stored as null.
                                tmp_StageInfos.Add(key, val);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        // Unmatched top-level fields are skipped.
                        reader.SkipLastField();
                        break;
                }
            }
            // Parsing is complete here, and the dictionaries are exposed only through read-only
            // interfaces.
            Configs = tmp_Configs;
            StageInfos = tmp_StageInfos;
        }
    }

    /// <summary>
    /// 活动配置：浪漫之歌 引導 每日 返航 解鎖
    /// </summary>
    public sealed class CActvRomanceTaskCfg : ICfgProtoBase, ITaskCfg, ITaskCustomText
    {
        /// <summary>
        /// Reads one task row. Fields 1 to 11 are all varint int32 with tags 8 through 88 in steps
        /// of 8, and any other tag is skipped.
        /// </summary>
        public CActvRomanceTaskCfg(CodedInputStream reader)
        {
            // Every property starts at 0, the value a row keeps for any field the data omits.
            ID = 0;
            ContentID = 0;
            Stage = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Score = 0;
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
                        }
                        break;
                    case 16:
                        {
                            ContentID = reader.ReadInt32();
                        }
                        break;
                    case 24:
                        {
                            Stage = reader.ReadInt32();
                        }
                        break;
                    case 32:
                        {
                            TaskType = reader.ReadInt32();
                        }
                        break;
                    case 40:
                        {
                            Count = reader.ReadInt32();
                        }
                        break;
                    case 48:
                        {
                            Parameter1 = reader.ReadInt32();
                        }
                        break;
                    case 56:
                        {
                            Parameter2 = reader.ReadInt32();
                        }
                        break;
                    case 64:
                        {
                            PreTrace = reader.ReadInt32();
                        }
                        break;
                    case 72:
                        {
                            Score = reader.ReadInt32();
                        }
                        break;
                    case 80:
                        {
                            Reward = reader.ReadInt32();
                        }
                        break;
                    case 88:
                        {
                            Order = reader.ReadInt32();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Cache for CustomTaskText; null means the text has not been resolved yet.
        /// </summary>
        private string mCustomTaskText;

        #region Propertys
        /// <summary>
        /// 编号
        /// </summary>

        public int ID { get; }

        /// <summary>
        /// 任务组编号
        /// </summary>

        public int ContentID { get; }

        /// <summary>
        /// 对应阶段
        /// </summary>

        public int Stage { get; }

        /// <summary>
        /// 任务类型
        /// </summary>

        public int TaskType { get; }

        /// <summary>
        /// 统计次数
        /// </summary>

        public int Count { get; }

        /// <summary>
        /// 参数1
        /// </summary>

        public int Parameter1 { get; }

        /// <summary>
        /// 参数2
        /// </summary>

        public int Parameter2 { get; }

        /// <summary>
        /// 前置任务追踪
        /// </summary>

        public int PreTrace { get; }

        /// <summary>
        /// 获得积分
        /// </summary>

        public int Score { get; }

        /// <summary>
        /// 完成后的奖励表ID
        /// </summary>

        public int Reward { get; }

        /// <summary>
        /// 排序（客户端本地化用）
        /// </summary>

        [ClientOnly]
        public int Order { get; }
        #endregion


        /// <summary>
        /// Built on first read from this row's ID: ID 305 gives the key
        /// TXT_ActvRomanceTask_CustomTaskText_305, which is interned and passed to
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty, and the result is cached.
        /// </summary>
        public string CustomTaskText
        {
            get
            {
                // The helper runs only while the cache is null, so it runs again on each read for
                // as long as it returns null.
                if(mCustomTaskText == null)
                {
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_ActvRomanceTask_CustomTaskText_{ID}"));
                }
                return mCustomTaskText;
            }
        }
    }
}
