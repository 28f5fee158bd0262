/*
 * Defines the date-memory messages. Notifications report opened activities, closed activity ids,
 * unlocked memories, score and level changes, and newly gained memories. Requests ask for a date,
 * a reward claim, an upgrade or a star upgrade, and acknowledgements answer the date, claim and
 * upgrade requests. Every class follows the same scheme: Encode emits a field only when it differs
 * from its default, Decode resets every field and then reads tags until ReadTag yields 0, and
 * Reset restores the same defaults. Nested items are handed to DateMemoryActivityItem and
 * EndowItemData, while id lists are written as single blocks of int32 values. Acknowledgements
 * carry errCode under field number 1004, alongside the low-numbered payload fields.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 限时活动状态更新
    /// </summary>
    public sealed class UpdateDateMemoryActivityStateNtf : IMessage
    {
        /// <summary>
        /// 已开启的限时活动
        /// </summary>

        public List<DateMemoryActivityItem> openActivities { get; } = new List<DateMemoryActivityItem>();
        /// <summary>
        /// 关闭的限时活动组
        /// </summary>

        public List<int> removeActivityIds { get; } = new List<int>();
        /// <summary>
        /// 解锁的回忆组
        /// </summary>

        public List<int> unlockedMemories { get; } = new List<int>();

        public void Encode(CodedOutputStream writer)
        {
            // Each opened activity is its own field 1 entry (tag 10). A null item is written as an
            // empty entry and decodes to a default DateMemoryActivityItem.
            foreach (DateMemoryActivityItem openActivity in openActivities)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (openActivity != null)
                {
                    openActivity.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // removeActivityIds and unlockedMemories are each written as one block, under tags 18
            // and 26 (fields 2 and 3). This happens even when a list is empty, in which case the
            // list costs only its tag and an empty block.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (int item in removeActivityIds)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
            writer.WriteTag(26);
            writer.WriteMessageStart();
            foreach (int unlockedMemory in unlockedMemories)
            {
                writer.WriteInt32(unlockedMemory);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
            // All three lists are get-only, so they are cleared in place. Without this, a reused
            // instance would append new values to the old ones.
            openActivities.Clear();
            removeActivityIds.Clear();
            unlockedMemories.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        {
                            // A new item is added for each tag 10 whether or not ReadMessageStart
                            // succeeds. When it fails, the item keeps its constructor defaults.
                            DateMemoryActivityItem dateMemoryActivityItem = null;
                            dateMemoryActivityItem = new DateMemoryActivityItem();
                            if (reader.ReadMessageStart())
                            {
                                dateMemoryActivityItem.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            openActivities.Add(dateMemoryActivityItem);
                        }
                        break;
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The reader's limit set by ReadMessageStart ends this loop. For
                                // example, a tag 18 block holding 4 and 9 appends 4 and then 9. A
                                // second tag 18 block appends to the same list.
                                while (!reader.ReachedLimit)
                                {
                                    int value = reader.ReadInt32();
                                    removeActivityIds.Add(value);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Same bounded loop as above, filling unlockedMemories from the
                                // tag 26 block.
                                while (!reader.ReachedLimit)
                                {
                                    int value = reader.ReadInt32();
                                    unlockedMemories.Add(value);
                                }
                                reader.ReadMessageEnd();
                            }
                        }
                        break;
                    default:
                        // Fields this class does not know are skipped, so new fields from the peer
                        // do not break decoding.
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            openActivities.Clear();
            removeActivityIds.Clear();
            unlockedMemories.Clear();
        }
    }
    /// <summary>
    /// 请求约会
    /// </summary>
    [ResponseType("DateMemoryDateAck")]
    public sealed class DateMemoryDateReq : IRequest
    {
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 时间ID
        /// </summary>
        public int activityId { get; set; }
        /// <summary>
        /// 次数  1/10
        /// </summary>
        public int times { get; set; }

        /// <summary>
        /// memoryId, activityId and times are varint fields 1, 2 and 3 (tags 8, 16, 24), and each
        /// one is omitted when it is 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(activityId);
            }
            // A times value of 0 is not sent, so the receiver reads it the same as an absent
            // count. No other value is filtered here.
            if (times != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(times);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Decode resets all three fields before reading, so a field the sender skipped because
            // it was 0 reads back as 0.
            memoryId = 0;
            activityId = 0;
            times = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        activityId = reader.ReadInt32();
                        break;
                    case 24:
                        times = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            memoryId = 0;
            activityId = 0;
            times = 0;
        }
    }
    /// <summary>
    /// 返回约会结果
    /// </summary>
    public sealed class DateMemoryDateAck : IResponse
    {
        /// <summary>
        /// Set only from tag 8032 (field 1004). It stays 0 when that tag is absent, which is also
        /// the value Encode never writes.
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 解锁活动ID
        /// </summary>
        public int activityId { get; set; }
        /// <summary>
        /// 实际约会次数
        /// </summary>
        public int times { get; set; }
        /// <summary>
        /// 本周免费次数
        /// </summary>
        public int freeUsedCount { get; set; }
        /// <summary>
        /// 馈赠物品列表
        /// </summary>

        public List<EndowItemData> endowItems { get; } = new List<EndowItemData>();
        /// <summary>
        /// 是否解锁增加对话
        /// </summary>
        public bool hasConversation { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // errCode is written first, but Decode accepts the fields in any order.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(activityId);
            }
            if (times != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(times);
            }
            // freeUsedCount is field 4 (tag 32). A count of 0 is not written and reads back as 0
            // from the reset.
            if (freeUsedCount != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(freeUsedCount);
            }
            // Each endow item is a length-delimited field 5 (tag 42 = 5 << 3 | 2), in list order.
            // A null item is written as an empty entry.
            foreach (EndowItemData endowItem in endowItems)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (endowItem != null)
                {
                    endowItem.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // hasConversation is field 6 varint (tag 48). Only true is written.
            if (hasConversation)
            {
                writer.WriteTag(48);
                writer.WriteBool(hasConversation);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // All seven fields return to their defaults first. The endowItems list is cleared in
            // place because the property is get-only.
            errCode = 0;
            memoryId = 0;
            activityId = 0;
            times = 0;
            freeUsedCount = 0;
            endowItems.Clear();
            hasConversation = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    // The position of this case in the switch does not matter. Tag matching
                    // decides which field is set.
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        activityId = reader.ReadInt32();
                        break;
                    case 24:
                        times = reader.ReadInt32();
                        break;
                    case 32:
                        freeUsedCount = reader.ReadInt32();
                        break;
                    case 42:
                        {
                            // A new EndowItemData is added for each tag 42. If ReadMessageStart
                            // returns false, it is added with constructor defaults.
                            EndowItemData endowItemData = null;
                            endowItemData = new EndowItemData();
                            if (reader.ReadMessageStart())
                            {
                                endowItemData.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            endowItems.Add(endowItemData);
                        }
                        break;
                    case 48:
                        hasConversation = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Reset leaves the instance in the same state Decode starts from.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            memoryId = 0;
            activityId = 0;
            times = 0;
            freeUsedCount = 0;
            endowItems.Clear();
            hasConversation = false;
        }
    }
    /// <summary>
    /// 请求领取奖励
    /// </summary>
    [ResponseType("ClaimDateMemoryAck")]
    public sealed class ClaimDateMemoryReq : IRequest
    {
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 活动ID
        /// </summary>
        public int activityId { get; set; }

        /// <summary>
        /// Uses the same field numbers as the first two fields of DateMemoryDateReq: memoryId on
        /// tag 8 and activityId on tag 16, each omitted at 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(activityId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            memoryId = 0;
            activityId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        activityId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            memoryId = 0;
            activityId = 0;
        }
    }
    /// <summary>
    /// 返回领取奖励
    /// </summary>
    public sealed class ClaimDateMemoryAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 活动ID
        /// </summary>
        public int activityId { get; set; }
        /// <summary>
        /// 转换类型
        /// </summary>
        public MemoryChipConvertType convertType { get; set; }
        /// <summary>
        /// 转换值
        /// </summary>
        public int convertValue { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(activityId);
            }
            // convertType is an enum in field 3 (tag 24). It is written only when its numeric
            // value is non-zero.
            if (convertType != 0)
            {
                writer.WriteTag(24);
                writer.WriteEnum((int)convertType);
            }
            if (convertValue != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(convertValue);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            memoryId = 0;
            activityId = 0;
            // Decode and Reset both start convertType at MemoryChipConvertType.None, so a message
            // without tag 24 reads back as None.
            convertType = MemoryChipConvertType.None;
            convertValue = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        activityId = reader.ReadInt32();
                        break;
                    case 24:
                        // ReadEnum gives an int that is cast to the enum. A number with no named
                        // member is still kept as that numeric value.
                        convertType = (MemoryChipConvertType)reader.ReadEnum();
                        break;
                    case 32:
                        convertValue = reader.ReadInt32();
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
            memoryId = 0;
            activityId = 0;
            convertType = MemoryChipConvertType.None;
            convertValue = 0;
        }
    }
    /// <summary>
    /// 回忆积分变化
    /// </summary>
    public sealed class DateMemoryScoreChangedNtf : IMessage
    {
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 回忆积分
        /// </summary>
        public int score { get; set; }
        /// <summary>
        /// 活动ID
        /// </summary>
        public int activityID { get; set; }
        /// <summary>
        /// 活动积分
        /// </summary>
        public int activityScore { get; set; }

        /// <summary>
        /// Four independent int32 fields on tags 8, 16, 24 and 32. A score that changes to 0 is not
        /// written and reads back as 0 from the reset.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (score != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(score);
            }
            if (activityID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(activityID);
            }
            if (activityScore != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(activityScore);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // All four fields are reset so that omitted zero values are restored.
            memoryId = 0;
            score = 0;
            activityID = 0;
            activityScore = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        score = reader.ReadInt32();
                        break;
                    case 24:
                        activityID = reader.ReadInt32();
                        break;
                    case 32:
                        activityScore = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            memoryId = 0;
            score = 0;
            activityID = 0;
            activityScore = 0;
        }
    }
    /// <summary>
    /// 获取新回忆
    /// </summary>
    public sealed class GotNewDateMemoryNtf : IMessage
    {

        /// <summary>
        /// Get-only list. Callers fill it before Encode, and Decode replaces its contents in place.
        /// </summary>
        public List<int> memoryIds { get; } = new List<int>();

        public void Encode(CodedOutputStream writer)
        {
            // The id block is always written under tag 10, even when the list is empty, and an
            // empty block decodes to an empty list.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (int item in memoryIds)
            {
                writer.WriteInt32(item);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
            memoryIds.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                if (num == 10)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Values are read until ReachedLimit is true at the end of the block. For
                        // example, a block of 2 and 5 yields memoryIds [2, 5], and further tag 10
                        // blocks append to it.
                        while (!reader.ReachedLimit)
                        {
                            int value = reader.ReadInt32();
                            memoryIds.Add(value);
                        }
                        reader.ReadMessageEnd();
                    }
                    // continue skips the SkipLastField below, so only tags other than 10 reach it.
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            memoryIds.Clear();
        }
    }
    /// <summary>
    /// 请求回忆升级
    /// </summary>
    [ResponseType("DateMemoryUpgradeAck")]
    public sealed class DateMemoryUpgradeReq : IRequest
    {
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }

        /// <summary>
        /// memoryId is the only field (tag 8), and it is omitted when it is 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            memoryId = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                if (num == 8)
                {
                    memoryId = reader.ReadInt32();
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            memoryId = 0;
        }
    }
    /// <summary>
    /// 返回回忆升级
    /// </summary>
    public sealed class DateMemoryUpgradeAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 当前回忆等级
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// errCode goes on field 1004. memoryId and level use fields 1 and 2, the same tags
        /// DateMemoryLevelChangedNtf uses.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            memoryId = 0;
            level = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        level = reader.ReadInt32();
                        break;
                    default:
                        {
                            // errCode is matched inside the default branch. It has the same effect
                            // as a dedicated case 8032.
                            if (num == 8032)
                            {
                                errCode = reader.ReadInt32();
                            }
                            else
                            {
                                reader.SkipLastField();
                            }
                        }
                        break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            memoryId = 0;
            level = 0;
        }
    }
    /// <summary>
    /// 回忆等级变化
    /// </summary>
    public sealed class DateMemoryLevelChangedNtf : IMessage
    {
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 当前回忆等级
        /// </summary>
        public int level { get; set; }

        /// <summary>
        /// Same tags as the payload of DateMemoryUpgradeAck, without errCode: memoryId on tag 8 and
        /// level on tag 16.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (level != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(level);
            }
        }
        /// <summary>
        /// Both fields are reset first, so an omitted level reads back as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            memoryId = 0;
            level = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        level = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            memoryId = 0;
            level = 0;
        }
    }
    /// <summary>
    /// 请求回忆星级提升
    /// </summary>
    [ResponseType("DateMemoryStarUpgradeAck")]
    public sealed class DateMemoryStarUpgradeReq : IRequest
    {
        /// <summary>
        /// 回忆ID
        /// </summary>
        public int memoryId { get; set; }
        /// <summary>
        /// 提升的星级
        /// </summary>
        public int star { get; set; }

        /// <summary>
        /// star is field 2 (tag 16), beside memoryId on tag 8. Either one is omitted when it is 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (memoryId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(memoryId);
            }
            if (star != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(star);
            }
        }
        /// <summary>
        /// Fields are reset and then read in any order. Unknown tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            memoryId = 0;
            star = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        memoryId = reader.ReadInt32();
                        break;
                    case 16:
                        star = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Reset clears both fields to the values Decode starts from.
        /// </summary>
        public void Reset()
        {
            memoryId = 0;
            star = 0;
        }
    }
}
