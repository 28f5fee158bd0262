/*
 * Reads RechargeAmount as an int64 from varint field 1 and a packed int32 list of activity IDs
 * from field 2. Both are filled during one pass over the tags, which ends when ReadTag returns 0.
 * The ID list is copied out of the pooled list with ToArray, so ActivityIds holds its own array.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CPay2ActivityIds : ICfgProtoBase
    {
        public long RechargeAmount { get; }


        public IReadOnlyList<int> ActivityIds { get; }


        public CPay2ActivityIds(CodedInputStream reader)
        {
            RechargeAmount = 0L;
            using (ListPool<int>.Get(out List<int> activityIds))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 8 is varint field 1, read with ReadInt64. If it is absent it stays
                        // at 0L, and if it repeats the last value wins.
                        case 8:
                            RechargeAmount = reader.ReadInt64();
                            break;
                        // Tag 18 is (2 << 3) | 2, the packed ID list. The int32 varints are read
                        // until ReachedLimit and kept in the order encoded.
                        case 18:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        activityIds.Add(value);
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

                ActivityIds = activityIds.ToArray();
            }
        }
    }
}
