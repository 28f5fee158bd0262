/*
 * Reads field 1 of a protobuf message as a packed repeated int32 and exposes it as IDs. The loop
 * ends when ReadTag returns 0, and any other field is skipped. The values are copied out of the
 * pooled list with ToArray, so IDs holds its own array, and an absent field gives an empty array.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CRewardInfos : ICfgProtoBase
    {
        public IReadOnlyList<int> IDs { get; }


        public CRewardInfos(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> iDs))
            {
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is (1 << 3) | 2, the packed form. The varints are read until
                        // ReachedLimit. The payload 11, 12 gives [11, 12], with order and
                        // duplicates kept.
                        case 10:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        iDs.Add(value);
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

                IDs = iDs.ToArray();
            }
        }
    }
}
