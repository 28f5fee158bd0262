/*
 * Reads two packed repeated int32 fields, IDs from field 1 and Weights from field 2, during one
 * pass over the message's tags. Each field collects into its own list from ListPool, and the two
 * lists are copied with ToArray inside the using block, so the properties keep their own arrays.
 * The lists are filled independently, and nothing here checks that they have the same length.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CGroupInfo : ICfgProtoBase
    {
        public IReadOnlyList<int> IDs { get; }


        public IReadOnlyList<int> Weights { get; }


        public CGroupInfo(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> eids))
            using (ListPool<int>.Get(out List<int> eweights))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is field 1, length-delimited and packed. The varints are read
                        // until ReachedLimit and appended to eids in the order they were encoded.
                        case 10:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        eids.Add(value);
                                    }

                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 18 is (2 << 3) | 2, the packed weights. If field 2 is absent,
                        // Weights is an empty array.
                        case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value2 = reader.ReadInt32();
                                        eweights.Add(value2);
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

                IDs = eids.ToArray();
                Weights = eweights.ToArray();
            }
        }
    }
}
