/*
 * Serializes a troop rally's settings for the wire stream. Counters, IDs and a power value travel
 * as varints, a flag as a bool, two Vec3 positions as nested messages, and the target name as a
 * length-delimited string. Encode writes fields 1 to 10 in number order and omits zero, false,
 * null and empty values. Decode resets everything, including targetName back to an empty string,
 * then reads tags until ReadTag returns 0, and Reset restores that same state without reading.
 */
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class TroopRallyInfo : IMessage
    {
        public int readyTimeIndex { get; set; }
        public bool numFullReadyFinished { get; set; }
        public Vec3 rallyPos { get; set; }
        /// <summary>
        /// targetName starts, resets and decodes to the empty string rather than null. Encode skips
        /// both null and empty, so either one reads back as the empty string.
        /// </summary>
        public string targetName { get; set; } = "";

        public long rallySoldierCapacity { get; set; }
        public int recommendSoldierType { get; set; }
        public Vec3 expdTpPos { get; set; }
        public int rallyServerID { get; set; }
        public long rallySceneID { get; set; }
        public long targetPower { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            if (readyTimeIndex != 0)
            {
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(readyTimeIndex);
            }
            // Only true is written; an absent tag decodes as false.
            if (numFullReadyFinished)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteBool(numFullReadyFinished);
            }
            // The tag here is 26 (3 << 3 | 2). A null rallyPos writes nothing and decodes as null.
            if (rallyPos != null)
            {
                writer.WriteTag(3 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (rallyPos != null)
                {
                    rallyPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            if (rallySoldierCapacity != 0)
            {
                writer.WriteTag(4 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(rallySoldierCapacity);
            }
            if (recommendSoldierType != 0)
            {
                writer.WriteTag(5 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(recommendSoldierType);
            }
            // expdTpPos is field 6, another nested Vec3 with the same null-means-absent rule as
            // rallyPos.
            if (expdTpPos != null)
            {
                writer.WriteTag(6 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (expdTpPos != null)
                {
                    expdTpPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Field 7 is written after field 6 even though the property is declared earlier,
            // keeping the output in field-number order. Decode's switch accepts fields in any
            // order.
            if (!System.String.IsNullOrEmpty(targetName))
            {
                // The tag here is 58 (7 << 3 | 2). The string uses the length-delimited wire type
                // directly, without the message start and end markers the Vec3 fields use.
                writer.WriteTag(7 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteString(targetName);
            }
            if (rallyServerID != 0)
            {
                writer.WriteTag(8 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(rallyServerID);
            }
            if (rallySceneID != 0)
            {
                writer.WriteTag(9 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(rallySceneID);
            }
            if (targetPower != 0)
            {
                writer.WriteTag(10 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(targetPower);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            readyTimeIndex = default;
            numFullReadyFinished = default;
            rallyPos = default;
            rallySoldierCapacity = default;
            recommendSoldierType = default;
            expdTpPos = default;
            // This is reset to "" rather than default, so an omitted field 7 leaves an empty
            // string, not null.
            targetName = "";
            rallyServerID = default;
            rallySceneID = default;
            targetPower = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                        readyTimeIndex = reader.ReadInt32();
                        break;
                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                        numFullReadyFinished = reader.ReadBool();
                        break;
                    case 3 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // Each field-3 tag creates a new Vec3, so the last occurrence wins. The
                        // property is non-null even if ReadMessageStart returns false.
                        rallyPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            rallyPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 4 << 3 | (int) WireFormat.WireType.Varint:
                        rallySoldierCapacity = reader.ReadInt64();
                        break;
                    case 5 << 3 | (int) WireFormat.WireType.Varint:
                        recommendSoldierType = reader.ReadInt32();
                        break;
                    case 6 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // The same replace-per-tag rule applies to expdTpPos on field 6.
                        expdTpPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            expdTpPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 7 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        targetName = reader.ReadString();
                        break;
                    case 8 << 3 | (int) WireFormat.WireType.Varint:
                        rallyServerID = reader.ReadInt32();
                        break;
                    case 9 << 3 | (int) WireFormat.WireType.Varint:
                        rallySceneID = reader.ReadInt64();
                        break;
                    case 10 << 3 | (int) WireFormat.WireType.Varint:
                        targetPower = reader.ReadInt64();
                        break;
                    // Tags for fields above 10, or known fields with unexpected wire types, are
                    // skipped.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            readyTimeIndex = default;
            numFullReadyFinished = default;
            rallyPos = default;
            rallySoldierCapacity = default;
            recommendSoldierType = default;
            expdTpPos = default;
            targetName = "";
            rallyServerID = default;
            rallySceneID = default;
            targetPower = default;
        }
    }
}
