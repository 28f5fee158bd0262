/*
 * Decodes one crafting upgrade record: Type (field 1) and Need (field 3) are varint int32 values,
 * and Rwd (field 2) is a packed int32 list collected in a pooled list and copied to an array after
 * the scan.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// 图纸升级礼包
    /// CCraftingUpData.cs
    /// 对应 CCraftingUpData
    /// </summary>
    public sealed class CCraftingUpData : ICfgProtoBase
    {
        /// <summary>
        /// 工艺数据ID
        /// </summary>
        public int Type { get; }
        /// <summary>
        /// 奖励ID
        /// </summary>
        public IReadOnlyList<int> Rwd { get; }
        /// <summary>
        /// 要达到的品质
        /// </summary>
        public int Need { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CCraftingUpData(CodedInputStream reader)
        {
            Type = 0;
            // Pooled temporary for Rwd; its handle is disposed when the constructor exits, after
            // the copy has been taken.
            using var v2 = ListPool<int>.Get(out var tempV2);
            Need = 0;
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tags 8 and 24 are fields 1 and 3 with varint wire type; absent ones stay 0 and a
                // repeated one keeps its later value.
                if (tag == 8)
                {
                    Type = reader.ReadInt32();
                }
                else if (tag == 18)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Appends every varint up to the block's limit; repeated field 2 blocks
                        // extend Rwd.
                        while (!reader.ReachedLimit)
                        {
                            tempV2.Add(reader.ReadInt32());
                        }

                        reader.ReadMessageEnd();
                    }
                }
                else if (tag == 24)
                {
                    Need = reader.ReadInt32();
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            // An absent field 2 gives an empty array.
            Rwd = tempV2.ToArray();
        }
    }
}
