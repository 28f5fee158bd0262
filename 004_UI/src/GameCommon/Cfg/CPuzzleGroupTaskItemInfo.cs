/*
 * Reads the grid size MaxRow and MaxCol from varint fields 1 and 2, an int-to-int map, RowCol2IDs,
 * from field 3, and a packed int32 list, IDs, from field 4, all during one pass over the tags.
 * Each map entry is a message holding the key in field 1 and the value in field 2. The map is
 * handed over as built, and the list is copied with ToArray before the pooled list leaves scope.
 * Nothing here checks the map keys against MaxRow or MaxCol.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CPuzzleGroupTaskItemInfo : ICfgProtoBase
    {
        public int MaxRow { get; }


        public int MaxCol { get; }


        public IReadOnlyDictionary<int, int> RowCol2IDs { get; }


        public IReadOnlyList<int> IDs { get; }


        public CPuzzleGroupTaskItemInfo(CodedInputStream reader)
        {
            MaxRow = 0;
            MaxCol = 0;
            Dictionary<int, int> rowCol2IDs = new Dictionary<int, int>();
            using (ListPool<int>.Get(out List<int> iDs))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tags 8 and 16 are varint fields 1 and 2. If either is absent it stays at
                        // 0, and if either repeats the last value wins.
                        case 8:
                            MaxRow = reader.ReadInt32();
                            break;
                        case 16:
                            MaxCol = reader.ReadInt32();
                            break;
                        // Tag 26 is (3 << 3) | 2, one RowCol2IDs entry.
                        case 26:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    int key = 0;
                                    int value = 0;
                                    while ((tmp = reader.ReadTag()) != 0)
                                    {
                                        switch (tmp)
                                        {
                                            // Inside an entry, tags 8 and 16 mean the key and the
                                            // value, not MaxRow and MaxCol. An entry with 8→201
                                            // and 16→9 maps 201 to 9.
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
                                    rowCol2IDs.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 34 is (4 << 3) | 2, the packed ID list, read until ReachedLimit and
                        // kept in the order encoded.
                        case 34:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value2 = reader.ReadInt32();
                                        iDs.Add(value2);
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

                RowCol2IDs = rowCol2IDs;
                IDs = iDs.ToArray();
            }
        }
    }
}
