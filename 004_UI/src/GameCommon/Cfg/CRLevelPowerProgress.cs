/*
 * Reads a day-to-ID map, Day2Ids, from field 1 and a packed int32 list, SortDays, from field 2
 * during one pass over the tags. Each map entry is a message holding the key in field 1 and the
 * value in field 2. SortDays is kept in the order it was encoded, since nothing here sorts it or
 * checks it against the map keys. The list is copied out of the pooled list with ToArray, while
 * the dictionary is handed over as built.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CRLevelPowerProgress : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, int> Day2Ids { get; }


        public IReadOnlyList<int> SortDays { get; }


        public CRLevelPowerProgress(CodedInputStream reader)
        {
            Dictionary<int, int> day2Ids = new Dictionary<int, int>();
            using (ListPool<int>.Get(out List<int> sortDays))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is (1 << 3) | 2, one Day2Ids entry.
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
                                            // Inside the entry, tag 8 is the key and tag 16 is the
                                            // value. An entry with 8→7 and 16→30 maps day 7 to 30.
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

                                    // A missing key or value adds 0. A repeated day makes
                                    // Dictionary.Add throw ArgumentException.
                                    day2Ids.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 18 is (2 << 3) | 2, the packed day list, read until ReachedLimit.
                        case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value2 = reader.ReadInt32();
                                        sortDays.Add(value2);
                                    }

                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }

                Day2Ids = day2Ids;
                SortDays = sortDays.ToArray();
            }
        }
    }
}
