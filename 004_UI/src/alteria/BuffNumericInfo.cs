/*
 * Holds one buff record in wire form: id, source type, config id, start and end times, a map of
 * int pairs and an optional PassiveSkillExtraData. Encode writes scalar fields 1 to 5 only when
 * they are not zero or default. It then writes one nested record per map pair under field 6, and
 * the extra data under field 7. Decode clears everything through Reset and reads fields in
 * whatever order they arrive.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    /// <summary>
    /// One buff of AddBuffNumericInfosNtf: its source, period and numeric effects (numeric type to value).
    /// </summary>
    public sealed class BuffNumericInfo : IMessage
    {
        public long buffId { get; set; }
        public BuffSourceType sourceType { get; set; }
        public int cfgId { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        public Dictionary<int, int> buffs { get; private set; } = new Dictionary<int, int>();
        public PassiveSkillExtraData extraData { get; set; }

        public void Encode(CodedOutputStream writer)
        {
            if (buffId != 0)
            {
                writer.WriteTag(8);
                writer.WriteInt64(buffId);
            }
            // The enum is left out at its default value, so decoding a message without field 2
            // gives the same default back.
            if (sourceType != default(BuffSourceType))
            {
                writer.WriteTag(16);
                writer.WriteEnum((int)sourceType);
            }
            if (cfgId != 0)
            {
                writer.WriteTag(24);
                writer.WriteInt32(cfgId);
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
            // Each pair becomes its own record under tag 50, which is (6 << 3) | 2. The key is
            // inner field 1 (tag 8) and the value is inner field 2 (tag 16). A pair 3 → 0 is
            // written as a record holding only the key.
            foreach (var it in buffs)
            {
                writer.WriteTag(50);
                writer.WriteMessageStart();
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(it.Key);
                }
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt32(it.Value);
                }
                writer.WriteMessageEnd();
            }
            if (extraData != null)
            {
                writer.WriteTag(58);
                writer.WriteMessageStart();
                extraData.Encode(writer);
                writer.WriteMessageEnd();
            }
        }

        public void Decode(CodedInputStream reader)
        {
            Reset();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8:
                        buffId = reader.ReadInt64();
                        break;
                    case 16:
                        // The number read is cast without a range check, so a value the enum does
                        // not name is kept as it is.
                        sourceType = (BuffSourceType)reader.ReadEnum();
                        break;
                    case 24:
                        cfgId = reader.ReadInt32();
                        break;
                    case 32:
                        startTime = reader.ReadInt64();
                        break;
                    case 40:
                        endTime = reader.ReadInt64();
                        break;
                    case 50:
                        if (reader.ReadMessageStart())
                        {
                            // A pair missing its key or its value decodes with 0 in that place.
                            int key = 0;
                            int value = 0;
                            uint entryTag;
                            while ((entryTag = reader.ReadTag()) != 0)
                            {
                                switch (entryTag)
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
                            // Dictionary.Add throws on a key already present, so a repeated
                            // numeric type in one message ends the decode with an exception.
                            buffs.Add(key, value);
                            reader.ReadMessageEnd(false);
                        }
                        break;
                    case 58:
                        // extraData is set even when no nested record opens, so tag 58 alone
                        // leaves an empty PassiveSkillExtraData rather than null.
                        extraData = new PassiveSkillExtraData();
                        if (reader.ReadMessageStart())
                        {
                            extraData.Decode(reader);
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
            // Reset returns each field to the value Encode leaves out, so a reset instance encodes
            // to nothing.
            buffId = 0;
            sourceType = default(BuffSourceType);
            cfgId = 0;
            startTime = 0;
            endTime = 0;
            buffs.Clear();
            extraData = null;
        }
    }
}
