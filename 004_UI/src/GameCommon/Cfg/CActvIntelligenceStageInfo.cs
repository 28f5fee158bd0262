/*
 * Decodes one stage record from a protobuf message. The varint scalars are ContentID (field 1),
 * MaxStage (field 2), TaskTotalCount (field 5) and AllTaskCount (field 6). StageList (field 3) is
 * a packed int32 list, and TaskIds (field 4) is a map whose entries are nested messages pairing an
 * int key with a CListInt32InnerMessage. Fields may arrive in any order. The list and map are
 * gathered in temporaries and published after the scan, while scalars are assigned as soon as they
 * are read.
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
    /// CActvIntelligenceStageInfo.cs
    /// 对应 CActvIntelligenceStageInfo
    /// </summary>
    public sealed class CActvIntelligenceStageInfo : ICfgProtoBase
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
        /// 阶段对应的任务组
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TaskIds { get; }
        /// <summary>
        /// 阶段总任务数
        /// </summary>
        public int TaskTotalCount { get; }
        /// <summary>
        /// 所有任务数(上一阶段所有任务总和)
        /// </summary>
        public int AllTaskCount { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CActvIntelligenceStageInfo(CodedInputStream reader)
        {
            // Absent scalar fields stay 0, and a scalar field that appears twice keeps its later
            // value.
            ContentID = 0;
            MaxStage = 0;
            using var v2 = ListPool<int>.Get(out var tempV2);
            var tempV3 = new Dictionary<int, CListInt32InnerMessage>();
            TaskTotalCount = 0;
            AllTaskCount = 0;
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags 8, 16, 40 and 48 are fields 1, 2, 5 and 6 with varint wire type, each read
                // as int32.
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
                        // Every varint up to the block's limit is appended; repeated field 3
                        // blocks concatenate into one StageList.
                        while (!reader.ReachedLimit)
                        {
                            tempV2.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else if (tag == 34)
                {
                    // Tag 34 is field 4, length-delimited: one map entry whose key (tag 8) and
                    // nested value (tag 18) may come in either order; the key defaults to 0 and
                    // the value to default.
                    if (reader.ReadMessageStart())
                    {
                        var key = 0;
                        var value = default(CListInt32InnerMessage);

                        // Runs until ReadTag returns 0 at the entry's end; the outer loop reads a
                        // new tag afterwards, so reusing tag here does not affect it.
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
                        // Two entries with the same key make Add throw ArgumentException, which
                        // aborts construction of the whole record.
                        tempV3.Add(key, value);

                        reader.ReadMessageEnd();

                    }
                }
                else if (tag == 40)
                {
                    // Stored as read; nothing here checks TaskTotalCount or AllTaskCount against
                    // StageList, MaxStage or the task lists in TaskIds.
                    TaskTotalCount = reader.ReadInt32();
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
            // StageList is copied out of the pooled list; TaskIds is the built dictionary itself.
            StageList = tempV2.ToArray();
            TaskIds = tempV3;
        }
    }
}
