/*
 * Reads field 1 of a protobuf message as a packed repeated int32 and exposes it as FishTypes. The
 * loop ends when ReadTag returns 0, and any other field is skipped. The values are copied out of
 * the pooled list with ToArray, so FishTypes holds its own array, and an absent field gives an
 * empty array.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CQualityInfos : ICfgProtoBase
    {
        public IReadOnlyList<int> FishTypes { get; }


        public CQualityInfos(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> fishTypes))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is the packed form of field 1. The varints are read until
                        // ReachedLimit. The payload 2, 5 gives [2, 5], with order and duplicates
                        // kept.
                        case 10:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        fishTypes.Add(value);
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

                FishTypes = fishTypes.ToArray();
            }
        }
    }
}
