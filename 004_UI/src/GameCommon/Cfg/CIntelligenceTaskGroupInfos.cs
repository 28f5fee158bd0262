/*
 * Reads two maps keyed by int32 quality, in which each value is a nested message parsed by
 * CListInt32InnerMessage. QualityToIDs comes from field 1 and QualityToWeightSums from field 2.
 * Each map entry is itself a message holding the key in field 1 and the nested list message in
 * field 2. The same reader is handed down to the CListInt32InnerMessage constructor, which loops
 * until ReadTag returns 0. That happens when the limit set by the preceding ReadMessageStart is
 * reached, so each ReadMessageStart/ReadMessageEnd pair must stay in place for the outer loops to
 * resume at the right byte.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CIntelligenceTaskGroupInfos : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, CListInt32InnerMessage> QualityToIDs { get; }


        public IReadOnlyDictionary<int, CListInt32InnerMessage> QualityToWeightSums { get; }


        public CIntelligenceTaskGroupInfos(CodedInputStream reader)
        {
            Dictionary<int, CListInt32InnerMessage> qualityToIDs = new Dictionary<int, CListInt32InnerMessage>();
            Dictionary<int, CListInt32InnerMessage> qualityToWeightSums = new Dictionary<int, CListInt32InnerMessage>();
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    // Tag 10 is (1 << 3) | 2, one QualityToIDs entry.
                    case 10:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key = 0;
                                // The value starts as null, so an entry without field 2 stores a
                                // null list under its key.
                                CListInt32InnerMessage value = null;
                                while ((tmp = reader.ReadTag()) != 0)
                                {
                                    switch (tmp)
                                    {
                                        case 8:
                                            key = reader.ReadInt32();
                                            break;
                                        // Inside the entry, tag 18 is field 2 holding the nested
                                        // list message. CListInt32InnerMessage reads up to the
                                        // limit, and ReadMessageEnd then returns to the entry's
                                        // own bounds before the next tag is read.
                                        case 18:
                                            if (reader.ReadMessageStart())
                                            {
                                                value = new CListInt32InnerMessage(reader);
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // The entry is added before its ReadMessageEnd. A quality that
                                // repeats makes Dictionary.Add throw ArgumentException.
                                qualityToIDs.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            break;
                        }
                    // Tag 18 is (2 << 3) | 2. At this outer level it means a QualityToWeightSums
                    // entry, although the same number inside an entry means the value field.
                    case 18:
                        {
                            if (reader.ReadMessageStart())
                            {
                                int key2 = 0;
                                CListInt32InnerMessage value2 = null;
                                while ((tmp = reader.ReadTag()) != 0)
                                {
                                    switch (tmp)
                                    {
                                        case 8:
                                            key2 = reader.ReadInt32();
                                            break;
                                        case 18:
                                            if (reader.ReadMessageStart())
                                            {
                                                value2 = new CListInt32InnerMessage(reader);
                                                reader.ReadMessageEnd();
                                            }

                                            break;
                                        default:
                                            reader.SkipLastField();
                                            break;
                                    }
                                }

                                // The same rules apply here: a missing key gives 0, a missing list
                                // gives null, and a repeated key throws.
                                qualityToWeightSums.Add(key2, value2);
                                reader.ReadMessageEnd();
                            }

                            break;
                        }
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            QualityToIDs = qualityToIDs;
            QualityToWeightSums = qualityToWeightSums;
        }
    }
}
