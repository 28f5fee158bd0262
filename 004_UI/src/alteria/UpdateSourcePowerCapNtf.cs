/*
 * Two notifications about power caps. One sends a single type with its cap as varint fields 1 and
 * 2. The other sends many at once as a map from int type to long cap, writing one length-delimited
 * entry per pair under tag 10, each holding the type as field 1 and the cap as field 2. In both
 * classes zero values are not written, and Decode restores 0 for any absent field.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateSourcePowerCapNtf : IMessage
    {
        public int  type { get; set; }
        public long  powerCap { get; set; }
        public void Encode(CodedOutputStream writer)
        {
            // A zero type or cap is omitted, e.g. type 0 with cap 500 writes only tag 16 and the
            // value 500.
            if (type != 0)
            { 
                writer.WriteTag(8);
                writer.WriteInt32(type);
            }
            if (powerCap != 0)
            { 
                writer.WriteTag(16);
                writer.WriteInt64(powerCap);
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 type = 0;
                 powerCap = 0;
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 8: type = reader.ReadInt32(); break;
                    case 16: powerCap = reader.ReadInt64(); break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 type = 0;
                 powerCap = 0;
        }
    }
    public sealed class BatchUpdateSourcePowerCapNtf : IMessage
    {
        public Dictionary<int, long> powerCaps { get; private set; } = new Dictionary<int, long>();
        public void Encode(CodedOutputStream writer)
        {
            foreach(var it in powerCaps)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Within an entry, a zero key or value is omitted and reads back as 0.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt32(it.Key);
                }
                if (it.Value != 0)
                {
                    writer.WriteTag(16);
                    writer.WriteInt64(it.Value);
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 // Clearing first means a reused instance holds only the caps from this input.
                 powerCaps.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            // Per-entry defaults are 0, so a missing key or cap in one entry does
                            // not carry over a value from the previous entry.
                            int powerCaps_key = 0;
                            long powerCaps_value = 0;
                            uint tag_2;
                            while ((tag_2 = reader.ReadTag()) != 0)
                            {
                                switch(tag_2)
                                {
                                    case 8: powerCaps_key = reader.ReadInt32(); break;
                                    case 16: powerCaps_value = reader.ReadInt64(); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException if two entries carry the
                            // same type, e.g. two entries for type 2.
                            powerCaps.Add(powerCaps_key, powerCaps_value);
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 powerCaps.Clear();
        }
    }
}
