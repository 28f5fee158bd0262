/*
 * Decodes a reward record from one protobuf message. Fields 1, 2 and 3 are packed int32 lists for
 * IDs, RandomIDs and Weights, and field 4 is a varint PreviewItem. Each list is gathered in its
 * own pooled temporary and copied to an array after the scan; the scalar is assigned when read.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CAllRewardInfos.cs
    /// 对应 CAllRewardInfos
    /// </summary>
    public sealed class CAllRewardInfos : ICfgProtoBase
    {
        /// <summary>
        /// ID列表
        /// </summary>
        public IReadOnlyList<int> IDs { get; }
        /// <summary>
        /// 随机ID列表
        /// </summary>
        public IReadOnlyList<int> RandomIDs { get; }
        /// <summary>
        /// 权重
        /// </summary>
        public IReadOnlyList<int> Weights { get; }
        /// <summary>
        /// 奖励预览
        /// </summary>
        public int PreviewItem { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CAllRewardInfos(CodedInputStream reader)
        {
            // Three separate pooled lists, one per packed field, so a value always lands in the
            // list of the field it was read from.
            using var v2 = ListPool<int>.Get(out var tempV2);
            using var v3 = ListPool<int>.Get(out var tempV3);
            using var v4 = ListPool<int>.Get(out var tempV4);
            // Stays 0 when field 4 is absent; a repeated field 4 keeps the last value.
            PreviewItem = 0;
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    if (reader.ReadMessageStart())
                    {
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
                else if (tag == 26)
                {
                    // Tag 26 is field 3, length-delimited; its values go to Weights and are not
                    // checked against RandomIDs' length.
                    if (reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            tempV4.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else if (tag == 32)
                {
                    // Tag 32 is field 4 with varint wire type.
                    PreviewItem = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            // Each property gets its own array copy; a list whose field never appears is empty.
            IDs = tempV2.ToArray();
            RandomIDs = tempV3.ToArray();
            Weights = tempV4.ToArray();
        }
    }
}
