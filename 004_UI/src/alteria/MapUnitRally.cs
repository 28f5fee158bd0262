/*
 * Defines the request, response and notification messages for map unit searches, rally state,
 * troop soldiers, rally assistance and troop recall or leader transfer. Each message writes itself
 * field by field to a CodedOutputStream and rebuilds itself from a CodedInputStream. Each tag is
 * the field number times eight plus the wire type: 0 for varints and 2 for length-delimited data,
 * framed by WriteMessageStart and WriteMessageEnd. Scalar, string, enum and nested fields are
 * written only when they are not at their default. Decode resets every field before reading, so an
 * omitted field comes back at its default, and it skips tags it does not recognise. Reset restores
 * those same defaults so an instance can be reused.
 */
using System.Collections.Generic;

namespace alteria {
    /// <summary>
    /// Search request for gathering units. The attribute names FindGatheringUnitAck as its response
    /// type. Fields 1 to 5 use tags 10, 16, 24, 32 and 40: field 1 (10 = 1 × 8 + 2) is the nested
    /// Vec3, and fields 2 to 5 are varints, for example 24 = 3 × 8 + 0 for maxFindCount.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("FindGatheringUnitAck")]
    public sealed class FindGatheringUnitReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public Vec3 startPoint { get; set; }
        public int gatheringCfgID { get; set; }
        public int maxFindCount { get; set; }
        public long maxDistance { get; set; }
        public SeaAreaFlag seaArea { get; set; }

