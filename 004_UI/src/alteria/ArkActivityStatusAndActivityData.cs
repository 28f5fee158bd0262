/*
 * Defines protobuf-style messages for the ark activity status exchange, activity deployment and
 * several per-activity data records, each able to serialize itself to a coded output stream and
 * rebuild itself from a coded input stream. Encode writes each field only when it differs from its
 * default, using tags equal to field number times 8 plus the wire type, and wraps nested messages,
 * map entries and packed lists in WriteMessageStart/WriteMessageEnd. Decode first resets every
 * field, then reads tags until ReadTag returns 0, dispatching on each tag and passing unrecognized
 * ones to SkipLastField. Reset restores the same defaults that Decode starts from, so a pooled
 * instance can be reused. Request classes carry a ResponseType attribute that names their matching
 * Ack class, and collection properties have private setters so they are filled and cleared in
 * place.
 */
using System.Collections.Generic;


namespace alteria
{
    //获取方舟活动状态Ack
    //PTL:517
    public sealed class GetArkActivitiesStatusAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// Field 1004 as a varint (8032 = 1004 * 8 + 0). Zero is never written, so an ack with no
        /// error code sends no bytes for it and decodes back as 0.
        /// </summary>
        public int errCode {
            get;
            set;
        }

        /// <summary>
        /// Top-level tag 16 is field 2 as a varint. The tags 8 and 16 inside each map entry belong
        /// to the nested entry message, so they never collide with this field.
        /// </summary>
        public int serverID {
            get;
            set;
        }


        /// <summary>
        /// Map from a 64-bit key to a 32-bit status, sent as repeated field 1. The setter is
        /// private, so Decode and Reset clear this same instance and code holding a reference to it
        /// sees the new contents.
        /// </summary>
        public Dictionary<long, int> activityStatus { get; private set; } = new Dictionary<long, int>();




        /// <summary>
        /// Writes fields in the order errCode, map entries, serverID. The reader matches by tag
        /// rather than position, so this order only fixes the byte layout, not how the fields are
        /// decoded.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // Each dictionary entry becomes its own field-1 block (10 = 1 * 8 + 2,
            // length-delimited) holding key as field 1 and value as field 2. An empty dictionary
            // writes nothing, and entry order follows the dictionary's enumeration order.
            foreach (var entry in this.activityStatus)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A zero key or zero value is left out of the entry. An entry with key 0 and value
                // 0 becomes an empty block, which Decode reads back as key 0 and value 0 because
                // its locals start at zero.
                if (entry.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(entry.Key);
                }
                if (entry.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(entry.Value);
                }
                writer.WriteMessageEnd();
            }
            if (this.serverID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.serverID);
            }
        }

        /// <summary>
        /// Resetting first keeps a reused instance from mixing old values into the new message.
        /// Skipping unrecognized tags lets a sender that adds extra fields still be decoded.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityStatus.Clear();
            this.serverID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The locals start at zero, so an entry that lacks its key or its
                                // value yields 0 for the missing part. If a sub-tag repeats within
                                // one entry, the last value read wins.
                                long activityStatusKey = 0;
                                int activityStatusValue = 0;
                                uint subTag;
                                while ((subTag = reader.ReadTag()) != 0)
                                {
                                    switch (subTag)
                                    {
                                        case 8:
                                            activityStatusKey = reader.ReadInt64();
                                            break;
                                        case 16:
                                            activityStatusValue = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws ArgumentException when two entries in one
                                // message carry the same key. The entry is added only when
                                // ReadMessageStart returned true, and before the entry block is
                                // closed.
                                this.activityStatus.Add(activityStatusKey, activityStatusValue);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // For example, the top-level bytes 0x10 0x05 set serverID to 5, while the same
                    // bytes inside an entry block would set that entry's value instead.
                    case 16:
                        this.serverID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Leaves the object in exactly the state Decode starts from: zero ints and an empty map.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.activityStatus.Clear();
            this.serverID = 0;
        }
    }
}

namespace alteria {
    /// <summary>
    /// Names UpdateArkActivityStatusAck as the reply type for this request. Using nameof keeps the
    /// string in step with the class name if that class is renamed.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(UpdateArkActivityStatusAck))]
    //更新方舟活动状态请求
    //PTL:501
    public sealed class UpdateArkActivityStatusReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// Field 1 as a 64-bit varint (tag 8). Zero is not written, so a receiver cannot tell 0
        /// apart from an absent value.
        /// </summary>
        public long activityId {
            get;
            set;
        }

