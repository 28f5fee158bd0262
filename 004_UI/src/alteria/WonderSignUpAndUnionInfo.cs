/*
 * Defines wire messages for wonder registration, sign-up and battle broadcasts, plus union and
 * player-summary update notices, each able to encode and decode itself on a protobuf-style tagged
 * stream. Every class follows the same contract: Encode writes only fields that differ from their
 * default, Decode first resets every field to that default and then reads tag/value pairs until
 * ReadTag returns 0, and Reset sets the same defaults without reading anything. Because an omitted
 * field and a reset field share one default, a message round-trips exactly and one instance can be
 * reused across many decodes. Nested messages such as Vec3, WonderBattleInfo and the summary infos
 * are written between the stream's message start and end calls, and each is decoded by its own
 * Decode.
 */
using System.Collections.Generic;
using alteria;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Response carrying an error code, a unit id, a type id and an optional position. Tags follow
    /// protobuf arithmetic (field &lt;&lt; 3 | wire type), so errCode's tag 8032 is field 1004 as a
    /// varint and cannot collide with the payload fields 1 to 3.
    /// </summary>
    public sealed class WonderRegisterAck : IResponse
    {
        /// <summary>
        /// A code of 0 is never written, so it travels as an absent field and decodes back to 0.
        /// </summary>
        public int errCode { get; set; }

        public long unitID { get; set; }

        public int typeId { get; set; }

        /// <summary>
        /// Null means no position: a null pos is left out of the stream, while a decoded pos is
        /// non-null whenever tag 26 was seen.
        /// </summary>
        public Vec3 pos { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                // 8032 = 1004 << 3 | 0, which is field 1004 with varint wire type.
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (this.unitID != 0)
            {
                // 8 = 1 << 3 | 0, which is field 1 as a varint, here holding an int64.
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }

            if (this.typeId != 0)
            {
                // 16 = 2 << 3 | 0, which is field 2 as a varint.
                writer.WriteTag(16);
                writer.WriteInt32(this.typeId);
            }

            if (this.pos != null)
            {
                // 26 = 3 << 3 | 2, which is field 3 with the length-delimited wire type used for
                // embedded messages; the Vec3 fields are written between the start and end calls.
                writer.WriteTag(26);
                writer.WriteMessageStart();
                this.pos?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Fields are reset before the loop so a reused instance keeps nothing from an earlier
        /// message, and any field missing from the input ends at its default. Tags may arrive in
        /// any order; if a scalar tag repeats, the later value overwrites the earlier one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unitID = 0;
            this.typeId = 0;
            this.pos = null;
            uint field;
            // ReadTag returns 0 when no further tag is available, which ends the loop.
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        break;
                    case 8:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 16:
                        this.typeId = reader.ReadInt32();
                        break;
                    case 26:
                        // A new Vec3 is allocated before ReadMessageStart is checked, so if that
                        // call returns false, pos is an empty Vec3 rather than null. A repeated
                        // tag 26 replaces the earlier object instead of merging into it.
                        this.pos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            this.pos.Decode(reader);
                            // ReadMessageEnd is called only on the branch where ReadMessageStart
                            // succeeded, after Vec3.Decode has read the nested fields.
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        // Unknown tags are skipped, not rejected, so input with extra fields still
                        // decodes. A known field number arriving with a different wire type, such
                        // as 10 instead of 8, also ends up here.
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults Decode starts from, without touching any stream; pos is dropped
        /// to null, not cleared in place.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0;
            this.typeId = 0;
            this.pos = null;
        }
    }

    /// <summary>
    /// The attribute names CancelWonderRegisterAck as the response type paired with this request.
    /// </summary>
    [ResponseType("CancelWonderRegisterAck")]
    public sealed class CancelWonderRegisterReq : IRequest
    {
        /// <summary>
        /// 玩家ID
        /// </summary>
        public long playerID { get; set; }

        /// <summary>
        /// 家园唯一id
        /// </summary>
        public long unitID { get; set; }

        /// <summary>
        /// 联盟ID
        /// </summary>
        public long unionID { get; set; }

        /// <summary>
        /// 城堡类型
        /// </summary>
        public int typeID { get; set; }

        /// <summary>
        /// SeaAreaFlag.None is the default and is not sent; any other value travels as its integer
        /// under tag 48, which is field 6 as a varint.
        /// </summary>
        public SeaAreaFlag seaArea { get; set; }

        /// <summary>
        /// Fields are written in field-number order 1, 2, 3, 4, 6, and each is skipped when at its
        /// default, so an all-default request encodes to zero bytes.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }

            if (this.unitID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.unitID);
            }

            if (this.unionID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.unionID);
            }

            if (this.typeID != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(this.typeID);
            }

            if (this.seaArea != SeaAreaFlag.None)
            {
                writer.WriteTag(48);
                writer.WriteEnum((int)this.seaArea);
            }
        }

        /// <summary>
        /// Same reset-then-read pattern. After decoding, a zero playerID, unitID or unionID cannot
        /// be told apart from a field that was never sent.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0;
            this.unitID = 0;
            this.unionID = 0;
            this.typeID = 0;
            this.seaArea = SeaAreaFlag.None;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.playerID = reader.ReadInt64();
                        break;
                    case 16:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 24:
                        this.unionID = reader.ReadInt64();
                        break;
                    case 32:
                        this.typeID = reader.ReadInt32();
                        break;
                    case 48:
                        // The int from ReadEnum is cast directly. A number with no named
                        // SeaAreaFlag member is kept as that value rather than rejected.
                        this.seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Leaves the request in the same state a fresh Decode starts from, so it can be refilled
        /// and sent again.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0;
            this.unitID = 0;
            this.unionID = 0;
            this.typeID = 0;
            this.seaArea = SeaAreaFlag.None;
        }
    }

    /// <summary>
    /// The response type named by CancelWonderRegisterReq's attribute, returning the error code as
    /// field 1004 and the unit id as field 1.
    /// </summary>
    public sealed class CancelWonderRegisterAck : IResponse
    {
        public int errCode { get; set; }

        public long unitID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (this.unitID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }
        }

        /// <summary>
        /// Matched tags use continue to go straight to the next ReadTag. Only tags that match no
        /// case fall out of the switch to SkipLastField, so the result is the same as the
        /// default-branch form used by the other classes.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unitID = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.unitID = reader.ReadInt64();
                        continue;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        continue;
                }

                // Reached only by tags that no case matched, including tag 8 or 8032 numbers sent
                // with another wire type.
                reader.SkipLastField();
            }
        }

        public void Reset()
        {
            this.errCode = 0;
            this.unitID = 0;
        }
    }

    /// <summary>
    /// 移除联盟排行榜积分
    /// </summary>
    public sealed class RemoveUnionRankScoreNtf : IMessage
    {
        /// <summary>
        /// rankType is field 1, an int32 varint, and rankId is field 2, an int64 varint; each is
        /// omitted when zero.
        /// </summary>
        public int rankType { get; set; }

        public long rankId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.rankType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.rankType);
            }

            if (this.rankId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.rankId);
            }
        }

        /// <summary>
        /// Example: input of tag 8 with value 3, then tag 16 with value 42, decodes to rankType 3
        /// and rankId 42. If only tag 16 is present, rankType stays 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.rankType = 0;
            this.rankId = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.rankType = reader.ReadInt32();
                        break;
                    case 16:
                        this.rankId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears both fields so the instance can be reused without decoding.
        /// </summary>
        public void Reset()
        {
            this.rankType = 0;
            this.rankId = 0;
        }
    }

    /// <summary>
    /// Boss报名广播
    /// </summary>
    public sealed class WonderSignUpNtf : IMessage
    {
        /// <summary>
        /// Field 1, an int64 varint, left out when 0.
        /// </summary>
        public long wonderId { get; set; }

        /// <summary>
        /// Field 2 in this message, while CancelWonderRegisterReq carries its seaArea as field 6;
        /// each class keeps its own numbering, so tags must match per class.
        /// </summary>
        public SeaAreaFlag seaArea { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.wonderId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.wonderId);
            }

            if (this.seaArea != SeaAreaFlag.None)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.seaArea);
            }
        }

        /// <summary>
        /// Resets wonderId to 0 and seaArea to None before reading, so a message with neither tag
        /// decodes to those defaults.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.wonderId = 0;
            this.seaArea = SeaAreaFlag.None;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.wonderId = reader.ReadInt64();
                        break;
                    case 16:
                        // As elsewhere, the enum is cast from the raw int without a range check.
                        this.seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same two defaults that Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.wonderId = 0;
            this.seaArea = SeaAreaFlag.None;
        }
    }

    /// <summary>
    /// Boss报名完成广播
    /// </summary>
    public sealed class WonderSignUpFinishNtf : IMessage
    {
        /// <summary>
        /// The only field, field 1 as an int64 varint; 0 is not written.
        /// </summary>
        public long wonderId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.wonderId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.wonderId);
            }
        }

        /// <summary>
        /// With a single known field, an if replaces the switch: tag 8 fills wonderId and every
        /// other tag is skipped. An empty input leaves wonderId at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.wonderId = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field != 8)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.wonderId = reader.ReadInt64();
                }
            }
        }

        /// <summary>
        /// Sets wonderId back to 0, the same state an empty decode produces.
        /// </summary>
        public void Reset()
        {
            this.wonderId = 0;
        }
    }

    /// <summary>
    /// boss战开启广播
    /// </summary>
    public sealed class WonderBattleStartNtf : IMessage
    {
        /// <summary>
        /// 战斗详细信息
        /// </summary>
        public WonderBattleInfo battleInfo { get; set; }

        /// <summary>
        /// Field 2 as a varint enum, sent only when not None.
        /// </summary>
        public SeaAreaFlag seaArea { get; set; }

        /// <summary>
        /// battleInfo goes out under tag 10, field 1 length-delimited, with its own Encode writing
        /// inside the frame; seaArea follows as field 2. A null battleInfo writes nothing for field
        /// 1.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.battleInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                this.battleInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }

            if (this.seaArea != SeaAreaFlag.None)
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)this.seaArea);
            }
        }

        public void Decode(CodedInputStream reader)
        {
            this.battleInfo = null;
            this.seaArea = SeaAreaFlag.None;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 10:
                        // A new WonderBattleInfo is created for each tag 10, so a repeated field 1
                        // replaces the earlier object, and if ReadMessageStart fails the property
                        // holds an empty object rather than null.
                        this.battleInfo = new WonderBattleInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.battleInfo.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 16:
                        this.seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Drops battleInfo to null rather than resetting the nested object, so any reference held
        /// elsewhere keeps its contents.
        /// </summary>
        public void Reset()
        {
            this.battleInfo = null;
            this.seaArea = SeaAreaFlag.None;
        }
    }

    /// <summary>
    /// boss占领完成通知
    /// </summary>
    public sealed class WonderOccupyFinishNtf : IMessage
    {
        /// <summary>
        /// Field 1 as an int64 varint, omitted when 0.
        /// </summary>
        public long wonderId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.wonderId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.wonderId);
            }
        }

        /// <summary>
        /// Tag 8 sets wonderId; all other tags, including field 1 with a non-varint wire type, are
        /// skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.wonderId = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field != 8)
                {
                    reader.SkipLastField();
                }
                else
                {
                    this.wonderId = reader.ReadInt64();
                }
            }
        }

        public void Reset()
        {
            this.wonderId = 0;
        }
    }

    /// <summary>
    /// boss战结束通知
    /// </summary>
    public sealed class WonderBattleFinishNtf : IMessage
    {
        /// <summary>
        /// wonderId, occupyUnionId, wonderTypeId and seaArea are fields 1 to 4 in that order, all
        /// varints.
        /// </summary>
        public long wonderId { get; set; }

        /// <summary>
        /// An occupyUnionId of 0 is not written and decodes back as 0.
        /// </summary>
        public long occupyUnionId { get; set; }

        public int wonderTypeId { get; set; }

        public SeaAreaFlag seaArea { get; set; }

        /// <summary>
        /// Each field is written only when it differs from its default, so a message with just
        /// wonderId set encodes to tag 8 and its value alone.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.wonderId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.wonderId);
            }

            if (this.occupyUnionId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.occupyUnionId);
            }

            if (this.wonderTypeId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(this.wonderTypeId);
            }

            if (this.seaArea != SeaAreaFlag.None)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)this.seaArea);
            }
        }

        /// <summary>
        /// Resets all four fields first; unknown tags fall to the default branch and are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.wonderId = 0;
            this.occupyUnionId = 0;
            this.wonderTypeId = 0;
            this.seaArea = SeaAreaFlag.None;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.wonderId = reader.ReadInt64();
                        break;
                    case 16:
                        this.occupyUnionId = reader.ReadInt64();
                        break;
                    case 24:
                        this.wonderTypeId = reader.ReadInt32();
                        break;
                    case 32:
                        this.seaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the four defaults that Decode also starts from.
        /// </summary>
        public void Reset()
        {
            this.wonderId = 0;
            this.occupyUnionId = 0;
            this.wonderTypeId = 0;
            this.seaArea = SeaAreaFlag.None;
        }
    }

    /// <summary>
    /// unitID (tag 8) and battleInfo (tag 10) both use field number 1 and differ only in wire type,
    /// 0 versus 2. Decode switches on the whole tag, so each reaches its own case.
    /// </summary>
    public sealed class UpdateUnionWonderBattleInfoNtf : IMessage
    {
        public long unitID { get; set; }

        public WonderBattleInfo battleInfo { get; set; }

        /// <summary>
        /// The unit id is written first as a varint, then the nested battle info inside its own
        /// frame when non-null.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.unitID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unitID);
            }

            if (this.battleInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                this.battleInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Both fields are reset so that an input carrying only one of them leaves the other at 0
        /// or null.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unitID = 0;
            this.battleInfo = null;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.unitID = reader.ReadInt64();
                        break;
                    case 10:
                        // A fresh object per tag 10; if ReadMessageStart returns false the
                        // property is an empty WonderBattleInfo, not null.
                        this.battleInfo = new WonderBattleInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.battleInfo.Decode(reader);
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
        /// Sets unitID to 0 and drops battleInfo to null.
        /// </summary>
        public void Reset()
        {
            this.unitID = 0;
            this.battleInfo = null;
        }
    }

    /// <summary>
    /// Same shape as UpdateUnionWonderBattleInfoNtf, with activityID in place of unitID: tag 8 for
    /// the id and tag 10 for the nested battle info, both on field number 1.
    /// </summary>
    public sealed class UpdateKvkTempleBattleInfoNtf : IMessage
    {
        public long activityID { get; set; }

        public WonderBattleInfo battleInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.activityID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.activityID);
            }

            if (this.battleInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                this.battleInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Resets both fields, then fills them by tag; unknown tags are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.activityID = 0;
            this.battleInfo = null;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.activityID = reader.ReadInt64();
                        break;
                    case 10:
                        // The nested object is allocated before the frame is opened, so a failed
                        // ReadMessageStart still leaves a non-null, empty WonderBattleInfo.
                        this.battleInfo = new WonderBattleInfo();
                        if (reader.ReadMessageStart())
                        {
                            this.battleInfo.Decode(reader);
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
        /// Sets activityID to 0 and drops battleInfo to null.
        /// </summary>
        public void Reset()
        {
            this.activityID = 0;
            this.battleInfo = null;
        }
    }

    public sealed class UpdateUnionSignUpWonderIdsNtf : IMessage
    {
        /// <summary>
        /// The list is created once and the setter is private, so it is never replaced; callers
        /// fill it in place and Decode and Reset only clear it.
        /// </summary>
        public List<long> signUpWonderIds { get; private set; } = new List<long>();

        /// <summary>
        /// Unlike the scalar fields, the list is written unconditionally: tag 10 and its frame go
        /// out even when the list is empty. The ids are written back to back inside that one frame
        /// as packed int64 values.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var _item0 in this.signUpWonderIds)
            {
                writer.WriteInt64(_item0);
            }

            writer.WriteMessageEnd();
        }

        public void Decode(CodedInputStream reader)
        {
            // Clearing first drops ids from a previous decode. Within one message, several tag-10
            // frames all append to the same list, so their ids are concatenated in arrival order.
            this.signUpWonderIds.Clear();
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 10)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Reads int64 values until the frame's limit is reached. Example: a frame
                        // holding 5, 7 and 9 adds three ids in that order, and an empty frame adds
                        // none.
                        while (!reader.ReachedLimit)
                        {
                            var _item0 = reader.ReadInt64();
                            this.signUpWonderIds.Add(_item0);
                        }

                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        /// <summary>
        /// Empties the list but keeps the same List instance.
        /// </summary>
        public void Reset()
        {
            this.signUpWonderIds.Clear();
        }
    }

    public sealed class UpdatePlayerSummaryUnionInfoNtf : IMessage
    {
        /// <summary>
        /// Null means no union info, and a null value is not written.
        /// </summary>
        public PlayerSummaryUnionInfo unionInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.unionInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                this.unionInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Tag 10 creates a new PlayerSummaryUnionInfo and decodes it inside its frame; any other
        /// tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unionInfo = null;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 10)
                {
                    this.unionInfo = new PlayerSummaryUnionInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.unionInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        /// <summary>
        /// Drops unionInfo to null, the same state an empty decode produces.
        /// </summary>
        public void Reset()
        {
            this.unionInfo = null;
        }
    }

    /// <summary>
    /// 联盟概述信息更新通知
    /// </summary>
    public sealed class UpdateUnionSummaryInfoNtf : IMessage
    {
        /// <summary>
        /// Written under tag 10, field 1 length-delimited, only when non-null.
        /// </summary>
        public UnionSummaryUnionInfo unionInfo { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.unionInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                this.unionInfo?.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Same single-nested-field pattern as UpdatePlayerSummaryUnionInfoNtf, here creating an
        /// UnionSummaryUnionInfo.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unionInfo = null;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 10)
                {
                    this.unionInfo = new UnionSummaryUnionInfo();
                    if (reader.ReadMessageStart())
                    {
                        this.unionInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        /// <summary>
        /// Drops unionInfo to null.
        /// </summary>
        public void Reset()
        {
            this.unionInfo = null;
        }
    }

    public sealed class UpdatePlayerDescUnionInfoNtf : IMessage
    {
        /// <summary>
        /// 联盟详情
        /// </summary>
        public string desc { get; set; } = "";

        /// <summary>
        /// Both null and "" are left out of the stream, so a null desc decodes back as "" and never
        /// as null.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.desc))
            {
                writer.WriteTag(10);
                writer.WriteString(this.desc);
            }
        }

        /// <summary>
        /// Tag 10 is field 1 with the length-delimited wire type used for strings; a later tag 10
        /// replaces an earlier one.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.desc = "";
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 10)
                {
                    this.desc = reader.ReadString();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        /// <summary>
        /// Restores "", the same value the property starts with.
        /// </summary>
        public void Reset()
        {
            this.desc = "";
        }
    }

    public sealed class UpdatePlayerManifestoUnionInfoNtf : IMessage
    {
        /// <summary>
        /// Same rules as desc: null or empty is not sent, and decoding yields "" when the tag is
        /// absent.
        /// </summary>
        public string manifesto { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(this.manifesto))
            {
                writer.WriteTag(10);
                writer.WriteString(this.manifesto);
            }
        }

        /// <summary>
        /// Tag 10 reads the string; any other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.manifesto = "";
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 10)
                {
                    this.manifesto = reader.ReadString();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            this.manifesto = "";
        }
    }

    public sealed class UpdatePlayerJoinConditionUnionInfoNtf : IMessage
    {
        /// <summary>
        /// Only true is written, as tag 8, field 1 varint; false is the absent default.
        /// </summary>
        public bool needApply { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.needApply != false)
            {
                writer.WriteTag(8);
                writer.WriteBool(this.needApply);
            }
        }

        /// <summary>
        /// needApply starts false and becomes whatever ReadBool returns for tag 8.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.needApply = false;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 8)
                {
                    this.needApply = reader.ReadBool();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            this.needApply = false;
        }
    }

    /// <summary>
    /// Carries one int32 as field 1; 0 is not written.
    /// </summary>
    public sealed class UpdatePlayerLimitLvUnionInfoNtf : IMessage
    {
        public int limitLv { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.limitLv != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.limitLv);
            }
        }

        /// <summary>
        /// Tag 8 sets limitLv; a negative int32 is still read as written.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.limitLv = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 8)
                {
                    this.limitLv = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            this.limitLv = 0;
        }
    }

    /// <summary>
    /// The attribute names UpdatePlayerUnionInfoAck as the response type paired with this request.
    /// </summary>
    [ResponseType("UpdatePlayerUnionInfoAck")]
    public sealed class UpdatePlayerUnionInfoReq : IRequest
    {
        public long unionID { get; set; }

        /// <summary>
        /// Sends only the union id as field 1; a 0 id produces an empty message.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.unionID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }
        }

        /// <summary>
        /// Tag 8 sets unionID; any other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unionID = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 8)
                {
                    this.unionID = reader.ReadInt64();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            this.unionID = 0;
        }
    }

    /// <summary>
    /// Response with errCode under field 1004 and unionID under field 1, the same layout as
    /// CancelWonderRegisterAck with unionID in place of unitID.
    /// </summary>
    public sealed class UpdatePlayerUnionInfoAck : IResponse
    {
        public int errCode { get; set; }

        public long unionID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(this.errCode);
            }

            if (this.unionID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }
        }

        /// <summary>
        /// Uses the same continue-based switch as CancelWonderRegisterAck: matched tags skip the
        /// trailing SkipLastField and unmatched tags reach it.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.errCode = 0;
            this.unionID = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.unionID = reader.ReadInt64();
                        continue;
                    case 8032:
                        this.errCode = reader.ReadInt32();
                        continue;
                }

                reader.SkipLastField();
            }
        }

        /// <summary>
        /// Sets both fields to 0, the state Decode also starts from.
        /// </summary>
        public void Reset()
        {
            this.errCode = 0;
            this.unionID = 0;
        }
    }

    public sealed class UpdatePlayerJoinUnionNtf : IMessage
    {
        public long unionID { get; set; }

        /// <summary>
        /// 是否是邀请加入
        /// </summary>
        public bool isInvite { get; set; }

        /// <summary>
        /// Field 3 as a varint bool, sent only when true.
        /// </summary>
        public bool isForce { get; set; }

        /// <summary>
        /// Example: unionID 12, isInvite false and isForce true writes tag 8 with 12 and tag 24
        /// with true. isInvite is left out, and Decode restores it to false.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (this.unionID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.unionID);
            }

            if (this.isInvite != false)
            {
                writer.WriteTag(16);
                writer.WriteBool(this.isInvite);
            }

            if (this.isForce != false)
            {
                writer.WriteTag(24);
                writer.WriteBool(this.isForce);
            }
        }

        /// <summary>
        /// All three fields are reset first, so each flag reads as false unless its tag is present
        /// with a true value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.unionID = 0;
            this.isInvite = false;
            this.isForce = false;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.unionID = reader.ReadInt64();
                        break;
                    case 16:
                        this.isInvite = reader.ReadBool();
                        break;
                    case 24:
                        this.isForce = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets unionID to 0 and both flags to false.
        /// </summary>
        public void Reset()
        {
            this.unionID = 0;
            this.isInvite = false;
            this.isForce = false;
        }
    }

    public sealed class UpdatePlayerRemoveUnionNtf : IMessage
    {
        /// <summary>
        /// Field 1 as an int64 varint; 0 is not written.
        /// </summary>
        public long time { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.time != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.time);
            }
        }

        /// <summary>
        /// Tag 8 sets time; any other tag is skipped and an empty input leaves time at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.time = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                if (field == 8)
                {
                    this.time = reader.ReadInt64();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
        }

        public void Reset()
        {
            this.time = 0;
        }
    }

    public sealed class UpdateUnionMemberInfoNtf : IMessage
    {
        /// <summary>
        /// 联盟成员数量
        /// </summary>
        public int num { get; set; }

        /// <summary>
        /// Field 2, an int32 varint; like num, a 0 value is omitted and reads back as 0.
        /// </summary>
        public int maxNum { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.num != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(this.num);
            }

            if (this.maxNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.maxNum);
            }
        }

        /// <summary>
        /// Example: tag 8 with 30 and tag 16 with 50 decode to num 30 and maxNum 50. A message with
        /// neither tag gives 0 for both.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.num = 0;
            this.maxNum = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.num = reader.ReadInt32();
                        break;
                    case 16:
                        this.maxNum = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.num = 0;
            this.maxNum = 0;
        }
    }

    public sealed class UpdateUnionPlayerPowerNtf : IMessage
    {
        /// <summary>
        /// playerID is field 1 and power is field 2, both int64 varints.
        /// </summary>
        public long playerID { get; set; }

        public long power { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }

            if (this.power != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.power);
            }
        }

        /// <summary>
        /// Both fields reset to 0 before reading, then filled by tag.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0;
            this.power = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.playerID = reader.ReadInt64();
                        break;
                    case 16:
                        this.power = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.playerID = 0;
            this.power = 0;
        }
    }

    public sealed class UpdateUnionPlayerTotalPayMoneyNtf : IMessage
    {
        /// <summary>
        /// playerID is field 1 and totalPayMoney is field 2, both int64 varints omitted when 0.
        /// </summary>
        public long playerID { get; set; }

        public long totalPayMoney { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }

            if (this.totalPayMoney != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(this.totalPayMoney);
            }
        }

        /// <summary>
        /// Same two-field int64 pattern as UpdateUnionPlayerPowerNtf.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0;
            this.totalPayMoney = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.playerID = reader.ReadInt64();
                        break;
                    case 16:
                        this.totalPayMoney = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            this.playerID = 0;
            this.totalPayMoney = 0;
        }
    }

    public sealed class UpdateUnionPlayerNameNtf : IMessage
    {
        public long playerID { get; set; }

        /// <summary>
        /// Field 2 as a string: tag 18 = 2 &lt;&lt; 3 | 2, the length-delimited wire type.
        /// </summary>
        public string playerName { get; set; } = "";

        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }

            if (!string.IsNullOrEmpty(this.playerName))
            {
                writer.WriteTag(18);
                writer.WriteString(this.playerName);
            }
        }

        /// <summary>
        /// playerID is read from tag 8 and playerName from tag 18; playerName is "" when absent.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0;
            this.playerName = "";
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.playerID = reader.ReadInt64();
                        break;
                    case 18:
                        this.playerName = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets playerID to 0 and playerName to "", matching the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0;
            this.playerName = "";
        }
    }

    public sealed class UpdateUnionPlayerCrossNtf : IMessage
    {
        public long playerID { get; set; }

        /// <summary>
        /// crossServerID is field 2 as an int32 varint, and crossSceneID is field 3 as an int64
        /// varint.
        /// </summary>
        public int crossServerID { get; set; }

        public long crossSceneID { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (this.playerID != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(this.playerID);
            }

            if (this.crossServerID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(this.crossServerID);
            }

            if (this.crossSceneID != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(this.crossSceneID);
            }
        }

        /// <summary>
        /// All three fields reset first, so an input naming only the player leaves both cross ids
        /// at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            this.playerID = 0;
            this.crossServerID = 0;
            this.crossSceneID = 0;
            uint field;
            while ((field = reader.ReadTag()) != 0)
            {
                switch (field)
                {
                    case 8:
                        this.playerID = reader.ReadInt64();
                        break;
                    case 16:
                        this.crossServerID = reader.ReadInt32();
                        break;
                    case 24:
                        this.crossSceneID = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets all three ids to 0.
        /// </summary>
        public void Reset()
        {
            this.playerID = 0;
            this.crossServerID = 0;
            this.crossSceneID = 0;
        }
    }
}
