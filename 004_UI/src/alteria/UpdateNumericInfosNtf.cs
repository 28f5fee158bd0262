/*
 * A notification carrying two maps keyed by long: attrs maps to long values, and changeSources
 * maps to ChangeSourceData objects. Each pair is written as its own length-delimited entry, attrs
 * under tag 10 and changeSources under tag 18, with the key as entry field 1 and the value as
 * entry field 2. Decode clears both dictionaries and rebuilds them entry by entry, reading inside
 * each entry until ReadTag returns 0 at its end.
 */
using System.Collections.Generic;
using System;
using GARBEZO.Google.Protobuf;

namespace alteria
{
    public sealed class UpdateNumericInfosNtf : IMessage
    {
        public Dictionary<long, long> attrs { get; private set; } = new Dictionary<long, long>();
        public Dictionary<long, ChangeSourceData> changeSources { get; private set; } = new Dictionary<long, ChangeSourceData>();
        public void Encode(CodedOutputStream writer)
        {
            // Zero keys and values are omitted inside an entry. The decoder's per-entry defaults
            // of 0 bring them back, so (0, 0) round-trips as an empty entry.
            foreach(var it in attrs)
            {
                writer.WriteTag(10);
                writer.WriteMessageStart();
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
            foreach(var it in changeSources)
            {
                writer.WriteTag(18);
                writer.WriteMessageStart();
                // Inside an entry, tag 8 is the key and tag 18 is the nested value; this 18 is
                // entry field 2, not the outer changeSources field that shares the number.
                if (it.Key != 0)
                {
                    writer.WriteTag(8);
                    writer.WriteInt64(it.Key);
                }
                // A null value writes no field 2, and Decode leaves changeSources_value null in
                // that case, so null values survive a round trip.
                if(it.Value != null)
                {
                    writer.WriteTag(18);
                    writer.WriteMessageStart();
                    if(it.Value != null)
                    {
                        it.Value.Encode(writer);
                    }
                    writer.WriteMessageEnd();
                }
                writer.WriteMessageEnd();
            }
        }
        public void Decode(CodedInputStream reader)
        {
                 attrs.Clear();
                 changeSources.Clear();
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
                            while ((tag_2 = reader.ReadTag()) != 0)
                            {
                                switch(tag_2)
                                {
                                    case 8: attrs_key = reader.ReadInt64(); break;
                                    case 16: attrs_value = reader.ReadInt64(); break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // Dictionary.Add throws ArgumentException on a repeated key, so two
                            // attrs entries with the same key end decoding with an exception.
                            attrs.Add(attrs_key, attrs_value);
                            reader.ReadMessageEnd();
                        }
                    break;
                    case 18:
                        if(reader.ReadMessageStart())
                        {
                            long changeSources_key = 0;
                            ChangeSourceData changeSources_value = null;
                            uint tag_3;
                            while ((tag_3 = reader.ReadTag()) != 0)
                            {
                                switch(tag_3)
                                {
                                    case 8: changeSources_key = reader.ReadInt64(); break;
                                    case 18:
                                        // If an entry repeats field 2, the later ChangeSourceData
                                        // replaces the earlier one rather than merging into it.
                                        changeSources_value = new ChangeSourceData();
                                        if(reader.ReadMessageStart())
                                        {
                                            changeSources_value.Decode(reader);
                                            reader.ReadMessageEnd();
                                        }
                                    break;
                                    default: reader.SkipLastField(); break;
                                }
                            }
                            // The duplicate-key rule from attrs applies here too: a second entry
                            // with an existing key throws.
                            changeSources.Add(changeSources_key, changeSources_value);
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
                 changeSources.Clear();
        }
    }
}
