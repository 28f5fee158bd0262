/*
 * Reads two packed int32 lists, Weights from field 1 and MonsterIDs from field 2, and a Level from
 * varint field 3, during one pass over the tags. Each list uses its own pooled list and is copied
 * with ToArray inside both using blocks, so the properties keep their own arrays. The two lists
 * are filled independently, and nothing here checks that they have the same length.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CRallyMonsterLevelWeights : ICfgProtoBase
    {
        public IReadOnlyList<int> Weights { get; }


        public IReadOnlyList<int> MonsterIDs { get; }


        public int Level { get; }


        public CRallyMonsterLevelWeights(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> weights))
            {
                using (ListPool<int>.Get(out List<int> monsterIDs))
                {
                    Level = 0;
                    uint tmp;
                    while ((tmp = reader.ReadTag()) != 0)
                    {
                        switch (tmp)
                        {
                            // Tag 10 is field 1 in packed form. The weights are read until
                            // ReachedLimit in the order encoded.
                            case 10:
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int value = reader.ReadInt32();
                                            weights.Add(value);
                                        }

                                        reader.ReadMessageEnd();
                                    }

                                    break;
                                }
                            // Tag 18 is (2 << 3) | 2, the packed monster IDs. If the field is
                            // absent, MonsterIDs is an empty array.
                            case 18:
                                {
                                    if (reader.ReadMessageStart())
                                    {
                                        while (!reader.ReachedLimit)
                                        {
                                            int value2 = reader.ReadInt32();
                                            monsterIDs.Add(value2);
                                        }

                                        reader.ReadMessageEnd();
                                    }

                                    break;
                                }
                            // Tag 24 is (3 << 3) | 0. If it is absent Level stays 0, and if it
                            // repeats the last value wins.
                            case 24:
                                Level = reader.ReadInt32();
                                break;
                            default:
                                reader.SkipLastField();
                                break;
                        }
                    }

                    Weights = weights.ToArray();
                    MonsterIDs = monsterIDs.ToArray();
                }
            }
        }
    }
}
