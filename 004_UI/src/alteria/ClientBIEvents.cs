/*
 * Defines four client analytics event messages that write themselves to, and read themselves from,
 * a protobuf-style tagged wire format through the GARBEZO CodedOutputStream and CodedInputStream
 * types. Each class pairs settable properties with Encode, Decode and Reset. Encode writes only
 * non-default fields, in ascending field-number order. Decode first zeroes every property, then
 * fills in whatever tags arrive, and Reset does the same zeroing without reading. String-to-string
 * dictionaries travel as repeated nested entries, with the key in field 1 and the value in field
 * 2. The classes share no state, and each instance clears and refills its own dictionaries in
 * place rather than replacing them.
 */
namespace alteria
{
    /// <summary>
    /// Holds identifiers, endpoint details (Scheme, Host, Port, RemoteAddress), an error text and
    /// four integer timings. These are encoded as fields 1 through 17, plus the JsonAttrs map at
    /// field 100. Nothing here fills in or checks the values: callers set the properties, then call
    /// Encode.
    /// </summary>
    public sealed class ClientTCPConnect : global::GARBEZO.Google.Protobuf.IMessage, global::GARBEZO.Google.Protobuf.IClientBI
    {
        public int TestFlag { get; set; }
        public long Sid { get; set; }
        public int GameCd { get; set; }

