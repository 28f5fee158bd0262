/*
 * Defines request, response and notification messages for chat blocking, muting, emotion unlocks,
 * soldier counts, soldier recruitment and soldier curing. Each message can write itself to the
 * library's coded output stream and rebuild itself from a coded input stream. Encode writes a tag
 * and then a value for each field, and it skips any field that holds its default. Decode first
 * resets every field to that default, then loops over incoming tags, dispatches on each one and
 * skips any tag it does not know. Lists go out as one start/end block of bare values, and
 * dictionaries as one block per entry holding a key and a value.
 */
using System.Collections.Generic;
namespace alteria
{
    /// <summary>
    /// Response to a block or unblock action on one target. errCode is written under tag 8032,
    /// action under tag 8 and targetID under tag 16, and each is written only when it differs from
    /// its default.
    /// </summary>
    public sealed class PlayerChatBlockAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        /// <summary>
        /// ChatBlockRm is the default for this field. That value is never written, and a stream
        /// with no tag 8 decodes back to ChatBlockRm.
        /// </summary>
        public ChatBlockAction action { get; set; }

        public long targetID { get; set; }

        /// <summary>
        /// Fields are written in a fixed order, but Decode matches fields by tag, so the order has
        /// no meaning to the reader. Example: errCode 0, action ChatBlockRm and targetID 42 write
        /// only tag 16 followed by 42.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (action != ChatBlockAction.ChatBlockRm)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)action);
            }

            if (targetID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(targetID);
            }
        }

        /// <summary>
        /// Fields are reset before reading so the instance can be reused. Any field absent from the
        /// stream ends at its default instead of keeping a value from an earlier decode.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            action = ChatBlockAction.ChatBlockRm;
            targetID = 0;

            uint tag;
            // The loop stops when ReadTag returns 0. If a tag appears twice, the later value
            // overwrites the earlier one.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        // The cast keeps any integer that arrives, including values with no named
                        // ChatBlockAction member, because C# enum casts do not check range.
                        action = (ChatBlockAction)reader.ReadEnum();
                        break;
                    case 16:
                        targetID = reader.ReadInt64();
                        break;
                    default:
                        // errCode is matched inside the default branch rather than by its own case
                        // label, which gives the same result. Any other unrecognised tag is
                        // skipped, so extra fields from a sender do not stop decoding.
                        if (tag == 8032)
                            errCode = reader.ReadInt32();
                        else
                            reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Sets the same defaults Decode starts from. A reset instance therefore encodes to an
        /// empty body.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            action = ChatBlockAction.ChatBlockRm;
            targetID = 0;
        }
    }

    /// <summary>
    /// Request with no fields. The attribute names PlayerChatBlockInfoListAck as its reply type.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("PlayerChatBlockInfoListAck")]
    public sealed class PlayerChatBlockInfoListReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Writes nothing, so the encoded body of this request is empty.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
        }

        /// <summary>
        /// With no fields declared, every tag that arrives is consumed and discarded. The stream
        /// ends positioned past them.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
        }
    }

    /// <summary>
    /// Response listing player IDs. errCode goes under tag 8032, and the IDs are packed into one
    /// tag-10 block.
    /// </summary>
    public sealed class PlayerChatBlockInfoListAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        /// <summary>
        /// The setter is private, so callers fill the existing list. Decode and Reset clear the
        /// list in place rather than replacing it, so a reference held by a caller stays valid.
        /// </summary>
        public List<long> playerIds { get; private set; } = new List<long>();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            // Unlike the scalar fields, this block is written even when playerIds is empty. An
            // empty list produces a start and an end with nothing between them.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // Each ID is written bare, with no tag per element, and the block boundary alone marks
            // where the list ends. Example: IDs 7 and 9 write tag 10, a start, 7, 9, then an end.
            foreach (var i in playerIds)
            {
                writer.WriteInt64(i);
            }

            writer.WriteMessageEnd();
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            // The list is cleared here because the tag-10 branch appends. Without this, decoding
            // twice into one instance would leave the first list's IDs in front of the second.
            playerIds.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // The list is cleared only once per decode, so several tag-10 blocks in one
                    // stream are concatenated in arrival order.
                    case 10:
                        // The block is read only when ReadMessageStart returns true; otherwise
                        // this tag adds nothing.
                        if (reader.ReadMessageStart())
                        {
                            // Values are read until the reader reaches the block limit. The
                            // element count therefore comes from the block length, not from a
                            // stored count.
                            while (!reader.ReachedLimit)
                            {
                                long val = 0;
                                val = reader.ReadInt64();
                                playerIds.Add(val);
                            }

                            // Pairs with ReadMessageStart and closes the block before the outer
                            // loop reads the next tag.
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        if (tag == 8032)
                            errCode = reader.ReadInt32();
                        else
                            reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Clears the list in place and zeroes errCode. The result encodes as the tag-10 empty
        /// block only.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            playerIds.Clear();
        }
    }

    /// <summary>
    /// Notification with a list of emotion IDs, packed the same way as the player ID list. It has
    /// no errCode and no response pairing.
    /// </summary>
    public sealed class UnlockEmotionNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public List<int> emotionIds { get; private set; } = new List<int>();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // The tag-10 block is written even when the list is empty. Example: IDs 4, 5 and 6
            // produce one block holding three bare Int32 values.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var i in emotionIds)
            {
                writer.WriteInt32(i);
            }

            writer.WriteMessageEnd();
        }

        /// <summary>
        /// The list is cleared once at the start, so repeated tag-10 blocks are appended in the
        /// order they arrive.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            emotionIds.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Int32 values are read until the block limit; the block length alone
                            // decides how many are read.
                            while (!reader.ReachedLimit)
                            {
                                int val = 0;
                                val = reader.ReadInt32();
                                emotionIds.Add(val);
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

        public void Reset()
        {
            emotionIds.Clear();
        }
    }

    /// <summary>
    /// Request to mute or unmute one player, answered by MutePlayerAck. playerId uses tag 8 and
    /// isMute tag 16, the same tags the response uses for those two fields.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("MutePlayerAck")]
    public sealed class MutePlayerReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public long playerId { get; set; }

        public bool isMute { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (playerId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }

            // false is the default. An unmute request for playerId 0 encodes to nothing, and an
            // unmute for playerId 5 writes only tag 8 and 5.
            if (isMute != false)
            {
                writer.WriteTag(16);
                writer.WriteBool(isMute);
            }
        }

        /// <summary>
        /// Both fields are reset first, so a tag missing from the stream yields 0 or false.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            playerId = 0;
            isMute = false;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        playerId = reader.ReadInt64();
                        break;
                    case 16:
                        isMute = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            playerId = 0;
            isMute = false;
        }
    }

    /// <summary>
    /// Response that echoes the player and the mute flag. It adds muteEndTime under tag 24 and
    /// errCode under tag 8032.
    /// </summary>
    public sealed class MutePlayerAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public long playerId { get; set; }

        public bool isMute { get; set; }

        /// <summary>
        /// Carried as a raw long and written only when nonzero. An absent tag 24 decodes as 0.
        /// </summary>
        public long muteEndTime { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (playerId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(playerId);
            }

            if (isMute != false)
            {
                writer.WriteTag(16);
                writer.WriteBool(isMute);
            }

            if (muteEndTime != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt64(muteEndTime);
            }
        }

        /// <summary>
        /// errCode is matched by its own case label here, which decodes the same as the
        /// default-branch check used in PlayerChatBlockAck.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            playerId = 0;
            isMute = false;
            muteEndTime = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        playerId = reader.ReadInt64();
                        break;
                    case 16:
                        isMute = reader.ReadBool();
                        break;
                    case 24:
                        muteEndTime = reader.ReadInt64();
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
            playerId = 0;
            isMute = false;
            muteEndTime = 0;
        }
    }

    /// <summary>
    /// Notification carrying a map from int keys to long values. Each entry is written as its own
    /// tag-10 block.
    /// </summary>
    public sealed class UpdateSoldierGiftNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Dictionary enumeration order is not guaranteed, so entries may be written in a different
        /// order from the one they were added in. Decode does not depend on that order.
        /// </summary>
        public Dictionary<int, long> soldierGifts { get; private set; } = new Dictionary<int, long>();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each entry becomes a separate tag-10 block, with the key under inner tag 8 and the
            // value under inner tag 16, each omitted when zero. Example: {3: 100} writes tag 10, a
            // start, tag 8, 3, tag 16, 100, an end; {0: 0} writes an empty block.
            foreach (KeyValuePair<int, long> kv in soldierGifts)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            soldierGifts.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            // Key and value start at 0, so an inner field that Encode dropped for
                            // being zero decodes back as zero.
                            int key = 0;
                            long val = 0;

                            uint innerTag;
                            // Inner tags are read until ReadTag returns 0, which ends the entry.
                            // Unknown inner tags are skipped, so an entry can carry extra fields
                            // without breaking decoding.
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        val = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Dictionary.Add throws ArgumentException when the key already exists.
                            // A stream holding two entries with the same key therefore stops
                            // decoding at the second one instead of keeping the last value.
                            soldierGifts.Add(key, val);

                            // Closes the entry block opened by ReadMessageStart before the next
                            // outer tag is read.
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
        /// Clears the map in place; an empty map encodes to nothing, because entries are the only
        /// thing written.
        /// </summary>
        public void Reset()
        {
            soldierGifts.Clear();
        }
    }

    /// <summary>
    /// Notification with two int-to-int maps: soldierInfo under outer tag 10 and
    /// hospitalSoldierInfo under outer tag 18. Entries in both maps share one layout and are told
    /// apart only by the outer tag.
    /// </summary>
    public sealed class SoldierInfoSyncNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<int, int> soldierInfo { get; private set; } = new Dictionary<int, int>();

        /// <summary>
        /// Shares the inner key and value layout with soldierInfo. Exchanging the two outer tags in
        /// Encode would put each map's entries into the other map on decode.
        /// </summary>
        public Dictionary<int, int> hospitalSoldierInfo { get; private set; } = new Dictionary<int, int>();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Example: soldierInfo {1: 50} writes tag 10, a start, tag 8, 1, tag 16, 50, an end; a
            // value of 0 would leave only the key inside the block.
            foreach (KeyValuePair<int, int> kv in soldierInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }

                writer.WriteMessageEnd();
            }

            // The second map is written after the first. Decode dispatches on each outer tag, so
            // it also accepts blocks from the two maps interleaved.
            foreach (KeyValuePair<int, int> kv in hospitalSoldierInfo)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both maps are cleared before reading, so entries from an earlier decode cannot mix
            // with the new ones.
            soldierInfo.Clear();
            hospitalSoldierInfo.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;

                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // As with any map here, a repeated key makes Add throw rather than
                            // overwrite.
                            soldierInfo.Add(key, val);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    // Parsed exactly like the tag-10 branch, but the entry is stored in
                    // hospitalSoldierInfo.
                    case 18:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;

                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Same duplicate-key rule as soldierInfo: a second entry with an
                            // existing key throws.
                            hospitalSoldierInfo.Add(key, val);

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
        /// Clears both maps in place, so references held by callers stay valid.
        /// </summary>
        public void Reset()
        {
            soldierInfo.Clear();
            hospitalSoldierInfo.Clear();
        }
    }

    /// <summary>
    /// Request to start recruiting soldiers, answered by StartRecruitSoldierAck. It carries five
    /// scalar fields under tags 8, 16, 24, 32 and 40.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("StartRecruitSoldierAck")]
    public sealed class StartRecruitSoldierReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int soldierId { get; set; }

        public int soldierNum { get; set; }

        public bool useGem { get; set; }

        /// <summary>
        /// isUpgrade uses tag 32 here but tag 48 in StartRecruitSoldierAck, where tag 32 holds
        /// startTime. Tags must be matched within each class, not by field name.
        /// </summary>
        public bool isUpgrade { get; set; }

        /// <summary>
        /// Written under tag 40 here and under tag 56 in the response, where tag 40 holds endTime.
        /// </summary>
        public int lowLevelSoldierId { get; set; }

        /// <summary>
        /// Example: soldierId 101, soldierNum 20, useGem false, isUpgrade true and
        /// lowLevelSoldierId 0 write tag 8 with 101, tag 16 with 20 and tag 32 with true. Decode
        /// restores useGem false and lowLevelSoldierId 0 because their tags are absent.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (soldierId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierId);
            }

            if (soldierNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(soldierNum);
            }

            if (useGem != false)
            {
                writer.WriteTag(24);
                writer.WriteBool(useGem);
            }

            if (isUpgrade != false)
            {
                writer.WriteTag(32);
                writer.WriteBool(isUpgrade);
            }

            if (lowLevelSoldierId != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(lowLevelSoldierId);
            }
        }

        /// <summary>
        /// All five fields are reset first, so a partial stream leaves the missing fields at 0 or
        /// false.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            soldierId = 0;
            soldierNum = 0;
            useGem = false;
            isUpgrade = false;
            lowLevelSoldierId = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierId = reader.ReadInt32();
                        break;
                    case 16:
                        soldierNum = reader.ReadInt32();
                        break;
                    case 24:
                        useGem = reader.ReadBool();
                        break;
                    case 32:
                        isUpgrade = reader.ReadBool();
                        break;
                    case 40:
                        lowLevelSoldierId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Resets to the same defaults Decode uses, which encode to an empty body.
        /// </summary>
        public void Reset()
        {
            soldierId = 0;
            soldierNum = 0;
            useGem = false;
            isUpgrade = false;
            lowLevelSoldierId = 0;
        }
    }

    /// <summary>
    /// Response to a recruit start. It echoes the request fields and adds errCode, startTime and
    /// endTime.
    /// </summary>
    public sealed class StartRecruitSoldierAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public int soldierId { get; set; }

        public int soldierNum { get; set; }

        public bool useGem { get; set; }

        /// <summary>
        /// startTime and endTime are raw longs, each written only when nonzero. A missing tag
        /// decodes as 0.
        /// </summary>
        public long startTime { get; set; }

        public long endTime { get; set; }

        public bool isUpgrade { get; set; }

        public int lowLevelSoldierId { get; set; }

        /// <summary>
        /// Fields are written in tag order 8032, 8, 16, 24, 32, 40, 48, 56, skipping any at
        /// default. Example: a failure with only errCode set writes just tag 8032 and the code.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (soldierId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierId);
            }

            if (soldierNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(soldierNum);
            }

            if (useGem != false)
            {
                writer.WriteTag(24);
                writer.WriteBool(useGem);
            }

            if (startTime != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(startTime);
            }

            if (endTime != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(endTime);
            }

            if (isUpgrade != false)
            {
                writer.WriteTag(48);
                writer.WriteBool(isUpgrade);
            }

            if (lowLevelSoldierId != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(lowLevelSoldierId);
            }
        }

        /// <summary>
        /// Every field is reset before the loop, so an error response carrying only errCode leaves
        /// the other fields at 0 or false.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            soldierId = 0;
            soldierNum = 0;
            useGem = false;
            startTime = 0;
            endTime = 0;
            isUpgrade = false;
            lowLevelSoldierId = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        soldierId = reader.ReadInt32();
                        break;
                    case 16:
                        soldierNum = reader.ReadInt32();
                        break;
                    case 24:
                        useGem = reader.ReadBool();
                        break;
                    case 32:
                        startTime = reader.ReadInt64();
                        break;
                    case 40:
                        endTime = reader.ReadInt64();
                        break;
                    case 48:
                        isUpgrade = reader.ReadBool();
                        break;
                    case 56:
                        lowLevelSoldierId = reader.ReadInt32();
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
            soldierId = 0;
            soldierNum = 0;
            useGem = false;
            startTime = 0;
            endTime = 0;
            isUpgrade = false;
            lowLevelSoldierId = 0;
        }
    }

    /// <summary>
    /// Request to finish a recruitment identified by soldierType, optionally paying with gems. It
    /// is answered by FinishRecruitSoldierAck.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("FinishRecruitSoldierAck")]
    public sealed class FinishRecruitSoldierReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        /// <summary>
        /// Sent under tag 8. The response also uses tag 8, but for soldierId, so the two fields
        /// share a tag but not a name.
        /// </summary>
        public int soldierType { get; set; }

        public bool useGem { get; set; }

        /// <summary>
        /// Example: soldierType 2 with useGem true writes tag 8 with 2, then tag 16 with true.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (soldierType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierType);
            }

            if (useGem != false)
            {
                writer.WriteTag(16);
                writer.WriteBool(useGem);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            soldierType = 0;
            useGem = false;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierType = reader.ReadInt32();
                        break;
                    case 16:
                        useGem = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            soldierType = 0;
            useGem = false;
        }
    }

    /// <summary>
    /// Response reporting soldierId and soldierNum. errCode is matched in the default branch of
    /// Decode.
    /// </summary>
    public sealed class FinishRecruitSoldierAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public int soldierId { get; set; }

        public int soldierNum { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (soldierId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierId);
            }

            if (soldierNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(soldierNum);
            }
        }

        /// <summary>
        /// Fields are reset first. Tag 8032 is checked inside the default branch, and any other
        /// unknown tag is skipped.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            soldierId = 0;
            soldierNum = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierId = reader.ReadInt32();
                        break;
                    case 16:
                        soldierNum = reader.ReadInt32();
                        break;
                    default:
                        if (tag == 8032)
                            errCode = reader.ReadInt32();
                        else
                            reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            soldierId = 0;
            soldierNum = 0;
        }
    }

    /// <summary>
    /// Notification with the same soldierId and soldierNum tags, 8 and 16, as
    /// FinishRecruitSoldierAck but without errCode. The two layouts therefore agree for those
    /// fields.
    /// </summary>
    public sealed class FinishRecruitSoldierNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public int soldierId { get; set; }

        public int soldierNum { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (soldierId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierId);
            }

            if (soldierNum != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(soldierNum);
            }
        }

        /// <summary>
        /// Both fields are reset before reading, so an empty body yields soldierId 0 and soldierNum
        /// 0.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            soldierId = 0;
            soldierNum = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierId = reader.ReadInt32();
                        break;
                    case 16:
                        soldierNum = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            soldierId = 0;
            soldierNum = 0;
        }
    }

    /// <summary>
    /// Request to cancel recruitment for one soldierType, answered by CancelRecruitSoldierAck. A
    /// soldierType of 0 encodes to an empty body.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("CancelRecruitSoldierAck")]
    public sealed class CancelRecruitSoldierReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int soldierType { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (soldierType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierType);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            soldierType = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierType = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            soldierType = 0;
        }
    }

    /// <summary>
    /// Response echoing soldierType under tag 8, with errCode under tag 8032 matched in the default
    /// branch.
    /// </summary>
    public sealed class CancelRecruitSoldierAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public int soldierType { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (soldierType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierType);
            }
        }

        /// <summary>
        /// Resetting first means a response carrying only errCode decodes with soldierType 0.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            soldierType = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierType = reader.ReadInt32();
                        break;
                    default:
                        if (tag == 8032)
                            errCode = reader.ReadInt32();
                        else
                            reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            soldierType = 0;
        }
    }

    /// <summary>
    /// Notification pairing a soldierType under tag 8 with a long speedUpTime under tag 16. Both
    /// are omitted when zero.
    /// </summary>
    public sealed class SoldierRecruitSpeedUpTimeChangedNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public int soldierType { get; set; }

        public long speedUpTime { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (soldierType != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(soldierType);
            }

            if (speedUpTime != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt64(speedUpTime);
            }
        }

        /// <summary>
        /// Both fields are reset first. A stream with only tag 16 yields soldierType 0 and the
        /// given speedUpTime.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            soldierType = 0;
            speedUpTime = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        soldierType = reader.ReadInt32();
                        break;
                    case 16:
                        speedUpTime = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            soldierType = 0;
            speedUpTime = 0;
        }
    }

    /// <summary>
    /// Request to start curing, answered by StartCureSoldierAck. It carries an int-to-int
    /// soldierInfo map under tag 10, useGem under tag 24 and a long-to-int usedItems map under tag
    /// 34.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("StartCureSoldierAck")]
    public sealed class StartCureSoldierReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<int, int> soldierInfo { get; private set; } = new Dictionary<int, int>();

        public bool useGem { get; set; }

        /// <summary>
        /// Keys here are 64-bit, so inner tag 8 is written with WriteInt64, unlike soldierInfo,
        /// whose keys go through WriteInt32.
        /// </summary>
        public Dictionary<long, int> usedItems { get; private set; } = new Dictionary<long, int>();

        /// <summary>
        /// Example: soldierInfo {4: 10}, useGem false and usedItems {900: 2} write a tag-10 block
        /// holding 4 and 10, then a tag-34 block holding 900 and 2; useGem is omitted.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (KeyValuePair<int, int> kv in soldierInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }

                writer.WriteMessageEnd();
            }

            // useGem is written between the two maps. Decode dispatches by tag, so this placement
            // puts no constraint on the reader.
            if (useGem != false)
            {
                writer.WriteTag(24);
                writer.WriteBool(useGem);
            }

            foreach (KeyValuePair<long, int> kv in usedItems)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both maps and the flag are reset before reading, so blocks from several streams
            // never accumulate in one instance.
            soldierInfo.Clear();
            useGem = false;
            usedItems.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;

                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            soldierInfo.Add(key, val);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 24:
                        useGem = reader.ReadBool();
                        break;
                    case 34:
                        if (reader.ReadMessageStart())
                        {
                            // key is a long so that the full 64-bit value written by WriteInt64 is
                            // kept on read.
                            long key = 0;
                            int val = 0;

                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16:
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // A second entry with the same item key throws from Add instead of
                            // replacing the count.
                            usedItems.Add(key, val);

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
        /// Clears both maps in place and sets useGem back to false.
        /// </summary>
        public void Reset()
        {
            soldierInfo.Clear();
            useGem = false;
            usedItems.Clear();
        }
    }

    /// <summary>
    /// Response that echoes soldierInfo and useGem and adds startTime and endTime. It has no
    /// usedItems field, and tags 32 and 40 here hold the two times.
    /// </summary>
    public sealed class StartCureSoldierAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }

        public Dictionary<int, int> soldierInfo { get; private set; } = new Dictionary<int, int>();

        public bool useGem { get; set; }

        public long startTime { get; set; }

        public long endTime { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            foreach (KeyValuePair<int, int> kv in soldierInfo)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }

                writer.WriteMessageEnd();
            }

            if (useGem != false)
            {
                writer.WriteTag(24);
                writer.WriteBool(useGem);
            }

            if (startTime != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt64(startTime);
            }

            if (endTime != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt64(endTime);
            }
        }

        /// <summary>
        /// errCode has its own case label here, and every other field is reset before the loop. A
        /// body holding only errCode therefore leaves soldierInfo empty.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            errCode = 0;
            soldierInfo.Clear();
            useGem = false;
            startTime = 0;
            endTime = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int val = 0;

                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Entries are added one at a time as their blocks are read; a repeated
                            // key throws from Add.
                            soldierInfo.Add(key, val);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    case 24:
                        useGem = reader.ReadBool();
                        break;
                    case 32:
                        startTime = reader.ReadInt64();
                        break;
                    case 40:
                        endTime = reader.ReadInt64();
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
            soldierInfo.Clear();
            useGem = false;
            startTime = 0;
            endTime = 0;
        }
    }

    /// <summary>
    /// Request carrying only a long-to-int usedItems map, answered by GemSpeedUpCureSoldierAck. The
    /// map goes under outer tag 10 here, not the 34 used in StartCureSoldierReq.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("GemSpeedUpCureSoldierAck")]
    public sealed class GemSpeedUpCureSoldierReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<long, int> usedItems { get; private set; } = new Dictionary<long, int>();

        /// <summary>
        /// Each entry becomes its own tag-10 block. Example: {900: 3} writes tag 10, a start, tag
        /// 8, 900, tag 16, 3, an end; an empty map writes nothing.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            foreach (KeyValuePair<long, int> kv in usedItems)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(kv.Key);
                }

                if (kv.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(kv.Value);
                }

                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// The map is cleared before reading, and entries missing an inner field decode with that
        /// field at 0.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            usedItems.Clear();

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if (reader.ReadMessageStart())
                        {
                            long key = 0;
                            int val = 0;

                            uint innerTag;
                            while ((innerTag = reader.ReadTag()) != 0)
                            {
                                switch (innerTag)
                                {
                                    case 8:
                                        key = reader.ReadInt64();
                                        break;
                                    case 16:
                                        val = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }

                            // Add throws if the same item key appears in two blocks, ending the
                            // decode at that point.
                            usedItems.Add(key, val);

                            reader.ReadMessageEnd(false);
                        }

                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        public void Reset()
        {
            usedItems.Clear();
        }
    }
}