        /// <summary>
        /// Field 2 as a 32-bit varint (tag 16). A status of 0 travels as no bytes at all and
        /// decodes back as 0.
        /// </summary>
        public int status {
            get;
            set;
        }

        /// <summary>
        /// Field 3 as a 64-bit varint (tag 24 = 3 * 8 + 0).
        /// </summary>
        public long arkId {
            get;
            set;
        }


        /// <summary>
        /// Writes the three fields in ascending field order. With all three at zero, the encoded
        /// body is empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.status != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.status);
            }
            if (this.arkId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.arkId);
            }
        }

        /// <summary>
        /// Clears all three fields before reading, so a field missing from the input ends up 0
        /// rather than holding the previous value. A repeated tag overwrites the earlier value.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.activityId = 0;
            this.status = 0;
            this.arkId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.status = reader.ReadInt32();
                        break;
                    case 24:
                        this.arkId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Produces the same all-zero state that Decode begins from.
        /// </summary>
        public void Reset()
        {
            this.activityId = 0;
            this.status = 0;
            this.arkId = 0;
        }
    }
}

namespace alteria
{
    //更新方舟活动状态返回
    //PTL:502
    public sealed class UpdateArkActivityStatusAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// Uses field 1004 (tag 8032), the same number the other acks in this document use for
        /// errCode.
        /// </summary>
        public int errCode {
            get;
            set;
        }

        /// <summary>
        /// Field 1 (tag 8) and field 2 (tag 16, next property) have the same numbers and types as
        /// activityId and status in the request.
        /// </summary>
        public long activityId {
            get;
            set;
        }

        public int status {
            get;
            set;
        }

        /// <summary>
        /// Field 3 as a length-delimited string (26 = 3 * 8 + 2). It defaults to an empty string,
        /// not null; Encode skips both null and "", so either value decodes back as "".
        /// </summary>
        public string update { get; set; } = "";

        /// <summary>
        /// Field 4 as a length-delimited string (tag 34). It follows the same empty-string rule as
        /// update.
        /// </summary>
        public string updateMsg { get; set; } = "";
        /// <summary>
        /// Field 5 as a 64-bit varint (40 = 5 * 8 + 0).
        /// </summary>
        public long arkId {
            get;
            set;
        }

        /// <summary>
        /// Field 6 as a bool (48 = 6 * 8 + 0). Only true is written; false is the decoded default
        /// when the tag is absent.
        /// </summary>
        public bool isCross {
            get;
            set;
        }




        /// <summary>
        /// Writes seven fields in ascending field order after errCode. Each one is guarded by its
        /// default check, so an ack carrying only an error code contains just the 8032 tag and its
        /// value.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.status != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.status);
            }
            if (!string.IsNullOrEmpty(this.update))
            {
                writer.WriteTag(26);
                writer.WriteString(this.update);
            }
            if (!string.IsNullOrEmpty(this.updateMsg))
            {
                writer.WriteTag(34);
                writer.WriteString(this.updateMsg);
            }
            if (this.arkId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.arkId);
            }
            if (this.isCross)
            {
                writer.WriteTag(48);
                writer.WriteBool(this.isCross);
            }
        }

        /// <summary>
        /// Resets all seven properties, with the strings set to "" to match their initializers,
        /// then dispatches on each tag. Unrecognized tags are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.status = 0;
            this.update = "";
            this.updateMsg = "";
            this.arkId = 0;
            this.isCross = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.status = reader.ReadInt32();
                        break;
                    // The string read from this tag replaces any earlier value. A second
                    // occurrence of tag 26 in the same input leaves only the last string.
                    case 26:
                        this.update = reader.ReadString();
                        break;
                    case 34:
                        this.updateMsg = reader.ReadString();
                        break;
                    case 40:
                        this.arkId = reader.ReadInt64();
                        break;
                    case 48:
                        this.isCross = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets to the same defaults as the property initializers and the start of Decode.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.status = 0;
            this.update = "";
            this.updateMsg = "";
            this.arkId = 0;
            this.isCross = false;
        }
    }
}

