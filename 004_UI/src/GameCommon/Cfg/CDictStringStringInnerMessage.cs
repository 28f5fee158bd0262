/*
 * Builds a map from string to string out of a protobuf message in which field 1 repeats, once per
 * map entry, and each entry holds a string key in field 1 and a string value in field 2. Every key
 * and value passes through string.Intern, so equal strings read from any message share one runtime
 * instance. The loops stop when ReadTag returns 0, and fields that are not handled here are
 * skipped.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CDictStringStringInnerMessage : ICfgProtoBase
    {
        public IReadOnlyDictionary<string, string> Vals { get; }


        public CDictStringStringInnerMessage(CodedInputStream reader)
        {
            Dictionary<string, string> vals = new Dictionary<string, string>();
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // A key or value that is missing from an entry keeps this starting
                                // value and is still added to the map.
                                string key = "";
                                string value = "";
                                while ((tmp = reader.ReadTag()) != 0)
                                {
                                    switch (tmp)
                                    {
                                        // Both fields of the entry are length-delimited. Tag 10 is
                                        // (1 << 3) | 2 for the key and tag 18 is (2 << 3) | 2 for
                                        // the value.
                                        case 10:
                                            key = string.Intern(reader.ReadString());
                                            break;
                                        case 18:
                                            value = string.Intern(reader.ReadString());
                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // A repeated key makes Dictionary.Add throw ArgumentException, so
                                // duplicate keys abort the parse instead of overwriting.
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
