/*
 * Defines the daily-news messages in protobuf wire format: a request for news by sea area, its
 * acknowledgement carrying grouped news, a notification pushing new news groups, and a
 * notification holding only an auto flag. Each class writes a scalar in Encode only when it is not
 * 0 or false. Decode first resets every field, so an omitted field reads back as its default, and
 * Reset restores those same values for reuse. Nested DailyNewsInfoGroup entries are handed to that
 * type's own Encode and Decode between message start and end markers. Tags a class does not know
 * are skipped, not rejected.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// 请求early news
    /// </summary>
    [ResponseType("GetDailyNewsAck")]
    public sealed class GetDailyNewsReq : IRequest
    {
        /// <summary>
        /// 报纸海区 1000-4999
        /// </summary>
        public int seaArea { get; set; }
        /// <summary>
        /// 是否自动拉取新闻
        /// </summary>
        public bool isAuto { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // seaArea goes out as field 1 varint (tag 8 = 1 << 3 | 0). A value of 0 is never
            // written, which is why Decode has to start from 0.
            if (seaArea != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(seaArea);
            }
            // isAuto is field 2 varint (tag 16 = 2 << 3 | 0). false is left out entirely, so the
            // receiver gets false from its reset value.
            if (isAuto)
            {
                writer.WriteTag(16);
                writer.WriteBool(isAuto);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Reset before reading, because absent fields mean defaults. Without this, a reused
            // instance would keep stale values from its last decode.
            seaArea = 0;
            isAuto = false;
            uint num;
            // The loop ends when ReadTag yields 0. If a scalar tag appears more than once, the
            // later value overwrites the earlier one.
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        seaArea = reader.ReadInt32();
                        break;
                    case 16:
                        isAuto = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            seaArea = 0;
            isAuto = default;
        }
    }
    /// <summary>
    /// 返回early news
    /// </summary>
    public sealed class GetDailyNewsAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// 分组的newslist
        /// </summary>

        public List<DailyNewsInfoGroup> dailyNewsInfoGroups { get; } = new List<DailyNewsInfoGroup>();
        /// <summary>
        /// 是否自动获取
        /// </summary>
        public bool isAuto { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // errCode uses field number 1004 as a varint (8032 = 1004 << 3), which keeps it apart
            // from the low field numbers of the payload.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Each group becomes its own length-delimited field 1 entry (tag 10 = 1 << 3 | 2), in
            // list order. A null element still writes an empty start/end pair, so it decodes back
            // as a default-constructed group, not as null.
            foreach (DailyNewsInfoGroup item in dailyNewsInfoGroups)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (isAuto)
            {
                writer.WriteTag(16);
                writer.WriteBool(isAuto);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            // The list property is get-only, so it is cleared in place rather than replaced.
            // Anyone holding a reference to it sees the newly decoded contents.
            dailyNewsInfoGroups.Clear();
            isAuto = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                        {
                            // A new group is added for every tag 10. If ReadMessageStart returns
                            // false, the group is still added but keeps its constructor defaults.
                            DailyNewsInfoGroup dailyNewsInfoGroup = null;
                            dailyNewsInfoGroup = new DailyNewsInfoGroup();
                            if (reader.ReadMessageStart())
                            {
                                dailyNewsInfoGroup.Decode(reader);
                                reader.ReadMessageEnd();
                            }
                            dailyNewsInfoGroups.Add(dailyNewsInfoGroup);
                        }
                        break;
                    case 16:
                        isAuto = reader.ReadBool();
                        break;
                    default:
                        {
                            // errCode is matched inside the default branch instead of its own
                            // case. It behaves the same as a case 8032 would.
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
            dailyNewsInfoGroups.Clear();
            isAuto = default;
        }
    }
    /// <summary>
    /// 收集到新的新闻
    /// </summary>
    public sealed class GetNewDailyNewsNtf : IMessage
    {
        /// <summary>
        /// 新的新闻群
        /// </summary>

        public List<DailyNewsInfoGroup> dailyNewsInfoGroups { get; } = new List<DailyNewsInfoGroup>();

        public void Encode(CodedOutputStream writer)
        {
            // Same per-entry layout as GetDailyNewsAck: one tag 10 entry per group, and null items
            // are written as empty entries.
            foreach (DailyNewsInfoGroup item in dailyNewsInfoGroups)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            dailyNewsInfoGroups.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                // Only field 1 is known here. Any other tag skips past the continue and is
                // discarded by SkipLastField.
                if (num == 10)
                {
                    DailyNewsInfoGroup dailyNewsInfoGroup = null;
                    dailyNewsInfoGroup = new DailyNewsInfoGroup();
                    if (reader.ReadMessageStart())
                    {
                        dailyNewsInfoGroup.Decode(reader);
                        reader.ReadMessageEnd();
                    }
                    dailyNewsInfoGroups.Add(dailyNewsInfoGroup);
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            dailyNewsInfoGroups.Clear();
        }
    }
    /// <summary>
    /// 打开新Dailynews
    /// </summary>
    public sealed class ShowNewDailyNewsNtf : IMessage
    {
        /// <summary>
        /// 是否自动拉取新闻
        /// </summary>
        public bool isAuto { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (isAuto)
            {
                // Here isAuto is field 1 (tag 8), while in GetDailyNewsReq and GetDailyNewsAck it
                // is field 2, so the tags are not interchangeable between these classes.
                writer.WriteTag(8);
                writer.WriteBool(isAuto);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            isAuto = false;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                if (num == 8)
                {
                    isAuto = reader.ReadBool();
                    continue;
                }
                reader.SkipLastField();
            }
        }
        public void Reset()
        {
            isAuto = default;
        }
    }
}
