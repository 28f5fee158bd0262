/*
 * Decodes one protobuf message into two read-only int lists: field 1 fills IDs and field 2 fills
 * Integrals. Each field arrives as a packed block of varint int32 values. The values are gathered
 * in pooled temporary lists while the stream is scanned, and both lists are copied to arrays only
 * after ReadTag reports the end.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CActvBountyRewardGroupInfo.cs
    /// 对应 CActvBountyRewardGroupInfo
    /// </summary>
    public sealed class CActvBountyRewardGroupInfo : ICfgProtoBase
    {
        /// <summary>
        /// ID列表
        /// </summary>
        public IReadOnlyList<int> IDs { get; }
        /// <summary>
        /// 奖励积分
        /// </summary>
        public IReadOnlyList<int> Integrals { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CActvBountyRewardGroupInfo(CodedInputStream reader)
        {
            using var v2 = ListPool<int>.Get(out var tempV2);
            using var v3 = ListPool<int>.Get(out var tempV3);
            uint tag = 0;
            // Tag 10 is field 1 and tag 18 is field 2, both with wire type 2 (length-delimited);
            // the scan stops when ReadTag returns 0.
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Reads up to the block's limit, so a block holding 4, 9, 12 adds three
                        // IDs; a second block for the same field appends after them rather than
                        // replacing them.
                        while (!reader.ReachedLimit)
                        {
                            tempV2.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else if (tag == 18)
                {
                    if (reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            tempV3.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else
                {
                    // Unknown fields are skipped, so extra fields in the data do not stop
                    // decoding.
                    reader.SkipLastField();
                }
            }
            // ToArray copies, so the properties do not share the pooled list whose handle is
            // disposed when the constructor exits; a field absent from the data gives an empty
            // array.
            IDs = tempV2.ToArray();
            Integrals = tempV3.ToArray();
        }
    }
}
