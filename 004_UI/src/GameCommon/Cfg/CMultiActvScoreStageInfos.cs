/*
 * Reads five fields during one pass over the tags. ContentID and MaxStage come from varint fields
 * 1 and 2, StageList is a packed int32 list in field 3, and Sid2IDs and StageEndDays are
 * int-to-int maps in fields 4 and 5. Each map arrives as repeated entry messages with the key in
 * field 1 and the value in field 2. StageList is gathered in a pooled list and copied with ToArray
 * before the using block ends, while the two dictionaries are handed over as built. Nothing here
 * links MaxStage to the number of entries in StageList or to the map keys.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CMultiActvScoreStageInfos : ICfgProtoBase
    {
        public int ContentID { get; }


        public int MaxStage { get; }


        public IReadOnlyList<int> StageList { get; }


        public IReadOnlyDictionary<int, int> Sid2IDs { get; }


        public IReadOnlyDictionary<int, int> StageEndDays { get; }


        public CMultiActvScoreStageInfos(CodedInputStream reader)
        {
            ContentID = 0;
            MaxStage = 0;
            // ContentID and MaxStage are set before the pooled list is taken, so their 0 defaults
            // do not depend on that list.
            using (ListPool<int>.Get(out List<int> stageList))
            {
                Dictionary<int, int> sid2IDs = new Dictionary<int, int>();
                Dictionary<int, int> stageEndDays = new Dictionary<int, int>();
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tags 8 and 16 are (1 << 3) | 0 and (2 << 3) | 0. If either repeats, the
                        // last value read wins.
                        case 8:
                            ContentID = reader.ReadInt32();
                            break;
                        case 16:
                            MaxStage = reader.ReadInt32();
                            break;
                        // Tag 26 is (3 << 3) | 2, the packed stage list. It is read until
                        // ReachedLimit and kept in the order encoded, with duplicates.
                        case 26:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        stageList.Add(value);
                                    }

                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 34 is (4 << 3) | 2, one Sid2IDs entry.
                        case 34:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    int key = 0;
                                    int value2 = 0;
                                    while ((tmp = reader.ReadTag()) != 0)
                                    {
                                        switch (tmp)
                                        {
                                            // Inside an entry, tags 8 and 16 mean the key and the
                                            // value. At the outer level, the same numbers mean
                                            // ContentID and MaxStage.
                                            case 8:
                                                key = reader.ReadInt32();
                                                break;
                                            case 16:
                                                value2 = reader.ReadInt32();
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }

                                    // A missing key or value adds 0. A repeated key makes
                                    // Dictionary.Add throw ArgumentException.
                                    sid2IDs.Add(key, value2);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 42 is (5 << 3) | 2, one StageEndDays entry. An entry with 8→2 and
                        // 16→7 maps 2 to 7.
                        case 42:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    int key2 = 0;
                                    int value3 = 0;
                                    while ((tmp = reader.ReadTag()) != 0)
                                    {
                                        switch (tmp)
                                        {
                                            case 8:
                                                key2 = reader.ReadInt32();
                                                break;
                                            case 16:
                                                value3 = reader.ReadInt32();
                                                break;
                                            default:
                                                reader.SkipLastField();
                                                break;
                                        }
                                    }

                                    // The same rules apply here: absent fields add 0 and a
                                    // duplicate key throws.
                                    stageEndDays.Add(key2, value3);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }

                StageList = stageList.ToArray();
                Sid2IDs = sid2IDs;
                StageEndDays = stageEndDays;
            }
        }
    }
}