namespace alteria {
    /// <summary>
    /// Names DeployArkActivityAck as the reply type for this request.
    /// </summary>
    [GARBEZO.Google.Protobuf.ResponseType(nameof(DeployArkActivityAck))]
    //配置方舟活动请求
    //PTL:507
    public sealed class DeployArkActivityReq : GARBEZO.Google.Protobuf.IRequest
    {
        /// <summary>
        /// A single string, field 1 (tag 10). This class passes it through unchanged and does not
        /// parse its contents.
        /// </summary>
        public string activityData { get; set; } = "";


        /// <summary>
        /// An empty or null string writes nothing, so the whole request body is empty in that case.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(activityData))
            {
                writer.WriteTag(10);
                writer.WriteString(this.activityData);
            }
        }

        /// <summary>
        /// Clears the string first, so input without tag 10 leaves it as "". If the tag repeats,
        /// the last string wins.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            activityData = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        this.activityData = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets to the same empty-string default as the initializer.
        /// </summary>
        public void Reset()
        {
            activityData = "";
        }
    }
}

namespace alteria
{
    //配置方舟返回
    //PTL:508
    public sealed class DeployArkActivityAck : GARBEZO.Google.Protobuf.IResponse
    {
        /// <summary>
        /// Uses the same field-1004 error code as the other acks.
        /// </summary>
        public int errCode {
            get;
            set;
        }


        /// <summary>
        /// Repeated field 1 (tag 10), one nested block per element. The setter is private, so
        /// callers add to this list and Decode clears it in place.
        /// </summary>
        public List<ArkActivityItemData> arkActivityDatas { get; private set; } = new List<ArkActivityItemData>();




        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }
            // A null element still writes tag 10 and an empty block, because item?.Encode simply
            // writes nothing inside it. Decode turns that block into a new default item, so a null
            // does not come back as null.
            foreach (var item in this.arkActivityDatas)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.errCode = 0;
            this.arkActivityDatas.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 10:
                        {
                            // The item is created before its block is read, so the list never
                            // receives null from Decode.
                            ArkActivityItemData item = default(ArkActivityItemData);
                            item = new ArkActivityItemData();
                            // When ReadMessageStart returns false, the item is still appended with
                            // all its defaults, so each tag 10 adds exactly one element.
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.arkActivityDatas.Add(item);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the error code and empties the list in place.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.arkActivityDatas.Clear();
        }
    }
}

namespace alteria
{
    //GS联动活动-制造-服全局数据-最佳制造记录
    //PTL:527
    public sealed class ServerActivityCraftingBestRecordItem : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field numbers begin at 2: playerId is field 2 (tag 16), itemCfgId is field 3 (tag 24)
        /// and num is field 4 (tag 32). A field-1 value in the input falls to the default case and
        /// is skipped.
        /// </summary>
        public long playerId { get; set; }

        public int itemCfgId { get; set; }

        public int num { get; set; }

        /// <summary>
        /// Each field is written only when nonzero. A record with all three values at zero encodes
        /// to nothing.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.playerId != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerId);
            }
            if (this.itemCfgId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.itemCfgId);
            }
            if (this.num != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.num);
            }
        }

        /// <summary>
        /// Clears all three fields, then reads tags. A repeated tag overwrites the earlier value.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.playerId = 0L;
            this.itemCfgId = 0;
            this.num = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 16:
                        this.playerId = reader.ReadInt64();
                        break;
                    case 24:
                        this.itemCfgId = reader.ReadInt32();
                        break;
                    case 32:
                        this.num = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Returns all three fields to zero, matching the start of Decode.
        /// </summary>
        public void Reset()
        {
            this.playerId = 0L;
            this.itemCfgId = 0;
            this.num = 0;
        }
    }
}

namespace alteria
{
    //GS联动活动-制造-个人活动数据-制造记录
    //PTL:528
    public sealed class ActivityCraftingRecordItem : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 2 (tag 16) here is itemCfgId, while tag 16 in the best-record message above is
        /// playerId. Bytes written by one of these types therefore decode into different fields in
        /// the other.
        /// </summary>
        public int itemCfgId { get; set; }

        /// <summary>
        /// Field 3 as a varint (tag 24).
        /// </summary>
        public int num { get; set; }

