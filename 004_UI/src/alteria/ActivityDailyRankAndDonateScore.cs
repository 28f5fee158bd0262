/*
 * Defines sealed message classes that turn request, response and notification data into tagged
 * protobuf wire fields and back. Each class follows one pattern. Encode writes only fields that
 * differ from their default. Decode first resets every field, then reads tags until ReadTag yields
 * 0, dispatching on the full tag and skipping unknown ones with SkipLastField. Reset restores the
 * same defaults without reading. Request classes name their reply class through ResponseType, and
 * every response class here carries errCode at field 1004. Collection properties keep one instance
 * for the object's lifetime and are cleared, never replaced.
 */
using GARBEZO;
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Response holding a map of troop groups at field 1 and a repeated troop list at field 2.
    /// Scalar fields 3 to 9 follow, with errCode at field 1004.
    /// </summary>
    public sealed class PullUnionDeployDataAck : IResponse, IMessage
    {
        /// <summary>
        /// Written as field 1004 with wire type 0, giving tag 1004 &lt;&lt; 3 | 0 = 8032. A value
        /// of zero is not written and reads back as zero.
        /// </summary>
        public int errCode { get; set; }
        /// <summary>
        /// Map field 1, where each entry travels as its own nested message. The private setter
        /// makes Decode and Reset clear this same dictionary, so a caller holding a reference sees
        /// it refilled rather than replaced.
        /// </summary>
        public Dictionary<int , GvGDirSimpleTroopInfos> lastTroopInfos { get; private set; } = new Dictionary<int , GvGDirSimpleTroopInfos>();
        /// <summary>
        /// Repeated message field 2. It is cleared and refilled in place, like the map.
        /// </summary>
        public List<GvGTroopInfo> troopInfos { get; private set; } = new List<GvGTroopInfo>();
        public long activityID { get; set; }
        public long unionID { get; set; }
        public string unionName { get; set; } = "";
        public int starCount { get; set; }
        public int originStarCount { get; set; }
        public int flagshipLevel { get; set; }
        /// <summary>
        /// Enum field 9. GvGDir.Left serves as the default: Left is never written, and a stream
        /// without field 9 decodes as Left.
        /// </summary>
        public GvGDir flagshipDir { get; set; }

        /// <summary>
        /// Fields are written in declaration order, not field-number order. errCode comes first
        /// even though its number is the highest. Decode accepts any order because it dispatches on
        /// each tag separately.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Writes one tag-10 record per map entry, each a nested message with the key at field
            // 1 (tag 8) and the value at field 2 (tag 18). An empty map writes nothing. The
            // dictionary's enumeration order decides the entry order on the wire.
            foreach (var kv in lastTroopInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Key 0 is left out like any default scalar. Decode starts each entry's key at 0,
                // so an entry keyed 0 still round-trips to key 0.
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                var vValue = kv.Value;
                // A null value leaves the entry holding only its key. Decode then stores null for
                // that key, so a null value comes back as null.
                if (vValue != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (vValue != null)
                    {
                        vValue.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            // Each element gets tag 18 and its own message bracket. A null element is still
            // written as an empty bracket, so after Decode it returns as a fresh empty
            // GvGTroopInfo, not null. The list length is preserved.
            foreach (var vv in troopInfos)
            {
            writer.WriteTag(18);
            writer.WriteMessageStart();
            if (vv != null)
            {
                vv.Encode(writer);
            }
            writer.WriteMessageEnd();
            }
            // Tags 24, 32, 48, 56 and 64 are fields 3, 4, 6, 7 and 8 with wire type 0. Tag 42 is
            // field 5 with wire type 2 for the string, and tag 72 is field 9.
            if (activityID != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(activityID);
            }
            if (unionID != 0L) {
                writer.WriteTag(32);
                writer.WriteInt64(unionID);
            }
            // Null and empty names are both skipped, and Decode resets to "". A null unionName
            // therefore comes back as an empty string.
            if(!string.IsNullOrEmpty(unionName)) {
                writer.WriteTag(42);
                writer.WriteString(unionName);
            }
            if (starCount != 0) {
                writer.WriteTag(48);
                writer.WriteInt32(starCount);
            }
            if (originStarCount != 0) {
                writer.WriteTag(56);
                writer.WriteInt32(originStarCount);
            }
            if (flagshipLevel != 0) {
                writer.WriteTag(64);
                writer.WriteInt32(flagshipLevel);
            }
            // WriteEnum takes the underlying int, so whatever number is stored in flagshipDir is
            // sent, named value or not.
            if (flagshipDir != GvGDir.Left) {
                writer.WriteTag(72);
                writer.WriteEnum((int)flagshipDir);
            }
        }
        /// <summary>
        /// Every field is reset before reading, so values from an earlier Decode on this instance
        /// cannot survive into fields absent from this stream. The defaults match exactly what
        /// Encode omits, so omitted fields round-trip.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            lastTroopInfos.Clear();
            troopInfos.Clear();
            activityID = 0L;
            unionID = 0L;
            unionName = "";
            starCount = 0;
            originStarCount = 0;
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
            uint tag;
            // The loop ends when ReadTag returns 0. Cases match the whole tag, field number and
            // wire type together. A known field number arriving with another wire type therefore
            // falls to default and is skipped.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 10:
                        // When ReadMessageStart returns false, the entry body is not read and
                        // nothing is added to the map. The matching ReadMessageEnd runs only
                        // inside this branch.
                        if(reader.ReadMessageStart()) {
                            // Key and value start fresh for each entry. An entry lacking field 1
                            // gets key 0, and one lacking field 2 gets a null value.
                            int kkey = 0;
                            GvGDirSimpleTroopInfos vvalue = null;
                            uint ktag;
                            while ((ktag = reader.ReadTag()) != 0)
                            {
                                switch (ktag)
                                {
                                    case 8:
                                        kkey = reader.ReadInt32();
                                        break;
                                    // If field 2 appears more than once in one entry, each
                                    // occurrence builds a new object and the last one wins.
                                    case 18:
                                        vvalue = new GvGDirSimpleTroopInfos();
                                        // If ReadMessageStart returns false, vvalue stays an
                                        // empty, undecoded object rather than null.
                                        if(reader.ReadMessageStart()) {
                                            vvalue.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        // Unknown fields inside a map entry are skipped the same
                                        // way as at the top level.
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if two entries in one stream
                            // share a key. The map is cleared only once, at the top of Decode.
                            lastTroopInfos.Add(kkey, vvalue);
                        reader.ReadMessageEnd(false);
                        }
                        break;
                    // The element is created before the bracket is checked. Even when
                    // ReadMessageStart returns false, an empty GvGTroopInfo is appended, so the
                    // count equals the number of tag-18 fields read.
                    case 18: {
                        GvGTroopInfo __newValue = null;
                            __newValue = new GvGTroopInfo();
                            if(reader.ReadMessageStart()) {
                                __newValue.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            troopInfos.Add(__newValue);
                        }
                        break;
                    case 24:
                        activityID = reader.ReadInt64();
                        break;
                    case 32:
                        unionID = reader.ReadInt64();
                        break;
                    case 42:
                        unionName = reader.ReadString();
                        break;
                    case 48:
                        starCount = reader.ReadInt32();
                        break;
                    case 56:
                        originStarCount = reader.ReadInt32();
                        break;
                    case 64:
                        flagshipLevel = reader.ReadInt32();
                        break;
                    case 72:
                        // The cast accepts any int, so an enum number outside GvGDir's named
                        // values is kept as-is rather than rejected.
                        flagshipDir = (GvGDir)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Applies the same defaults as the start of Decode but reads nothing. After Reset, Encode
        /// writes an empty body.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            lastTroopInfos.Clear();
            troopInfos.Clear();
            activityID = 0L;
            unionID = 0L;
            unionName = "";
            starCount = 0;
            originStarCount = 0;
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
        }
    }
    /// <summary>
    /// Notification with unionID as int64 at field 1 (tag 8) and starCount as int32 at field 2 (tag
    /// 16). It implements only IMessage, with no errCode and no ResponseType.
    /// </summary>
    public sealed class UpdateStarCountToServerGvGNtf : IMessage
    {
        public long unionID { get; set; }
        public int starCount { get; set; }

        /// <summary>
        /// When both fields are zero, nothing is written at all. Decode reads that empty body back
        /// as all zeros.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (unionID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(unionID);
            }
            // Only zero is skipped, so a negative starCount is still written.
            if (starCount != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(starCount);
            }
        }
        /// <summary>
        /// Reset first, then read. A stream carrying only tag 16 leaves unionID at 0.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            unionID = 0L;
            starCount = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        unionID = reader.ReadInt64();
                        break;
                    case 16:
                        starCount = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Restores the same zeros Decode starts from.
        /// </summary>
        public void Reset()
        {
            unionID = 0L;
            starCount = 0;
        }
    }
    /// <summary>
    /// Uses the same map entry layout as PullUnionDeployDataAck.lastTroopInfos, but at field 3 (tag
    /// 26). The IDs sit at fields 1 and 2, flagshipLevel at field 4 and flagshipDir at field 5.
    /// </summary>
    public sealed class UpdateGvGUnionHostileInfoNtf : IMessage
    {
        public Dictionary<int , GvGDirSimpleTroopInfos> hostileLastTroopInfos { get; private set; } = new Dictionary<int , GvGDirSimpleTroopInfos>();
        public long activityID { get; set; }
        public long hostileUnionID { get; set; }
        public int flagshipLevel { get; set; }
        public GvGDir flagshipDir { get; set; }

        /// <summary>
        /// Unlike the deploy ack, the map is written between fields 2 and 4, so bytes appear in
        /// field-number order.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (activityID != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityID);
            }
            if (hostileUnionID != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(hostileUnionID);
            }
            // Writes one tag-26 record per entry. A key of 0 or a null value omits that part of
            // the entry, exactly as in PullUnionDeployDataAck.
            foreach (var kv in hostileLastTroopInfos)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();
                if (kv.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(kv.Key);
                }
                var vValue = kv.Value;
                if (vValue != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (vValue != null)
                    {
                        vValue.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
            if (flagshipLevel != 0) {
                writer.WriteTag(32);
                writer.WriteInt32(flagshipLevel);
            }
            // Left is the default and is not sent. Any other stored number goes out through its
            // int value.
            if (flagshipDir != GvGDir.Left) {
                writer.WriteTag(40);
                writer.WriteEnum((int)flagshipDir);
            }
        }
        /// <summary>
        /// Clears the map and zeroes the scalars before reading, so a reused instance starts empty.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            activityID = 0L;
            hostileUnionID = 0L;
            hostileLastTroopInfos.Clear();
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        activityID = reader.ReadInt64();
                        break;
                    case 16:
                        hostileUnionID = reader.ReadInt64();
                        break;
                    // Tag 26 is field 3 with wire type 2. Each entry's key defaults to 0 and its
                    // value to null, and a repeated field 2 inside one entry keeps the last value.
                    case 26:
                        if(reader.ReadMessageStart()) {
                            int kkey = 0;
                            GvGDirSimpleTroopInfos vvalue = null;
                            uint ktag;
                            while ((ktag = reader.ReadTag()) != 0)
                            {
                                switch (ktag)
                                {
                                    case 8:
                                        kkey = reader.ReadInt32();
                                        break;
                                    case 18:
                                        vvalue = new GvGDirSimpleTroopInfos();
                                        // If ReadMessageStart returns false, the stored value is
                                        // an empty GvGDirSimpleTroopInfos, not null.
                                        if(reader.ReadMessageStart()) {
                                            vvalue.Decode(reader);
                                            reader.ReadMessageEnd(false);
                                        }
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // A second entry with the same key makes Dictionary.Add throw
                            // ArgumentException partway through decoding.
                            hostileLastTroopInfos.Add(kkey, vvalue);
                        reader.ReadMessageEnd(false);
                        }
                        break;
                    case 32:
                        flagshipLevel = reader.ReadInt32();
                        break;
                    case 40:
                        // Any int read here is cast into GvGDir without a range check.
                        flagshipDir = (GvGDir)reader.ReadEnum();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            activityID = 0L;
            hostileUnionID = 0L;
            hostileLastTroopInfos.Clear();
            flagshipLevel = 0;
            flagshipDir = GvGDir.Left;
        }
    }
    /// <summary>
    /// Two-field notification: serverId as int32 at field 1 and playerId as int64 at field 2. When
    /// both are zero, the body is empty.
    /// </summary>
    public sealed class ActivityDailyRankNewPlayerInfoNtf : IMessage
    {
        public int serverId { get; set; }
        public long playerId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (serverId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(serverId);
            }
            if (playerId != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(playerId);
            }
        }
        /// <summary>
        /// A zero playerId and an absent one decode identically, because the field is reset to 0
        /// first.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            serverId = 0;
            playerId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        serverId = reader.ReadInt32();
                        break;
                    case 16:
                        playerId = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            serverId = 0;
            playerId = 0L;
        }
    }
    /// <summary>
    /// Six scalar fields numbered 1 to 6 in declaration order. playerId, activityId and score are
    /// int64, while serverId, rankType and step are int32.
    /// </summary>
    public sealed class ActivityDailyRankUpdateScoreNtf : IMessage
    {
        public int serverId { get; set; }
        public long playerId { get; set; }
        public long activityId { get; set; }
        public long score { get; set; }
        public int rankType { get; set; }
        public int step { get; set; }

        /// <summary>
        /// Tags step by 8 (8, 16, 24, 32, 40, 48) because each is fieldNumber &lt;&lt; 3 with wire
        /// type 0.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (serverId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(serverId);
            }
            if (playerId != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(playerId);
            }
            if (activityId != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(activityId);
            }
            // A score of 0 is omitted, and Decode resets score to 0. A receiver therefore cannot
            // tell a zero score from one never sent.
            if (score != 0L) {
                writer.WriteTag(32);
                writer.WriteInt64(score);
            }
            if (rankType != 0) {
                writer.WriteTag(40);
                writer.WriteInt32(rankType);
            }
            if (step != 0) {
                writer.WriteTag(48);
                writer.WriteInt32(step);
            }
        }
        /// <summary>
        /// Any tag other than the six listed is skipped. A later field number added on the sending
        /// side is ignored here.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            serverId = 0;
            playerId = 0L;
            activityId = 0L;
            score = 0L;
            rankType = 0;
            step = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        serverId = reader.ReadInt32();
                        break;
                    case 16:
                        playerId = reader.ReadInt64();
                        break;
                    case 24:
                        activityId = reader.ReadInt64();
                        break;
                    case 32:
                        score = reader.ReadInt64();
                        break;
                    case 40:
                        rankType = reader.ReadInt32();
                        break;
                    case 48:
                        step = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            serverId = 0;
            playerId = 0L;
            activityId = 0L;
            score = 0L;
            rankType = 0;
            step = 0;
        }
    }
    /// <summary>
    /// Pairs this request with ActivityDailyRankGetRankInfoAck by class name. Using nameof keeps
    /// the string in step with a rename.
    /// </summary>
    [ResponseType(nameof(ActivityDailyRankGetRankInfoAck))]
    public sealed class ActivityDailyRankGetRankInfoReq : IRequest, IMessage
    {
        public int serverId { get; set; }
        public long playerId { get; set; }
        public long activityId { get; set; }

        /// <summary>
        /// Three fields at 1, 2 and 3. Each is sent only when non-zero.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            if (serverId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(serverId);
            }
            if (playerId != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(playerId);
            }
            if (activityId != 0L) {
                writer.WriteTag(24);
                writer.WriteInt64(activityId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            serverId = 0;
            playerId = 0L;
            activityId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        serverId = reader.ReadInt32();
                        break;
                    case 16:
                        playerId = reader.ReadInt64();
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
        public void Reset()
        {
            serverId = 0;
            playerId = 0L;
            activityId = 0L;
        }
    }
    /// <summary>
    /// Reply with a repeated player-info list at field 1, activityId at field 2 and rankType at
    /// field 3. errCode sits at field 1004.
    /// </summary>
    public sealed class ActivityDailyRankGetRankInfoAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public List<ActivityDailyRankPlayerInfo> playerInfos { get; private set; } = new List<ActivityDailyRankPlayerInfo>();
        public long activityId { get; set; }
        public int rankType { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Each element is written as tag 10 plus a message bracket. A null element becomes an
            // empty bracket and decodes as an empty ActivityDailyRankPlayerInfo.
            foreach (var vv in playerInfos)
            {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            if (vv != null)
            {
                vv.Encode(writer);
            }
            writer.WriteMessageEnd();
            }
            if (activityId != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(activityId);
            }
            if (rankType != 0) {
                writer.WriteTag(24);
                writer.WriteInt32(rankType);
            }
        }
        /// <summary>
        /// Clears the list first, so decoding into a reused instance does not append to old
        /// results.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            playerInfos.Clear();
            activityId = 0L;
            rankType = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    // A new element is appended for every tag 10, even when ReadMessageStart
                    // returns false. The list count equals the number of tag-10 fields read.
                    case 10: {
                        ActivityDailyRankPlayerInfo __newValue = null;
                            __newValue = new ActivityDailyRankPlayerInfo();
                            if(reader.ReadMessageStart()) {
                                __newValue.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            playerInfos.Add(__newValue);
                        }
                        break;
                    case 16:
                        activityId = reader.ReadInt64();
                        break;
                    case 24:
                        rankType = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Clears the list in place; the list object itself is kept.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            playerInfos.Clear();
            activityId = 0L;
            rankType = 0;
        }
    }
    //活动-每日排行 ↑
    [ResponseType(nameof(PullActivityDailyCenterRankAck))]
    public sealed class PullActivityDailyCenterRankReq : IRequest, IMessage
    {
        /// <summary>
        /// The only field, int32 at field 1. A serverId of 0 produces an empty request body.
        /// </summary>
        public int serverId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (serverId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(serverId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            serverId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        serverId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            serverId = 0;
        }
    }
    /// <summary>
    /// Same list layout as ActivityDailyRankGetRankInfoAck at field 1, followed by groupId as int32
    /// at field 2.
    /// </summary>
    public sealed class PullActivityDailyCenterRankAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public List<ActivityDailyRankPlayerInfo> playerInfos { get; private set; } = new List<ActivityDailyRankPlayerInfo>();
        public int groupId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // Elements are written in list order, and Decode appends in stream order, so the order
            // survives a round trip.
            foreach (var vv in playerInfos)
            {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            if (vv != null)
            {
                vv.Encode(writer);
            }
            writer.WriteMessageEnd();
            }
            if (groupId != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(groupId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            playerInfos.Clear();
            groupId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    // Same per-tag append as the other rank acks. A false ReadMessageStart still
                    // adds an empty element.
                    case 10: {
                        ActivityDailyRankPlayerInfo __newValue = null;
                            __newValue = new ActivityDailyRankPlayerInfo();
                            if(reader.ReadMessageStart()) {
                                __newValue.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            playerInfos.Add(__newValue);
                        }
                        break;
                    case 16:
                        groupId = reader.ReadInt32();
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
            playerInfos.Clear();
            groupId = 0;
        }
    }
    /// <summary>
    /// Carries a packed list of int64 player IDs at field 1 and serverId as int32 at field 2.
    /// </summary>
    public sealed class UpdateActivityDailyActivityPlayerNtf : IMessage
    {
        public List<long> playerIds { get; private set; } = new List<long>();
        public int serverId { get; set; }

        /// <summary>
        /// The list is written unconditionally, unlike every other field in these classes, so an
        /// empty list still emits tag 10 with an empty bracket. The values go inside one bracket
        /// with no per-value tags, which is the packed encoding. Example: {5, 300} writes tag 10,
        /// then varints 5 (one byte) and 300 (two bytes) inside the bracket.
        /// </summary>
        public void Encode(CodedOutputStream writer)
        {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var v in this.playerIds)
            {
            writer.WriteInt64(v);
            }
            writer.WriteMessageEnd();
            if (serverId != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(serverId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            playerIds.Clear();
            serverId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Reads int64 values until ReachedLimit reports the end of the bracketed
                    // block; an empty block adds nothing. An unpacked value with tag 8 (field 1,
                    // wire type 0) is not matched and is skipped.
                    case 10:
                        if(reader.ReadMessageStart()) {
                            while (!reader.ReachedLimit)
                            {
                            var __newValue = reader.ReadInt64();
                            // The list is cleared only at the top of Decode. If tag 10 appears
                            // twice, both blocks' values accumulate in order.
                            playerIds.Add(__newValue);
                            }
                        reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        serverId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            playerIds.Clear();
            serverId = 0;
        }
    }
    /// <summary>
    /// Pairs this request with PullActivityDailyCenterRankByGroupIdAck by class name. Its single
    /// field is groupId, int32 at field 1.
    /// </summary>
    [ResponseType(nameof(PullActivityDailyCenterRankByGroupIdAck))]
    public sealed class PullActivityDailyCenterRankByGroupIdReq : IRequest, IMessage
    {
        public int groupId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (groupId != 0) {
                writer.WriteTag(8);
                writer.WriteInt32(groupId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            groupId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        groupId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            groupId = 0;
        }
    }
    /// <summary>
    /// Reply with only errCode and the player list at field 1. Unlike
    /// PullActivityDailyCenterRankAck, it has no groupId field.
    /// </summary>
    public sealed class PullActivityDailyCenterRankByGroupIdAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public List<ActivityDailyRankPlayerInfo> playerInfos { get; private set; } = new List<ActivityDailyRankPlayerInfo>();

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            // A null element is written as an empty bracket and decodes as an empty
            // ActivityDailyRankPlayerInfo.
            foreach (var vv in playerInfos)
            {
            writer.WriteTag(10);
            writer.WriteMessageStart();
            if (vv != null)
            {
                vv.Encode(writer);
            }
            writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            playerInfos.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    // Appends one element per tag 10, including an empty one when ReadMessageStart
                    // returns false.
                    case 10: {
                        ActivityDailyRankPlayerInfo __newValue = null;
                            __newValue = new ActivityDailyRankPlayerInfo();
                            if(reader.ReadMessageStart()) {
                                __newValue.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }
                            playerInfos.Add(__newValue);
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
            errCode = 0;
            playerInfos.Clear();
        }
    }
    /// <summary>
    /// Same fields, numbers and encoding as UpdateActivityDailyActivityPlayerNtf. Bytes encoded by
    /// either class decode into the other with the same values.
    /// </summary>
    public sealed class UpdateAllActivityDailyActivityPlayerNtf : IMessage
    {
        public List<long> playerIds { get; private set; } = new List<long>();
        public int serverId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            // As in the sibling class, tag 10 and its bracket are written even when playerIds is
            // empty.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach (var v in this.playerIds)
            {
            writer.WriteInt64(v);
            }
            writer.WriteMessageEnd();
            if (serverId != 0) {
                writer.WriteTag(16);
                writer.WriteInt32(serverId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            playerIds.Clear();
            serverId = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart()) {
                            // Stops at ReachedLimit, so the block length alone decides how many
                            // IDs are read.
                            while (!reader.ReachedLimit)
                            {
                            var __newValue = reader.ReadInt64();
                            playerIds.Add(__newValue);
                            }
                        reader.ReadMessageEnd(false);
                        }
                        break;
                    case 16:
                        serverId = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            playerIds.Clear();
            serverId = 0;
        }
    }
    /// <summary>
    /// Notification holding only activityId, int64 at field 1. An activityId of 0 encodes to zero
    /// bytes.
    /// </summary>
    public sealed class PullActivityDonateTotalScoreNtf : IMessage
    {
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            activityId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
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
            activityId = 0L;
        }
    }
    [ResponseType(nameof(PullActivityDonateTotalScoreAck))]
    public sealed class PullActivityDonateTotalScoreReq : IRequest, IMessage
    {
        /// <summary>
        /// Same single-field layout as PullActivityDonateTotalScoreNtf. For the same activityId,
        /// both encode to identical bytes.
        /// </summary>
        public long activityId { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (activityId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            activityId = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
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
            activityId = 0L;
        }
    }
    /// <summary>
    /// Reply with activityId at field 1 and serverTotalScore at field 2, plus errCode at field
    /// 1004.
    /// </summary>
    public sealed class PullActivityDonateTotalScoreAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public long activityId { get; set; }
        public long serverTotalScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (activityId != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(activityId);
            }
            if (serverTotalScore != 0L) {
                writer.WriteTag(16);
                writer.WriteInt64(serverTotalScore);
            }
        }
        /// <summary>
        /// The numbering restarts at 1 for activityId even though errCode occupies 1004. The two
        /// never collide, because tags 8 and 8032 differ.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            activityId = 0L;
            serverTotalScore = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        activityId = reader.ReadInt64();
                        break;
                    case 16:
                        serverTotalScore = reader.ReadInt64();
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
            activityId = 0L;
            serverTotalScore = 0L;
        }
    }
    /// <summary>
    /// Pairs this request with AddActivityDonateServerTotalScoreAck by class name.
    /// </summary>
    [ResponseType(nameof(AddActivityDonateServerTotalScoreAck))]
    public sealed class AddActivityDonateServerTotalScoreReq : IRequest, IMessage
    {
        /// <summary>
        /// Sent as int64 at field 1. Only 0 is skipped, so a zero score gives an empty body and a
        /// negative one is sent as is.
        /// </summary>
        public long score { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (score != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(score);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            score = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        score = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            score = 0L;
        }
    }
    /// <summary>
    /// serverTotalScore sits at field 1 here, not field 2 as in PullActivityDonateTotalScoreAck.
    /// The two acks' bodies cannot be decoded as each other.
    /// </summary>
    public sealed class AddActivityDonateServerTotalScoreAck : IResponse, IMessage
    {
        public int errCode { get; set; }
        public long serverTotalScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0) {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }
            if (serverTotalScore != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(serverTotalScore);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            errCode = 0;
            serverTotalScore = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8032:
                        errCode = reader.ReadInt32();
                        break;
                    case 8:
                        serverTotalScore = reader.ReadInt64();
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
            serverTotalScore = 0L;
        }
    }
    /// <summary>
    /// Same tag for serverTotalScore as AddActivityDonateServerTotalScoreAck, but with no errCode.
    /// A total of 0 encodes to an empty message.
    /// </summary>
    public sealed class UpdateActivityDonateServerTotalScoreNtf : IMessage
    {
        public long serverTotalScore { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (serverTotalScore != 0L) {
                writer.WriteTag(8);
                writer.WriteInt64(serverTotalScore);
            }
        }
        /// <summary>
        /// Resets the total to 0 and then reads. Tag 8032 or any other unknown tag is skipped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {
            serverTotalScore = 0L;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        serverTotalScore = reader.ReadInt64();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        /// <summary>
        /// Zeroes the total without reading, matching the default that Encode omits.
        /// </summary>
        public void Reset()
        {
            serverTotalScore = 0L;
        }
    }
}
