/*
 * Defines the daily-task messages: claiming a task's score by config id, claiming the box reward
 * through a request with no fields, their two acknowledgements, and an update notification. The
 * notification carries a flag, the score, changed task progress and a claimable state per box.
 * Encode writes scalars only when they are non-default, and Decode resets everything first, so an
 * absent field reads back as 0, false or the enum start value. Task entries are handed to
 * DailyTaskData, box ids travel as a single block of int32 values, and box states are written
 * inline as nested key/value entries. Reset sets the same starting values as Decode so an instance
 * can be reused.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 请求领取积分
    /// </summary>
    [ResponseType("DailyTaskClaimScoreAck")]
    public sealed class DailyTaskClaimScoreReq : IRequest
    {
        /// <summary>
        /// 任务配置id
        /// </summary>
        public int taskCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // A taskCfgID of 0 is not sent at all, so the peer cannot tell it apart from a missing
            // id.
            if (taskCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(taskCfgID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            taskCfgID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                if (num == 8)
                {
                    taskCfgID = reader.ReadInt32();
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            taskCfgID = 0;
        }
    }
    /// <summary>
    /// 返回领取积分
    /// </summary>
    public sealed class DailyTaskClaimScoreAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// 任务配置id
        /// </summary>
        public int taskCfgID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // errCode sits at field 1004 and is written before the payload. Decode does not depend
            // on this order.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (taskCfgID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(taskCfgID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            taskCfgID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    // Both known tags have explicit cases, and each one sets its field whenever it
                    // appears, wherever it is in the stream.
                    case 8:
                        taskCfgID = reader.ReadInt32();
                        break;
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            taskCfgID = 0;
        }
    }
    /// <summary>
    /// 请求领取宝箱奖励
    /// </summary>
    [ResponseType("DailyTaskClaimBoxRewardAck")]
    public sealed class DailyTaskClaimBoxRewardReq : IRequest
    {
        /// <summary>
        /// The request has no fields, so Encode writes nothing and the message body is empty.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
        }
        public void Decode(CodedInputStream reader)
        {
            // Every tag is unknown to this type and gets skipped, so any payload decodes to the
            // same empty request.
            while (reader.ReadTag() != 0)
            {
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
        }
    }
    /// <summary>
    /// 返回领取宝箱奖励
    /// </summary>
    public sealed class DailyTaskClaimBoxRewardAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// 宝箱配置id列表
        /// </summary>

        public List<int> boxCfgIDs { get; } = new List<int>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Unlike the scalar fields, the id block is written even when boxCfgIDs is empty. The
            // empty block decodes back to an empty list. All ids share this one tag 10 rather than
            // each getting a tag.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (int item in boxCfgIDs)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            boxCfgIDs.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // ReadMessageStart bounds the reader to the block, and
                                // ReachedLimit stops the loop at its end. For example, a block
                                // holding ids 3 and 7 adds 3 and then 7. A second tag 10 block
                                // appends to the same list.
                                while (!reader.ReachedLimit)
                                {
                                    int value = reader.ReadInt32();
                                    boxCfgIDs.Add(value);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            boxCfgIDs.Clear();
        }
    }
    /// <summary>
    /// 日常任务状态更新
    /// </summary>
    public sealed class DailyTaskUpdateDataNtf : IMessage
    {
        /// <summary>
        /// 通知标记
        /// </summary>
        public DailyTaskUpdateDataFlag flag { get; set; }
        /// <summary>
        /// 日抛积分
        /// </summary>
        public long score { get; set; }
        /// <summary>
        /// 任务进度更新列表
        /// </summary>

        public List<DailyTaskData> taskDatas { get; } = new List<DailyTaskData>();
        /// <summary>
        /// 宝箱领取状态变化(key: 宝箱id, value: 是否可领取)
        /// </summary>

        public Dictionary<int, bool> boxRewardClaimStates { get; } = new Dictionary<int, bool>();
        /// <summary>
        /// 是否刷新数据的
        /// </summary>
        public bool isRefresh { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // The flag is sent as field 1 only when its numeric value is non-zero. WriteEnum
            // carries the enum's integer value.
            if (flag != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)flag);
            }
            // score is a 64-bit varint in field 2 (tag 16). 0L is omitted.
            if (score != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(score);
            }
            foreach (DailyTaskData taskData in taskDatas)
            {
                // Each task entry is a length-delimited field 3 (tag 26 = 3 << 3 | 2). A null
                // entry is written empty and decodes to a default DailyTaskData.
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (taskData != null)
                {
                    taskData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Each dictionary pair becomes a nested entry under tag 34 (field 4), with the key as
            // inner field 1 and the value as inner field 2, in the dictionary's enumeration order.
            // Inside the entry a key of 0 or a value of false is left out, so the pair (5, false)
            // is sent as the key alone.
            foreach (KeyValuePair<int, bool> boxRewardClaimState in boxRewardClaimStates)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (boxRewardClaimState.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(boxRewardClaimState.Key);
                }
                if (boxRewardClaimState.Value)
                {
                    writer.WriteTag(16);
                    writer.WriteBool(boxRewardClaimState.Value);
                }
                writer.WriteMessageEnd();
            }
            if (isRefresh)
            {
                writer.WriteTag(40);
                writer.WriteBool(isRefresh);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Decode and Reset both start the flag from SystemOpen, so a message without tag 8
            // reads back with that member.
            flag = DailyTaskUpdateDataFlag.SystemOpen;
            score = 0L;
            taskDatas.Clear();
            boxRewardClaimStates.Clear();
            isRefresh = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        flag = (DailyTaskUpdateDataFlag)reader.ReadEnum();
                        break;
                    case 16:
                        score = reader.ReadInt64();
                        break;
                    case 26:
                        {
                            DailyTaskData dailyTaskData = null;
                            dailyTaskData = new DailyTaskData();
                            if (reader.ReadMessageStart())
                            {
                                dailyTaskData.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            taskDatas.Add(dailyTaskData);
                        }
                        break;
                    case 34:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Key and value are reset for each entry to the values Encode
                                // omits. An entry with neither inner tag therefore still adds key
                                // 0 with value false.
                                int key = 0;
                                bool value = false;
                                uint num2;
                                // Inner tags are read until ReadTag yields 0 at the entry's limit,
                                // and unknown inner tags are skipped.
                                while ((num2 = reader.ReadTag()) != 0)
                                {
                                    switch (num2)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadBool();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws if the same key arrives twice in one
                                // message, because unlike the indexer it does not overwrite.
                                boxRewardClaimStates.Add(key, value);
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 40:
                        // isRefresh is field 5 varint (tag 40 = 5 << 3 | 0).
                        isRefresh = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            flag = DailyTaskUpdateDataFlag.SystemOpen;
            score = 0L;
            taskDatas.Clear();
            boxRewardClaimStates.Clear();
            isRefresh = false;
        }
    }
}
