/*
 * Converts a set of request, reply and notification messages to and from a protobuf-style tagged
 * stream, with one sealed class per message. Each Encode writes scalar and nested fields only when
 * they differ from zero, false or null. Each field sits behind a tag equal to its field number
 * times eight plus its wire type, and nested messages and lists go between WriteMessageStart and
 * WriteMessageEnd. Each Decode first clears every field, then reads tags until ReadTag returns 0,
 * assigns the field that matches each tag and passes any unknown tag to SkipLastField. Every reply
 * class also carries an errCode under tag 8032, field 1004, far above the field numbers 1 to 5
 * that the other fields use. Reset restores the same defaults that Decode starts from, so an
 * instance can be reused.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply carrying an error code, the activity id, a list of player ids, an optional nested draw
    /// record, a queue flag and a start time. Tags 8032, 8, 18, 26, 32 and 40 map to fields 1004,
    /// 1, 2, 3, 4 and 5.
    /// </summary>
    public sealed class PullActivityWishingPoolWishQueueAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        /// <summary>
        /// The setter is private, so the list object is created once and only ever cleared or added
        /// to in this class; callers fill it through Add.
        /// </summary>
        public System.Collections.Generic.List<long> playerIds { get; private set; } = new System.Collections.Generic.List<long>();
        public ActivityWishingPoolDrawRecord drawRecord { get; set; }
        public bool inQueue { get; set; }
        public long startTime { get; set; }

        /// <summary>
        /// Writes errCode first and then fields 1 to 5 in order, but Decode does not depend on this
        /// order because it switches on each tag.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // Field 1004 with wire type 0 gives tag 1004 * 8 + 0 = 8032. A zero code is left off
            // the stream and reads back as zero.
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

            // Unlike the other fields, the player id block is written even when the list is empty,
            // so in that case the stream still holds tag 18 followed by an empty block. Tag 18 is
            // field 2 with wire type 2.
            writer.WriteTag(18);
            writer.WriteMessageStart();
            var __values = this.playerIds;
            // The ids go back to back as int64 values inside one block, with no tag per item. For
            // example, ids 5 and 9 become tag 18, block start, 5, 9, block end.
            foreach (var __item in __values)
            {
                writer.WriteInt64(__item);
            }
            writer.WriteMessageEnd();
            // The draw record goes under tag 26, field 3 with wire type 2, and the record's own
            // Encode writes its fields inside the block.
            if (this.drawRecord != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (drawRecord != null)
                {
                    this.drawRecord.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Tag 32 is field 4 as a varint. False is omitted, which matches the default Decode
            // starts from.
            if (this.inQueue != false)
            {
                writer.WriteTag(32);
                writer.WriteBool(this.inQueue);
            }
            if (this.startTime != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(this.startTime);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            // Every field is cleared first, so values from an earlier decode on a reused instance
            // cannot survive when the new stream omits them.
            this.errCode = 0;
            this.activityId = 0;
            this.playerIds.Clear();
            this.drawRecord = null;
            this.inQueue = false;
            this.startTime = 0;
            uint tag;
            // ReadTag returns 0 when no more tags are left, which ends the loop. When a scalar tag
            // appears twice, the last value wins.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        // Unknown tags are skipped rather than rejected, so a stream with extra
                        // fields still decodes.
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 18:
                        {
                            // If ReadMessageStart returns false, nothing is read and the list
                            // keeps what it had. A second tag 18 appends to the ids from the
                            // first, because the list is only cleared at the start of Decode.
                            if (reader.ReadMessageStart())
                            {
                                while (reader.ReachedLimit == false)
                                {
                                    // Each id is read as a plain int64 with no tag of its own,
                                    // which matches the layout Encode writes, until ReachedLimit
                                    // reports the end of the block.
                                    var __value = reader.ReadInt64();
                                    this.playerIds.Add(__value);
                                }
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 26:
                        // The record is created before ReadMessageStart, so if the block cannot be
                        // opened, drawRecord is an empty instance rather than null.
                        this.drawRecord = new ActivityWishingPoolDrawRecord();
                        if (reader.ReadMessageStart())
                        {
                            this.drawRecord.Decode(reader);
                            // ReadMessageEnd(false) closes the block opened by ReadMessageStart
                            // before the outer loop reads its next tag.
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 32:
                        this.inQueue = reader.ReadBool();
                        break;
                    case 40:
                        this.startTime = reader.ReadInt64();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the same fields as the start of Decode. The player id list object is kept and
        /// emptied, not replaced.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.playerIds.Clear();
            this.drawRecord = null;
            this.inQueue = false;
            this.startTime = 0;
        }
    }

    /// <summary>
    /// Request with the activity id as its only field, under tag 8 (field 1, varint). An id of 0
    /// produces an empty body.
    /// </summary>
    [ResponseType("PullActivityWishingPoolDrawRecordsAck")]
    public sealed class PullActivityWishingPoolDrawRecordsReq : IRequest
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // With a single known field, an if/else takes the place of the switch; every other
                // tag is skipped.
                if (tag == 8)
                    this.activityId = reader.ReadInt64();
                else
                    reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.activityId = 0;
        }
    }

    /// <summary>
    /// Request with an activity id (tag 8), a nested reward (tag 18), a step (tag 24) and a config
    /// id (tag 32). The attribute names ActivityWishingPoolRewardAck, the reply class declared
    /// next.
    /// </summary>
    [ResponseType("ActivityWishingPoolRewardAck")]
    public sealed class ActivityWishingPoolRewardReq : IRequest
    {
        public long activityId { get; set; }
        public EndowItemData reward { get; set; }
        public int step { get; set; }
        public int activityCfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            // A null reward writes nothing. Any non-null reward writes tag 18 and a block,
            // whatever its own Encode puts inside.
            if (this.reward != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (reward != null)
                {
                    this.reward.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // A step of 0 is left out and decodes as 0, so zero cannot be sent as a distinct
            // value.
            if (this.step != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.step);
            }
            if (this.activityCfgId != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.activityCfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.reward = null;
            this.step = 0;
            this.activityCfgId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 18:
                        // A fresh EndowItemData is made for each tag 18, so a repeated tag
                        // replaces the earlier reward instead of merging into it.
                        this.reward = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            this.reward.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        this.step = reader.ReadInt32();
                        break;
                    case 32:
                        this.activityCfgId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.reward = null;
            this.step = 0;
            this.activityCfgId = 0;
        }
    }

    /// <summary>
    /// Reply echoing the activity id and the reward at the same tags as the request, plus errCode
    /// under tag 8032. It has no step or config id fields.
    /// </summary>
    public sealed class ActivityWishingPoolRewardAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public EndowItemData reward { get; set; }

        public void Encode(CodedOutputStream writer)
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
            if (this.reward != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (reward != null)
                {
                    this.reward.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.reward = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 18:
                        // As in the request, the reward object exists before its block is opened,
                        // so a block that fails to open leaves a default reward rather than null.
                        this.reward = new EndowItemData();
                        if (reader.ReadMessageStart())
                        {
                            this.reward.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.reward = null;
        }
    }

    /// <summary>
    /// Request for reward records, keyed only by the activity id under tag 8. Its reply,
    /// PullActivityWishingPoolRewardRecordsAck, is declared next.
    /// </summary>
    [ResponseType("PullActivityWishingPoolRewardRecordsAck")]
    public sealed class PullActivityWishingPoolRewardRecordsReq : IRequest
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                    this.activityId = reader.ReadInt64();
                else
                    reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.activityId = 0;
        }
    }

    /// <summary>
    /// Reply with a list of reward records. Each record is written as its own tag 18 block, rather
    /// than all values in one block as with the player ids above.
    /// </summary>
    public sealed class PullActivityWishingPoolRewardRecordsAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        /// <summary>
        /// The setter is private, so Decode and Reset empty this same list object instead of
        /// assigning a new one.
        /// </summary>
        public System.Collections.Generic.List<ActivityWishingPoolRewardData> rewardRecords { get; private set; } = new System.Collections.Generic.List<ActivityWishingPoolRewardData>();

        public void Encode(CodedOutputStream writer)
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
            // An empty list writes no tag 18 at all. A null entry still writes tag 18 and an empty
            // block, which Decode turns into a default record, so that entry comes back non-null.
            var __values = this.rewardRecords;
            foreach (var __item in __values)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (__item != null)
                {
                    __item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.rewardRecords.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 18:
                        {
                            // Each tag 18 adds one record, even when ReadMessageStart returns
                            // false; in that case the record stays at its defaults. Three tag 18
                            // blocks give a list of three, in stream order.
                            ActivityWishingPoolRewardData __value = null;
                            __value = new ActivityWishingPoolRewardData();
                            if (reader.ReadMessageStart())
                            {
                                __value.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            this.rewardRecords.Add(__value);
                            break;
                        }
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.rewardRecords.Clear();
        }
    }

    /// <summary>
    /// Request with the activity id (tag 8) and cfgId as field 2, varint, so its tag is 2 * 8 + 0 =
    /// 16.
    /// </summary>
    [ResponseType("ReceiveWishingPoolCountRewardAck")]
    public sealed class ReceiveWishingPoolCountRewardReq : IRequest
    {
        public long activityId { get; set; }
        public int cfgId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.cfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.cfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.cfgId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.cfgId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.cfgId = 0;
        }
    }

    /// <summary>
    /// Reply returning errCode, the activity id and cfgId, using the same tags as the request plus
    /// 8032.
    /// </summary>
    public sealed class ReceiveWishingPoolCountRewardAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public int cfgId { get; set; }

        public void Encode(CodedOutputStream writer)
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
            if (this.cfgId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.cfgId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.cfgId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.cfgId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.cfgId = 0;
        }
    }

    /// <summary>
    /// Request whose body is the activity id alone. A zero id encodes as an empty message.
    /// </summary>
    [ResponseType("CreateActivityDwarfMonsterAck")]
    public sealed class CreateActivityDwarfMonsterReq : IRequest
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                    this.activityId = reader.ReadInt64();
                else
                    reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.activityId = 0;
        }
    }

    /// <summary>
    /// Reply with errCode, the activity id and an int32 dwarfID under tag 16. A dwarfID of 0 is not
    /// written and decodes as 0, so it cannot be told apart from an absent field.
    /// </summary>
    public sealed class CreateActivityDwarfMonsterAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public int dwarfID { get; set; }

        public void Encode(CodedOutputStream writer)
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
            if (this.dwarfID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.dwarfID);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.dwarfID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.dwarfID = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.dwarfID = 0;
        }
    }

    /// <summary>
    /// Request with the activity id and subId, under tags 8 and 16.
    /// </summary>
    [ResponseType("ReceiveActivityDwarfSpecialRewardAck")]
    public sealed class ReceiveActivityDwarfSpecialRewardReq : IRequest
    {
        public long activityId { get; set; }
        public int subId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.subId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.subId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.subId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.subId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.subId = 0;
        }
    }

    /// <summary>
    /// Reply that repeats the request's two fields at the same tags and adds errCode at 8032.
    /// </summary>
    public sealed class ReceiveActivityDwarfSpecialRewardAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public int subId { get; set; }

        public void Encode(CodedOutputStream writer)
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
            if (this.subId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.subId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.subId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.subId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.subId = 0;
        }
    }

    /// <summary>
    /// Request with the activity id and guideRewardId, under tags 8 and 16. Each is left out when
    /// zero.
    /// </summary>
    [ResponseType("ReviveGuideRewardAck")]
    public sealed class ReviveGuideRewardReq : IRequest
    {
        public long activityId { get; set; }
        public int guideRewardId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.guideRewardId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.guideRewardId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.guideRewardId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.guideRewardId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.guideRewardId = 0;
        }
    }

    /// <summary>
    /// Reply that returns guideRewardId at tag 16 next to errCode, so the value sent in the request
    /// comes back on the same field.
    /// </summary>
    public sealed class ReviveGuideRewardAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public int guideRewardId { get; set; }

        public void Encode(CodedOutputStream writer)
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
            if (this.guideRewardId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.guideRewardId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.guideRewardId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.guideRewardId = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.guideRewardId = 0;
        }
    }

    /// <summary>
    /// Notification typed as IMessage rather than IRequest or IResponse, so it has no errCode and
    /// no ResponseType attribute. Both of its fields are int64, with score under tag 16.
    /// </summary>
    public sealed class UpdateActivityScoreGuildInternalNtf : IMessage
    {
        public long activityId { get; set; }
        public long score { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            // The score is omitted only when exactly 0; negative values are written like any
            // other.
            if (this.score != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.score);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.score = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.score = reader.ReadInt64();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.score = 0;
        }
    }

    /// <summary>
    /// Request with three varint fields: activity id (tag 8), contentId (tag 16) and option (tag
    /// 24).
    /// </summary>
    [ResponseType("ActivityHeroChampionRoadSelectOptionAck")]
    public sealed class ActivityHeroChampionRoadSelectOptionReq : IRequest
    {
        public long activityId { get; set; }
        public int contentId { get; set; }
        public int option { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.contentId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.contentId);
            }
            // An option of 0 is omitted, so a selection of 0 reads back the same as no option
            // sent.
            if (this.option != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.option);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.contentId = 0;
            this.option = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 16:
                        this.contentId = reader.ReadInt32();
                        break;
                    case 24:
                        this.option = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.contentId = 0;
            this.option = 0;
        }
    }

    /// <summary>
    /// Reply that puts a nested heroChampionRoadData at field 2, tag 18. This moves contentId to
    /// field 3 (tag 24) and option to field 4 (tag 32), so the same names carry different tags than
    /// in the request and tag values cannot be copied between the two classes.
    /// </summary>
    public sealed class ActivityHeroChampionRoadSelectOptionAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public ActivityHeroChampionRoadData heroChampionRoadData { get; set; }
        public int contentId { get; set; }
        public int option { get; set; }

        public void Encode(CodedOutputStream writer)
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
            // The nested data is written inside a tag 18 block by its own Encode, before contentId
            // and option.
            if (this.heroChampionRoadData != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (heroChampionRoadData != null)
                {
                    this.heroChampionRoadData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (this.contentId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.contentId);
            }
            if (this.option != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.option);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            this.heroChampionRoadData = null;
            this.contentId = 0;
            this.option = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 18:
                        // An empty instance is assigned before the block opens, so a failed
                        // ReadMessageStart leaves heroChampionRoadData non-null and at its
                        // defaults.
                        this.heroChampionRoadData = new ActivityHeroChampionRoadData();
                        if (reader.ReadMessageStart())
                        {
                            this.heroChampionRoadData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 24:
                        this.contentId = reader.ReadInt32();
                        break;
                    case 32:
                        this.option = reader.ReadInt32();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
            this.heroChampionRoadData = null;
            this.contentId = 0;
            this.option = 0;
        }
    }

    /// <summary>
    /// Notification carrying the activity id and a nested heroChampionRoadData under tag 18. This
    /// is the same layout the select-option reply uses for those two fields, without errCode.
    /// </summary>
    public sealed class UpdateActivityHeroChampionRoadInfoNtf : IMessage
    {
        public long activityId { get; set; }
        public ActivityHeroChampionRoadData heroChampionRoadData { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
            if (this.heroChampionRoadData != null)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (heroChampionRoadData != null)
                {
                    this.heroChampionRoadData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            this.heroChampionRoadData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                    case 8:
                        this.activityId = reader.ReadInt64();
                        break;
                    case 18:
                        this.heroChampionRoadData = new ActivityHeroChampionRoadData();
                        if (reader.ReadMessageStart())
                        {
                            this.heroChampionRoadData.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                }
            }
        }

        public void Reset()
        {
            this.activityId = 0;
            this.heroChampionRoadData = null;
        }
    }

    /// <summary>
    /// Request with the activity id as its only field, under tag 8.
    /// </summary>
    [ResponseType("ReceiveActivityHeroChampionRoadChanceRewardAck")]
    public sealed class ReceiveActivityHeroChampionRoadChanceRewardReq : IRequest
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                    this.activityId = reader.ReadInt64();
                else
                    reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.activityId = 0;
        }
    }

    /// <summary>
    /// Reply with only errCode and the activity id.
    /// </summary>
    public sealed class ReceiveActivityHeroChampionRoadChanceRewardAck : IResponse
    {
        public int errCode { get; set; }
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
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
        }

        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                // The two known tags are handled with chained ifs. The order of the checks does
                // not matter, since each tag value matches at most one branch.
                if (tag == 8)
                    this.activityId = reader.ReadInt64();
                else if (tag == 8032)
                    this.errCode = reader.ReadInt32();
                else
                    reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.activityId = 0;
        }
    }

    /// <summary>
    /// Request with the activity id as its only field, under tag 8. The attribute string gives
    /// ActivityVisitPackReceiveDailyRewardAck as its reply type name.
    /// </summary>
    [ResponseType("ActivityVisitPackReceiveDailyRewardAck")]
    public sealed class ActivityVisitPackReceiveDailyRewardReq : IRequest
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityId);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                    this.activityId = reader.ReadInt64();
                else
                    reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.activityId = 0;
        }
    }
}
