/*
 * Loads the black-market task table from a protobuf stream and serves it through a lazily created
 * static instance. The CBlackMarketTask constructor walks the top-level fields and builds two
 * dictionaries: CBlackMarketTaskCfg rows keyed by an int, and CListInt32InnerMessage lists keyed
 * by an int. Each row's nested message is handed to the CBlackMarketTaskCfg constructor, which
 * reads it up to its end. I, Count and ContainsKey all go through Instance, so whichever runs
 * first triggers the load, and Reload swaps in a freshly built instance. Rows look up their custom
 * task text only when it is first read.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon;
using GameCommon.Task;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CBlackMarketTask : ConfigBase<CBlackMarketTask, CBlackMarketTaskCfg, int>, IConfig<CBlackMarketTaskCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketTask.bytes";
        public const string FileName = "BlackMarketTask.bytes";
        /// <summary>
        /// Row count as written in field 1 of the stream. It only sizes the dictionary and can
        /// differ from Configs.Count, which counts the rows actually parsed.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<System.Int32, CBlackMarketTaskCfg> Configs { get; }

        /// <summary>
        /// Int lists keyed by an int, read from top-level field 3. An entry whose list message is
        /// absent is stored with a null value.
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> ContentIndexIds { get; }

        /// <summary>
        /// Reads fields until ReadTag returns 0. Each case value is a full protobuf tag, (field
        /// number &lt;&lt; 3) | wire type: 8 is field 1 as a varint, while 18 and 26 are fields 2
        /// and 3, both length-delimited. Tags not listed are skipped, so unknown fields do not stop
        /// the parse. Both dictionaries are filled in locals and assigned to the properties only
        /// after the loop.
        /// </summary>
        public CBlackMarketTask(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp0 = new Dictionary<System.Int32, CBlackMarketTaskCfg>();
            var tmpContentIndexIds = new Dictionary<int, CListInt32InnerMessage>();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        CfgCount = reader.ReadInt32();
                        // 预分配Dictionary容量
                        if (CfgCount > 0 && tmp0.Count == 0)
                        {
                            // The dictionary is replaced only while it is still empty, so a count
                            // that arrives after some rows cannot discard them. For example,
                            // CfgCount 150 read first gives a dictionary presized for 150 rows. A
                            // count of 0 or below keeps the default dictionary.
                            tmp0 = new Dictionary<System.Int32, CBlackMarketTaskCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        // 使用成员名称作为键(VALUE)
                        if (reader.ReadMessageStart())
                        {
                            // Each field-2 entry is a nested message holding a key under tag 8 and
                            // a row under tag 18. A missing key stays 0 and a missing row stays
                            // null, and the pair is still added.
                            System.Int32 key = 0;
                            CBlackMarketTaskCfg value = default;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CBlackMarketTaskCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                       
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException when two entries carry the
                            // same key, so one repeated key fails the whole load. The same holds
                            // for ContentIndexIds below.
                            tmp0.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 26:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            CListInt32InnerMessage value = null;
                            uint tag2;
                            while ((tag2 = reader.ReadTag()) != 0)
                            {
                                switch (tag2)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd(false);
                                        }

                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpContentIndexIds.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            this.Configs = tmp0;
            this.ContentIndexIds = tmpContentIndexIds;
        }

        /// <summary>
        /// Cached table; it stays null until Instance is first read or Reload runs.
        /// </summary>
        private static CBlackMarketTask sInstance;

        /// <summary>
        /// Built from AssetPath through CreateInstance on first access, then reused for every later
        /// call.
        /// </summary>
        public static CBlackMarketTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns the row for typeID, or null when no row has that key, so callers must handle
        /// null.
        /// </summary>
        public static CBlackMarketTaskCfg I(System.Int32 typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
                return null;
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID) { return Instance.Configs.ContainsKey(typeID); }

        /// <summary>
        /// Replaces the cached table with a new one. Code that kept a reference to the previous
        /// Instance or to its rows keeps the old data.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One task row. Every property starts at 0 and is overwritten only when its tag appears in the
    /// row's message.
    /// </summary>
    public sealed class CBlackMarketTaskCfg : ICfgProtoBase, ITaskCfg, ITaskCustomText
    {
        /// <summary>
        /// id
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 任务分组
        /// </summary>
        public int TaskGroup { get; }
        /// <summary>
        /// 任务类别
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
        /// 关联任务 可始终进行的任务、前置任务、强度达标
        /// </summary>
        public int PreTrace { get; }
        /// <summary>
        /// 完成奖励
        /// </summary>
        public int Reward { get; }
        /// <summary>
        /// 排序id
        /// </summary>
        public int Order { get; }

        public CBlackMarketTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            TaskGroup = 0;
            TaskType = 0;
            Count = 0;
            Parameter1 = 0;
            Parameter2 = 0;
            PreTrace = 0;
            Reward = 0;
            Order = 0;

            uint tag;
            // Handles fields 1 and 3 to 10, all varints. For example, 40 is (5 << 3) | 0, which is
            // field 5, read into Count. Field 2 and any other unlisted tag fall to the default
            // branch and are skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.ID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        this.TaskGroup = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        this.TaskType = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        this.Count = reader.ReadInt32();
                        break;
                    }
                    case 48:
                    {
                        this.Parameter1 = reader.ReadInt32();
                        break;
                    }
                    case 56:
                    {
                        this.Parameter2 = reader.ReadInt32();
                        break;
                    }
                    case 64:
                    {
                        this.PreTrace = reader.ReadInt32();
                        break;
                    }
                    case 72:
                    {
                        this.Reward = reader.ReadInt32();
                        break;
                    }
                    case 80:
                    {
                        this.Order = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Cache for CustomTaskText; null means the text has not been looked up yet.
        /// </summary>
        private string mCustomTaskText;

        public string CustomTaskText
        {
            get
            {
                if (mCustomTaskText == null)
                {
                    // The lookup key is built from the row ID and interned so that equal keys
                    // share one string; ID 305 gives TXT_BlackMarketTask_CustomTaskText_305. If
                    // the helper returns null, nothing is cached and the lookup repeats on the
                    // next read.
                    mCustomTaskText = CfgHelper.CheckAndConvertCfgTxtToEmpty(string.Intern($"TXT_BlackMarketTask_CustomTaskText_{ID}"));
                }
                return mCustomTaskText;
            }
        }
    }
}