        /// <summary>
        /// Writes itemCfgId and then num, skipping each one when it is zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.itemCfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.itemCfgId);
            }
            if (this.num != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.num);
            }
        }

        /// <summary>
        /// Zeroes both fields, then reads until ReadTag returns 0. Unrecognized tags, including
        /// field 1, are skipped.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.itemCfgId = 0;
            this.num = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 16:
                        this.itemCfgId = reader.ReadInt32();
                        break;
                    case 24:
                        this.num = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.itemCfgId = 0;
            this.num = 0;
        }
    }
}

namespace alteria
{
    //攻防战活动基础数据
    //PTL:535
    public sealed class InvadeActivityBasicData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a 64-bit varint (tag 8).
        /// </summary>
        public long reviveActivityId {
            get;
            set;
        }

        /// <summary>
        /// Fields 2, 3 and 4 (tags 16, 24 and 32) are 32-bit server ids. None of them is checked
        /// against the others, so any combination is encoded as given.
        /// </summary>
        public int invasionServerId {
            get;
            set;
        }

        public int defendServerId {
            get;
            set;
        }

        public int winnerServerId {
            get;
            set;
        }




        /// <summary>
        /// Writes the four fields in ascending order and omits any that are zero.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.reviveActivityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.reviveActivityId);
            }
            if (this.invasionServerId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.invasionServerId);
            }
            if (this.defendServerId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.defendServerId);
            }
            if (this.winnerServerId != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.winnerServerId);
            }
        }

        /// <summary>
        /// Clears all four fields before reading, so fields absent from the input decode as 0.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.reviveActivityId = 0;
            this.invasionServerId = 0;
            this.defendServerId = 0;
            this.winnerServerId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.reviveActivityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.invasionServerId = reader.ReadInt32();
                        break;
                    case 24:
                        this.defendServerId = reader.ReadInt32();
                        break;
                    case 32:
                        this.winnerServerId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Matches the zeroed state that Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.reviveActivityId = 0;
            this.invasionServerId = 0;
            this.defendServerId = 0;
            this.winnerServerId = 0;
        }
    }
}

namespace alteria
{
    //活动基础数据
    //PTL:530
    public sealed class ServerActivityBaseInfo : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a 64-bit varint (tag 8).
        /// </summary>
        public long id {
            get;
            set;
        }

        /// <summary>
        /// Field 2 as a 32-bit varint (tag 16).
        /// </summary>
        public int cfgId {
            get;
            set;
        }

        /// <summary>
        /// Field 3 (tag 24); endTime on the next property is field 4 (tag 32). Both are 64-bit
        /// values, and neither is checked against the other.
        /// </summary>
        public long startTime {
            get;
            set;
        }

        public long endTime {
            get;
            set;
        }

        /// <summary>
        /// Field 5 (tag 40), with arkActivityStatus as field 6 (tag 48).
        /// </summary>
        public long arkActivityId {
            get;
            set;
        }

        public int arkActivityStatus {
            get;
            set;
        }

        /// <summary>
        /// Field 7 (tag 56), with actvEndShowTime as field 8 (tag 64). Both are 64-bit values
        /// omitted when zero.
        /// </summary>
        public long progressScore {
            get;
            set;
        }

        public long actvEndShowTime {
            get;
            set;
        }

        /// <summary>
        /// Nested message, field 9 (74 = 9 * 8 + 2). Null means absent: Encode skips it and Decode
        /// leaves it null unless tag 74 appears.
        /// </summary>
        public KvkActivityBasicData kvkBasicData {
            get;
            set;
        }

        /// <summary>
        /// Nested message, field 10 (tag 82). It follows the same null-means-absent rule.
        /// </summary>
        public InvadeActivityBasicData invadeBasicData {
            get;
            set;
        }

        /// <summary>
        /// Nested message, field 11 (tag 90).
        /// </summary>
        public KvkSeasonActivityBasicData kvkSeasonBasicData {
            get;
            set;
        }


        /// <summary>
        /// Repeated nested message, field 12 (tag 98). The list is filled and cleared in place.
        /// </summary>
        public List<HeroSkillRecord> heroSkillRecords { get; private set; } = new List<HeroSkillRecord>();

        /// <summary>
        /// Field 13 as a varint (104 = 13 * 8 + 0).
        /// </summary>
        public int groupID {
            get;
            set;
        }

        /// <summary>
        /// Nested message, field 14 (114 = 14 * 8 + 2). It is null when absent.
        /// </summary>
        public ServerActivityWonderScoreData wonderScoreData {
            get;
            set;
        }