        /// <summary>
        /// Writes fields in field-number order and leaves out each default. A request with only
        /// gatheringCfgID = 7 set produces just tag 16 followed by 7, and the decoder fills the
        /// rest with zeros or nulls.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // startPoint is written as a length-delimited submessage. Its bytes come from Vec3's
            // own Encode, between the start and end markers.
            if (startPoint != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (startPoint != null)
                {
                    startPoint.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (gatheringCfgID != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(gatheringCfgID);
            }
            if (maxFindCount != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt32(maxFindCount);
            }
            if (maxDistance != 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(maxDistance);
            }
            // The enum is sent as its integer value and is left out when that integer is 0. Decode
            // then leaves seaArea at SeaAreaFlag.None.
            if ((int) seaArea != 0) {
                writer.WriteTag(40);
                writer.WriteEnum((int) seaArea);
            }
        }

        /// <summary>
        /// Clears every field first because Encode omits defaults. Without this, an absent tag
        /// would leave a value from an earlier Decode into the same instance.
        /// </summary>
        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            startPoint = null;
            gatheringCfgID = 0;
            maxFindCount = 0;
            maxDistance = 0;
            seaArea = SeaAreaFlag.None;
            uint num;
            // Reads tags until ReadTag returns 0. Each case consumes the payload that matches the
            // wire type encoded in its tag.
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                    {
                        // The Vec3 is created as soon as tag 10 appears. startPoint is therefore
                        // non-null even when ReadMessageStart returns false and nothing is decoded
                        // into it.
                        startPoint = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            startPoint.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16:
                    {
                        gatheringCfgID = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        maxFindCount = reader.ReadInt32();
                        break;
                    }
                    case 32:
                    {
                        maxDistance = reader.ReadInt64();
                        break;
                    }
                    case 40:
                        // The raw integer is cast straight to the enum. C# does not check the
                        // cast, so a number with no matching SeaAreaFlag member is kept unchanged.
                        seaArea = (SeaAreaFlag) reader.ReadEnum();
                        break;
                    default:
                    {
                        // An unrecognised tag has its payload skipped, so the fields after it
                        // still decode.
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors the reset at the top of Decode, so a reused instance encodes as an empty
        /// message.
        /// </summary>
        public void Reset()
        {
            startPoint = null;
            gatheringCfgID = 0;
            maxFindCount = 0;
            maxDistance = 0;
            seaArea = SeaAreaFlag.None;
        }
    }

    /// <summary>
    /// Reply type named by FindGatheringUnitReq's attribute. It carries an error code and three
    /// collections: unit IDs, resource indexes and positions. The collections have private setters,
    /// so Decode and Reset clear the existing instances instead of replacing them, and any
    /// reference a caller holds sees the change. Nothing here checks that the three collections
    /// have matching lengths.
    /// </summary>
    public sealed class FindGatheringUnitAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public List<long> unitIDs { get; private set;} = new();
        public List<int> unitResIndexes { get; private set;} = new();
        public List<Vec3> unitPos { get; private set;} = new();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // errCode is field 1004 as a varint, giving tag 1004 × 8 + 0 = 8032. It is written
            // first, and only when non-zero, so a success reply carries no error field.
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            // unitIDs is packed: one tag 10 and one length-delimited block with all values back to
            // back. The block is written even for an empty list, giving a zero-length entry that
            // decodes to no items.
            writer.WriteTag(10u);
            writer.WriteMessageStart();
            foreach (var element in unitIDs)
            {
                writer.WriteInt64(element);
            }
            writer.WriteMessageEnd();
            // unitResIndexes is packed the same way under tag 18 (field 2, wire type 2), and is
            // likewise always written.
            writer.WriteTag(18u);
            writer.WriteMessageStart();
            foreach (var element in unitResIndexes)
            {
                writer.WriteInt32(element);
            }
            writer.WriteMessageEnd();
            // unitPos is not packed. Each element gets its own tag 26 (3 × 8 + 2) and its own
            // frame, and a null element is still framed as an empty message.
            foreach (var element in unitPos)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Lists are cleared rather than reassigned because their setters are private.
            errCode = 0;
            unitIDs.Clear();
            unitResIndexes.Clear();
            unitPos.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 10:
                    {
                        // Reads int64 values until the block's limit is reached. The list is not
                        // cleared per block, so two tag-10 blocks in one stream are concatenated
                        // in arrival order.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                long element;
                                element = reader.ReadInt64();
                                unitIDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 18:
                    {
                        // Same packed read as unitIDs, but with int32 values, for field 2.
                        if (reader.ReadMessageStart())
                        {
                            while (!reader.ReachedLimit)
                            {
                                int element;
                                element = reader.ReadInt32();
                                unitResIndexes.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        // Each tag-26 entry adds one Vec3, created before ReadMessageStart. An
                        // element that was written as null comes back as a default Vec3, so the
                        // list keeps its length but not the null.
                        Vec3 element = null;
                        element = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            element.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        unitPos.Add(element);
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears all three collections in place and zeroes errCode, matching the start of Decode.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            unitIDs.Clear();
            unitResIndexes.Clear();
            unitPos.Clear();
        }
    }

    /// <summary>
    /// Search request for a city unit. The attribute names FindCityUnitAck as its response type.
    /// seaArea is field 2 here (tag 16), not field 5 as in FindGatheringUnitReq, because field
    /// numbers are set per message.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("FindCityUnitAck")]
    public sealed class FindCityUnitReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public Vec3 startPoint { get; set; }
        public SeaAreaFlag seaArea { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // startPoint goes out as a tag-10 submessage only when it is set. A null startPoint
            // sends no position at all.
            if (startPoint != null)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (startPoint != null)
                {
                    startPoint.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Omitted when the enum's integer value is 0, which decodes back to SeaAreaFlag.None.
            if ((int) seaArea != 0) {
                writer.WriteTag(16);
                writer.WriteEnum((int) seaArea);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Both fields are reset so that a missing tag yields null and None.
            startPoint = null;
            seaArea = SeaAreaFlag.None;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                    {
                        // Created before the frame is checked, so startPoint is non-null whenever
                        // tag 10 was present.
                        startPoint = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            startPoint.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 16:
                        // Unchecked cast of the received integer, as in FindGatheringUnitReq.
                        seaArea = (SeaAreaFlag) reader.ReadEnum();
                        break;
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            startPoint = null;
            seaArea = SeaAreaFlag.None;
        }
    }

    /// <summary>
    /// Single-result reply with an error code, one unitID and one position. errCode uses tag 8032,
    /// unitID is field 1 (tag 8) and unitPos is field 2 (tag 18 = 2 × 8 + 2).
    /// </summary>
    public sealed class FindCityUnitAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long unitID { get; set; }
        public Vec3 unitPos { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            // A zero unitID is not written and decodes back as 0, so 0 and an absent unit cannot
            // be told apart on the wire.
            if (unitID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(unitID);
            }
            // unitPos is omitted when null, and Decode then leaves it null. A present but empty
            // frame yields a default Vec3 instead.
            if (unitPos != null)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (unitPos != null)
                {
                    unitPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resets to 0, 0 and null before reading, so each decode reflects only the current
            // stream.
            errCode = 0;
            unitID = 0;
            unitPos = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        // Created on sight of tag 18, before the frame is read.
                        unitPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            unitPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            errCode = 0;
            unitID = 0;
            unitPos = null;
        }
    }

    /// <summary>
    /// Rally-state notification holding one RallyState value. It implements only IMessage, not
    /// IRequest or IResponse, and carries no ResponseType attribute.
    /// </summary>
    public sealed class UpdateUnitRallyStateNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public RallyState state { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // state is written only when its integer value is non-zero. An omitted state decodes
            // to RallyState.RallyStateIdle.
            if ((int) state != 0) {
                writer.WriteTag(8);
                writer.WriteEnum((int) state);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Default used when tag 8 is missing.
            state = RallyState.RallyStateIdle;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                        // The received integer is cast unchecked, so an unknown number is kept as
                        // is.
                        state = (RallyState) reader.ReadEnum();
                        break;
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            state = RallyState.RallyStateIdle;
        }
    }

    /// <summary>
    /// Request carrying only troopID as field 1. The attribute names GetRallyTroopInfosAck as its
    /// response type.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("GetRallyTroopInfosAck")]
    public sealed class GetRallyTroopInfosReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public long troopID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // A troopID of 0 produces an empty message, which decodes back to troopID 0.
            if (troopID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(troopID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            troopID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                    {
                        troopID = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            troopID = 0;
        }
    }

    /// <summary>
    /// Notification of a troop's soldier counts: two int-to-int dictionaries plus troopID. Each
    /// dictionary pair is encoded as its own length-delimited entry, with the key at field 1 (tag
    /// 8) and the value at field 2 (tag 16), which is the protobuf map-entry layout. soldiers is
    /// field 2 (tag 18) and minorSoldiers is field 3 (tag 26).
    /// </summary>
    public sealed class UpdateTroopSoldiersNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<int, int> soldiers { get; private set;} = new();
        public Dictionary<int, int> minorSoldiers { get; private set;} = new();
        public long troopID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (troopID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(troopID);
            }
            // Writes one tag-18 entry per pair, in dictionary enumeration order. A zero key or
            // zero value is left out of the entry and restored as 0 on decode, so the pair {0, 5}
            // is written as just tag 16 and 5.
            foreach (var element in soldiers)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (element.Key != 0)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt32(element.Key);
                }
                if (element.Value != 0)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt32(element.Value);
                }
                writer.WriteMessageEnd();
            }
            // Same entry layout as soldiers, under tag 26 so the two dictionaries stay apart.
            foreach (var element in minorSoldiers)
            {
                writer.WriteTag(26u);
                writer.WriteMessageStart();
                if (element.Key != 0)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt32(element.Key);
                }
                if (element.Value != 0)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt32(element.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            troopID = 0;
            // Both dictionaries are cleared in place because their setters are private.
            soldiers.Clear();
            minorSoldiers.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                    {
                        troopID = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        // key and value restart at 0 for each entry so that fields missing from
                        // the entry decode as 0. Nothing is added if ReadMessageStart returns
                        // false.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint num_inner;
                            // Reads the entry's own fields until ReadTag returns 0, then stores
                            // the pair. Unknown tags inside the entry are skipped.
                            while ((num_inner = reader.ReadTag()) != 0)
                            {
                                switch (num_inner)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // The pair is added before ReadMessageEnd closes the entry.
                            // Dictionary.Add throws ArgumentException if the same key arrives in
                            // two entries.
                            soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 26:
                    {
                        // Same entry decoding as tag 18, filling minorSoldiers.
                        if (reader.ReadMessageStart())
                        {
                            int key = 0;
                            int value = 0;
                            uint num_inner;
                            while ((num_inner = reader.ReadTag()) != 0)
                            {
                                switch (num_inner)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }
                                    case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Add throws on a repeated key here too.
                            minorSoldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears both dictionaries in place and zeroes troopID, matching the start of Decode.
        /// </summary>
        public void Reset()
        {
            troopID = 0;
            soldiers.Clear();
            minorSoldiers.Clear();
        }
    }

    /// <summary>
    /// Notification of a long-to-long dictionary under field 1 (tag 10). Each pair is its own entry
    /// with the key at tag 8 and the value at tag 16.
    /// </summary>
    public sealed class UpdateRallyAssistancePlayerTroopIdsNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<long, long> assistancePlayerTroopIds { get; private set;} = new();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // One framed entry per pair. Zero keys or values are left out inside the entry and
            // come back as 0.
            foreach (var element in assistancePlayerTroopIds)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (element.Key != 0)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt64(element.Key);
                }
                if (element.Value != 0)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt64(element.Value);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            assistancePlayerTroopIds.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Both parts start at 0 so that missing entry fields decode as 0.
                            long key = 0;
                            long value = 0;
                            uint num_inner;
                            // Inner loop over the entry's fields, ending when ReadTag returns 0.
                            while ((num_inner = reader.ReadTag()) != 0)
                            {
                                switch (num_inner)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt64();
                                        break;
                                    }
                                    case 16:
                                    {
                                        value = reader.ReadInt64();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Dictionary.Add throws on a key that has already been added in this
                            // decode.
                            assistancePlayerTroopIds.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            assistancePlayerTroopIds.Clear();
        }
    }

    /// <summary>
    /// Notification combining the same long-to-long entry layout at field 1 (tag 10) with a packed
    /// list of player IDs at field 2 (tag 18).
    /// </summary>
    public sealed class UpdateUnionShipRallyAssistancePlayerTroopIdsNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public Dictionary<long, long> assistancePlayerTroopIds { get; private set;} = new();
        public List<long> playerIDs { get; private set;} = new();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Pairs are written as separate entries; zero parts are omitted inside each entry.
            foreach (var element in assistancePlayerTroopIds)
            {
                writer.WriteTag(10u);
                writer.WriteMessageStart();
                if (element.Key != 0)
                {
                    writer.WriteTag(8u);
                    writer.WriteInt64(element.Key);
                }
                if (element.Value != 0)
                {
                    writer.WriteTag(16u);
                    writer.WriteInt64(element.Value);
                }
                writer.WriteMessageEnd();
            }
            // playerIDs is packed into one block and is written even when empty, as a zero-length
            // block.
            writer.WriteTag(18u);
            writer.WriteMessageStart();
            foreach (var element in playerIDs)
            {
                writer.WriteInt64(element);
            }
            writer.WriteMessageEnd();
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Clears both collections in place, since neither can be reassigned.
            assistancePlayerTroopIds.Clear();
            playerIDs.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 10:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Per-entry defaults of 0 for omitted key or value.
                            long key = 0;
                            long value = 0;
                            uint num_inner;
                            while ((num_inner = reader.ReadTag()) != 0)
                            {
                                switch (num_inner)
                                {
                                    case 8:
                                    {
                                        key = reader.ReadInt64();
                                        break;
                                    }
                                    case 16:
                                    {
                                        value = reader.ReadInt64();
                                        break;
                                    }
                                    default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                                }
                            }
                            // Throws on a duplicate key, like the other dictionary decoders here.
                            assistancePlayerTroopIds.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 18:
                    {
                        if (reader.ReadMessageStart())
                        {
                            // Appends int64 values until the block's limit. Several tag-18 blocks
                            // accumulate into one list.
                            while (!reader.ReachedLimit)
                            {
                                long element;
                                element = reader.ReadInt64();
                                playerIDs.Add(element);
                            }
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears both collections, matching the start of Decode.
        /// </summary>
        public void Reset()
        {
            assistancePlayerTroopIds.Clear();
            playerIDs.Clear();
        }
    }

    /// <summary>
    /// Notification of a unitID and a list of MapNumericData messages. The unit is field 1 (tag 8)
    /// and each list element is its own field-2 entry (tag 18).
    /// </summary>
    public sealed class UpdateMapUnitNumericNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public List<MapNumericData> mapNumericDatas { get; private set;} = new();

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unitID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(unitID);
            }
            // Elements are not packed: each gets a tag and a frame, and a null element becomes an
            // empty frame.
            foreach (var element in mapNumericDatas)
            {
                writer.WriteTag(18u);
                writer.WriteMessageStart();
                if (element != null)
                {
                    element.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resets the ID and empties the list so that elements from an earlier decode do not
            // remain.
            unitID = 0;
            mapNumericDatas.Clear();
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 18:
                    {
                        // The element is created before the frame is checked and always appended.
                        // The list therefore gets one MapNumericData per tag-18 entry, even an
                        // empty one.
                        MapNumericData element = null;
                        element = new MapNumericData();
                        if (reader.ReadMessageStart())
                        {
                            element.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        mapNumericDatas.Add(element);
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        public void Reset()
        {
            unitID = 0;
            mapNumericDatas.Clear();
        }
    }

    /// <summary>
    /// Notification of a count, a flag and a player name. The fields are 1 (varint, tag 8), 2
    /// (varint, tag 16) and 3 (length-delimited string, tag 26 = 3 × 8 + 2).
    /// </summary>
    public sealed class UpdateRallyAssistancePlayerInfoNtf : global::GARBEZO.Google.Protobuf.IMessage
    {
        public int assistanceCount { get; set; }
        public bool showTip { get; set; }
        public string assistancePlayerName { get; set; } = "";

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (assistanceCount != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt32(assistanceCount);
            }
            // showTip is written only when true, so false is the same as absent.
            if (showTip != false)
            {
                writer.WriteTag(16u);
                writer.WriteBool(showTip);
            }
            // Both null and empty names are omitted. Decode restores the empty string, so a null
            // name comes back as an empty string.
            if (string.IsNullOrEmpty(assistancePlayerName) == false) {
                writer.WriteTag(26);
                writer.WriteString(assistancePlayerName);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // The defaults match the property initialisers, including the empty string for the
            // name.
            assistanceCount = 0;
            showTip = false;
            assistancePlayerName = "";
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                    {
                        assistanceCount = reader.ReadInt32();
                        break;
                    }
                    case 16:
                    {
                        showTip = reader.ReadBool();
                        break;
                    }
                    case 26:
                        // Read as a length-delimited string.
                        assistancePlayerName = reader.ReadString();
                        break;
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Matches the defaults Decode starts from, including the empty name.
        /// </summary>
        public void Reset()
        {
            assistanceCount = 0;
            showTip = false;
            assistancePlayerName = "";
        }
    }

    /// <summary>
    /// Recall request naming a unit, troop, union and player, plus a leader flag, a display name
    /// and an EntityUnitMailBox. The attribute names RecallTroopFromSpecialRallyAck as its response
    /// type. Fields 1 to 6 are varints at tags 8 to 48, showName is field 7 (tag 58) and mailbox is
    /// field 8 (tag 66 = 8 × 8 + 2).
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("RecallTroopFromSpecialRallyAck")]
    public sealed class RecallTroopFromSpecialRallyReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public int unitType { get; set; }
        public long troopID { get; set; }
        public long unionID { get; set; }
        public long playerID { get; set; }
        public bool isLeader { get; set; }
        public string showName { get; set; } = "";
        public EntityUnitMailBox mailbox { get; set; }

        /// <summary>
        /// Emits only non-default fields, in field order. A request with just troopID = 3 and
        /// isLeader = true writes tag 24, 3, tag 48, true.
        /// </summary>
        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            if (unitID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(unitID);
            }
            if (unitType != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(unitType);
            }
            if (troopID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(troopID);
            }
            if (unionID != 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(unionID);
            }
            if (playerID != 0)
            {
                writer.WriteTag(40u);
                writer.WriteInt64(playerID);
            }
            if (isLeader != false)
            {
                writer.WriteTag(48u);
                writer.WriteBool(isLeader);
            }
            // Null and empty names are both omitted, and decode back as the empty string.
            if (string.IsNullOrEmpty(showName) == false) {
                writer.WriteTag(58);
                writer.WriteString(showName);
            }
            // mailbox is sent as a framed submessage only when it is set.
            if (mailbox != null) {
                writer.WriteTag(66);
                writer.WriteMessageStart();
                if (mailbox != null)
                {
                    mailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // All eight fields return to their defaults so that a missing tag cannot keep an old
            // value.
            unitID = 0;
            unitType = 0;
            troopID = 0;
            unionID = 0;
            playerID = 0;
            isLeader = false;
            showName = "";
            mailbox = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        unitType = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        troopID = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        unionID = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        isLeader = reader.ReadBool();
                        break;
                    }
                    case 58:
                        // Length-delimited string at field 7.
                        showName = reader.ReadString();
                        break;
                    case 66:
                    {
                        // Created when tag 66 appears, so mailbox is non-null even if the frame
                        // could not be opened.
                        mailbox = new EntityUnitMailBox();
                        if (reader.ReadMessageStart())
                        {
                            mailbox.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same defaults as the start of Decode, including the empty showName and null mailbox.
        /// </summary>
        public void Reset()
        {
            unitID = 0;
            unitType = 0;
            troopID = 0;
            unionID = 0;
            playerID = 0;
            isLeader = false;
            showName = "";
            mailbox = null;
        }
    }

    /// <summary>
    /// Recall reply carrying errCode at tag 8032 and unitID, unitType and troopID at the same field
    /// numbers (1 to 3) as the request. A zero value in any of them is simply not written.
    /// </summary>
    public sealed class RecallTroopFromSpecialRallyAck : global::GARBEZO.Google.Protobuf.IResponse, global::GARBEZO.Google.Protobuf.IMessage
    {
        public int errCode { get; set; }
        public long unitID { get; set; }
        public int unitType { get; set; }
        public long troopID { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // errCode comes first and is sent only when non-zero.
            if (errCode != 0)
            {
                writer.WriteTag(8032u);
                writer.WriteInt32(errCode);
            }
            if (unitID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(unitID);
            }
            if (unitType != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(unitType);
            }
            if (troopID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(troopID);
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Resets all four fields so that absent tags decode as 0.
            errCode = 0;
            unitID = 0;
            unitType = 0;
            troopID = 0;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8032:
                    {
                        errCode = reader.ReadInt32();
                        break;
                    }
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        unitType = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        troopID = reader.ReadInt64();
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes every field, matching the start of Decode.
        /// </summary>
        public void Reset()
        {
            errCode = 0;
            unitID = 0;
            unitType = 0;
            troopID = 0;
        }
    }

    /// <summary>
    /// Leader-transfer request sharing fields 1 to 6 with RecallTroopFromSpecialRallyReq but with
    /// no showName, so mailbox moves up to field 7 (tag 58 = 7 × 8 + 2). The two layouts differ
    /// from field 7 onward, so their bytes cannot be read as each other's type. The attribute names
    /// TransferRallyTroopLeaderAck as its response type.
    /// </summary>
    [global::GARBEZO.Google.Protobuf.ResponseType("TransferRallyTroopLeaderAck")]
    public sealed class TransferRallyTroopLeaderReq : global::GARBEZO.Google.Protobuf.IRequest, global::GARBEZO.Google.Protobuf.IMessage
    {
        public long unitID { get; set; }
        public int unitType { get; set; }
        public long troopID { get; set; }
        public long unionID { get; set; }
        public long playerID { get; set; }
        public bool isLeader { get; set; }
        public EntityUnitMailBox mailbox { get; set; }

        public void Encode(global::GARBEZO.Google.Protobuf.CodedOutputStream writer)
        {
            // Varint fields 1 to 6 are written in order and skipped when they are zero or false.
            if (unitID != 0)
            {
                writer.WriteTag(8u);
                writer.WriteInt64(unitID);
            }
            if (unitType != 0)
            {
                writer.WriteTag(16u);
                writer.WriteInt32(unitType);
            }
            if (troopID != 0)
            {
                writer.WriteTag(24u);
                writer.WriteInt64(troopID);
            }
            if (unionID != 0)
            {
                writer.WriteTag(32u);
                writer.WriteInt64(unionID);
            }
            if (playerID != 0)
            {
                writer.WriteTag(40u);
                writer.WriteInt64(playerID);
            }
            if (isLeader != false)
            {
                writer.WriteTag(48u);
                writer.WriteBool(isLeader);
            }
            // mailbox is written as field 7 only when set. A null mailbox leaves the field out,
            // and it decodes back as null.
            if (mailbox != null)
            {
                writer.WriteTag(58u);
                writer.WriteMessageStart();
                if (mailbox != null)
                {
                    mailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }

        public void Decode(global::GARBEZO.Google.Protobuf.CodedInputStream reader)
        {
            // Every field is reset before the loop so that omitted tags leave defaults.
            unitID = 0;
            unitType = 0;
            troopID = 0;
            unionID = 0;
            playerID = 0;
            isLeader = false;
            mailbox = null;
            uint num;
            while ((num = reader.ReadTag()) != 0)
            {
                switch (num)
                {
                    case 8:
                    {
                        unitID = reader.ReadInt64();
                        break;
                    }
                    case 16:
                    {
                        unitType = reader.ReadInt32();
                        break;
                    }
                    case 24:
                    {
                        troopID = reader.ReadInt64();
                        break;
                    }
                    case 32:
                    {
                        unionID = reader.ReadInt64();
                        break;
                    }
                    case 40:
                    {
                        playerID = reader.ReadInt64();
                        break;
                    }
                    case 48:
                    {
                        isLeader = reader.ReadBool();
                        break;
                    }
                    case 58:
                    {
                        // The mailbox is created before the frame is opened, so it is non-null
                        // whenever tag 58 was present.
                        mailbox = new EntityUnitMailBox();
                        if (reader.ReadMessageStart())
                        {
                            mailbox.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    default:
                    {
                        reader.SkipLastField();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Restores the same defaults as the start of Decode, including a null mailbox.
        /// </summary>
        public void Reset()
        {
            unitID = 0;
            unitType = 0;
            troopID = 0;
            unionID = 0;
            playerID = 0;
            isLeader = false;
            mailbox = null;
        }
    }
}
