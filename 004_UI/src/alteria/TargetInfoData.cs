/*
 * Describes a target unit for the wire stream. Identifiers and type numbers travel as varints, a
 * Vec3 position and an EntityUnitMailBox as nested messages, plus a relation enum and a bool.
 * Encode writes fields in ascending number order, skipping zero, false and null values. Decode
 * resets every property and then dispatches on each tag until ReadTag returns 0, and Reset repeats
 * that reset without reading. The field numbers used are 1 to 12, 15 and 16, and both methods must
 * keep the same number and wire type per property for a value to survive a round trip.
 */
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class TargetInfoData : IMessage
    {
        public int unitType { get; set; }
        public long unitID { get; set; }
        public int typeID { get; set; }
        public long ownerID { get; set; }
        public int ownerUnitType { get; set; }
        public int ownerTypeID { get; set; }
        /// <summary>
        /// Null means absent: Encode omits field 7, and Decode leaves targetPos null unless the tag
        /// appears.
        /// </summary>
        public Vec3 targetPos { get; set; }
        public int resIndex { get; set; }
        public long resTroopID { get; set; }
        /// <summary>
        /// This is stored as its integer value, and 0 (the enum default) is not written.
        /// </summary>
        public TargetRelationType relation { get; set; }
        public bool isPirateTaskMonster { get; set; }
        public int skinId { get; set; }
        /// <summary>
        /// This uses field 15. Numbers 13 and 14 are neither written nor read here and fall to the
        /// skip branch on decode.
        /// </summary>
        public long expdTpUnitID { get; set; }
        /// <summary>
        /// Encode tests this with ReferenceEquals, which checks the reference itself and does not
        /// run any equality operator EntityUnitMailBox might define.
        /// </summary>
        public EntityUnitMailBox mailbox { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (unitType != 0)
            {
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(unitType);
            }
            if (unitID != 0)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(unitID);
            }
            if (typeID != 0)
            {
                writer.WriteTag(3 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(typeID);
            }
            if (ownerID != 0)
            {
                writer.WriteTag(4 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(ownerID);
            }
            if (ownerUnitType != 0)
            {
                writer.WriteTag(5 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(ownerUnitType);
            }
            if (ownerTypeID != 0)
            {
                writer.WriteTag(6 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(ownerTypeID);
            }
            if (targetPos != null)
            {
                // The tag here is 58: field 7 shifted left 3 gives 56, OR'd with length-delimited
                // type 2.
                writer.WriteTag(7 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (targetPos != null)
                {
                    targetPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (resIndex != 0)
            {
                writer.WriteTag(8 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(resIndex);
            }
            if (resTroopID != 0)
            {
                writer.WriteTag(9 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(resTroopID);
            }
            if (this.relation != default(TargetRelationType))
            {
                writer.WriteTag(10 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteEnum((int) relation);
            }
            if (isPirateTaskMonster)
            {
                writer.WriteTag(11 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteBool(isPirateTaskMonster);
            }
            if (skinId != 0)
            {
                writer.WriteTag(12 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(skinId);
            }
            if (expdTpUnitID != 0)
            {
                // The tag here is 120 (15 << 3 | 0).
                writer.WriteTag(15 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(expdTpUnitID);
            }
            if (!ReferenceEquals(mailbox, null))
            {
                // Tag 130 (16 << 3 | 2) is above 127, so as a varint it takes two bytes, unlike
                // the other tags in this class.
                writer.WriteTag(16 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (!ReferenceEquals(mailbox, null))
                {
                    mailbox.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Clearing every property first means fields missing from the stream come back as
            // zero, false or null instead of keeping values from earlier use of this instance.
            unitType = default;
            unitID = default;
            typeID = default;
            ownerID = default;
            ownerUnitType = default;
            ownerTypeID = default;
            targetPos = default;
            resIndex = default;
            resTroopID = default;
            relation = default;
            isPirateTaskMonster = default;
            skinId = default;
            expdTpUnitID = default;
            mailbox = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                        unitType = reader.ReadInt32();
                        break;
                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                        unitID = reader.ReadInt64();
                        break;
                    case 3 << 3 | (int) WireFormat.WireType.Varint:
                        typeID = reader.ReadInt32();
                        break;
                    case 4 << 3 | (int) WireFormat.WireType.Varint:
                        ownerID = reader.ReadInt64();
                        break;
                    case 5 << 3 | (int) WireFormat.WireType.Varint:
                        ownerUnitType = reader.ReadInt32();
                        break;
                    case 6 << 3 | (int) WireFormat.WireType.Varint:
                        ownerTypeID = reader.ReadInt32();
                        break;
                    case 7 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // targetPos is assigned before the ReadMessageStart check, so a field-7
                        // tag always leaves a non-null Vec3 even if the body is not read. A
                        // repeated tag replaces the earlier position.
                        targetPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            targetPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 8 << 3 | (int) WireFormat.WireType.Varint:
                        resIndex = reader.ReadInt32();
                        break;
                    case 9 << 3 | (int) WireFormat.WireType.Varint:
                        resTroopID = reader.ReadInt64();
                        break;
                    case 10 << 3 | (int) WireFormat.WireType.Varint:
                        relation = (TargetRelationType) reader.ReadEnum();
                        break;
                    case 11 << 3 | (int) WireFormat.WireType.Varint:
                        isPirateTaskMonster = reader.ReadBool();
                        break;
                    case 12 << 3 | (int) WireFormat.WireType.Varint:
                        skinId = reader.ReadInt32();
                        break;
                    case 15 << 3 | (int) WireFormat.WireType.Varint:
                        expdTpUnitID = reader.ReadInt64();
                        break;
                    case 16 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // As with targetPos, each field-16 tag creates a new EntityUnitMailBox
                        // that replaces any earlier one.
                        mailbox = new EntityUnitMailBox();
                        if (reader.ReadMessageStart())
                        {
                            mailbox.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    // Tags 13 and 14, unknown numbers, and known numbers with the wrong wire type
                    // are all skipped without error.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            unitType = default;
            unitID = default;
            typeID = default;
            ownerID = default;
            ownerUnitType = default;
            ownerTypeID = default;
            targetPos = default;
            resIndex = default;
            resTroopID = default;
            relation = default;
            isPirateTaskMonster = default;
            skinId = default;
            expdTpUnitID = default;
            mailbox = default;
        }
    }
}
