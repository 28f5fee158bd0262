/*
 * Defines wire messages for arena rank lists and score updates, a method and uri request with its
 * reply, delivery notices, player ban changes, opaque reliable-message payloads, sea-area state
 * updates and command-info updates. Each class keeps its fields as properties and implements
 * Encode, Decode and Reset over the stream types of GARBEZO.Google.Protobuf. Tag numbers follow
 * the protobuf rule tag = field number × 8 + wire type. Encode writes only non-default scalars.
 * Decode first resets every field, then fills fields from tags until ReadTag returns 0, and skips
 * unknown tags. Each request class names its reply class through ResponseType, and each ack puts
 * errCode under tag 8032.
 */
#region Generated code

using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Reply carrying a page of rank slots, the caller's own slot and season data. begin and end
    /// are plain integers copied to and from the wire; nothing here checks them against
    /// totalRanklist.Count or totalNum.
    /// </summary>
    public sealed class PullArenaRankListAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        /// <summary>
        /// The setter is private, so callers fill the list in place. Decode and Reset clear it
        /// rather than replace it, so a reference held elsewhere stays attached to the current
        /// contents.
        /// </summary>
        public List<RankSlotItemData> totalRanklist { get; private set; } = new List<RankSlotItemData>();
        public int totalNum { get; set; }
        public RankSlotItemData selfRankSlotItemData { get; set; }
        public int begin { get; set; }
        public int end { get; set; }
        public int seasonNum { get; set; }
        public long seasonEndTime { get; set; }
        public long groupID { get; set; }
        /// <summary>
        /// Fields are written in a fixed order that is not field-number order: errCode (field 1004)
        /// comes first, then totalNum (field 1) and the list (field 2). Decode matches on tag
        /// values, so it accepts the fields in any order.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            // Tag 8032 is field 1004 with wire type 0 (1004 × 8 + 0 = 8032). A zero errCode is
            // left off and reads back as 0, so 0 and absent cannot be told apart.
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (totalNum != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(totalNum);
            }

            // Each entry becomes its own tag-18 item (field 2, wire type 2). A list of three slots
            // writes three tag-18 blocks, and an empty list writes nothing.
            foreach (var i in totalRanklist)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // A null entry still gets an empty bracket. Decode turns that bracket back into a
                // new RankSlotItemData with default values, so a null element comes back as a
                // non-null one.
                if (i != null)
                {
                    i.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Written only when set. When tag 26 is absent, Decode leaves selfRankSlotItemData
            // null.
            if (selfRankSlotItemData != null)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (selfRankSlotItemData != null)
                {
                    selfRankSlotItemData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // begin, end and seasonNum are int32 varints under tags 32, 40 and 48 (fields 4 to 6),
            // each omitted when 0.
            if (begin != 0)
            {
                writer.WriteTag(32);
                writer.WriteInt32(begin);
            }
            if (end != 0)
            {
                writer.WriteTag(40);
                writer.WriteInt32(end);
            }
            if (seasonNum != 0)
            {
                writer.WriteTag(48);
                writer.WriteInt32(seasonNum);
            }
            // The two long fields are compared with 0L and written as 64-bit varints under tags 56
            // and 64 (fields 7 and 8).
            if (seasonEndTime != 0L)
            {
                writer.WriteTag(56);
                writer.WriteInt64(seasonEndTime);
            }
            if (groupID != 0L)
            {
                writer.WriteTag(64);
                writer.WriteInt64(groupID);
            }
        }
        /// <summary>
        /// Every field is reset before reading, so a reused instance keeps nothing from an earlier
        /// message, and a field missing from the input stays at its default. The loop ends when
        /// ReadTag returns 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            totalNum = 0;
            totalRanklist.Clear();;
            selfRankSlotItemData = null;
            begin = 0;
            end = 0;
            seasonNum = 0;
            seasonEndTime = 0L;
            groupID = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        totalNum = reader.ReadInt32();
                        break;
                    case 18:
                        // The slot is created before ReadMessageStart is checked. When that call
                        // returns false, an empty slot is still appended, so the list length still
                        // equals the number of tag-18 items read.
                        RankSlotItemData v1 = null;
                        v1 = new RankSlotItemData();
                        if (reader.ReadMessageStart())
                        {
                            v1.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        totalRanklist.Add(v1);
                        break;
                    // If tag 26 appears more than once, the last occurrence wins: each one
                    // replaces selfRankSlotItemData with a fresh instance instead of merging into
                    // the old one.
                    case 26:
                        selfRankSlotItemData = new RankSlotItemData();
                        if(reader.ReadMessageStart())
                        {
                            selfRankSlotItemData.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 32:
                        begin = reader.ReadInt32();
                        break;
                    case 40:
                        end = reader.ReadInt32();
                        break;
                    case 48:
                        seasonNum = reader.ReadInt32();
                        break;
                    case 56:
                        seasonEndTime = reader.ReadInt64();
                        break;
                    case 64:
                        groupID = reader.ReadInt64();
                        break;
                    // Tags not listed here are passed to SkipLastField, so decoding continues past
                    // fields this class does not read.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Sets the same defaults as the start of Decode, and keeps the list object itself in
        /// place.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            totalNum = 0;
            totalRanklist.Clear();;
            selfRankSlotItemData = null;
            begin = 0;
            end = 0;
            seasonNum = 0;
            seasonEndTime = 0L;
            groupID = 0L;
        }
        
    }

    /// <summary>
    /// Notification of one entry's new arena score, tagged with season, origin sea area, group and
    /// server. Fields are written in field-number order, 1 to 7, each only when non-default.
    /// </summary>
    public sealed class UpdateArenaRankScoreNtf : IMessage
    {
        public long id { get; set; }
        public long score { get; set; }
        public int seasonNum { get; set; }
        public SeaAreaFlag originSeaArea { get; set; }
        public RankSlotItemExtraData extraData { get; set; }
        public long groupID { get; set; }
        public int serverID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (id != 0L)
            {
                writer.WriteTag(8);
                writer.WriteInt64(id);
            }
            if (score != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(score);
            }
            if (seasonNum != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(seasonNum);
            }
            // The enum is compared with the literal 0 and written as its int value. Decode casts
            // the read int back to SeaAreaFlag without checking that it is a defined member, so
            // values outside the enum's declared members survive a round trip unchanged.
            if (originSeaArea != 0)
            {
                writer.WriteTag(32);
                writer.WriteEnum((int)originSeaArea);
            }
            // extraData is written only when non-null. On decode, a present tag 42 always yields a
            // non-null instance, even when ReadMessageStart returns false.
            if (extraData != null)
            {
                writer.WriteTag(42);
                writer.WriteMessageStart();
                if (extraData != null)
                {
                    extraData.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (groupID != 0L)
            {
                writer.WriteTag(48);
                writer.WriteInt64(groupID);
            }
            if (serverID != 0)
            {
                writer.WriteTag(56);
                writer.WriteInt32(serverID);
            }
        }
        /// <summary>
        /// Resets to defaults and then reads; originSeaArea goes back to SeaAreaFlag.None before
        /// any tag is seen.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            id = 0L;
            score = 0L;
            seasonNum = 0;
            originSeaArea = SeaAreaFlag.None;
            extraData = null;
            groupID = 0L;
            serverID = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        id = reader.ReadInt64();
                        break;
                    case 16:
                        score = reader.ReadInt64();
                        break;
                    case 24:
                        seasonNum = reader.ReadInt32();
                        break;
                    case 32:
                        // ReadEnum gives an int that is cast straight to SeaAreaFlag, so a
                        // combined or unlisted value is kept as read.
                        originSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    case 42:
                        extraData = new RankSlotItemExtraData();
                        if(reader.ReadMessageStart())
                        {
                            extraData.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 48:
                        groupID = reader.ReadInt64();
                        break;
                    case 56:
                        serverID = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Puts every field back to the same defaults that Decode starts from.
        /// </summary>
        public void Reset()
        {
            id = 0L;
            score = 0L;
            seasonNum = 0;
            originSeaArea = SeaAreaFlag.None;
            extraData = null;
            groupID = 0L;
            serverID = 0;
        }
        
    }

    /// <summary>
    /// Request carrying method, uri and body strings plus a map of query parameters. Its attribute
    /// names ArkUriAck as the paired reply.
    /// </summary>
    [ResponseType("ArkUriAck")]
    public sealed class ArkUriReq : IRequest, IMessage
    {
        /// <summary>
        /// Strings default to "" so that Encode can test them with IsNullOrEmpty. A value set to
        /// null is also left off and decodes back as "".
        /// </summary>
        public string method { get; set; } = "";
        public string uri { get; set; } = "";
        public string body { get; set; } = "";
        /// <summary>
        /// Encoded as a protobuf map: one tag-34 entry (field 4) per pair, each holding the key
        /// under tag 10 and the value under tag 18. The private setter means Decode and Reset clear
        /// this same instance.
        /// </summary>
        public Dictionary<string, string> queryParams { get; private set; } = new Dictionary<string, string>();
        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(method))
            {
                writer.WriteTag(10);
                writer.WriteString(method);
            }
            if (!string.IsNullOrEmpty(uri))
            {
                writer.WriteTag(18);
                writer.WriteString(uri);
            }
            if (!string.IsNullOrEmpty(body))
            {
                writer.WriteTag(26);
                writer.WriteString(body);
            }
            // Dictionary enumeration order is not specified, so the order of entries on the wire
            // can vary between calls. Decode does not depend on that order.
            foreach (var i in queryParams)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                // An empty key or value is left out of the entry, and Decode fills it back in as
                // "". For example, the pair ("", "x") is sent with only tag 18 and still
                // round-trips.
                if (i.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(i.Key);
                }
                if (i.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(i.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Clears the three strings and the map, then reads top-level tags until ReadTag returns 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            method = "";
            uri = "";
            body = "";
            queryParams.Clear();;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        method = reader.ReadString();
                        break;
                    case 18:
                        uri = reader.ReadString();
                        break;
                    case 26:
                        body = reader.ReadString();
                        break;
                    // key and value start as "", so a missing part of the entry decodes as empty.
                    // Tags other than 10 and 18 inside the entry are skipped.
                    case 34:
                        if(reader.ReadMessageStart())
                        {
                            string key = "";
                            string value = "";
                            uint newTag;
                            // The inner loop runs until ReadTag returns 0 inside the entry, and
                            // only then does ReadMessageEnd close the bracket and return to the
                            // outer tags.
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 10:
                                        key = reader.ReadString();
                                        break;
                                    case 18:
                                        value = reader.ReadString();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a key already present.
                            // Two entries with the same key, or two entries that both omit their
                            // key, therefore end decoding with an exception instead of keeping the
                            // later value.
                            queryParams.Add(key, value);
                            reader.ReadMessageEnd();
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
            method = "";
            uri = "";
            body = "";
            queryParams.Clear();;
        }
        
    }

    /// <summary>
    /// Reply to ArkUriReq with an error code, an error message, a result string and a finished
    /// flag.
    /// </summary>
    public sealed class ArkUriAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public string errMsg { get; set; } = "";
        public string result { get; set; } = "";
        public bool finished { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (!string.IsNullOrEmpty(errMsg))
            {
                writer.WriteTag(10);
                writer.WriteString(errMsg);
            }
            if (!string.IsNullOrEmpty(result))
            {
                writer.WriteTag(18);
                writer.WriteString(result);
            }
            // finished is written only when true (tag 24, field 3), so false and absent look the
            // same on the wire.
            if (finished)
            {
                writer.WriteTag(24);
                writer.WriteBool(finished);
            }
        }
        /// <summary>
        /// A reply with no fields decodes as errCode 0, two empty strings and finished false.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            errMsg = "";
            result = "";
            finished = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 10:
                        errMsg = reader.ReadString();
                        break;
                    case 18:
                        result = reader.ReadString();
                        break;
                    case 24:
                        finished = reader.ReadBool();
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
            errMsg = "";
            result = "";
            finished = false;
        }
        
    }

    /// <summary>
    /// Request carrying five string fields as fields 1 to 5, with NotifyDeliveryAck named as its
    /// reply.
    /// </summary>
    [ResponseType("NotifyDeliveryAck")]
    public sealed class NotifyDeliveryReq : IRequest, IMessage
    {
        public string orderId { get; set; } = "";
        public string channel { get; set; } = "";
        /// <summary>
        /// serverId is a string here, unlike the int serverID of UpdateArenaRankScoreNtf, so the
        /// two are encoded differently: length-delimited under tag 26 here, and varint under tag 56
        /// there.
        /// </summary>
        public string serverId { get; set; } = "";
        public string userId { get; set; } = "";
        public string body { get; set; } = "";
        /// <summary>
        /// Each string is written only when non-empty, in field order, under the length-delimited
        /// tags 10, 18, 26, 34 and 42.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (!string.IsNullOrEmpty(orderId))
            {
                writer.WriteTag(10);
                writer.WriteString(orderId);
            }
            if (!string.IsNullOrEmpty(channel))
            {
                writer.WriteTag(18);
                writer.WriteString(channel);
            }
            if (!string.IsNullOrEmpty(serverId))
            {
                writer.WriteTag(26);
                writer.WriteString(serverId);
            }
            if (!string.IsNullOrEmpty(userId))
            {
                writer.WriteTag(34);
                writer.WriteString(userId);
            }
            if (!string.IsNullOrEmpty(body))
            {
                writer.WriteTag(42);
                writer.WriteString(body);
            }
        }
        /// <summary>
        /// Any field that is not present keeps "", so an empty message decodes to five empty
        /// strings.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            orderId = "";
            channel = "";
            serverId = "";
            userId = "";
            body = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        orderId = reader.ReadString();
                        break;
                    case 18:
                        channel = reader.ReadString();
                        break;
                    case 26:
                        serverId = reader.ReadString();
                        break;
                    case 34:
                        userId = reader.ReadString();
                        break;
                    case 42:
                        body = reader.ReadString();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            orderId = "";
            channel = "";
            serverId = "";
            userId = "";
            body = "";
        }
        
    }

    /// <summary>
    /// Reply with errCode under tag 8032 and a message string under tag 10 (field 1).
    /// </summary>
    public sealed class NotifyDeliveryAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public string msg { get; set; } = "";
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (!string.IsNullOrEmpty(msg))
            {
                writer.WriteTag(10);
                writer.WriteString(msg);
            }
        }
        /// <summary>
        /// Resets both fields, then reads; a repeated tag overwrites the earlier value.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            msg = "";
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 10:
                        msg = reader.ReadString();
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
            msg = "";
        }
        
    }

    /// <summary>
    /// Notification that applies one forbidUntil value and one type code to a whole list of player
    /// ids.
    /// </summary>
    public sealed class NotifyPlayersBanChangeNtf : IMessage
    {
        /// <summary>
        /// Sent as one packed block of int64 varints (tag 10, field 1, wire type 2) rather than one
        /// tag per id.
        /// </summary>
        public List<long> playerIds { get; private set; } = new List<long>();
        public long forbidUntil { get; set; }
        public int type { get; set; }
        /// <summary>
        /// The packed block for playerIds is written unconditionally, so an empty list still
        /// produces tag 10 with an empty bracket, which Decode reads back as an empty list.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            // Ids are written back to back with no tag per element; the bracket alone tells Decode
            // where they end.
            for (int i = 0; i < playerIds.Count; i++)
            {
                writer.WriteInt64(playerIds[i]);
            }
            writer.WriteMessageEnd();

            // forbidUntil is field 2 (tag 16) and type is field 3 (tag 24), each left off when 0.
            if (forbidUntil != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(forbidUntil);
            }
            if (type != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(type);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            playerIds.Clear();;
            forbidUntil = 0L;
            type = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // Values are read until ReachedLimit reports the end of the bracket, so
                        // ids [5, 9] come back as two reads and two Adds. Because ids are
                        // appended, two tag-10 blocks in one message combine into a single list.
                        if(reader.ReadMessageStart())
                        {
                            while(!reader.ReachedLimit)
                            {
                                var x = reader.ReadInt64();
                                playerIds.Add(x);
                            }
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 16:
                        forbidUntil = reader.ReadInt64();
                        break;
                    case 24:
                        type = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            playerIds.Clear();;
            forbidUntil = 0L;
            type = 0;
        }
        
    }

    /// <summary>
    /// Carries an opaque byte payload in field 1, with SendReliableMessageAck named as its reply.
    /// It is also marked IWrapperMessage, as is ReliableMessageNtf, which has the same single bytes
    /// field.
    /// </summary>
    [ResponseType("SendReliableMessageAck")]
    public sealed class SendReliableMessageReq : IRequest, IMessage, IWrapperMessage
    {
        /// <summary>
        /// Null means absent: Encode skips it, and Decode returns null when tag 10 is missing. A
        /// non-null empty array is still written, as a zero-length field.
        /// </summary>
        public byte[] msgData { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (msgData != null)
            {
                writer.WriteTag(10);
                writer.WriteBytes(msgData);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            msgData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        // The payload is read as one value; a later tag 10 replaces an earlier one
                        // rather than appending to it.
                        msgData = reader.ReadBytes();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            msgData = null;
        }
        
    }

    /// <summary>
    /// Reply that carries only errCode; an empty message means errCode 0.
    /// </summary>
    public sealed class SendReliableMessageAck : IResponse, IMessage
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
    /// Notification with the same layout as SendReliableMessageReq: a single optional bytes field
    /// under tag 10, decoded as null when absent.
    /// </summary>
    public sealed class ReliableMessageNtf : IMessage, IWrapperMessage
    {
        public byte[] msgData { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (msgData != null)
            {
                writer.WriteTag(10);
                writer.WriteBytes(msgData);
            }
        }
        /// <summary>
        /// Starts from null, so a message without tag 10 leaves msgData null rather than an empty
        /// array.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            msgData = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        msgData = reader.ReadBytes();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            msgData = null;
        }
        
    }

    /// <summary>
    /// Snapshot of sea-area state: the opened-area flags, three int-keyed maps and an all-opened
    /// flag. UpdateSeaAreaOpenedNtf uses the same tags 8 and 18 for its two fields.
    /// UpdateSeaAreaChangedNtf and UpdateUnlockRallyMonsterLevelNtf number their fields from 1, so
    /// their bodies do not decode as this class.
    /// </summary>
    public sealed class UpdateServerInfoNtf : IMessage
    {
        /// <summary>
        /// Written as its int value under tag 8, and omitted when it equals 0.
        /// </summary>
        public SeaAreaFlag openedSeaArea { get; set; }
        /// <summary>
        /// Map of int to long, field 2 (tag 18). Each entry puts its key under tag 8 and its value
        /// under tag 16.
        /// </summary>
        public Dictionary<int, long> seaAreaOpenTimes { get; private set; } = new Dictionary<int, long>();
        /// <summary>
        /// Map of int to int, field 3 (tag 26), with the same entry layout as seaAreaOpenTimes.
        /// </summary>
        public Dictionary<int, int> originSeaAreaIndexNewArea { get; private set; } = new Dictionary<int, int>();
        /// <summary>
        /// Map of int to int, field 4 (tag 34), with the same entry layout.
        /// </summary>
        public Dictionary<int, int> seaAreaUnlockRallyMonsterLevel { get; private set; } = new Dictionary<int, int>();
        public bool allSeaAreaOpened { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (openedSeaArea != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)openedSeaArea);
            }
            // One tag-18 entry per pair. A zero key or zero value is omitted inside the entry and
            // restored as 0, so the pair (0, 0) is sent as an empty entry.
            foreach (var i in seaAreaOpenTimes)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (i.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(i.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach (var i in originSeaAreaIndexNewArea)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (i.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(i.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach (var i in seaAreaUnlockRallyMonsterLevel)
            {
                writer.WriteTag(34);
                writer.WriteMessageStart();
                if (i.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(i.Value);
                }
                writer.WriteMessageEnd();
            }
            // allSeaAreaOpened is field 5, tag 40; false is not written.
            if (allSeaAreaOpened)
            {
                writer.WriteTag(40);
                writer.WriteBool(allSeaAreaOpened);
            }
        }
        /// <summary>
        /// Clears the enum, all three maps and the flag before reading, so entries from an earlier
        /// decode never linger.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            openedSeaArea = SeaAreaFlag.None;
            seaAreaOpenTimes.Clear();;
            originSeaAreaIndexNewArea.Clear();;
            seaAreaUnlockRallyMonsterLevel.Clear();;
            allSeaAreaOpened = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        openedSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    // key and value start at 0, so the parts Encode left out read back as 0.
                    case 18:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            long value = 0L;
                            uint newTag;
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Add throws on a repeated key, so a body with two entries for the
                            // same key fails instead of keeping the later value. The same holds
                            // for the other two maps.
                            seaAreaOpenTimes.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Same entry layout as tag 18, but the value is read as Int32.
                    case 26:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint newTag;
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            originSeaAreaIndexNewArea.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // Same entry layout again, filling seaAreaUnlockRallyMonsterLevel.
                    case 34:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint newTag;
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            seaAreaUnlockRallyMonsterLevel.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    case 40:
                        allSeaAreaOpened = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            openedSeaArea = SeaAreaFlag.None;
            seaAreaOpenTimes.Clear();;
            originSeaAreaIndexNewArea.Clear();;
            seaAreaUnlockRallyMonsterLevel.Clear();;
            allSeaAreaOpened = false;
        }
        
    }

    /// <summary>
    /// Carries the opened-area flags and open times under the same tags as fields 1 and 2 of
    /// UpdateServerInfoNtf, so these two fields read alike in both classes.
    /// </summary>
    public sealed class UpdateSeaAreaOpenedNtf : IMessage
    {
        public SeaAreaFlag openedSeaArea { get; set; }
        public Dictionary<int, long> seaAreaOpenTimes { get; private set; } = new Dictionary<int, long>();
        public void Encode(CodedOutputStream writer)
        {
            if (openedSeaArea != 0)
            {
                writer.WriteTag(8);
                writer.WriteEnum((int)openedSeaArea);
            }
            foreach (var i in seaAreaOpenTimes)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                if (i.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != 0L)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(i.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Resets both fields, then rebuilds the map from tag-18 entries, using the same key and
        /// value defaults as UpdateServerInfoNtf.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            openedSeaArea = SeaAreaFlag.None;
            seaAreaOpenTimes.Clear();;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        openedSeaArea = (SeaAreaFlag)reader.ReadEnum();
                        break;
                    case 18:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            long value = 0L;
                            uint newTag;
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt64();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A repeated key throws here as well, because Add does not overwrite.
                            seaAreaOpenTimes.Add(key, value);
                            reader.ReadMessageEnd();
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
            openedSeaArea = SeaAreaFlag.None;
            seaAreaOpenTimes.Clear();;
        }
        
    }

    /// <summary>
    /// Carries the int-to-int map and the all-opened flag as fields 1 and 2. Map entries go under
    /// tag 10 and the flag under tag 16, not the tags 26 and 40 used for the same names in
    /// UpdateServerInfoNtf.
    /// </summary>
    public sealed class UpdateSeaAreaChangedNtf : IMessage
    {
        public Dictionary<int, int> originSeaAreaIndexNewArea { get; private set; } = new Dictionary<int, int>();
        public bool allSeaAreaOpened { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            foreach (var i in originSeaAreaIndexNewArea)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (i.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(i.Value);
                }
                writer.WriteMessageEnd();
            }
            // Tag 16 here is field 2 as a varint. Inside map entries, 16 marks the value, but only
            // within the nested bracket, so the two uses never meet.
            if (allSeaAreaOpened)
            {
                writer.WriteTag(16);
                writer.WriteBool(allSeaAreaOpened);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            originSeaAreaIndexNewArea.Clear();;
            allSeaAreaOpened = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint newTag;
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            originSeaAreaIndexNewArea.Add(key, value);
                            reader.ReadMessageEnd();
                        }
                        break;
                    // This top-level tag 16 is only reached outside an entry, because the inner
                    // loop consumes every tag up to the end of its bracket.
                    case 16:
                        allSeaAreaOpened = reader.ReadBool();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            originSeaAreaIndexNewArea.Clear();;
            allSeaAreaOpened = false;
        }
        
    }

    /// <summary>
    /// Carries only the int-to-int map that UpdateServerInfoNtf sends as field 4, here sent as
    /// field 1 under tag 10.
    /// </summary>
    public sealed class UpdateUnlockRallyMonsterLevelNtf : IMessage
    {
        public Dictionary<int, int> seaAreaUnlockRallyMonsterLevel { get; private set; } = new Dictionary<int, int>();
        public void Encode(CodedOutputStream writer)
        {
            foreach (var i in seaAreaUnlockRallyMonsterLevel)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (i.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(i.Key);
                }
                if (i.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(i.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            seaAreaUnlockRallyMonsterLevel.Clear();;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint newTag;
                            while ((newTag = reader.ReadTag()) != 0)
                            {
                                switch (newTag)
                                {
                                    case 8:
                                        key = reader.ReadInt32();
                                        break;
                                    case 16:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A duplicate key throws, as in the other map decoders.
                            seaAreaUnlockRallyMonsterLevel.Add(key, value);
                            reader.ReadMessageEnd();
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
            seaAreaUnlockRallyMonsterLevel.Clear();;
        }
        
    }

    /// <summary>
    /// Wraps one GMCommandInfos message under tag 10. UpdateCenterCmdInfosNtf below has the
    /// identical layout, so the same bytes decode into either class.
    /// </summary>
    public sealed class UpdateMapCmdInfosNtf : IMessage
    {
        public GMCommandInfos cmdInfos { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (cmdInfos != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (cmdInfos != null)
                {
                    cmdInfos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// A present tag 10 always leaves cmdInfos non-null, even when ReadMessageStart returns
        /// false; an absent tag leaves it null.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            cmdInfos = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        cmdInfos = new GMCommandInfos();
                        if(reader.ReadMessageStart())
                        {
                            cmdInfos.Decode(reader);
                            reader.ReadMessageEnd();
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
            cmdInfos = null;
        }
        
    }

    /// <summary>
    /// Holds the same single GMCommandInfos field under tag 10 as UpdateMapCmdInfosNtf.
    /// </summary>
    public sealed class UpdateCenterCmdInfosNtf : IMessage
    {
        public GMCommandInfos cmdInfos { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (cmdInfos != null)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if (cmdInfos != null)
                {
                    cmdInfos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        /// <summary>
        /// Same decode as UpdateMapCmdInfosNtf: null unless tag 10 is present, then a fresh
        /// instance.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            cmdInfos = null;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        cmdInfos = new GMCommandInfos();
                        if(reader.ReadMessageStart())
                        {
                            cmdInfos.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Drops the reference, so a later Encode writes nothing.
        /// </summary>
        public void Reset()
        {
            cmdInfos = null;
        }
        
    }
}

#endregion