        /// <summary>
        /// Writes the fields in ascending order from 1 to 14. Scalars are skipped at zero, nested
        /// messages are skipped when null, and each list element gets its own block.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.id != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.id);
            }
            if (this.cfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.cfgId);
            }
            if (this.startTime != 0L)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.startTime);
            }
            if (this.endTime != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(this.endTime);
            }
            if (this.arkActivityId != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.arkActivityId);
            }
            if (this.arkActivityStatus != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(this.arkActivityStatus);
            }
            if (this.progressScore != 0L)
            {
                writer.WriteTag(56);
                writer.WriteInt64(this.progressScore);
            }
            if (this.actvEndShowTime != 0L)
            {
                writer.WriteTag(64);
                writer.WriteInt64(this.actvEndShowTime);
            }
            // A non-null sub-object whose fields are all default still writes its tag and an empty
            // block. Decode then creates a non-null object for it, so its presence survives the
            // round trip.
            if (this.kvkBasicData != null)
            {
                writer.WriteTag(74);
                writer.WriteMessageStart();
                this.kvkBasicData?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.invadeBasicData != null)
            {
                writer.WriteTag(82);
                writer.WriteMessageStart();
                this.invadeBasicData?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.kvkSeasonBasicData != null)
            {
                writer.WriteTag(90);
                writer.WriteMessageStart();
                this.kvkSeasonBasicData?.Encode(writer);
                writer.WriteMessageEnd();
            }
            // Each record is written as a separate tag-98 block. An empty list writes nothing.
            foreach (var item in this.heroSkillRecords)
            {
                writer.WriteTag(98);
                writer.WriteMessageStart();
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.groupID != 0)
            {
                writer.WriteTag(104);
                writer.WriteInt32(this.groupID);
            }
            if (this.wonderScoreData != null)
            {
                writer.WriteTag(114);
                writer.WriteMessageStart();
                this.wonderScoreData?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Sets the nested references back to null and clears the list, so sub-messages missing
        /// from this input do not survive from an earlier decode.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.id = 0L;
            this.cfgId = 0;
            this.startTime = 0L;
            this.endTime = 0L;
            this.arkActivityId = 0L;
            this.arkActivityStatus = 0;
            this.progressScore = 0L;
            this.actvEndShowTime = 0L;
            this.kvkBasicData = null;
            this.invadeBasicData = null;
            this.kvkSeasonBasicData = null;
            this.heroSkillRecords.Clear();
            this.groupID = 0;
            this.wonderScoreData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.id = reader.ReadInt64();
                        break;
                    case 16:
                        this.cfgId = reader.ReadInt32();
                        break;
                    case 24:
                        this.startTime = reader.ReadInt64();
                        break;
                    case 32:
                        this.endTime = reader.ReadInt64();
                        break;
                    case 40:
                        this.arkActivityId = reader.ReadInt64();
                        break;
                    case 48:
                        this.arkActivityStatus = reader.ReadInt32();
                        break;
                    case 56:
                        this.progressScore = reader.ReadInt64();
                        break;
                    case 64:
                        this.actvEndShowTime = reader.ReadInt64();
                        break;
                    case 74:
                        // A new object is assigned before the block is read, so the property is
                        // non-null even when ReadMessageStart returns false. A second tag 74
                        // replaces the first object instead of merging into it.
                        this.kvkBasicData = new KvkActivityBasicData();
                        if (reader.ReadMessageStart())
                        {
                            this.kvkBasicData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 82:
                        // Same pattern as field 9: a fresh object replaces any earlier one.
                        this.invadeBasicData = new InvadeActivityBasicData();
                        if (reader.ReadMessageStart())
                        {
                            this.invadeBasicData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 90:
                        this.kvkSeasonBasicData = new KvkSeasonActivityBasicData();
                        if (reader.ReadMessageStart())
                        {
                            this.kvkSeasonBasicData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 98:
                        {
                            // The record is created before its block is read and is appended even
                            // when ReadMessageStart returns false.
                            HeroSkillRecord item = default(HeroSkillRecord);
                            item = new HeroSkillRecord();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.heroSkillRecords.Add(item);
                        }
                        break;
                    case 104:
                        this.groupID = reader.ReadInt32();
                        break;
                    case 114:
                        // A fresh object replaces any earlier value, following the same pattern as
                        // the other nested fields.
                        this.wonderScoreData = new ServerActivityWonderScoreData();
                        if (reader.ReadMessageStart())
                        {
                            this.wonderScoreData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears everything Decode clears, including setting the nested references to null.
        /// </summary>
        public void Reset()
        {
            this.id = 0L;
            this.cfgId = 0;
            this.startTime = 0L;
            this.endTime = 0L;
            this.arkActivityId = 0L;
            this.arkActivityStatus = 0;
            this.progressScore = 0L;
            this.actvEndShowTime = 0L;
            this.kvkBasicData = null;
            this.invadeBasicData = null;
            this.kvkSeasonBasicData = null;
            this.heroSkillRecords.Clear();
            this.groupID = 0;
            this.wonderScoreData = null;
        }
    }
}

namespace alteria
{
    //钻石返利数据
    //PTL:536
    public sealed class ActivityDiamondRebateData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a 64-bit varint (tag 8). It is omitted when zero.
        /// </summary>
        public long totalCostDiamond { get; set; }
        /// <summary>
        /// Packed repeated int32, field 2 (18 = 2 * 8 + 2). All the values share one block, with no
        /// tag before each value.
        /// </summary>
        public List<int> receivedDays { get; private set; } = new List<int>();

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.totalCostDiamond != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.totalCostDiamond);
            }
            // The tag and block are written even when the list is empty. Decode reads that empty
            // block as zero values, so the list stays empty.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            // Values are written back to back inside the block. For example, [1, 3] becomes two
            // consecutive varints, 1 and 3, and decodes back in the same order.
            foreach (var arr in receivedDays)
            {
                writer.WriteInt32(arr);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.totalCostDiamond = 0L;
            this.receivedDays.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.totalCostDiamond = reader.ReadInt64();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            // Reads int32 values until the block's limit is reached. Duplicates
                            // and order are kept exactly as they were sent.
                            while (!reader.ReachedLimit)
                            {
                                receivedDays.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes the total and empties the list in place.
        /// </summary>
        public void Reset()
        {
            this.totalCostDiamond = 0L;
            this.receivedDays.Clear();
        }
    }
}

namespace alteria
{
    //英雄技能记录
    //PTL:539
    public sealed class HeroSkillRecord : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a 64-bit varint (tag 8). It is omitted when zero.
        /// </summary>
        public long time {
            get;
            set;
        }

        /// <summary>
        /// Field 2 as a 64-bit varint (tag 16).
        /// </summary>
        public long playerID {
            get;
            set;
        }


        /// <summary>
        /// Writes both fields in ascending order. A record with both fields at zero encodes to an
        /// empty body, which is still valid inside a list block.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.time != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.time);
            }
            if (this.playerID != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.playerID);
            }
        }

        /// <summary>
        /// Resets both fields, then reads tags. Unrecognized tags are skipped and repeated tags
        /// overwrite.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.time = 0L;
            this.playerID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.time = reader.ReadInt64();
                        break;
                    case 16:
                        this.playerID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets both fields to zero.
        /// </summary>
        public void Reset()
        {
            this.time = 0L;
            this.playerID = 0L;
        }
    }
}

