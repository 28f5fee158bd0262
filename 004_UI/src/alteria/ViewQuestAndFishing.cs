/*
 * Hand-written protobuf wire codecs for a set of request, response and notification messages. Each
 * class turns its public properties into tagged fields with Encode and rebuilds them with Decode.
 * Encode writes only non-zero or non-null scalars, and writes each dictionary entry as its own
 * nested record holding the key in field 1 and the value in field 2. Decode first resets every
 * property, then reads tags until ReadTag returns 0, dispatching on the full tag value and
 * skipping unknown tags with SkipLastField. Reset clears the same properties without reading,
 * every response keeps its status code errCode in field 1004, and every request class carries a
 * ResponseType attribute naming the response class it pairs with.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// Request with a single varint field; the attribute names ViewQuestAck, the response class
    /// defined next, by its class name.
    /// </summary>
    [ResponseType("ViewQuestAck")]
    public sealed class ViewQuestReq : IRequest
    {
        /// <summary>
        /// Zero is the wire default here: Encode never writes a cfgID of 0, and Decode reads an
        /// absent field back as 0, so 0 cannot be told apart from "not sent".
        /// </summary>
        public int cfgID { get; set; }
        // reading scope: cfgID

        public void Encode(CodedOutputStream writer)
        {
            if (cfgID != 0)
            {
                // A tag is (field number << 3) | wire type, so 8 = (1 << 3) | 0 means field 1
                // carried as a varint; the matching case in Decode must use the same value.
                writer.WriteTag(08);
                writer.WriteInt32(cfgID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Cleared before the loop because an absent field means zero; without this, a reused
            // instance would keep the cfgID from the previous read whenever the new stream omits
            // it.
            cfgID = 0;

            uint tag;
            // ReadTag returns 0 once no tag remains, which is the only exit from this loop.
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: cfgID = reader.ReadInt32(); break;

                    // Unknown tags are consumed rather than rejected, so a stream carrying extra
                    // fields still decodes and the loop stays aligned on the next tag.
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            // Restores the same state Decode starts from, so a pooled instance looks freshly
            // constructed.
            cfgID = 0;
        }
    }

    /// <summary>
    /// Reply to ViewQuestReq: a status code plus the cfgID echoed in field 1 with the same tag the
    /// request uses.
    /// </summary>
    public sealed class ViewQuestAck : IResponse
    {
        public int errCode { get; set; }
        public int cfgID { get; set; }
        // reading scope: errCode cfgID

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                // 8032 = (1004 << 3) | 0, field 1004 as a varint, so a non-zero status needs a
                // two-byte tag; a zero status is left out entirely.
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (cfgID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(cfgID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Both fields are reset together so that a stream without errCode reads back as status
            // 0.
            errCode = 0; cfgID = 0;


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Case order does not matter: errCode may arrive before or after cfgID,
                    // because each case matches only its own tag.
                    case 08: cfgID = reader.ReadInt32(); break;

                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            cfgID = 0;
        }
    }

    /// <summary>
    /// Request with no fields at all; only the type and its ResponseType pairing carry meaning.
    /// </summary>
    [ResponseType("PullHangupRewardAck")]
    public sealed class PullHangupRewardReq : IRequest
    {
        // reading scope:

        public void Encode(CodedOutputStream writer)
        {
        }
        /// <summary>
        /// Even with nothing to read, the loop still runs to the end of the input so that any
        /// fields present are consumed and dropped.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
        }
    }

    /// <summary>
    /// Reply holding a status code and a map from int keys to HangupRewardInfo records, sent as
    /// repeated field 1.
    /// </summary>
    public sealed class PullHangupRewardAck : IResponse
    {
        public int errCode { get; set; }
        /// <summary>
        /// The setter is private and both Decode and Reset clear this same instance rather than
        /// replacing it, so any reference to the dictionary taken earlier sees the new contents.
        /// </summary>
        public Dictionary<int, HangupRewardInfo> hangupRewardInfos { get; private set; } = new Dictionary<int, HangupRewardInfo>();
        // reading scope: errCode hangupRewardInfos

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            // Each pair becomes a separate field-1 record, so the order on the wire follows the
            // dictionary's enumeration order; an empty dictionary writes nothing.
            foreach (var pair in hangupRewardInfos)
            {
                // 10 = (1 << 3) | 2: field 1 with wire type 2, the length-delimited kind used for
                // nested records.
                writer.WriteTag(10);
                writer.WriteMessageStart();

                // A key of 0 is omitted, and Decode starts it_key at 0, so the key still
                // round-trips as 0.
                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                // A null value writes no field 2; Decode leaves it_value null in that case, so the
                // null is restored as the value of the entry.
                if (pair.Value != null)
                {
                    writer.WriteTag(18);
                    // The value's own fields sit nested inside the entry, bracketed by this start
                    // and the end call below; each start needs its matching end before the entry
                    // itself is closed.
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Clears the map in place, so entries from an earlier decode do not mix with the new
            // ones.
            errCode = 0; hangupRewardInfos.Clear();


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            // When ReadMessageStart returns false, none of the entry is read and
                            // nothing is added to the map.
                            if (reader.ReadMessageStart())
                            {
                                // These defaults stand in for fields the encoder left out: key 0
                                // and a null value.
                                int it_key = 0;
                                HangupRewardInfo it_value = null;

                                uint it_tag;
                                // This inner loop ends when ReadTag returns 0 at the end of the
                                // nested entry; tags 8 and 18 here refer to the entry's own
                                // fields, not to the outer message.
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 18:
                                            {
                                                // The object is created before ReadMessageStart is
                                                // checked, so a present field 2 gives a non-null,
                                                // possibly empty, value even when its body is not
                                                // read.
                                                it_value = new HangupRewardInfo();
                                                if (reader.ReadMessageStart())
                                                {
                                                    it_value.Decode(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                                break;
                                            }

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // Dictionary.Add throws ArgumentException on a key already
                                // present; for example, two entries that both omit their key both
                                // decode to key 0, and the second one throws.
                                hangupRewardInfos.Add(it_key, it_value);
                                // Closes the entry after its fields are consumed, so the outer
                                // loop resumes at the next top-level tag.
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            hangupRewardInfos.Clear();
        }
    };

    /// <summary>
    /// Request with no fields, paired by the attribute with GetHangupRewardAck.
    /// </summary>
    [ResponseType("GetHangupRewardAck")]
    public sealed class GetHangupRewardReq : IRequest
    {
        // reading scope:

        public void Encode(CodedOutputStream writer)
        {
        }
        /// <summary>
        /// Reads and discards any fields present, the same way the other field-less requests do.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
        }
    }

    /// <summary>
    /// Reply with a status code and two maps: hangupInfos in field 1 (tag 10) and rewards in field
    /// 2 (tag 18).
    /// </summary>
    public sealed class GetHangupRewardAck : IResponse
    {
        public int errCode { get; set; }
        public Dictionary<int, HangupInfo> hangupInfos { get; private set; } = new Dictionary<int, HangupInfo>();
        /// <summary>
        /// Values are 64-bit and travel as varints inside each entry, so large totals keep their
        /// full range.
        /// </summary>
        public Dictionary<int, long> rewards { get; private set; } = new Dictionary<int, long>();
        // reading scope: errCode hangupInfos rewards

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            // Written with the same entry layout as the HangupRewardInfo map of
            // PullHangupRewardAck, only with HangupInfo values.
            foreach (var pair in hangupInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
            foreach (var pair in rewards)
            {
                // 18 = (2 << 3) | 2. At this outer level it marks a rewards entry; inside an entry
                // the same number marks a value, and only the nesting tells the two apart.
                writer.WriteTag(18);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                // A zero amount is left out, and Decode starts it_value at 0, so an entry such as
                // {5: 0} still round-trips as key 5 with 0.
                if (pair.Value != 0)
                {
                    // 16 = (2 << 3) | 0: the entry's value as a varint, which WriteInt64 writes so
                    // the full long fits.
                    writer.WriteTag(16);
                    writer.WriteInt64(pair.Value);
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // All three properties are cleared so that a reused instance never keeps entries from
            // an earlier reply.
            errCode = 0; hangupInfos.Clear(); rewards.Clear();


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                HangupInfo it_value = null;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 18:
                                            {
                                                it_value = new HangupInfo();
                                                if (reader.ReadMessageStart())
                                                {
                                                    it_value.Decode(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                                break;
                                            }

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                hangupInfos.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    // Outer tag 18 is a rewards entry; do not confuse it with the inner case 18
                    // that reads a HangupInfo value.
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                long it_value = 0;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        // The value is read with ReadInt64, the counterpart of the
                                        // WriteInt64 in Encode, so the width matches on both
                                        // sides.
                                        case 16: it_value = reader.ReadInt64(); break;

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // As with the other maps, a key repeated in the stream makes Add
                                // throw ArgumentException instead of overwriting.
                                rewards.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        /// <summary>
        /// Clears the collections in place, leaving the same dictionary instances reachable through
        /// the properties.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            hangupInfos.Clear();
            rewards.Clear();
        }
    };

    /// <summary>
    /// Request carrying a level number in field 1, paired with CompleteLevelAck.
    /// </summary>
    [ResponseType("CompleteLevelAck")]
    public sealed class CompleteLevelReq : IRequest
    {
        public int level { get; set; }
        // reading scope: level

        public void Encode(CodedOutputStream writer)
        {
            if (level != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(level);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Reset first so a stream without field 1 decodes as level 0.
            level = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: level = reader.ReadInt32(); break;

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            level = 0;
        }
    }

    /// <summary>
    /// Reply with status, level in field 1, weaponLevels in field 2 and hangupInfos in field 3; the
    /// entry layout matches the other maps in this file.
    /// </summary>
    public sealed class CompleteLevelAck : IResponse
    {
        public int errCode { get; set; }
        public int level { get; set; }
        /// <summary>
        /// Both the key and the value are int varints inside each field-2 entry.
        /// </summary>
        public Dictionary<int, int> weaponLevels { get; private set; } = new Dictionary<int, int>();
        public Dictionary<int, HangupInfo> hangupInfos { get; private set; } = new Dictionary<int, HangupInfo>();
        // reading scope: errCode level weaponLevels hangupInfos

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (level != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(level);
            }
            foreach (var pair in weaponLevels)
            {
                // Each weaponLevels pair is a field-2 record with the key in tag 8 and the level
                // in tag 16.
                writer.WriteTag(18);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(pair.Value);
                }

                writer.WriteMessageEnd();
            }
            foreach (var pair in hangupInfos)
            {
                // 26 = (3 << 3) | 2: field 3, length-delimited, one record for each hangupInfos
                // pair.
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // All four properties are cleared first, because the encoder omits zero and empty
            // values and their absence must read back as the default.
            errCode = 0; level = 0; weaponLevels.Clear(); hangupInfos.Clear();


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    // Listed first here but matched only by its tag, so errCode may appear
                    // anywhere in the stream.
                    case 8032: errCode = reader.ReadInt32(); break;
                    case 08: level = reader.ReadInt32(); break;
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                int it_value = 0;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 16: it_value = reader.ReadInt32(); break;

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // A repeated weapon key in the stream makes Add throw
                                // ArgumentException.
                                weaponLevels.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                HangupInfo it_value = null;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 18:
                                            {
                                                it_value = new HangupInfo();
                                                if (reader.ReadMessageStart())
                                                {
                                                    it_value.Decode(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                                break;
                                            }

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // Each entry is built from the nested key and value before the map
                                // is touched, so an entry that fails to start adds nothing.
                                hangupInfos.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            level = 0;
            weaponLevels.Clear();
            hangupInfos.Clear();
        }
    }

    /// <summary>
    /// Implements IMessage rather than IRequest or IResponse and has no errCode; it carries level,
    /// weaponLevels and hangupInfos as CompleteLevelAck does, plus hangupRewardInfos.
    /// </summary>
    public sealed class CompleteLevelNtf : IMessage
    {
        public int level { get; set; }
        public Dictionary<int, int> weaponLevels { get; private set; } = new Dictionary<int, int>();
        public Dictionary<int, HangupInfo> hangupInfos { get; private set; } = new Dictionary<int, HangupInfo>();
        public Dictionary<int, HangupRewardInfo> hangupRewardInfos { get; private set; } = new Dictionary<int, HangupRewardInfo>();
        // reading scope: level weaponLevels hangupInfos hangupRewardInfos

        public void Encode(CodedOutputStream writer)
        {
            if (level != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(level);
            }
            // Uses the same field-2 and field-3 layouts as CompleteLevelAck, so the shared data
            // has one wire shape in both messages.
            foreach (var pair in weaponLevels)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(pair.Value);
                }

                writer.WriteMessageEnd();
            }
            foreach (var pair in hangupInfos)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
            // Written last, but Decode accepts the fields in any order because each case matches
            // only its own tag.
            foreach (var pair in hangupRewardInfos)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                // A null reward value omits field 2; the decoder then stores null under that key.
                if (pair.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if (pair.Value != null)
                    {
                        pair.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // The three maps are cleared in place before reading, so callers holding the
            // dictionaries see only the new contents.
            level = 0; weaponLevels.Clear(); hangupInfos.Clear(); hangupRewardInfos.Clear();


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: level = reader.ReadInt32(); break;
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                int it_value = 0;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 16: it_value = reader.ReadInt32(); break;

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // Add throws ArgumentException if the same weapon key appears in
                                // two entries.
                                weaponLevels.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                HangupInfo it_value = null;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 18:
                                            {
                                                // Created before the start check, so a present field
                                                // 2 always gives a non-null HangupInfo.
                                                it_value = new HangupInfo();
                                                if (reader.ReadMessageStart())
                                                {
                                                    it_value.Decode(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                                break;
                                            }

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                hangupInfos.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                HangupRewardInfo it_value = null;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 18:
                                            {
                                                it_value = new HangupRewardInfo();
                                                if (reader.ReadMessageStart())
                                                {
                                                    it_value.Decode(reader);
                                                    reader.ReadMessageEnd();
                                                }
                                                break;
                                            }

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // HangupRewardInfo entries go through the same key-then-value
                                // assembly as the other maps, and a duplicate key throws.
                                hangupRewardInfos.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            level = 0;
            weaponLevels.Clear();
            hangupInfos.Clear();
            hangupRewardInfos.Clear();
        }
    }

    /// <summary>
    /// Request naming one weapon in field 1, paired with UpgradeWeaponAck.
    /// </summary>
    [ResponseType("UpgradeWeaponAck")]
    public sealed class UpgradeWeaponReq : IRequest
    {
        public int weaponID { get; set; }
        // reading scope: weaponID

        public void Encode(CodedOutputStream writer)
        {
            if (weaponID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(weaponID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Cleared so that a stream lacking the field decodes weaponID as 0.
            weaponID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: weaponID = reader.ReadInt32(); break;

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            weaponID = 0;
        }
    }

    /// <summary>
    /// Reply with status, weaponID in field 1 and weaponLevel in field 2, all plain varints with no
    /// nested records.
    /// </summary>
    public sealed class UpgradeWeaponAck : IResponse
    {
        public int errCode { get; set; }
        public int weaponID { get; set; }
        public int weaponLevel { get; set; }
        // reading scope: errCode weaponID weaponLevel

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (weaponID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(weaponID);
            }
            if (weaponLevel != 0)
            {
                writer.WriteTag(16);
                // weaponLevel uses tag 16 = (2 << 3) | 0, so a level of 0 is never written and
                // reads back as 0.
                writer.WriteInt32(weaponLevel);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Resetting all three properties ensures a partial stream leaves no values from an
            // earlier decode.
            errCode = 0; weaponID = 0; weaponLevel = 0;


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: weaponID = reader.ReadInt32(); break;
                    case 16: weaponLevel = reader.ReadInt32(); break;

                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            weaponID = 0;
            weaponLevel = 0;
        }
    }

    /// <summary>
    /// Request with two varints: weaponID in field 1 and heroID in field 2.
    /// </summary>
    [ResponseType("SetWeaponHeroAck")]
    public sealed class SetWeaponHeroReq : IRequest
    {
        public int weaponID { get; set; }
        public int heroID { get; set; }
        // reading scope: weaponID heroID

        public void Encode(CodedOutputStream writer)
        {
            if (weaponID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(weaponID);
            }
            if (heroID != 0)
            {
                // 16 = (2 << 3) | 0, the heroID varint; an id of 0 is omitted.
                writer.WriteTag(16);
                writer.WriteInt32(heroID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            weaponID = 0; heroID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: weaponID = reader.ReadInt32(); break;
                    case 16: heroID = reader.ReadInt32(); break;

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            weaponID = 0;
            heroID = 0;
        }
    }

    /// <summary>
    /// Reply echoing weaponID and heroID in fields 1 and 2, plus a weaponHeros int-to-int map in
    /// field 3.
    /// </summary>
    public sealed class SetWeaponHeroAck : IResponse
    {
        public int errCode { get; set; }
        public int weaponID { get; set; }
        public int heroID { get; set; }
        public Dictionary<int, int> weaponHeros { get; private set; } = new Dictionary<int, int>();
        // reading scope: errCode weaponID heroID weaponHeros

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (weaponID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(weaponID);
            }
            if (heroID != 0)
            {
                writer.WriteTag(16);
                writer.WriteInt32(heroID);
            }
            // Every pair becomes a field-3 record with tag 8 for the key and tag 16 for the value.
            foreach (var pair in weaponHeros)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                // A value of 0 is left out, and the decoder's default of 0 restores it, so an
                // entry such as {7: 0} survives the round trip.
                if (pair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(pair.Value);
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // All four properties are reset together, with the map cleared in place rather than
            // replaced.
            errCode = 0; weaponID = 0; heroID = 0; weaponHeros.Clear();


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: weaponID = reader.ReadInt32(); break;
                    case 16: heroID = reader.ReadInt32(); break;
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                int it_value = 0;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 16: it_value = reader.ReadInt32(); break;

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // The map cannot hold two entries for one weapon key; a repeated
                                // key in the stream makes Add throw ArgumentException.
                                weaponHeros.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            weaponID = 0;
            heroID = 0;
            weaponHeros.Clear();
        }
    }

    /// <summary>
    /// Request naming one weapon in field 1, paired with UnSetWeaponHeroAck.
    /// </summary>
    [ResponseType("UnSetWeaponHeroAck")]
    public sealed class UnSetWeaponHeroReq : IRequest
    {
        public int weaponID { get; set; }
        // reading scope: weaponID

        public void Encode(CodedOutputStream writer)
        {
            if (weaponID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(weaponID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            weaponID = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: weaponID = reader.ReadInt32(); break;

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            weaponID = 0;
        }
    }

    /// <summary>
    /// Reply shaped like SetWeaponHeroAck but without heroID; the weaponHeros map keeps the same
    /// field 3 and entry layout.
    /// </summary>
    public sealed class UnSetWeaponHeroAck : IResponse
    {
        public int errCode { get; set; }
        public int weaponID { get; set; }
        public Dictionary<int, int> weaponHeros { get; private set; } = new Dictionary<int, int>();
        // reading scope: errCode weaponID weaponHeros

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (weaponID != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(weaponID);
            }
            // The same encoding as SetWeaponHeroAck's map, so one decoder shape serves both
            // replies.
            foreach (var pair in weaponHeros)
            {
                writer.WriteTag(26);
                writer.WriteMessageStart();

                if (pair.Key != 0)
                {
                    writer.WriteTag(08);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(pair.Value);
                }

                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Clearing before the loop means an empty map on the wire decodes to an empty
            // dictionary, not to the previous contents.
            errCode = 0; weaponID = 0; weaponHeros.Clear();


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: weaponID = reader.ReadInt32(); break;
                    case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int it_key = 0;
                                int it_value = 0;

                                uint it_tag;
                                while ((it_tag = reader.ReadTag()) != 0)
                                {
                                    switch (it_tag)
                                    {
                                        case 08: it_key = reader.ReadInt32(); break;
                                        case 16: it_value = reader.ReadInt32(); break;

                                        default: reader.SkipLastField(); break;
                                    }
                                }
                                // Entries with no key field land under key 0, and a second such
                                // entry would throw from Add.
                                weaponHeros.Add(it_key, it_value);
                                reader.ReadMessageEnd();
                            }
                            break;
                        }
                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            weaponID = 0;
            weaponHeros.Clear();
        }
    }

    /// <summary>
    /// Request carrying one id in field 1, paired with GetGoalRewardAck.
    /// </summary>
    [ResponseType("GetGoalRewardAck")]
    public sealed class GetGoalRewardReq : IRequest
    {
        public int id { get; set; }
        // reading scope: id

        public void Encode(CodedOutputStream writer)
        {
            if (id != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(id);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Reset so that a stream without field 1 decodes id as 0.
            id = 0;

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: id = reader.ReadInt32(); break;

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            id = 0;
        }
    }

    /// <summary>
    /// Reply with status and the id echoed in field 1.
    /// </summary>
    public sealed class GetGoalRewardAck : IResponse
    {
        public int errCode { get; set; }
        public int id { get; set; }
        // reading scope: errCode id

        public void Encode(CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032);
                writer.WriteInt32(errCode);
            }

            if (id != 0)
            {
                writer.WriteTag(08);
                writer.WriteInt32(id);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Both fields start at 0, which is also what an omitted field means on the wire.
            errCode = 0; id = 0;


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 08: id = reader.ReadInt32(); break;

                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
            id = 0;
        }
    }

    /// <summary>
    /// Request with no fields, paired with GetHeroRewardAck.
    /// </summary>
    [ResponseType("GetHeroRewardAck")]
    public sealed class GetHeroRewardReq : IRequest
    {
        // reading scope:

        public void Encode(CodedOutputStream writer)
        {
        }
        public void Decode(CodedInputStream reader)
        {

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
        }
    }

    /// <summary>
    /// Reply that carries only the status code, so the whole result is errCode, with 0 written as
    /// no bytes at all.
    /// </summary>
    public sealed class GetHeroRewardAck : IResponse
    {
        public int errCode { get; set; }
        // reading scope: errCode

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
            // Reset so that an empty stream reads as status 0.
            errCode = 0;


            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {

                    // The only recognised tag is 8032 (field 1004); anything else is skipped.
                    case 8032: errCode = reader.ReadInt32(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
            errCode = 0;
        }
    }

    /// <summary>
    /// Request with no fields, paired by name with GetAllGoalRewardAck.
    /// </summary>
    [ResponseType("GetAllGoalRewardAck")]
    public sealed class GetAllGoalRewardReq : IRequest
    {
        // reading scope:

        public void Encode(CodedOutputStream writer)
        {
        }
        /// <summary>
        /// Reads and discards any fields present so the input is fully consumed.
        /// </summary>
        public void Decode(CodedInputStream reader)
        {

            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {

                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
        }
    }
}
