/*
 * Reads a packed int32 ID list from field 1 and the MaxSign and MaxPoint values from varint fields
 * 2 and 3. The IDs are collected in a pooled list and then copied with ToArray, so Ids holds its
 * own array. Absent fields give an empty list or 0.
 */
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;

namespace GameCommon.Cfg
{
    public sealed class CHeroSecretActvRewardGroupInfo : ICfgProtoBase
    {
        public IReadOnlyList<int> Ids { get; }


        public int MaxSign { get; }


        public int MaxPoint { get; }


        public CHeroSecretActvRewardGroupInfo(CodedInputStream reader)
        {
            using (ListPool<int>.Get(out List<int> ids))
            {
                MaxSign = 0;
                MaxPoint = 0;
                uint tmp;
                while ((tmp = reader.ReadTag()) != 0)
                {
                    switch (tmp)
                    {
                        // Tag 10 is field 1 in packed form. The int32 varints are read until
                        // ReachedLimit and kept in the order they were encoded.
                        case 10:
                            {
                                if (reader.ReadMessageStart())
                                {
                                    while (!reader.ReachedLimit)
                                    {
                                        int value = reader.ReadInt32();
                                        ids.Add(value);
                                    }

                                    reader.ReadMessageEnd();
                                }

                                break;
                            }
                        // Tag 16 is (2 << 3) | 0 and tag 24 is (3 << 3) | 0. If either field
                        // repeats, the last value read wins.
                        case 16:
                            MaxSign = reader.ReadInt32();
                            break;
                        case 24:
                            MaxPoint = reader.ReadInt32();
                            break;
                        default:
                            reader.SkipLastField();
                            break;
                    }
                }

                Ids = ids.ToArray();
            }
        }
    }
}