namespace alteria
{
    //神秘内裤活动
    //PTL:551
    public sealed class ActivityUnderpantsData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Packed repeated int32, field 1 (tag 10). It is filled and cleared in place.
        /// </summary>
        public List<int> guessedIds { get; private set; } = new List<int>();

        /// <summary>
        /// Field 2 as a bool (tag 16). Only true is written.
        /// </summary>
        public bool finalRewardReceived {
            get;
            set;
        }

        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The packed block is written unconditionally, even for an empty list, and always
            // comes before the bool.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var arr in guessedIds)
            {
                writer.WriteInt32(arr);
            }
            writer.WriteMessageEnd();
            if (this.finalRewardReceived)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.finalRewardReceived);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.guessedIds.Clear();
            this.finalRewardReceived = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Appends every value up to the block limit. Duplicate ids are kept.
                            while (!reader.ReachedLimit)
                            {
                                guessedIds.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        this.finalRewardReceived = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Empties the list and clears the flag, matching Decode's starting state.
        /// </summary>
        public void Reset()
        {
            this.guessedIds.Clear();
            this.finalRewardReceived = false;
        }
    }
}

namespace alteria
{
    //许愿池活动
    //PTL:552
    public sealed class ActivityWishingPoolData : GARBEZO.Google.Protobuf.IMessage
    {


