/*
 * Packs a troop calculation's extra numeric inputs for the wire stream. It carries six maps, each
 * sent as repeated nested entries with the key as field 1 and the value as field 2, and one nested
 * TargetInfoData message. Encode walks them in field-number order 1 to 7. Decode clears every map
 * and nulls targetInfo first, then for each map entry runs a small inner tag loop that collects
 * key and value and adds the pair. Key and value types differ per map (int, long or float), and
 * the inner reads must use the same types and wire types as Encode for a pair to round-trip.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class TroopCalcNumericExtraData : IMessage
    {
        /// <summary>
        /// Field 1 maps long keys to long values, both varints. Like every map here, its setter is
        /// private, so the instance is kept and only ever cleared.
        /// </summary>
        public Dictionary<long, long> heroStarAdditions { get; private set; } = new Dictionary<long, long>();

        /// <summary>
        /// Field 2 is a nested TargetInfoData written between message markers and omitted when
        /// null.
        /// </summary>
        public TargetInfoData targetInfo { get; set; }
        /// <summary>
        /// Field 3 maps int to int; the inner decode reads both parts with ReadInt32.
        /// </summary>
        public Dictionary<int, int> otherAffixInfos { get; private set; } = new Dictionary<int, int>();

        /// <summary>
        /// Field 4 maps a long key to an int value, so the inner decode must read the key with
        /// ReadInt64 and the value with ReadInt32.
        /// </summary>
        public Dictionary<long, int> autoCostHero2SkillID { get; private set; } = new Dictionary<long, int>();
        /// <summary>
        /// Field 5 reverses the pairing of field 4: an int key to a long value.
        /// </summary>
        public Dictionary<int, long> skillCostNums { get; private set; } = new Dictionary<int, long>();
        /// <summary>
        /// This map is still encoded as field 6 and decoded like the others; nothing in Encode or
        /// Decode checks this attribute.
        /// </summary>
        [global::GARBEZO.Google.Protobuf.ClientOnly]
        public Dictionary<long, long> extraNumericData { get; private set; } = new Dictionary<long, long>();

        /// <summary>
        /// Field 7 is the only map whose value uses the fixed 32-bit wire type, four bytes per
        /// float rather than a varint.
        /// </summary>
        public Dictionary<int, float> skillAdditions { get; private set; } = new Dictionary<int, float>();
        public void Encode(CodedOutputStream writer)
        {
            // Entries are emitted in dictionary enumeration order. Each gets tag 10 (1 << 3 | 2)
            // and its own start and end markers.
            foreach(var pair in heroStarAdditions)
            {
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                // Zero keys and values are omitted inside the entry. For example, {7: 0} writes
                // only the key, and Decode's value local starts at 0, so it reads back as {7: 0}.
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt64(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt64(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            // The tag here is 18 (2 << 3 | 2). A null targetInfo writes nothing, and Decode leaves
            // it null.
            if(targetInfo != null)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (targetInfo != null)
                {
                    targetInfo.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            foreach(var pair in otherAffixInfos)
            {
                writer.WriteTag(3 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach(var pair in autoCostHero2SkillID)
            {
                // The key is written with WriteInt64 and the value with WriteInt32. The matching
                // Decode branch must keep these widths, or values outside the int range would be
                // read differently.
                writer.WriteTag(4 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt64(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach(var pair in skillCostNums)
            {
                writer.WriteTag(5 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt64(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach(var pair in extraNumericData)
            {
                writer.WriteTag(6 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt64(pair.Key);
                }
                if (pair.Value != 0)
                {
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt64(pair.Value);
                }
                writer.WriteMessageEnd();
            }
            foreach(var pair in skillAdditions)
            {
                writer.WriteTag(7 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (pair.Key != 0)
                {
                    writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                    writer.WriteInt32(pair.Key);
                }
                // A value of 0.0f or -0.0f compares equal to 0 and is omitted, so -0.0f decodes as
                // 0.0f. NaN never equals 0 and is written.
                if (pair.Value != 0)
                {
                    // The tag inside the entry is 21 (2 << 3 | 5). Decode matches only this
                    // Fixed32 tag, so a varint-encoded value for field 2 would be skipped and the
                    // pair stored with 0.
                    writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Fixed32);
                    writer.WriteFloat(pair.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
            heroStarAdditions.Clear();
            // targetInfo goes back to null, so after Decode it is non-null only when field 2 was
            // present.
            targetInfo = null;
            otherAffixInfos.Clear();
            autoCostHero2SkillID.Clear();
            skillCostNums.Clear();
            extraNumericData.Clear();
            skillAdditions.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // The locals start at zero, so an entry that lacks its key or
                                // value, because Encode drops zeros, still yields a pair.
                                long key = default;
                                long value = default;
                                uint _tag_;
                                // The inner loop reads only this entry's tags and stops when
                                // ReadTag returns 0. ReadMessageEnd is called only after it
                                // finishes.
                                while ((_tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (_tag_)
                                    {
                                        case 1 << 3 | (int)WireFormat.WireType.Varint:
                                            key = reader.ReadInt64();
                                            break;
                                        case 2 << 3 | (int)WireFormat.WireType.Varint:
                                            value = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // Dictionary.Add throws if the key is already present. A stream
                                // that repeats a key in this map therefore makes Decode fail
                                // partway, with earlier properties already filled.
                                heroStarAdditions.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 2 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            // targetInfo is created before ReadMessageStart is checked, so a
                            // field-2 tag always leaves it non-null, and a second tag replaces the
                            // first.
                            targetInfo = new TargetInfoData();
                            if (reader.ReadMessageStart())
                            {
                                targetInfo.Decode(reader);
                                reader.ReadMessageEnd(false);
                            }

                            break;
                        }
                    case 3 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                int value = default;
                                uint _tag_;
                                while ((_tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (_tag_)
                                    {
                                        case 1 << 3 | (int)WireFormat.WireType.Varint:
                                            key = reader.ReadInt32();
                                            break;
                                        case 2 << 3 | (int)WireFormat.WireType.Varint:
                                            value = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                otherAffixInfos.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 4 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                long key = default;
                                int value = default;
                                uint _tag_;
                                while ((_tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (_tag_)
                                    {
                                        case 1 << 3 | (int)WireFormat.WireType.Varint:
                                            key = reader.ReadInt64();
                                            break;
                                        case 2 << 3 | (int)WireFormat.WireType.Varint:
                                            // The value is read as int32 to match Encode's
                                            // WriteInt32 for this map, while the key was read as
                                            // int64.
                                            value = reader.ReadInt32();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                autoCostHero2SkillID.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 5 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                long value = default;
                                uint _tag_;
                                while ((_tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (_tag_)
                                    {
                                        case 1 << 3 | (int)WireFormat.WireType.Varint:
                                            key = reader.ReadInt32();
                                            break;
                                        case 2 << 3 | (int)WireFormat.WireType.Varint:
                                            value = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                // The same duplicate-key rule as field 1 applies here and to every
                                // other map branch.
                                skillCostNums.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 6 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                long key = default;
                                long value = default;
                                uint _tag_;
                                while ((_tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (_tag_)
                                    {
                                        case 1 << 3 | (int)WireFormat.WireType.Varint:
                                            key = reader.ReadInt64();
                                            break;
                                        case 2 << 3 | (int)WireFormat.WireType.Varint:
                                            value = reader.ReadInt64();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                extraNumericData.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    case 7 << 3 | (int) WireFormat.WireType.LengthDelimited:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = default;
                                float value = default;
                                uint _tag_;
                                while ((_tag_ = reader.ReadTag()) != 0)
                                {
                                    switch (_tag_)
                                    {
                                        case 1 << 3 | (int)WireFormat.WireType.Varint:
                                            key = reader.ReadInt32();
                                            break;
                                        // This matches the Fixed32 tag and reads a four-byte
                                        // float, mirroring WriteFloat in Encode.
                                        case 2 << 3 | (int)WireFormat.WireType.Fixed32:
                                            value = reader.ReadFloat();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }
                                skillAdditions.Add(key, value);
                                reader.ReadMessageEnd(false);
                            }
                            break;
                        }
                    // Unknown outer tags are skipped, including a map field sent with a wire type
                    // other than length-delimited.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            heroStarAdditions.Clear();
            targetInfo = null;
            otherAffixInfos.Clear();
            autoCostHero2SkillID.Clear();
            skillCostNums.Clear();
            extraNumericData.Clear();
            skillAdditions.Clear();
        }
    }
}
