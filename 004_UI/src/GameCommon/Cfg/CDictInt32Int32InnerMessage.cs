/*
 * Builds a map from int to int out of a protobuf message in which field 1 repeats, once per map
 * entry, and each entry holds an int32 key in field 1 and an int32 value in field 2. The outer
 * loop stops when ReadTag returns 0, at the end of the input or the current limit, so the reader
 * must be bounded to this message. Fields that are not handled here are skipped.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDictInt32Int32InnerMessage : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, int> Vals { get; }


        public CDictInt32Int32InnerMessage(CodedInputStream reader)
        {
            Dictionary<int, int> vals = new Dictionary<int, int>();
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    // Tag 10 is (1 << 3) | 2, meaning field 1 with the length-delimited wire type.
                    // Each occurrence is one map entry.
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                int value = 0;
                                while ((tmp = reader.ReadTag()) != 0)
                                {
                                    switch (tmp)
                                    {
                                        // Inside an entry, tag 8 is the varint key (field 1) and
                                        // tag 16 is the varint value (field 2). An entry with tags
                                        // 8→3 and 16→40 adds 3 → 40.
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

                                // An omitted key or value adds 0. A repeated key makes
                                // Dictionary.Add throw ArgumentException, which ends the parse.
                                vals.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Vals = vals;
        }
    }
}
