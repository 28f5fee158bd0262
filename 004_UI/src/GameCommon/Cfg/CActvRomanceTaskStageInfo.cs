/*
 * Decodes one stage record holding the same kinds of values as CActvIntelligenceStageInfo, but
 * with different field numbers. ContentID (1), MaxStage (2), TaskTotalCount (4) and AllTaskCount
 * (6) are varint scalars, StageList (3) is a packed int32 list, and TaskIds (5) is a map of nested
 * entries pairing an int key with a CListInt32InnerMessage. Because fields 4 and 5 are numbered
 * differently, data encoded for one of these two types does not decode the same way as the other.
 * Scalars are set as read; the list and map are published after the scan.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CActvRomanceTaskStageInfo.cs
    /// 对应 CActvRomanceTaskStageInfo
    /// </summary>
    public sealed class CActvRomanceTaskStageInfo : ICfgProtoBase
    {
        /// <summary>
        /// 任务类型
        /// </summary>
        public int ContentID { get; }
        /// <summary>
        /// 最大阶段
        /// </summary>
        public int MaxStage { get; }
        /// <summary>
        /// 阶段列表
        /// </summary>
        public IReadOnlyList<int> StageList { get; }
        /// <summary>
        /// 阶段总任务数
        /// </summary>
        public int TaskTotalCount { get; }
        /// <summary>
        /// 阶段对应的任务组
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TaskIds { get; }
        /// <summary>
        /// 所有任务数(上一阶段所有任务总和)
        /// </summary>
        public int AllTaskCount { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CActvRomanceTaskStageInfo(CodedInputStream reader)
        {
            // Scalars the data omits stay 0; if a scalar field repeats, the later value is kept.
            ContentID = 0;
            MaxStage = 0;
            using var v2 = ListPool<int>.Get(out var tempV2);
            TaskTotalCount = 0;
            var tempV3 = new Dictionary<int, CListInt32InnerMessage>();
            AllTaskCount = 0;
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags 8, 16, 32 and 48 are fields 1, 2, 4 and 6 with varint wire type.
                if (tag == 8)
                {
                    ContentID = reader.ReadInt32();
                }
                else if (tag == 16)
                {
                    MaxStage = reader.ReadInt32();
                }
                else if (tag == 26)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Appends every varint up to the block's limit, so repeated field 3 blocks
                        // extend StageList.
                        while (!reader.ReachedLimit)
                        {
                            tempV2.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else if (tag == 32)
                {
                    // Tag 32 is field 4 read as a varint here; it is not compared with StageList
                    // or TaskIds.
                    TaskTotalCount = reader.ReadInt32();
                }
                else if (tag == 42)
                {
                    // Tag 42 is field 5, length-delimited: one map entry with key in field 1 and a
                    // nested CListInt32InnerMessage in field 2, each optional with defaults 0 and
                    // default.
                    if (reader.ReadMessageStart())
                    {
                        var key = 0;
                        var value = default(CListInt32InnerMessage);

                        // The entry loop stops when ReadTag returns 0 at the entry boundary; the
                        // outer loop then reads its own next tag.
                        while ((tag = reader.ReadTag()) != 0)
                        {
                            switch (tag)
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
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }

                                default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                            }
                        }
                        // Add throws ArgumentException if a key repeats, so duplicate stage keys
                        // fail the whole record.
                        tempV3.Add(key, value);

                        reader.ReadMessageEnd();

                    }
                }
                else if (tag == 48)
                {
                    AllTaskCount = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            // StageList is a copy of the pooled list; TaskIds is exposed without copying.
            StageList = tempV2.ToArray();
            TaskIds = tempV3;
        }
    }
}
