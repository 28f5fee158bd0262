/*
 * Builds a map from int to bool out of a protobuf message in which field 1 repeats, once per map
 * entry, and each entry holds an int32 key in field 1 and a bool value in field 2. The outer loop
 * runs until ReadTag returns 0, which Google.Protobuf's CodedInputStream does at the end of the
 * input or the current limit, so the reader must be bounded to this message. Tags that are not
 * handled here go to SkipLastField, so extra fields are ignored.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDictInt32BoolInnerMessage : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, bool> Vals { get; }


        public CDictInt32BoolInnerMessage(CodedInputStream reader)
        {
            Dictionary<int, bool> vals = new Dictionary<int, bool>();
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    // Tag 10 is (1 << 3) | 2, meaning field 1 with the length-delimited wire type
                    // that protobuf uses for each map entry.
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                // The key and value start at 0 and false, so an entry that omits a
                                // field still adds its default; an entry carrying only key 5 adds
                                // 5 → false.
                                bool value = default;
                                while ((tmp = reader.ReadTag()) != 0)
                                {
                                    switch (tmp)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        case 16:
                                            value = reader.ReadBool();
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // Dictionary.Add throws ArgumentException when a key repeats, so
                                // two entries with the same key abort the parse instead of the
                                // later one overwriting the earlier.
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
