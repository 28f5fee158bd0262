/*
 * Decodes one protobuf message into two read-only int lists, IDs from field 1 and Integrals from
 * field 2. Both fields are packed blocks of varint int32 values, gathered in pooled lists during
 * the scan and copied to arrays once ReadTag reaches the end.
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
    /// CActvWonderScoreRewardGroupInfo.cs
    /// 对应 CActvWonderScoreRewardGroupInfo
    /// </summary>
    public sealed class CActvWonderScoreRewardGroupInfo : ICfgProtoBase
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
        public CActvWonderScoreRewardGroupInfo(CodedInputStream reader)
        {
            using var v2 = ListPool<int>.Get(out var tempV2);
            using var v3 = ListPool<int>.Get(out var tempV3);
            uint tag = 0;
            // Tag 10 is field 1 and tag 18 is field 2, both length-delimited; ReadTag returning 0
            // ends the scan.
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Values are appended until the block's limit, so two field 1 blocks
                        // holding 1, 2 and then 3 give IDs [1, 2, 3].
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
                    // Fields other than 1 and 2 are skipped instead of failing the decode.
                    reader.SkipLastField();
                }
            }
            // ToArray makes independent copies before the pooled lists' handles are disposed at
            // the constructor's end; a missing field yields an empty array.
            IDs = tempV2.ToArray();
            Integrals = tempV3.ToArray();
        }
    }
}
