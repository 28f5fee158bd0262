/*
 * Three notification messages move buff data to and from protobuf wire format. One carries a list
 * of BuffNumericInfo objects plus an isPlayer flag, one carries a single buff's end time, and one
 * carries a list of buff ids to remove. Each class follows the same cycle: Encode writes only
 * fields that differ from their default, Decode resets every field and then fills fields by tag
 * until ReadTag returns 0, and Reset restores the same defaults Decode starts from. Tags the code
 * does not know are skipped instead of failing.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class AddBuffNumericInfosNtf : IMessage
    {
        public List<BuffNumericInfo> buffs { get; private set; } = new List<BuffNumericInfo>();
        public bool  isPlayer { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // Each element gets its own tag 10 (field 1, length-delimited). A null element still
            // writes the tag and an empty body, which Decode turns into a default BuffNumericInfo,
            // so nulls do not survive a round trip.
            foreach(var it in buffs)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                if(it != null)
                {
                    it.Encode(writer);
                }
                writer.WriteMessageEnd();
            }
            // isPlayer is written under tag 16 (field 2, varint) only when true; Decode restores
            // false when the tag is absent.
            if (isPlayer)
            { 
                writer.WriteTag(16);
                writer.WriteBool(isPlayer);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 buffs.Clear();
                 isPlayer = false;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        BuffNumericInfo buffNumericInfoValue = null;
                        // The element is created before ReadMessageStart is checked, so it is
                        // added to buffs even when that call returns false. The list length
                        // therefore matches the number of tag 10 fields read.
                        buffNumericInfoValue = new BuffNumericInfo();
                        if(reader.ReadMessageStart())
                        {
                            buffNumericInfoValue.Decode(reader);
                            reader.ReadMessageEnd();
                        }
                        buffs.Add(buffNumericInfoValue);
                    break;
                    // A repeated tag 16 keeps the last value read.
                    case 16: isPlayer = reader.ReadBool(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 buffs.Clear();
                 isPlayer = false;
        }
    }
    public sealed class UpdateBuffEndTimeNtf : IMessage
    {
        public long  buffId { get; set; }
        public long  endTime { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // Zero values are omitted: tag 8 is field 1 and tag 16 is field 2, both varints, and
            // Decode puts back 0 for whichever is missing.
            if (buffId != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt64(buffId);
            }
            if (endTime != 0)
            { 
                writer.WriteTag(16);
                writer.WriteInt64(endTime);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 buffId = 0;
                 endTime = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: buffId = reader.ReadInt64(); break;
                    case 16: endTime = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 buffId = 0;
                 endTime = 0;
        }
    }
    public sealed class RemoveBuffNumericInfosNtf : IMessage
    {
        public List<long> buffIds { get; private set; } = new List<long>();
        public void Encode(CodedOutputStream writer)
        {
            // All ids are packed into one length-delimited block under tag 10. An empty list still
            // writes the tag with an empty body, which Decode reads back as no ids.
            writer.WriteTag(10);
            writer.WriteMessageStart();
            foreach(var it in buffIds)
            {
                writer.WriteInt64(it);
            }
            writer.WriteMessageEnd();
        }
        public void Decode(CodedInputStream reader)
        {
                 // Clearing first means a reused instance holds only the ids from this input.
                 buffIds.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            // Reads int64 varints until the block's limit is reached, e.g. ids 5
                            // and 7 packed together come back as [5, 7].
                            while(!reader.ReachedLimit)
                            {
                                var value = reader.ReadInt64();
                                buffIds.Add(value);
                            }
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 buffIds.Clear();
        }
    }
}
