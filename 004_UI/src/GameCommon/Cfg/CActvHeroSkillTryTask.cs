/*
 * Loads hero trial tasks from a protobuf stream into two read-only lookups: rows keyed by an int,
 * and int-list messages keyed by group number. The constructor reads the declared count (tag 8),
 * row entries (tag 18) decoded by CActvHeroSkillTryTaskCfg, and group entries (tag 26) decoded by
 * CListInt32InnerMessage, all on one reader. Each row also exposes CustomTaskText, a lazily built
 * and cached text lookup keyed by its ID. A lazily created static Instance loaded from AssetPath
 * backs I, Count and ContainsKey, and Reload replaces it.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using GameCommon.Task;

namespace GameCommon.Cfg
{
    /// <summary>
    /// 英雄试用任务
    /// </summary>
    public sealed class CActvHeroSkillTryTask : ConfigBase<CActvHeroSkillTryTask, CActvHeroSkillTryTaskCfg, int>, IConfig<CActvHeroSkillTryTaskCfg, int>
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/ActvHeroSkillTryTask.bytes";
        public const string FileName = "ActvHeroSkillTryTask.bytes";

        /// <summary>
        /// 英雄试用任务
        /// </summary>
        public int CfgCount { get; }

        /// <summary>
        /// 英雄试用任务
        /// </summary>
        public IReadOnlyDictionary<int, CActvHeroSkillTryTaskCfg> Configs { get; }

        /// <summary>
        /// 组编号索引列表
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> GroupIndexIds { get; }

        /// <summary>
        /// Top-level loop until ReadTag returns 0. Tag 8 is field 1 (varint count), tags 18 and 26
        /// are fields 2 and 3 (length-delimited map entries), and other tags are skipped.
        /// </summary>
        public CActvHeroSkillTryTask(CodedInputStream reader)
        {
            CfgCount = 0;

            var configDict = new Dictionary<int, CActvHeroSkillTryTaskCfg>();
            var groupIndexIds = new Dictionary<int, CListInt32InnerMessage>();

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.CfgCount = reader.ReadInt32();
                        // Only the row dictionary is pre-sized, and only while it is empty; the
                        // group index always starts at default capacity.
                        if (this.CfgCount > 0 && configDict.Count == 0) configDict = new Dictionary<int, CActvHeroSkillTryTaskCfg>(this.CfgCount);
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // An entry without a key is filed under 0, and one without a body
                            // stores null.
                            int key = default(int);
                            CActvHeroSkillTryTaskCfg value = default(CActvHeroSkillTryTaskCfg);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CActvHeroSkillTryTaskCfg(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated row key throws here and aborts the load.
                            configDict.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    // Field 3 maps a group number to its list, using the same key-at-tag-8,
                    // value-at-tag-18 entry layout.
                    case 26:
                        if (reader.ReadMessageStart())
                        {
                            int key = default(int);
                            CListInt32InnerMessage value = default(CListInt32InnerMessage);

                            uint tagInMessage;

                            while ((tagInMessage = reader.ReadTag()) != 0)
                            {
                                switch (tagInMessage)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 18:
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A repeated group key also throws, and a group entry without a list
                            // stores null.
                            groupIndexIds.Add(key, value);

                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = configDict;
            this.GroupIndexIds = groupIndexIds;
        }

        public static CActvHeroSkillTryTask Instance
        {
            get
            {
                // Created from AssetPath on first read and cached until Reload.
                return CActvHeroSkillTryTask.sInstance ??
                    (CActvHeroSkillTryTask.sInstance = CActvHeroSkillTryTask.CreateInstance(CActvHeroSkillTryTask.AssetPath));
            }
        }

        /// <summary>
        /// Returns null for ids with no row, so callers must check before use.
        /// </summary>
        public static CActvHeroSkillTryTaskCfg I(int typeID)
        {
            CActvHeroSkillTryTaskCfg value;

            if (!CActvHeroSkillTryTask.Instance.Configs.TryGetValue(typeID, out value))
            {
                return null;
            }

            return value;
        }

        /// <summary>
        /// This static Count is the number of parsed rows; it is separate from the per-row Count
        /// property on CActvHeroSkillTryTaskCfg.
        /// </summary>
        public static int Count
        {
            get { return CActvHeroSkillTryTask.Instance.Configs.Count; }
        }

        public static bool ContainsKey(int typeID)
        {
            return CActvHeroSkillTryTask.Instance.Configs.ContainsKey(typeID);
        }

        /// <summary>
        /// Swaps in a newly built instance, and earlier references keep the old one.
        /// </summary>
        public static void Reload()
        {
            CActvHeroSkillTryTask.sInstance = CActvHeroSkillTryTask.CreateInstance(CActvHeroSkillTryTask.AssetPath);
        }

        private static CActvHeroSkillTryTask sInstance;
    }

    /// <summary>
    /// 英雄试用任务
    /// </summary>
    public sealed class CActvHeroSkillTryTaskCfg : ICfgProtoBase, ITaskCfg
    {
        /// <summary>
        /// 配置编号
        /// </summary>
        public int ID { get; }

        /// <summary>
        /// 组编号
        /// </summary>
        public int Group { get; }

        /// <summary>
        /// 任务类型
        /// </summary>

        public int TaskType { get; }

        /// <summary>
        /// 数量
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
        /// 前置引导
        /// </summary>
        public int PreTrace { get; }

        /// <summary>
        /// 道具表编号
        /// </summary>
        public int Reward { get; }

        /// <summary>
        /// Cache for CustomTaskText; it stays null until the property is first read.
        /// </summary>
        private string mCustomTaskText;

        /// <summary>
        /// All eight int fields are varints at tags 8 to 64 and default to 0. The task text is not
        /// in the stream and is looked up later from ID.
        /// </summary>
        public CActvHeroSkillTryTaskCfg(CodedInputStream reader)
        {
            this.ID = 0;
            this.Group = 0;
            this.TaskType = 0;
            this.Count = 0;
            this.Parameter1 = 0;
            this.Parameter2 = 0;
            this.PreTrace = 0;
            this.Reward = 0;

            uint tag;

            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.ID = reader.ReadInt32();
                        break;
                    case 16:
                        this.Group = reader.ReadInt32();
                        break;
                    case 24:
                        this.TaskType = reader.ReadInt32();
                        break;
                    case 32:
                        this.Count = reader.ReadInt32();
                        break;
                    case 40:
                        this.Parameter1 = reader.ReadInt32();
                        break;
                    case 48:
                        this.Parameter2 = reader.ReadInt32();
                        break;
                    case 56:
                        this.PreTrace = reader.ReadInt32();
                        break;
                    case 64:
                        this.Reward = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the key from ID (ID 105 gives TXT_ActvHeroSkillTryTask_CustomTaskText_105) and
        /// interns it, so equal keys share one string. It then caches whatever
        /// CfgHelper.CheckAndConvertCfgTxtToEmpty returns; if that result is null, the lookup runs
        /// again on the next read.
        /// </summary>
        public string CustomTaskText
        {
            get
            {
                return mCustomTaskText ??
                       (mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern(
                           string.Format("TXT_ActvHeroSkillTryTask_CustomTaskText_{0}", this.ID))));
            }
        }
    }
}
