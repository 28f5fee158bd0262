/*
 * Decodes one protobuf message whose only known field, field 1, is a packed block of varint int32
 * values collected into IDs; all other fields are skipped.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CAllClasseInfos.cs
    /// 对应 CAllClasseInfos
    /// </summary>
    public sealed class CAllClasseInfos : ICfgProtoBase
    {
        /// <summary>
        /// ID列表
        /// </summary>
        public IReadOnlyList<int> IDs { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CAllClasseInfos(CodedInputStream reader)
        {
            using var v2 = ListPool<int>.Get(out var tempV2);
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    // Every value up to the block's limit is appended, and repeated field 1 blocks
                    // concatenate.
                    if (reader.ReadMessageStart())
                    {
                        while (!reader.ReachedLimit)
                        {
                            tempV2.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            // Copied out of the pooled list; absent data gives an empty array.
            IDs = tempV2.ToArray();
        }
    }
}
