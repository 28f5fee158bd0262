/*
 * Reads an int-to-int map, TypeOrder2IDs, from field 1 and a packed int32 list, IDs, from field 2
 * during one pass over the tags. Each map entry is a message holding the key in field 1 and the
 * value in field 2. The map is handed over as built, while the list is copied out of the pooled
 * list with ToArray. Nothing here checks that the map values also appear in IDs.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CPuzzleGroupItemInfo : ICfgProtoBase
    {
        public IReadOnlyDictionary<int, int> TypeOrder2IDs { get; }


        public IReadOnlyList<int> IDs { get; }


        public CPuzzleGroupItemInfo(CodedInputStream reader)
        {
            Dictionary<int, int> typeOrder2IDs = new Dictionary<int, int>();
            using (ListPool<int>.Get(out List<int> iDs))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is (1 << 3) | 2, one map entry. Only when ReadMessageStart
                        // returns true is the entry read and added.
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
                                            // value. An entry with 8→1 and 16→500 maps 1 to 500.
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
                                    typeOrder2IDs.Add(key, value);
                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 18 is (2 << 3) | 2, the packed ID list, read until ReachedLimit.
                        case 18:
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

                TypeOrder2IDs = typeOrder2IDs;
                IDs = iDs.ToArray();
            }
        }
    }
}
