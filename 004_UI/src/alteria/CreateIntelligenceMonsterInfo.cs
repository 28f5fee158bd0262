/*
 * Serializes a monster-creation record to and from a protobuf-style wire stream with hand-written
 * tags. Encode writes each non-default field as a tag followed by its value. Decode clears every
 * field, then reads tags until ReadTag returns 0, and Reset restores that cleared state without
 * reading. Each tag is the field number shifted left three bits, OR'd with the wire type, so
 * Encode and Decode must agree on both for a value to round-trip. The soldiers map travels as
 * repeated nested entries with the key as field 1 and the value as field 2, and monsterPos travels
 * as a nested Vec3 message.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class CreateIntelligenceMonsterInfo : IMessage
    {
        public int monsterCfgID { get; set; }
        public long taskID { get; set; }
        public Vec3 monsterPos { get; set; }
        /// <summary>
        /// The setter is private, so this dictionary instance lasts for the object's lifetime.
        /// Decode and Reset clear it in place, and any caller holding a reference sees the cleared
        /// contents.
        /// </summary>
        public Dictionary<int, int> soldiers { get; private set; } = new Dictionary<int, int>();

        public bool isPirateTaskMonster { get; set; }
        public long destroyTime { get; set; }
        public int activityCfgID { get; set; }
        public int taskCfgID { get; set; }
        public int sourceCfgID { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // Zero, false and null fields are left out entirely. Decode's reset step restores
            // them, so an omitted field and an explicit default read back the same.
            if (monsterCfgID != 0)
            {
                // The tag here is 8: field 1 shifted left 3 bits, OR'd with the varint wire type
                // 0.
                writer.WriteTag(1 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(monsterCfgID);
            }
            if (taskID != 0)
            {
                writer.WriteTag(2 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(taskID);
            }
            if (monsterPos != null)
            {
                // This is length-delimited tag 26 (3 << 3 | 2). The start and end markers bracket
                // the nested Vec3 so its fields are read back as one unit.
                writer.WriteTag(3 << 3 | (int) WireFormat.WireType.LengthDelimited);
                writer.WriteMessageStart();
                if (monsterPos != null)
                {
                    monsterPos.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // Each pair becomes its own field-4 entry with tag 34, in dictionary enumeration
            // order. A zero key or value is dropped inside the entry: {5: 0} writes only key 5,
            // and because Decode's value local starts at 0 the pair comes back as {5: 0}.
            foreach(var pair in soldiers)
            {
                writer.WriteTag(4 << 3 | (int) WireFormat.WireType.LengthDelimited);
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
            if (isPirateTaskMonster)
            {
                writer.WriteTag(5 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteBool(isPirateTaskMonster);
            }
            if (destroyTime != 0)
            {
                writer.WriteTag(6 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt64(destroyTime);
            }
            if (activityCfgID != 0)
            {
                writer.WriteTag(7 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(activityCfgID);
            }
            if (taskCfgID != 0)
            {
                writer.WriteTag(8 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(taskCfgID);
            }
            if (sourceCfgID != 0)
            {
                writer.WriteTag(9 << 3 | (int) WireFormat.WireType.Varint);
                writer.WriteInt32(sourceCfgID);
            }
        }
        public void Decode(CodedInputStream reader)
        {
            // Clearing first means a reused instance keeps nothing from an earlier decode, and
            // fields absent from the stream stay at their defaults.
            monsterCfgID = default;
            taskID = default;
            monsterPos = default;
            soldiers.Clear();
            isPirateTaskMonster = default;
            destroyTime = default;
            activityCfgID = default;
            taskCfgID = default;
            sourceCfgID = default;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                        monsterCfgID = reader.ReadInt32();
                        break;
                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                        taskID = reader.ReadInt64();
                        break;
                    case 3 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        // monsterPos is assigned before ReadMessageStart is checked. A field-3 tag
                        // therefore always leaves a non-null Vec3, holding defaults if
                        // ReadMessageStart returns false, and a repeated tag replaces the earlier
                        // position.
                        monsterPos = new Vec3();
                        if (reader.ReadMessageStart())
                        {
                            monsterPos.Decode(reader);
                            reader.ReadMessageEnd(false);
                        }

                        break;
                    }
                    case 4 << 3 | (int) WireFormat.WireType.LengthDelimited:
                    {
                        if (reader.ReadMessageStart())
                        {
                            int key = default (int);
                            int value = default (int);
                            uint _tag_;
                            while ((_tag_ = reader.ReadTag()) != 0)
                            {
                                switch (_tag_)
                                {
                                    case 1 << 3 | (int) WireFormat.WireType.Varint:
                                        key = reader.ReadInt32();
                                        break;
                                    case 2 << 3 | (int) WireFormat.WireType.Varint:
                                        value = reader.ReadInt32();
                                        break;
                                    default:
                                        reader.SkipLastField();
                                        break;
                                }
                            }
                            // Dictionary.Add throws when the key is already present, so two
                            // entries in the stream with the same key make Decode stop rather than
                            // overwrite.
                            soldiers.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    }
                    case 5 << 3 | (int) WireFormat.WireType.Varint:
                        isPirateTaskMonster = reader.ReadBool();
                        break;
                    case 6 << 3 | (int) WireFormat.WireType.Varint:
                        destroyTime = reader.ReadInt64();
                        break;
                    case 7 << 3 | (int) WireFormat.WireType.Varint:
                        activityCfgID = reader.ReadInt32();
                        break;
                    case 8 << 3 | (int) WireFormat.WireType.Varint:
                        taskCfgID = reader.ReadInt32();
                        break;
                    case 9 << 3 | (int) WireFormat.WireType.Varint:
                        sourceCfgID = reader.ReadInt32();
                        break;
                    // This branch skips unknown field numbers. It also skips known numbers sent
                    // with another wire type, such as field 1 arriving as length-delimited tag 10,
                    // because they match no case.
                    default:
                        reader.SkipLastField();
                        break;
                }
            }
        }
        public void Reset()
        {
            monsterCfgID = default;
            taskID = default;
            monsterPos = default;
            soldiers.Clear();
            isPirateTaskMonster = default;
            destroyTime = default;
            activityCfgID = default;
            taskCfgID = default;
            sourceCfgID = default;
        }
    }
}
