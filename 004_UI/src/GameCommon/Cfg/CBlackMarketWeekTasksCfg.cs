/*
 * Loads the weekly black-market task table from a protobuf stream into a lazily created static
 * instance. The CBlackMarketWeekTask constructor reads a row-count hint, the rows keyed by an int,
 * a single first-registration task ID and an int-to-int map. It passes each row's nested message
 * to the CBlackMarketWeekTaskCfg constructor. I, Count and ContainsKey all read through Instance,
 * so whichever runs first loads the asset, and Reload rebuilds it.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GameCommon;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CBlackMarketWeekTask : ConfigBase<CBlackMarketWeekTask, CBlackMarketWeekTaskCfg, int>, IConfig<CBlackMarketWeekTaskCfg, int>, ICfgBase, ICfgProtoBase
    {
        public const string AssetPath = "Assets/Res/Config/ProtoGen/BlackMarketWeekTask.bytes";
        public const string FileName = "BlackMarketWeekTask.bytes";
        /// <summary>
        /// Sizing hint read from field 1. Configs.Count gives the number of rows actually parsed.
        /// </summary>
        public int CfgCount { get; }
        public IReadOnlyDictionary<System.Int32, CBlackMarketWeekTaskCfg> Configs { get; }

        /// <summary>
        /// 首次注册任务ID
        /// </summary>
        public int FirstRegisterTaskId { get; }

        /// <summary>
        /// 每组开启周期 key：周几1、2、3、4、5、6、7，value：组号
        /// </summary>
        public IReadOnlyDictionary<int, int> TimeCycleIndexIds { get; }

        /// <summary>
        /// Top-level tags: 8 is the count (field 1, varint) and 18 is a row entry (field 2,
        /// length-delimited). 24 is FirstRegisterTaskId (field 3, varint) and 34 is a
        /// TimeCycleIndexIds entry (field 4, length-delimited). Any other tag is skipped. If field
        /// 3 appears more than once, the last value wins.
        /// </summary>
        public CBlackMarketWeekTask(CodedInputStream reader)
        {
            CfgCount = 0;
            var tmp0 = new Dictionary<System.Int32, CBlackMarketWeekTaskCfg>();
            FirstRegisterTaskId = 0;
            var tmpTimeCycleIndexIds = new Dictionary<int, int>();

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
                            // Replaced only while no row has been added, so a count that arrives
                            // late never drops parsed rows. A count of 0 or less leaves the
                            // default dictionary in place.
                            tmp0 = new Dictionary<System.Int32, CBlackMarketWeekTaskCfg>(CfgCount);
                        }

                        break;
                    }
                    case 18:
                    {
                        // 使用成员名称作为键(VALUE)
                        if (reader.ReadMessageStart())
                        {
                            // A row entry without its key tag is stored under 0, and one without
                            // its row message is stored as null.
                            System.Int32 key = 0;
                            CBlackMarketWeekTaskCfg value = default;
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
                                            value = new CBlackMarketWeekTaskCfg(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                       
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated key, so two entries with the same key fail
                            // the whole load.
                            tmp0.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 24:
                    {
                        this.FirstRegisterTaskId = reader.ReadInt32();
                        break;
                    }
                    case 34:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Map entry with the key under tag 8 and the value under tag 16 (field
                            // 2, varint). Either part that is missing reads as 0; an entry
                            // carrying only key 3 maps 3 to 0. A repeated key makes Add throw.
                            int key = 0;
                            int value = 0;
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
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            tmpTimeCycleIndexIds.Add(key, value);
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
            this.TimeCycleIndexIds = tmpTimeCycleIndexIds;
        }

        /// <summary>
        /// Cached table; it stays null until Instance is first read or Reload runs.
        /// </summary>
        private static CBlackMarketWeekTask sInstance;

        /// <summary>
        /// Loaded on first use and then reused; it is rebuilt only when Reload is called.
        /// </summary>
        public static CBlackMarketWeekTask Instance => sInstance ?? (sInstance = CreateInstance(AssetPath));

        /// <summary>
        /// Returns null when typeID has no row.
        /// </summary>
        public static CBlackMarketWeekTaskCfg I(System.Int32 typeID)
        {
            if (!Instance.Configs.TryGetValue(typeID, out var cfg))
                return null;
            return cfg;
        }

        public static int Count => Instance.Configs.Count;

		public static bool ContainsKey(System.Int32 typeID) { return Instance.Configs.ContainsKey(typeID); }

        /// <summary>
        /// References to the earlier Instance or its rows keep the old data after this runs.
        /// </summary>
        public static void Reload()
        {
            sInstance = CreateInstance(AssetPath);
        }
    }

    /// <summary>
    /// One weekly row. All five properties start at 0 and change only when their tag is present.
    /// </summary>
    public sealed class CBlackMarketWeekTaskCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 分组 1、2、3、4、5、6、7
        /// </summary>
        public int TaskGroup { get; }
        /// <summary>
        /// 开启周期时间 配表从1开始 注意服务器程序从0开始 客户端程序从1开始注意
        /// </summary>
        public int TaskGroupOpenTime { get; }
        /// <summary>
        /// 任务数量
        /// </summary>
        public int WeekTaskCount { get; }
        /// <summary>
        /// 周任务奖励
        /// </summary>
        public int WeekTaskReward { get; }

        /// <summary>
        /// Fields 1 to 5 are varints under tags 8, 16, 24, 32 and 40, each being field &lt;&lt; 3.
        /// Unlisted tags are skipped, and absent fields stay 0.
        /// </summary>
        public CBlackMarketWeekTaskCfg(CodedInputStream reader)
        {
            ID = 0;
            TaskGroup = 0;
            TaskGroupOpenTime = 0;
            WeekTaskCount = 0;
            WeekTaskReward = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                    {
                        this.ID = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        this.TaskGroup = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        this.TaskGroupOpenTime = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        this.WeekTaskCount = reader.ReadInt32();
                        break;
                    }
                    case 40:
                    {
                        this.WeekTaskReward = reader.ReadInt32();
                        break;
                    }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        
    }
}
