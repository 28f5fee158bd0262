/*
 * Reads a grade-to-ID map from field 1 and the MinGrade and MaxGrade bounds from varint fields 2
 * and 3. The map arrives as repeated entry messages, each with an int32 key in field 1 and an
 * int32 value in field 2. All three values are filled during one pass over the tags, which ends
 * when ReadTag returns 0, and unknown fields are skipped. Nothing here checks that the map keys
 * lie between MinGrade and MaxGrade.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CGradeGroupInfo : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, int> Grade2ID { get; }


        public int MinGrade { get; }


        public int MaxGrade { get; }


        public CGradeGroupInfo(CodedInputStream reader)
        {
            Dictionary<int, int> grade2ID = new Dictionary<int, int>();
            MinGrade = 0;
            MaxGrade = 0;
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    // Tag 10 is (1 << 3) | 2, one length-delimited map entry. Only when
                    // ReadMessageStart returns true is the entry read and added.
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
                                        // These tags apply only inside an entry, where 8 is the
                                        // key and 16 is the value. At the outer level, the same
                                        // tag 16 means MinGrade.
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

                                // A missing key or value adds 0. A repeated key makes
                                // Dictionary.Add throw ArgumentException.
                                grade2ID.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            break;
                        }
                    // Tag 16 is (2 << 3) | 0 and tag 24 is (3 << 3) | 0, varint fields 2 and 3. If
                    // either is absent it stays at 0.
                    case 16:
                        MinGrade = reader.ReadInt32();
                        break;
                    case 24:
                        MaxGrade = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Grade2ID = grade2ID;
        }
    }
}