        /// <summary>
        /// Repeated nested messages, field 1 (tag 10). Each element gets its own block.
        /// </summary>
        public List<EndowItemData> rewards { get; private set; } = new List<EndowItemData>();

        /// <summary>
        /// Field 2 as a varint (tag 16).
        /// </summary>
        public int showRewardStep {
            get;
            set;
        }


        /// <summary>
        /// Repeated nested messages, field 3 (26 = 3 * 8 + 2).
        /// </summary>
        public List<ActivityWishingPoolRewardData> rewardRecords { get; private set; } = new List<ActivityWishingPoolRewardData>();

        /// <summary>
        /// Field 4 as a bool (tag 32). Only true is written.
        /// </summary>
        public bool inQueue {
            get;
            set;
        }

        /// <summary>
        /// Field 5 as a varint (tag 40).
        /// </summary>
        public int wishCount {
            get;
            set;
        }


        /// <summary>
        /// Packed repeated int32, field 6 (50 = 6 * 8 + 2).
        /// </summary>
        public List<int> receiveCfgIds { get; private set; } = new List<int>();



        /// <summary>
        /// Writes fields in ascending order. The two message lists write one block per element,
        /// while the packed list at the end is always written, even when it is empty.
        /// </summary>
        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (var item in this.rewards)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // A null element still produces an empty block, which Decode turns into a new
                // default item.
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.showRewardStep != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.showRewardStep);
            }
            foreach (var item in this.rewardRecords)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                item?.Encode(writer);
                writer.WriteMessageEnd();
            }
            if (this.inQueue)
            {
                writer.WriteTag(32);
                writer.WriteBool(this.inQueue);
            }
            if (this.wishCount != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(this.wishCount);
            }
            // This unconditional tag means even a fully default object encodes to a non-empty
            // body.
            writer.WriteTag(50);
            writer.WriteMessageStart();
            foreach (var arr in receiveCfgIds)
            {
                writer.WriteInt32(arr);
            }
            writer.WriteMessageEnd();
        }

        /// <summary>
        /// Clears all three lists in place and zeroes the scalars before reading.
        /// </summary>
        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.rewards.Clear();
            this.showRewardStep = 0;
            this.rewardRecords.Clear();
            this.inQueue = false;
            this.wishCount = 0;
            this.receiveCfgIds.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            EndowItemData item = default(EndowItemData);
                            // The item is created before its block is read and is appended even if
                            // ReadMessageStart returns false.
                            item = new EndowItemData();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.rewards.Add(item);
                        }
                        break;
                    case 16:
                        this.showRewardStep = reader.ReadInt32();
                        break;
                    case 26:
                        {
                            ActivityWishingPoolRewardData item = default(ActivityWishingPoolRewardData);
                            // Same pattern as rewards: one new element per tag 26.
                            item = new ActivityWishingPoolRewardData();
                            if (reader.ReadMessageStart())
                            {
                                item.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.rewardRecords.Add(item);
                        }
                        break;
                    case 32:
                        this.inQueue = reader.ReadBool();
                        break;
                    case 40:
                        this.wishCount = reader.ReadInt32();
                        break;
                    case 50:
                        if (reader.ReadMessageStart())
                        {
                            // Packed int32 values are read until the block limit. Order and
                            // duplicates are kept.
                            while (!reader.ReachedLimit)
                            {
                                receiveCfgIds.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Restores the same empty and zero state that Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.rewards.Clear();
            this.showRewardStep = 0;
            this.rewardRecords.Clear();
            this.inQueue = false;
            this.wishCount = 0;
            this.receiveCfgIds.Clear();
        }
    }
}

namespace alteria
{
    //许愿池活动奖励数据
    //PTL:557
    public sealed class ActivityWishingPoolRewardData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a varint (tag 8). It is omitted when zero.
        /// </summary>
        public int index {
            get;
            set;
        }

