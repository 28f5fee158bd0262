/*
 * A notification carrying a map of long keys to long values. Each pair is sent as its own
 * length-delimited entry under tag 10, holding the key as field 1 and the value as field 2. Decode
 * clears the map before rebuilding it from these entries, and Reset clears it the same way.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateSeasonTroopAttrsNtf : IMessage
    {
        public Dictionary<long, long> attrs { get; private set; } = new Dictionary<long, long>();
        public void Encode(CodedOutputStream writer)
        {
            foreach(var it in attrs)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
                // Zero keys and values are omitted. Each decoded entry starts at 0, so an entry
                // holding only a value of 5 yields key 0 and value 5.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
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
                 attrs.Clear();
            uint tag;
            while ((tag = reader.ReadTag()) != 0)
            {
                switch (tag)
                {
                    case 10:
                        if(reader.ReadMessageStart())
                        {
                            long attrs_key = 0;
                            long attrs_value = 0;
                            uint tag_2;
                            // The inner loop reads one entry until ReadTag returns 0 at its end,
                            // skipping any field other than 1 and 2.
                            while ((tag_2 = reader.ReadTag()) != 0)
                            {
                                switch(tag_2)
                                {
                                    case 8: attrs_key = reader.ReadInt64(); break;
                                    case 16: attrs_value = reader.ReadInt64(); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // A duplicate key across entries makes Dictionary.Add throw
                            // ArgumentException, ending the decode.
                            attrs.Add(attrs_key, attrs_value);
                            reader.ReadMessageEnd();
                        }
                    break;
                    default: reader.SkipLastField(); break;
                }
            }
        }
        public void Reset()
        {
                 attrs.Clear();
        }
    }
}