        /// <summary> 时间戳 </summary>
        public long CreatedAt { get; set; }
        /// <summary> userId </summary>
        public string UserId { get; set; } = "";
        /// <summary>
        /// SessionId and ConnectionId are fields 6 and 7 (tags 50 and 58). Like every string
        /// property in these classes, they start as empty strings rather than null, so Encode skips
        /// them until a caller assigns a non-empty value.
        /// </summary>
        public string SessionId { get; set; } = "";
        public string ConnectionId { get; set; } = "";
        public string Reason { get; set; } = "";
        public string Scheme { get; set; } = "";
        public string Host { get; set; } = "";
        /// <summary> 端口 </summary>
        public int Port { get; set; }
        public string ErrorMessage { get; set; } = "";
        public string RemoteAddress { get; set; } = "";
        public int TimeNameLookup { get; set; }
        public int TimeConnect { get; set; }
        public int TimeAppconnect { get; set; }
        public int TimeStarttransfer { get; set; }
        /// <summary>
        /// The private setter keeps one dictionary for the whole life of the instance. Decode and
        /// Reset clear it rather than replace it, so a reference obtained earlier sees the new
        /// contents. Entries go on the wire as repeated field 100.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, string> JsonAttrs { get; private set; } = new global::System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Encode
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Each tag is field number times 8 plus wire type: 8 is field 1 with wire type 0
            // (varint). A zero value is omitted entirely, so a reader that never sees tag 8 leaves
            // TestFlag at 0, which is the same value that was skipped.
            if (TestFlag != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            // UserId is field 4 (34 = 4*8 + 2, length-delimited) and is written before CreatedAt,
            // field 5 (40 = 5*8 + 0). The write order follows field numbers, not the order in
            // which the properties are declared above.
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(34);
                writer.WriteString(UserId);
            }
            if (CreatedAt != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(50);
                writer.WriteString(SessionId);
            }
            if (!string.IsNullOrEmpty(ConnectionId))
            {
                writer.WriteTag(58);
                writer.WriteString(ConnectionId);
            }
            if (!string.IsNullOrEmpty(Reason))
            {
                writer.WriteTag(66);
                writer.WriteString(Reason);
            }
            if (!string.IsNullOrEmpty(Scheme))
            {
                writer.WriteTag(74);
                writer.WriteString(Scheme);
            }
            if (!string.IsNullOrEmpty(Host))
            {
                writer.WriteTag(82);
                writer.WriteString(Host);
            }
            // Port is field 11 (88 = 11*8 + 0). A port of 0 produces no bytes and decodes back as
            // 0.
            if (Port != 0)
            {
                writer.WriteTag(88);
                writer.WriteInt32(Port);
            }
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                writer.WriteTag(98);
                writer.WriteString(ErrorMessage);
            }
            if (!string.IsNullOrEmpty(RemoteAddress))
            {
                writer.WriteTag(106);
                writer.WriteString(RemoteAddress);
            }
            if (TimeNameLookup != 0)
            {
                writer.WriteTag(112);
                writer.WriteInt32(TimeNameLookup);
            }
            if (TimeConnect != 0)
            {
                writer.WriteTag(120);
                writer.WriteInt32(TimeConnect);
            }
            if (TimeAppconnect != 0)
            {
                // From field 16 on, the tag no longer fits in one varint byte. Tag 128 (16*8 + 0)
                // encodes as two bytes, while tag 120 for field 15 still takes one.
                writer.WriteTag(128);
                writer.WriteInt32(TimeAppconnect);
            }
            if (TimeStarttransfer != 0)
            {
                writer.WriteTag(136);
                writer.WriteInt32(TimeStarttransfer);
            }
            // Each dictionary entry becomes its own length-delimited field 100 (802 = 100*8 + 2),
            // wrapped by WriteMessageStart and WriteMessageEnd, with the key as tag 10 and the
            // value as tag 18 inside. Dictionary enumeration order is not defined by the
            // collection, so the order of entries on the wire is not fixed.
            foreach (var item in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                // An empty key or value is left out of the entry. Decode starts both at empty
                // strings, so an entry such as ("", "x") still comes back as key "" with value
                // "x".
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Decode
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every property is reset before reading, so fields absent from the input end up at
            // their defaults instead of keeping values from an earlier use of this instance. This
            // matches Encode, which omits those defaults.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            ConnectionId = "";
            Reason = "";
            Scheme = "";
            Host = "";
            Port = 0;
            ErrorMessage = "";
            RemoteAddress = "";
            TimeNameLookup = 0;
            TimeConnect = 0;
            TimeAppconnect = 0;
            TimeStarttransfer = 0;
            JsonAttrs.Clear();
            uint tag;
            // ReadTag returning 0 ends the loop once no fields remain. Fields may arrive in any
            // order, and if a scalar field number repeats, the later value overwrites the earlier
            // one.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        TestFlag = reader.ReadInt32();
                        break;
                    case 16:
                        Sid = reader.ReadInt64();
                        break;
                    case 24:
                        GameCd = reader.ReadInt32();
                        break;
                    case 34:
                        UserId = reader.ReadString();
                        break;
                    case 40:
                        CreatedAt = reader.ReadInt64();
                        break;
                    case 50:
                        SessionId = reader.ReadString();
                        break;
                    case 58:
                        ConnectionId = reader.ReadString();
                        break;
                    case 66:
                        Reason = reader.ReadString();
                        break;
                    case 74:
                        Scheme = reader.ReadString();
                        break;
                    case 82:
                        Host = reader.ReadString();
                        break;
                    case 88:
                        Port = reader.ReadInt32();
                        break;
                    case 98:
                        ErrorMessage = reader.ReadString();
                        break;
                    case 106:
                        RemoteAddress = reader.ReadString();
                        break;
                    case 112:
                        TimeNameLookup = reader.ReadInt32();
                        break;
                    case 120:
                        TimeConnect = reader.ReadInt32();
                        break;
                    case 128:
                        TimeAppconnect = reader.ReadInt32();
                        break;
                    case 136:
                        TimeStarttransfer = reader.ReadInt32();
                        break;
                    // A map entry is only read when ReadMessageStart returns true. On false, no
                    // entry is added and ReadMessageEnd is not called for it.
                    case 802:
                        {
                            if (reader.ReadMessageStart())
                            {
                                string key_ = "";
                                string value_ = "";
                                uint tag_;
                                // The inner loop reads key and value in either order until ReadTag
                                // reports 0. Any other field inside the entry is skipped, and a
                                // missing key or value stays "".
                                while ((tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (tag_)
                                    {
                                        case 10:
                                            key_ = reader.ReadString();
                                            break;
                                        case 18:
                                            value_ = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws ArgumentException when the same key
                                // arrives twice. Duplicate keys in the input therefore stop
                                // Decode, leaving every field read before that point already
                                // assigned.
                                JsonAttrs.Add(key_, value_);
                                // Closes the entry opened by ReadMessageStart; it is reached only
                                // on the branch where that call returned true.
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Tags this class does not list are passed to SkipLastField, so input carrying
                    // extra fields still decodes and only the known fields are kept.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Sets the same defaults as the start of Decode. After Reset, Encode writes no bytes
            // at all for this instance, because every scalar is zero or empty and JsonAttrs is
            // empty.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            ConnectionId = "";
            Reason = "";
            Scheme = "";
            Host = "";
            Port = 0;
            ErrorMessage = "";
            RemoteAddress = "";
            TimeNameLookup = 0;
            TimeConnect = 0;
            TimeAppconnect = 0;
            TimeStarttransfer = 0;
            JsonAttrs.Clear();
        }
    }
}

namespace alteria
{
    /// <summary>
    /// Uses the same tags as ClientTCPConnect for fields 1 through 8 and the field-100 map. Here,
    /// though, field 9 is ErrorMessage and field 10 is Duration, so tag 74 means Scheme in
    /// ClientTCPConnect but ErrorMessage here. A payload is only meaningful when decoded with the
    /// class that wrote it.
    /// </summary>
    public sealed class ClientTCPDisconnect : global::GARBEZO.Google.Protobuf.IMessage, global::GARBEZO.Google.Protobuf.IClientBI
    {
        public int TestFlag { get; set; }
        public long Sid { get; set; }
        public int GameCd { get; set; }

        /// <summary> 时间戳 </summary>
        public long CreatedAt { get; set; }
        /// <summary> userId </summary>
        public string UserId { get; set; } = "";
        public string SessionId { get; set; } = "";
        public string ConnectionId { get; set; } = "";
        public string Reason { get; set; } = "";
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// A long written as varint field 10 (tag 80); the class neither computes nor range-checks
        /// it.
        /// </summary>
        public long Duration { get; set; }
        public global::System.Collections.Generic.Dictionary<string, string> JsonAttrs { get; private set; } = new global::System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Encode
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Appends fields to the writer in ascending field-number order, skipping zero numbers
            // and empty strings. The method neither flushes nor finishes the writer.
            if (TestFlag != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(34);
                writer.WriteString(UserId);
            }
            if (CreatedAt != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(50);
                writer.WriteString(SessionId);
            }
            if (!string.IsNullOrEmpty(ConnectionId))
            {
                writer.WriteTag(58);
                writer.WriteString(ConnectionId);
            }
            if (!string.IsNullOrEmpty(Reason))
            {
                writer.WriteTag(66);
                writer.WriteString(Reason);
            }
            if (!string.IsNullOrEmpty(ErrorMessage))
            {
                writer.WriteTag(74);
                writer.WriteString(ErrorMessage);
            }
            // A Duration of 0 produces no bytes, so a disconnect with zero duration decodes
            // exactly like one where Duration was never set.
            if (Duration != 0L)
            {
                writer.WriteTag(80);
                writer.WriteInt64(Duration);
            }
            // Map entries use the same nested layout as the other classes: field 100 wrapping key
            // tag 10 and value tag 18, with empty parts omitted.
            foreach (var item in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Decode
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clears every property first, so reusing one instance for several Decode calls never
            // mixes values from different payloads.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            ConnectionId = "";
            Reason = "";
            ErrorMessage = "";
            Duration = 0L;
            JsonAttrs.Clear();
            uint tag;
            // Reads until ReadTag returns 0; each known tag assigns its property, and a repeated
            // scalar tag keeps the last value seen.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        TestFlag = reader.ReadInt32();
                        break;
                    case 16:
                        Sid = reader.ReadInt64();
                        break;
                    case 24:
                        GameCd = reader.ReadInt32();
                        break;
                    case 34:
                        UserId = reader.ReadString();
                        break;
                    case 40:
                        CreatedAt = reader.ReadInt64();
                        break;
                    case 50:
                        SessionId = reader.ReadString();
                        break;
                    case 58:
                        ConnectionId = reader.ReadString();
                        break;
                    case 66:
                        Reason = reader.ReadString();
                        break;
                    case 74:
                        ErrorMessage = reader.ReadString();
                        break;
                    case 80:
                        Duration = reader.ReadInt64();
                        break;
                    // Each field-100 occurrence adds exactly one entry, built from the key and
                    // value found inside it, or "" for either one that is absent.
                    case 802:
                        {
                            if (reader.ReadMessageStart())
                            {
                                string key_ = "";
                                string value_ = "";
                                uint tag_;
                                while ((tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (tag_)
                                    {
                                        case 10:
                                            key_ = reader.ReadString();
                                            break;
                                        case 18:
                                            value_ = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A key already present makes Dictionary.Add throw, which ends
                                // Decode with the properties read so far already set.
                                JsonAttrs.Add(key_, value_);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Unlisted tags, including ClientTCPConnect-only fields such as Port, are
                    // skipped rather than stored.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Restores the defaults Decode starts from; JsonAttrs is emptied in place, so callers
            // holding it see it empty.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            ConnectionId = "";
            Reason = "";
            ErrorMessage = "";
            Duration = 0L;
            JsonAttrs.Clear();
        }
    }
}

namespace alteria
{
    /// <summary>
    /// Holds a heartbeat count, a time sum and six distribution values (min, P25, P50, P75, P99,
    /// max) as longs in fields 8 through 15, after the shared identifier fields 1 through 7. The
    /// values are stored and transported only, never computed here.
    /// </summary>
    public sealed class ClientHeartbeatLatency : global::GARBEZO.Google.Protobuf.IMessage, global::GARBEZO.Google.Protobuf.IClientBI
    {
        public int TestFlag { get; set; }
        public long Sid { get; set; }
        public int GameCd { get; set; }

        /// <summary> 时间戳 </summary>
        public long CreatedAt { get; set; }
        /// <summary> userId </summary>
        public string UserId { get; set; } = "";
        public string SessionId { get; set; } = "";
        public string ConnectionId { get; set; } = "";
        /// <summary>
        /// HeartBeatTimes through TimeMax are plain settable longs with no cross-checks, so for
        /// example a TimeMin larger than TimeMax is encoded exactly as given.
        /// </summary>
        public long HeartBeatTimes { get; set; }
        public long TimeSum { get; set; }
        public long TimeMin { get; set; }
        public long TimeP25 { get; set; }
        public long TimeP50 { get; set; }
        public long TimeP75 { get; set; }
        public long TimeP99 { get; set; }
        public long TimeMax { get; set; }
        public global::System.Collections.Generic.Dictionary<string, string> JsonAttrs { get; private set; } = new global::System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Encode
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (TestFlag != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(34);
                writer.WriteString(UserId);
            }
            if (CreatedAt != 0L)
            {
                writer.WriteTag(40);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(50);
                writer.WriteString(SessionId);
            }
            if (!string.IsNullOrEmpty(ConnectionId))
            {
                writer.WriteTag(58);
                writer.WriteString(ConnectionId);
            }
            // Tags 64 through 120 are fields 8 through 15 with wire type 0. For example, TimeSum
            // is 9*8 + 0 = 72.
            if (HeartBeatTimes != 0L)
            {
                writer.WriteTag(64);
                writer.WriteInt64(HeartBeatTimes);
            }
            if (TimeSum != 0L)
            {
                writer.WriteTag(72);
                writer.WriteInt64(TimeSum);
            }
            if (TimeMin != 0L)
            {
                writer.WriteTag(80);
                writer.WriteInt64(TimeMin);
            }
            if (TimeP25 != 0L)
            {
                writer.WriteTag(88);
                writer.WriteInt64(TimeP25);
            }
            if (TimeP50 != 0L)
            {
                writer.WriteTag(96);
                writer.WriteInt64(TimeP50);
            }
            if (TimeP75 != 0L)
            {
                writer.WriteTag(104);
                writer.WriteInt64(TimeP75);
            }
            // TimeP99 uses tag 112, the same tag TimeNameLookup uses in ClientTCPConnect: both are
            // field 14 varints. Bytes decoded with the wrong class would land in the wrong
            // property without any error.
            if (TimeP99 != 0L)
            {
                writer.WriteTag(112);
                writer.WriteInt64(TimeP99);
            }
            if (TimeMax != 0L)
            {
                writer.WriteTag(120);
                writer.WriteInt64(TimeMax);
            }
            // Map entries again go out as field 100, one nested entry per dictionary item, with
            // key tag 10 and value tag 18.
            foreach (var item in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Decode
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Zeroes all eight statistic fields along with the identifiers, so a payload that
            // omits, say, TimeP99 reads back as 0 for it.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            ConnectionId = "";
            HeartBeatTimes = 0L;
            TimeSum = 0L;
            TimeMin = 0L;
            TimeP25 = 0L;
            TimeP50 = 0L;
            TimeP75 = 0L;
            TimeP99 = 0L;
            TimeMax = 0L;
            JsonAttrs.Clear();
            uint tag;
            // Fields are accepted in any order, and each iteration handles exactly one tag.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        TestFlag = reader.ReadInt32();
                        break;
                    case 16:
                        Sid = reader.ReadInt64();
                        break;
                    case 24:
                        GameCd = reader.ReadInt32();
                        break;
                    case 34:
                        UserId = reader.ReadString();
                        break;
                    case 40:
                        CreatedAt = reader.ReadInt64();
                        break;
                    case 50:
                        SessionId = reader.ReadString();
                        break;
                    case 58:
                        ConnectionId = reader.ReadString();
                        break;
                    case 64:
                        HeartBeatTimes = reader.ReadInt64();
                        break;
                    case 72:
                        TimeSum = reader.ReadInt64();
                        break;
                    case 80:
                        TimeMin = reader.ReadInt64();
                        break;
                    case 88:
                        TimeP25 = reader.ReadInt64();
                        break;
                    case 96:
                        TimeP50 = reader.ReadInt64();
                        break;
                    case 104:
                        TimeP75 = reader.ReadInt64();
                        break;
                    case 112:
                        TimeP99 = reader.ReadInt64();
                        break;
                    case 120:
                        TimeMax = reader.ReadInt64();
                        break;
                    // Opens a nested entry and reads its key and value; no entry is added when
                    // ReadMessageStart returns false.
                    case 802:
                        {
                            if (reader.ReadMessageStart())
                            {
                                string key_ = "";
                                string value_ = "";
                                uint tag_;
                                while ((tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (tag_)
                                    {
                                        case 10:
                                            key_ = reader.ReadString();
                                            break;
                                        case 18:
                                            value_ = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A duplicate key makes Dictionary.Add throw, stopping Decode
                                // midway.
                                JsonAttrs.Add(key_, value_);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Any tag not listed above is skipped, so fields meant for the other event
                    // classes do not cause an error.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Mirrors the zeroing at the start of Decode; after it, Encode emits nothing.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            UserId = "";
            CreatedAt = 0L;
            SessionId = "";
            ConnectionId = "";
            HeartBeatTimes = 0L;
            TimeSum = 0L;
            TimeMin = 0L;
            TimeP25 = 0L;
            TimeP50 = 0L;
            TimeP75 = 0L;
            TimeP99 = 0L;
            TimeMax = 0L;
            JsonAttrs.Clear();
        }
    }
}

namespace alteria
{
    /// <summary>
    /// The only class here that also implements IClientEventBI. Its layout differs from the
    /// connection events: CreatedAt is field 4 (tag 32), SessionId is field 5, the mail fields run
    /// from 6 to 20, and UserId moves to field 99 (tag 794 = 99*8 + 2). It carries two maps:
    /// RewardList at field 18 and JsonAttrs at field 100.
    /// </summary>
    public sealed class InGameMail : global::GARBEZO.Google.Protobuf.IMessage, global::GARBEZO.Google.Protobuf.IClientEventBI, global::GARBEZO.Google.Protobuf.IClientBI
    {
        public int TestFlag { get; set; }
        public long Sid { get; set; }
        public int GameCd { get; set; }

        /// <summary> 时间戳 </summary>
        public long CreatedAt { get; set; }
        /// <summary>
        /// SessionId is field 5 here (tag 42), not field 6 as in the connection events. The
        /// code-list properties below (MailType, SenderType, ReceiverType and others) are strings,
        /// so a code such as "3" passes through Encode and Decode unchecked, and an empty string
        /// means the field is unset and is not written.
        /// </summary>
        public string SessionId { get; set; } = "";
        /// <summary> 事件id </summary>
        public string EventId { get; set; } = "";
        /// <summary> 邮件Id </summary>
        public string MailId { get; set; } = "";
        /// <summary> 邮件类型1:官方邮件 2:玩家邮件 3:boss来袭邮件 4:联盟邮件 5:战报 6:联盟抄家 7:突袭邮件 8:联盟战役邮件 9:联盟成就邮件 10:系统邮件 </summary>
        public string MailType { get; set; } = "";
        /// <summary> 打开，删除等动作类型 1领取体力 2领取怪物 3 打开邮件 4阅读邮件 5删除邮件 6查看战报 7领取物品 8回船 9攻击 </summary>
        public string MailActionType { get; set; } = "";
        /// <summary> 邮件动作owner </summary>
        public string MailActionOwner { get; set; } = "";
        /// <summary> 邮件标题 </summary>
        public string MailSubject { get; set; } = "";
        /// <summary> 发件人Uid </summary>
        public string Sender { get; set; } = "";
        /// <summary> 发件人类型 1:Denaly 2:玩家邮件 3:boss来袭 4: 联盟 5:战报 6:联盟抄家 7 突袭邮件 8 联盟战役 9:联盟成就邮件 10:系统邮件 </summary>
        public string SenderType { get; set; } = "";
        /// <summary> 收件人 </summary>
        public string Receiver { get; set; } = "";
        /// <summary> 收件人类型 1:RSAcount 2: 个人 3: 联盟 4: 全服 </summary>
        public string ReceiverType { get; set; } = "";
        /// <summary> 活动ID </summary>
        public string ActivityId { get; set; } = "";
        /// <summary> 用阅读的活动类型 1:普通文本 2:伦敦战役 3:周年庆登录邮件 4:品牌周年庆hostband </summary>
        public string ActivityType { get; set; } = "";
        /// <summary> 奖励体力宝箱列表 </summary>
        public global::System.Collections.Generic.Dictionary<string, string> RewardList { get; private set; } = new global::System.Collections.Generic.Dictionary<string, string>();
        /// <summary> 邮件内容 个人json </summary>
        public string Content { get; set; } = "";
        /// <summary> 附件 </summary>
        public string Attachment { get; set; } = "";
        /// <summary> userId </summary>
        public string UserId { get; set; } = "";
        /// <summary>
        /// Like RewardList, this dictionary is owned by the instance for its whole life and is
        /// cleared in place by Decode and Reset. Its entries are written after every other field.
        /// </summary>
        public global::System.Collections.Generic.Dictionary<string, string> JsonAttrs { get; private set; } = new global::System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Encode
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (TestFlag != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt32(TestFlag);
            }
            if (Sid != 0L)
            {
                writer.WriteTag(16);
                writer.WriteInt64(Sid);
            }
            if (GameCd != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(GameCd);
            }
            // CreatedAt is field 4 here (32 = 4*8 + 0), whereas ClientTCPConnect uses tag 40
            // (field 5) for it.
            if (CreatedAt != 0L)
            {
                writer.WriteTag(32);
                writer.WriteInt64(CreatedAt);
            }
            if (!string.IsNullOrEmpty(SessionId))
            {
                writer.WriteTag(42);
                writer.WriteString(SessionId);
            }
            if (!string.IsNullOrEmpty(EventId))
            {
                writer.WriteTag(50);
                writer.WriteString(EventId);
            }
            if (!string.IsNullOrEmpty(MailId))
            {
                writer.WriteTag(58);
                writer.WriteString(MailId);
            }
            if (!string.IsNullOrEmpty(MailType))
            {
                writer.WriteTag(66);
                writer.WriteString(MailType);
            }
            if (!string.IsNullOrEmpty(MailActionType))
            {
                writer.WriteTag(74);
                writer.WriteString(MailActionType);
            }
            if (!string.IsNullOrEmpty(MailActionOwner))
            {
                writer.WriteTag(82);
                writer.WriteString(MailActionOwner);
            }
            if (!string.IsNullOrEmpty(MailSubject))
            {
                writer.WriteTag(90);
                writer.WriteString(MailSubject);
            }
            if (!string.IsNullOrEmpty(Sender))
            {
                writer.WriteTag(98);
                writer.WriteString(Sender);
            }
            if (!string.IsNullOrEmpty(SenderType))
            {
                writer.WriteTag(106);
                writer.WriteString(SenderType);
            }
            if (!string.IsNullOrEmpty(Receiver))
            {
                writer.WriteTag(114);
                writer.WriteString(Receiver);
            }
            if (!string.IsNullOrEmpty(ReceiverType))
            {
                writer.WriteTag(122);
                writer.WriteString(ReceiverType);
            }
            // ActivityId (field 16, tag 130) is the first field whose tag takes two varint bytes.
            // Every later tag in this class, including 794 and 802, also takes two.
            if (!string.IsNullOrEmpty(ActivityId))
            {
                writer.WriteTag(130);
                writer.WriteString(ActivityId);
            }
            if (!string.IsNullOrEmpty(ActivityType))
            {
                writer.WriteTag(138);
                writer.WriteString(ActivityType);
            }
            // RewardList entries are written between ActivityType and Content, each as field 18
            // (146 = 18*8 + 2) with the same nested key tag 10 and value tag 18 layout as
            // JsonAttrs.
            foreach (var item in RewardList)
            {
                writer.WriteTag(146);
                writer.WriteMessageStart();
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
            // Content and Attachment are fields 19 and 20 (tags 154 and 162). They are written as
            // raw strings, with no parsing or validation of their contents.
            if (!string.IsNullOrEmpty(Content))
            {
                writer.WriteTag(154);
                writer.WriteString(Content);
            }
            if (!string.IsNullOrEmpty(Attachment))
            {
                writer.WriteTag(162);
                writer.WriteString(Attachment);
            }
            // UserId is field 99 (tag 794). It sits between the mail fields and JsonAttrs, so it
            // is written after Attachment, not near the start as in the other classes.
            if (!string.IsNullOrEmpty(UserId))
            {
                writer.WriteTag(794);
                writer.WriteString(UserId);
            }
            // JsonAttrs is written last, as repeated field 100, independently of RewardList; the
            // two maps never share entries.
            foreach (var item in JsonAttrs)
            {
                writer.WriteTag(802);
                writer.WriteMessageStart();
                if (item.Key != "")
                {
                    writer.WriteTag(10);
                    writer.WriteString(item.Key);
                }
                if (item.Value != "")
                {
                    writer.WriteTag(18);
                    writer.WriteString(item.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        /// <summary>
        /// Decode
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clears all scalar properties and both dictionaries before reading, so neither map
            // keeps entries from an earlier payload.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            CreatedAt = 0L;
            SessionId = "";
            EventId = "";
            MailId = "";
            MailType = "";
            MailActionType = "";
            MailActionOwner = "";
            MailSubject = "";
            Sender = "";
            SenderType = "";
            Receiver = "";
            ReceiverType = "";
            ActivityId = "";
            ActivityType = "";
            RewardList.Clear();
            Content = "";
            Attachment = "";
            UserId = "";
            JsonAttrs.Clear();
            uint tag;
            // Tags may arrive in any order: RewardList and JsonAttrs entries can be interleaved
            // with scalar fields, and each is routed by its own tag.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        TestFlag = reader.ReadInt32();
                        break;
                    case 16:
                        Sid = reader.ReadInt64();
                        break;
                    case 24:
                        GameCd = reader.ReadInt32();
                        break;
                    case 32:
                        CreatedAt = reader.ReadInt64();
                        break;
                    case 42:
                        SessionId = reader.ReadString();
                        break;
                    case 50:
                        EventId = reader.ReadString();
                        break;
                    case 58:
                        MailId = reader.ReadString();
                        break;
                    case 66:
                        MailType = reader.ReadString();
                        break;
                    case 74:
                        MailActionType = reader.ReadString();
                        break;
                    case 82:
                        MailActionOwner = reader.ReadString();
                        break;
                    case 90:
                        MailSubject = reader.ReadString();
                        break;
                    case 98:
                        Sender = reader.ReadString();
                        break;
                    case 106:
                        SenderType = reader.ReadString();
                        break;
                    case 114:
                        Receiver = reader.ReadString();
                        break;
                    case 122:
                        ReceiverType = reader.ReadString();
                        break;
                    case 130:
                        ActivityId = reader.ReadString();
                        break;
                    case 138:
                        ActivityType = reader.ReadString();
                        break;
                    // Each field-18 occurrence contributes one RewardList entry; an empty inner
                    // message yields the key "" with the value "".
                    case 146:
                        {
                            if (reader.ReadMessageStart())
                            {
                                string key_ = "";
                                string value_ = "";
                                uint tag_;
                                while ((tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (tag_)
                                    {
                                        case 10:
                                            key_ = reader.ReadString();
                                            break;
                                        case 18:
                                            value_ = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A repeated key throws from Dictionary.Add; entries added before
                                // it remain in RewardList when Decode stops.
                                RewardList.Add(key_, value_);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    case 154:
                        Content = reader.ReadString();
                        break;
                    case 162:
                        Attachment = reader.ReadString();
                        break;
                    // UserId is field 99 (794 = 99*8 + 2). A payload written by the connection
                    // event classes, which use tag 34 for UserId, would land in MailSubject's
                    // neighbour field 4 slot instead, which is CreatedAt here, as a different wire
                    // type.
                    case 794:
                        UserId = reader.ReadString();
                        break;
                    // This loop has the same shape as the RewardList case but fills JsonAttrs,
                    // keyed only by the outer tag 802.
                    case 802:
                        {
                            if (reader.ReadMessageStart())
                            {
                                string key_ = "";
                                string value_ = "";
                                uint tag_;
                                while ((tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (tag_)
                                    {
                                        case 10:
                                            key_ = reader.ReadString();
                                            break;
                                        case 18:
                                            value_ = reader.ReadString();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // A duplicate key here also throws, independently of any keys
                                // already present in RewardList.
                                JsonAttrs.Add(key_, value_);
                                reader.ReadMessageEnd(false);
                            }
                        }
                        break;
                    // Unknown tags are skipped, so only the fields listed above are kept.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Returns every property to the defaults Decode starts from, including empty
            // RewardList and JsonAttrs; Encode afterwards writes no bytes.
            TestFlag = 0;
            Sid = 0L;
            GameCd = 0;
            CreatedAt = 0L;
            SessionId = "";
            EventId = "";
            MailId = "";
            MailType = "";
            MailActionType = "";
            MailActionOwner = "";
            MailSubject = "";
            Sender = "";
            SenderType = "";
            Receiver = "";
            ReceiverType = "";
            ActivityId = "";
            ActivityType = "";
            RewardList.Clear();
            Content = "";
            Attachment = "";
            UserId = "";
            JsonAttrs.Clear();
        }
    }
}