        /// <summary>
        /// Nested message, field 2 (tag 18). It is null when absent.
        /// </summary>
        public EndowItemData reward {
            get;
            set;
        }


        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.index != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.index);
            }
            // Only a non-null reward is written. A null reward leaves no bytes and decodes back as
            // null.
            if (this.reward != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                this.reward?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.index = 0;
            this.reward = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.index = reader.ReadInt32();
                        break;
                    case 18:
                        // A new object is assigned before the block is read, so a present tag
                        // always yields a non-null reward. A repeated tag replaces the earlier
                        // reward.
                        this.reward = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            this.reward.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the index to zero and the reward to null, as Decode does.
        /// </summary>
        public void Reset()
        {
            this.index = 0;
            this.reward = null;
        }
    }
}

namespace alteria
{
    //许愿池活动抽取记录
    //PTL:558
    public sealed class ActivityWishingPoolDrawRecord : GARBEZO.Google.Protobuf.IMessage
    {


        /// <summary>
        /// Map from a 64-bit key to a nested message, field 1 (tag 10). A value may be null.
        /// </summary>
        public Dictionary<long, EndowItemData> rewards { get; private set; } = new Dictionary<long, EndowItemData>();

        /// <summary>
        /// Top-level field 2 (tag 16). Inside each map entry, tag 18 instead means the entry's
        /// value.
        /// </summary>
        public long drawTime {
            get;
            set;
        }

        /// <summary>
        /// Top-level field 3 (tag 24).
        /// </summary>
        public int step {
            get;
            set;
        }


        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each entry is its own field-1 block containing key field 1 and value field 2. The
            // value is itself framed as a nested block inside the entry block.
            foreach (var entry in this.rewards)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (entry.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(entry.Key);
                }
                // A null value is left out, so the entry holds only its key and decodes back with
                // a null value.
                if (entry.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    entry.Value?.Encode(writer);
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (this.drawTime != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.drawTime);
            }
            if (this.step != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.step);
            }
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.rewards.Clear();
            this.drawTime = 0L;
            this.step = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            // Decodes one entry. The inner loop ends at the entry's limit, when
                            // ReadTag returns 0.
                            if (reader.ReadMessageStart())
                            {
                                long rewardsKey = 0;
                                // The value starts null, so an entry without tag 18 stores null.
                                // The key starts at 0 for the same reason.
                                EndowItemData rewardsValue = null;
                                uint subTag;
                                while ((subTag = reader.ReadTag()) != 0)
                                {
                                    switch (subTag)
                                    {
                                        case 8:
                                            rewardsKey = reader.ReadInt64();
                                            break;
                                        case 18:
                                            // A value block nested inside the entry block: its
                                            // ReadMessageEnd closes the value, and the one after
                                            // Add closes the entry.
                                            rewardsValue = new EndowItemData();
                                            if (reader.ReadMessageStart())
                                            {
                                                rewardsValue.Decode(reader);
                                                reader.ReadMessageEnd(false);
                                            }
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws ArgumentException if two entries in one
                                // message share a key.
                                this.rewards.Add(rewardsKey, rewardsValue);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    case 16:
                        this.drawTime = reader.ReadInt64();
                        break;
                    case 24:
                        this.step = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Empties the map in place and zeroes both scalars.
        /// </summary>
        public void Reset()
        {
            this.rewards.Clear();
            this.drawTime = 0L;
            this.step = 0;
        }
    }
}

namespace alteria
{
    //矮人探险活动
    //PTL:560
    public sealed class ActivityDwarfData : GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Field 1 as a varint (tag 8). It is omitted when zero.
        /// </summary>
        public int dwarfID {
            get;
            set;
        }


        /// <summary>
        /// Packed repeated int32, field 2 (tag 18), held in a set. Encode writes values in the
        /// set's enumeration order, which need not match insertion order.
        /// </summary>
        public HashSet<int> receivedSpecialIDs { get; private set; } = new HashSet<int>();



        public void Encode(GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (this.dwarfID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.dwarfID);
            }
            // The tag and block are written even when the set is empty.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            foreach (var arr in receivedSpecialIDs)
            {
                writer.WriteInt32(arr);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            this.dwarfID = 0;
            this.receivedSpecialIDs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        this.dwarfID = reader.ReadInt32();
                        break;
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                // HashSet.Add returns false without throwing on a repeated value,
                                // so duplicate ids in the input collapse to one entry.
                                receivedSpecialIDs.Add(reader.ReadInt32());
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Zeroes the id and empties the set in place.
        /// </summary>
        public void Reset()
        {
            this.dwarfID = 0;
            this.receivedSpecialIDs.Clear();
        }
    }
}
