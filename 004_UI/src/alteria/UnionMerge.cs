/*
 * Serializes and deserializes the messages of a union-merge vote activity: requests, their
 * replies, server notifications, and a reply listing online player ids. Each class's Encode writes
 * only fields that differ from their default, as protobuf-style tagged fields. Its Decode first
 * restores every field to its default, then reads tags until ReadTag yields 0, dispatching on the
 * full tag value and skipping any tag it does not know. Nested vote-info objects are written and
 * read by their own Encode and Decode, between WriteMessageStart/WriteMessageEnd and
 * ReadMessageStart/ReadMessageEnd. Every request class names its reply class through ResponseType,
 * and every reply class carries an error code at tag 8032.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;
using alteria;

namespace alteria
{
    /// <summary>
    /// Reply holding an error code and a list of player ids. The ids travel as one length-delimited
    /// block of back-to-back varints under a single tag, not as one tag per id.
    /// </summary>
    public sealed class PullUnionOnlineMembersAck: IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// The private setter keeps this one list instance for the object's lifetime, because
        /// Decode and Reset clear it in place instead of replacing it. A caller that holds this
        /// reference therefore sees the ids from the latest decode.
        /// </summary>
        public List<long> onlinePlayerIds { get; private set; } = new List<long>();

        /// <summary>
        /// The error code is written only when it is nonzero. The id block, in contrast, is written
        /// on every call.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Tag 10 is field 1 shifted left by three, OR wire type 2 (length-delimited): 1<<3|2 =
            // 10. It is emitted even for an empty list, producing the tag and an empty block.
            // Decoding that adds no ids, because the read loop finds the limit at once or never
            // starts.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // No per-item tag is written, so the reader can only tell where the ids end from the
            // length of the enclosing block.
            foreach (var item in onlinePlayerIds)
            {
                writer.WriteInt64(item);
            }
            writer.WriteMessageEnd();
        }

        /// <summary>
        /// Clearing first matters when an instance is reused for several messages. Without it, ids
        /// from an earlier message would stay in the list, and an error code absent from the new
        /// input would keep its old value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            onlinePlayerIds.Clear();
            uint tag;
            // The loop stops when ReadTag returns 0, so fields may arrive in any order. The switch
            // matches the whole tag, field number and wire type together.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 10:
                    if (reader.ReadMessageStart())
                    {
                    // Reads varints until the block's limit is reached. For example, a block
                    // holding three encoded ids yields three Add calls, in the order they were
                    // written.
                    while (!reader.ReachedLimit)
                    {
                        long item = reader.ReadInt64();
                        onlinePlayerIds.Add(item);
                    }
                    reader.ReadMessageEnd(false);
                    }
                    break;
                // 8032 is field 1004 with wire type 0 (varint): 1004<<3|0 = 8032. The same tag is
                // used for the error code by every reply class below.
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                // An unknown tag is skipped rather than ending the loop, so a sender with extra
                // fields still decodes here. The fields this class knows are read normally.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Leaves the object in the same state Decode starts from: error code 0 and the same list
        /// instance, now empty.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            onlinePlayerIds.Clear();
        }
    }

    /// <summary>
    /// Ties this request to its reply class by name. nameof keeps the string in step if
    /// UnionMergeActivityInviteAck is renamed.
    /// </summary>
    [ResponseType(nameof(UnionMergeActivityInviteAck))]
    public sealed class UnionMergeActivityInviteReq: IRequest
    {
        public long unionId { get; set; }
        /// <summary>
        /// Null means "not sent": Encode omits tag 18 entirely. A decoded message that carried tag
        /// 18 gets a fresh non-null instance.
        /// </summary>
        public MergeVoteUnionInfo inviteUnionInfo { get; set; }
        public MergeVoteUnionInfo beInviteUnionInfo { get; set; }
        /// <summary>
        /// Defaulting to "" rather than null makes Decode's reset and a never-set property look the
        /// same. A caller-assigned null still encodes to nothing because Encode tests
        /// IsNullOrEmpty, and it decodes back as "".
        /// </summary>
        public string playerName { get; set; } = "";
        public string unionShowName { get; set; } = "";
        public int activityNum { get; set; }
        public int maxNum { get; set; }      

        /// <summary>
        /// Writes fields in ascending field number and skips any value equal to its default (0,
        /// null or empty string). A receiver therefore cannot tell a field set to its default from
        /// one never set.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            if (inviteUnionInfo != null)
            {
                // Tag 18 is field 2, length-delimited (2<<3|2). The nested object's bytes are
                // framed by the start/end calls, and tag 26 below frames field 3 the same way.
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (inviteUnionInfo != null)
                {
                    inviteUnionInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (beInviteUnionInfo != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (beInviteUnionInfo != null)
                {
                    beInviteUnionInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Tags 34 and 42 are fields 4 and 5 with wire type 2, as strings are length-delimited.
            if (!string.IsNullOrEmpty(playerName))
            {
                writer.WriteTag(34);
                writer.WriteString(playerName);
            }
            if (!string.IsNullOrEmpty(unionShowName))
            {
                writer.WriteTag(42);
                writer.WriteString(unionShowName);
            }
            if (activityNum != 0)
            {
                // Tags 48 and 56 are fields 6 and 7 as varints (6<<3 = 48, 7<<3 = 56). A 0 in
                // either count is not sent, and decodes as 0.
                writer.WriteTag(48);
                writer.WriteInt32(activityNum);
            }
            if (maxNum != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(maxNum);
            }
        }

        /// <summary>
        /// Every one of the seven fields is reset before reading. A field absent from the input
        /// therefore ends at its default instead of keeping a value from an earlier decode of this
        /// instance.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionId = 0;
            inviteUnionInfo = null;
            beInviteUnionInfo = null;
            playerName = "";
            unionShowName = "";
            activityNum = 0;
            maxNum = 0;    
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    unionId = reader.ReadInt64();
                    break;
                case 18:
                    // The object is created before ReadMessageStart is checked. If that call
                    // returns false, the property holds a fresh, never-decoded MergeVoteUnionInfo
                    // rather than null.
                    inviteUnionInfo = new MergeVoteUnionInfo();
                    if (reader.ReadMessageStart())
                    {
                        inviteUnionInfo.Decode(reader);
                        // ReadMessageEnd runs only after the nested Decode returns, closing the
                        // block that ReadMessageStart opened. Code between the two calls must not
                        // read past the nested object.
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 26:
                    beInviteUnionInfo = new MergeVoteUnionInfo();
                    if (reader.ReadMessageStart())
                    {
                        beInviteUnionInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 34:
                    playerName = reader.ReadString();
                    break;
                case 42:
                    unionShowName = reader.ReadString();
                    break;
                case 48:
                    activityNum = reader.ReadInt32();
                    break;
                case 56:
                    maxNum = reader.ReadInt32();
                    break;
                // Skipping keeps the stream aligned on the next tag when the sender has fields
                // this class does not list.
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults as the start of Decode, so a reset object encodes to zero bytes.
        /// </summary>
        public void Reset()
        {
            unionId = 0;
            inviteUnionInfo = null;
            beInviteUnionInfo = null;
            playerName = "";
            unionShowName = "";
            activityNum = 0;
            maxNum = 0;    
        }
    }
    /// <summary>
    /// Reply to the invite request: an error code and an optional nested vote info at field 1 (tag
    /// 10).
    /// </summary>
    public sealed class UnionMergeActivityInviteAck: IResponse
    {
        public int errCode { get; set; }
        public UnionMergeActivityVoteInfo unionMergeActivityVoteInfo { get; set; }
        /// <summary>
        /// The error code is written before the vote info even though its field number is larger.
        /// Decode accepts either order because it switches on each tag as it arrives.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (unionMergeActivityVoteInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (unionMergeActivityVoteInfo != null)
                {
                    unionMergeActivityVoteInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            unionMergeActivityVoteInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 10:
                    // As in the request, a tag-10 entry always leaves a non-null object here, even
                    // when ReadMessageStart returns false.
                    unionMergeActivityVoteInfo = new UnionMergeActivityVoteInfo();
                    if (reader.ReadMessageStart())
                    {
                        unionMergeActivityVoteInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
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

        /// <summary>
        /// Nulls the vote info rather than resetting it, so no object is kept across a reset.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            unionMergeActivityVoteInfo = null;
        }
    }

    /// <summary>
    /// Refusal request carrying two union ids, a player id and an activity id as varint fields 1–4,
    /// plus a player name as string field 5.
    /// </summary>
    [ResponseType(nameof(UnionMergeActivityRefuseInviteAck))]
    public sealed class UnionMergeActivityRefuseInviteReq: IRequest
    {
        public long inviteUnionId { get; set; }
        public long beInviteUnionId { get; set; }
        public long playerId { get; set; }
        public long activityId { get; set; }
        public string playerName { get; set; } = "";

        /// <summary>
        /// Each 64-bit id is omitted when 0. A request built with only some ids set therefore
        /// encodes just those fields, and the rest decode as 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (inviteUnionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(inviteUnionId);
            }
            if (beInviteUnionId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(beInviteUnionId);
            }
            if (playerId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(playerId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(activityId);
            }
            if (!string.IsNullOrEmpty(playerName))
            {
                // Tag 42 is field 5, length-delimited (5<<3|2). Field numbers 1–4 use tags 8, 16,
                // 24 and 32.
                writer.WriteTag(42);
                writer.WriteString(playerName);
            }
        }

        /// <summary>
        /// All five fields return to their defaults first, so a partially filled input never mixes
        /// with values from an earlier decode.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
            playerId = 0;
            activityId = 0;
            playerName = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    inviteUnionId = reader.ReadInt64();
                    break;
                case 16:
                    beInviteUnionId = reader.ReadInt64();
                    break;
                case 24:
                    playerId = reader.ReadInt64();
                    break;
                case 32:
                    activityId = reader.ReadInt64();
                    break;
                case 42:
                    playerName = reader.ReadString();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Matches the reset at the top of Decode.
        /// </summary>
        public void Reset()
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
            playerId = 0;
            activityId = 0;
            playerName = "";
        }
    }
    /// <summary>
    /// Reply holding only an error code. An errCode of 0 encodes to zero bytes, and decoding zero
    /// bytes leaves errCode at 0.
    /// </summary>
    public sealed class UnionMergeActivityRefuseInviteAck: IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// With a single known tag, any other tag in the input is skipped and errCode alone is
        /// read.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Reset and a fresh decode of empty input give the same state.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
        }
    }

    /// <summary>
    /// Acceptance request with the same four ids, at the same field numbers 1–4, as the refusal
    /// request, but with no player name.
    /// </summary>
    [ResponseType(nameof(UnionMergeActivityAgreeInviteAck))]
    public sealed class UnionMergeActivityAgreeInviteReq: IRequest
    {
        public long inviteUnionId { get; set; }
        public long beInviteUnionId { get; set; }
        public long playerId { get; set; }
        public long activityId { get; set; }

        /// <summary>
        /// Fields go out in order 1 to 4, each only when nonzero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (inviteUnionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(inviteUnionId);
            }
            if (beInviteUnionId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(beInviteUnionId);
            }
            if (playerId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(playerId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(activityId);
            }
        }

        /// <summary>
        /// Unknown tags, including a tag 42 that the refusal request would send, fall to the
        /// default branch and are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
            playerId = 0;
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    inviteUnionId = reader.ReadInt64();
                    break;
                case 16:
                    beInviteUnionId = reader.ReadInt64();
                    break;
                case 24:
                    playerId = reader.ReadInt64();
                    break;
                case 32:
                    activityId = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Clears all four ids so the object encodes to nothing.
        /// </summary>
        public void Reset()
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
            playerId = 0;
            activityId = 0;
        }
    }
    /// <summary>
    /// Reply to the acceptance request, laid out like UnionMergeActivityInviteAck: an error code at
    /// 8032 and a nested vote info at tag 10.
    /// </summary>
    public sealed class UnionMergeActivityAgreeInviteAck: IResponse
    {
        public int errCode { get; set; }
        public UnionMergeActivityVoteInfo unionMergeActivityVoteInfo { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // The vote info block is written only when the property is non-null. A reply carrying
            // just an error code holds tag 8032 alone.
            if (unionMergeActivityVoteInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (unionMergeActivityVoteInfo != null)
                {
                    unionMergeActivityVoteInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Decoding yields a null vote info unless a tag-10 entry appears, and a non-null one
        /// whenever it does.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            unionMergeActivityVoteInfo = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 10:
                    unionMergeActivityVoteInfo = new UnionMergeActivityVoteInfo();
                    if (reader.ReadMessageStart())
                    {
                        unionMergeActivityVoteInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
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

        /// <summary>
        /// Drops the vote info reference and zeroes the error code.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            unionMergeActivityVoteInfo = null;
        }
    }

    /// <summary>
    /// Request for activity data, sending a union id and an activity id as varint fields 1 and 2.
    /// </summary>
    [ResponseType(nameof(PullUnionMergeActivityInfoAck))]
    public sealed class PullUnionMergeActivityInfoReq: IRequest
    {
        public long unionId { get; set; }
        public long activityId { get; set; }

        /// <summary>
        /// Both ids are optional on the wire: a 0 id is simply not written.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(activityId);
            }
        }

        /// <summary>
        /// Both ids start at 0, so an id missing from the input reads as 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionId = 0;
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    unionId = reader.ReadInt64();
                    break;
                case 16:
                    activityId = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            unionId = 0;
            activityId = 0;
        }
    }
    /// <summary>
    /// Reply with an error code, a list of nested vote infos and three scalars. Unlike
    /// PullUnionOnlineMembersAck, each list entry travels as its own tag-10 block rather than
    /// sharing one block.
    /// </summary>
    public sealed class PullUnionMergeActivityInfoAck: IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// The list instance is fixed by the private setter. Decode and Reset clear it in place.
        /// </summary>
        public List<UnionMergeActivityVoteInfo> unionMergeActivityVoteInfos { get; private set; } = new List<UnionMergeActivityVoteInfo>();
        public long activityId { get; set; }
        public int activityNum { get; set; }
        public int maxNum { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Writes one tag and block per entry. A null entry still produces the tag and an empty
            // block, which decodes as a fresh empty UnionMergeActivityVoteInfo, so nulls do not
            // round-trip as nulls.
            foreach (var item in unionMergeActivityVoteInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (item != null)
                {
                    item.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (activityId != 0)
            {
                // Here activityNum and maxNum are fields 3 and 4 (tags 24 and 32). The same names
                // sit at fields 6 and 7 in the invite request, because field numbers are per
                // class.
                writer.WriteTag(16);
                writer.WriteInt64(activityId);
            }
            if (activityNum != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(activityNum);
            }
            if (maxNum != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(maxNum);
            }
        }

        /// <summary>
        /// Resets all five members before reading. The list is cleared, so entries from a previous
        /// decode are not carried over.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            unionMergeActivityVoteInfos.Clear();
            activityId = 0;
            activityNum = 0;
            maxNum = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                case 10:
                    UnionMergeActivityVoteInfo item = null;
                    item = new UnionMergeActivityVoteInfo();
                    if (reader.ReadMessageStart())
                    {
                        item.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    // The item is added whether or not ReadMessageStart succeeded, so the list
                    // gets one entry per tag-10 occurrence, in arrival order. For example, three
                    // tag-10 blocks give three entries.
                    unionMergeActivityVoteInfos.Add(item);
                    break;
                case 16:
                    activityId = reader.ReadInt64();
                    break;
                case 24:
                    activityNum = reader.ReadInt32();
                    break;
                case 32:
                    maxNum = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Clears the list and zeroes the scalars, matching the start of Decode.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            unionMergeActivityVoteInfos.Clear();
            activityId = 0;
            activityNum = 0;
            maxNum = 0;
        }
    }
    /// <summary>
    /// Notification message: it implements IMessage rather than IRequest or IResponse, and carries
    /// no error code. It holds an optional vote info, a delete flag and an activity id.
    /// </summary>
    public sealed class UpdateUnionMergeActivityInfoNtf: IMessage
    {
        public UnionMergeActivityVoteInfo unionMergeActivityVoteInfo { get; set; }
        /// <summary>
        /// Only true is written (tag 16, varint). false is omitted, and an absent tag decodes as
        /// false.
        /// </summary>
        public bool isDelete { get; set; }
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (unionMergeActivityVoteInfo != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (unionMergeActivityVoteInfo != null)
                {
                    unionMergeActivityVoteInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // WriteBool here always receives true, since the branch is skipped for false.
            if (isDelete)
            {
                writer.WriteTag(16);
                writer.WriteBool(isDelete);
            }
            if (activityId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(activityId);
            }
        }

        /// <summary>
        /// The delete flag resets to false, so reusing an instance after a delete notice cannot
        /// leave it set.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionMergeActivityVoteInfo = null;
            isDelete = false;
            activityId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 10:
                    unionMergeActivityVoteInfo = new UnionMergeActivityVoteInfo();
                    if (reader.ReadMessageStart())
                    {
                        unionMergeActivityVoteInfo.Decode(reader);
                        reader.ReadMessageEnd(false);
                    }
                    break;
                case 16:
                    isDelete = reader.ReadBool();
                    break;
                case 24:
                    activityId = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns all three members to the defaults Decode starts from.
        /// </summary>
        public void Reset()
        {
            unionMergeActivityVoteInfo = null;
            isDelete = false;
            activityId = 0;
        }
    }

    /// <summary>
    /// Request sending two union ids as varint fields 1 and 2 (tags 8 and 16).
    /// </summary>
    [ResponseType(nameof(UnionMergeAck))]
    public sealed class UnionMergeReq: IRequest
    {
        public long inviteUnionId { get; set; }
        public long beInviteUnionId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (inviteUnionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(inviteUnionId);
            }
            if (beInviteUnionId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(beInviteUnionId);
            }
        }

        /// <summary>
        /// Each id is reset to 0, then overwritten only if its tag appears.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    inviteUnionId = reader.ReadInt64();
                    break;
                case 16:
                    beInviteUnionId = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
        }
    }
    /// <summary>
    /// Reply holding only an error code at tag 8032, so a zero code encodes to an empty message.
    /// </summary>
    public sealed class UnionMergeAck: IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// Any tag other than 8032 is skipped, leaving errCode untouched.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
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
        }
    }
    /// <summary>
    /// Notification with the same two ids, at the same tags 8 and 16, as UnionMergeReq.
    /// </summary>
    public sealed class UnionMergeCompleteNtf: IMessage
    {
        public long inviteUnionId { get; set; }
        public long beInviteUnionId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (inviteUnionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(inviteUnionId);
            }
            if (beInviteUnionId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(beInviteUnionId);
            }
        }

        /// <summary>
        /// Reads the two ids in whichever order they arrive; any other tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    inviteUnionId = reader.ReadInt64();
                    break;
                case 16:
                    beInviteUnionId = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Zeroes both ids.
        /// </summary>
        public void Reset()
        {
            inviteUnionId = 0;
            beInviteUnionId = 0;
        }
    }

    /// <summary>
    /// Notification giving a union id and two counts, at fields 1–3. The counts are int32 varints,
    /// and 0 is not sent.
    /// </summary>
    public sealed class UpdateUnionActivityNumNtf: IMessage
    {
        public long unionId { get; set; }
        public int activityNum { get; set; }
        public int maxNum { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            if (activityNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(activityNum);
            }
            if (maxNum != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(maxNum);
            }
        }

        /// <summary>
        /// A missing count decodes as 0, the same as an explicit 0 that Encode would have dropped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionId = 0;
            activityNum = 0;
            maxNum = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    unionId = reader.ReadInt64();
                    break;
                case 16:
                    activityNum = reader.ReadInt32();
                    break;
                case 24:
                    maxNum = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the three defaults.
        /// </summary>
        public void Reset()
        {
            unionId = 0;
            activityNum = 0;
            maxNum = 0;
        }
    }

    /// <summary>
    /// Notification with a union id, a player id and two int32 class values (current and previous),
    /// at fields 1–4.
    /// </summary>
    public sealed class UpdateUnionMergeActivityR4AndR5Ntf: IMessage
    {
        public long unionId { get; set; }
        public long playerId { get; set; }
        public int classId { get; set; }
        public int oldClassId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            if (playerId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(playerId);
            }
            // A class value of 0 is never written, so a receiver sees 0 both for "0" and for "not
            // sent".
            if (classId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(classId);
            }
            if (oldClassId != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(oldClassId);
            }
        }

        /// <summary>
        /// All four fields are cleared before reading, so an absent oldClassId reads as 0, not as a
        /// stale value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionId = 0;
            playerId = 0;
            classId = 0;
            oldClassId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    unionId = reader.ReadInt64();
                    break;
                case 16:
                    playerId = reader.ReadInt64();
                    break;
                case 24:
                    classId = reader.ReadInt32();
                    break;
                case 32:
                    oldClassId = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Matches the reset in Decode.
        /// </summary>
        public void Reset()
        {
            unionId = 0;
            playerId = 0;
            classId = 0;
            oldClassId = 0;
        }
    }

    /// <summary>
    /// Notification carrying only a union id at tag 8. An id of 0 encodes to an empty message.
    /// </summary>
    public sealed class UpdateUnionMergeActivityUnionDestroyNtf: IMessage
    {
        public long unionId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
        }

        /// <summary>
        /// Reads the id if tag 8 is present. Anything else is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    unionId = reader.ReadInt64();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        public void Reset()
        {
            unionId = 0;
        }
    }

    /// <summary>
    /// Invite request with a union id, activity id and player id as varint fields 1–3, and a player
    /// name as string field 4 (tag 34).
    /// </summary>
    [ResponseType(nameof(InviteUnionMergeAck))]
    public sealed class InviteUnionMergeReq: IRequest
    {
        public long unionId { get; set; }
        public long activityId { get; set; }
        public long playerId { get; set; }
        public string playerName { get; set; } = "";

        /// <summary>
        /// Fields are written in order 1–4, each only when non-default. An empty or null name is
        /// left out.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (unionId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(unionId);
            }
            if (activityId != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(activityId);
            }
            if (playerId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(playerId);
            }
            if (!string.IsNullOrEmpty(playerName))
            {
                writer.WriteTag(34);
                writer.WriteString(playerName);
            }
        }

        /// <summary>
        /// The name resets to "" rather than null, matching the property's initial value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionId = 0;
            activityId = 0;
            playerId = 0;
            playerName = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8:
                    unionId = reader.ReadInt64();
                    break;
                case 16:
                    activityId = reader.ReadInt64();
                    break;
                case 24:
                    playerId = reader.ReadInt64();
                    break;
                case 34:
                    playerName = reader.ReadString();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Returns the request to the state of a freshly constructed instance.
        /// </summary>
        public void Reset()
        {
            unionId = 0;
            activityId = 0;
            playerId = 0;
            playerName = "";
        }
    }
    /// <summary>
    /// Reply to the invite request, carrying only an error code at tag 8032.
    /// </summary>
    public sealed class InviteUnionMergeAck: IResponse
    {
        public int errCode { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
        }

        /// <summary>
        /// Decoding an empty message leaves errCode at 0. A message holding only unknown tags does
        /// the same, since those are skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                case 8032:
                    errCode = reader.ReadInt32();
                    break;
                default:
                    reader.SkipLastField();
                    break;
                }
            }
        }

        /// <summary>
        /// Zeroes the error code so the instance can be decoded into again.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
        }
    }

}
