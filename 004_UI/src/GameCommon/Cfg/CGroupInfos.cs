/*
 * Reads a level-to-ID map from field 1 and the MinLevel and MaxLevel bounds from varint fields 2
 * and 3. The map arrives as repeated entry messages, each with an int32 key in field 1 and an
 * int32 value in field 2. All three values are filled during one pass over the tags, which ends
 * when ReadTag returns 0, and unknown fields are skipped. Nothing here checks that the keys lie
 * between MinLevel and MaxLevel.
 */
using System.Collections.Generic;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CGroupInfos : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, int> Level2ID { get; }


        public int MinLevel { get; }


        public int MaxLevel { get; }


        public CGroupInfos(CodedInputStream reader)
        {
            Dictionary<int, int> level2ID = new Dictionary<int, int>();
            MinLevel = 0;
            MaxLevel = 0;
            uint tmp;
            while ((tmp = reader.ReadTag()) != 0)
            {
                switch (tmp)
                {
                    // Tag 10 is (1 << 3) | 2, one map entry. Only when ReadMessageStart returns
                    // true is the entry read and added.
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
                                        // value. An entry with 8→12 and 16→1003 maps level 12 to
                                        // 1003.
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
                                // Dictionary.Add throw ArgumentException.
                                level2ID.Add(key, value);
                                reader.ReadMessageEnd();
                            }

                            break;
                        }
                    // At the outer level, tags 16 and 24 are varint fields 2 and 3. If either is
                    // absent it stays at 0.
                    case 16:
                        MinLevel = reader.ReadInt32();
                        break;
                    case 24:
                        MaxLevel = reader.ReadInt32();
                        break;
                    default:
                        reader.SkipLastField();
                        break;
                }
            }

            Level2ID = level2ID;
        }
    }
}
