/*
 * Decodes three varint int32 fields from one protobuf message: Id (field 1), Quality (field 2) and
 * Num (field 3). Unknown fields are skipped, and absent ones stay 0.
 */
using System.Collections.Concurrent;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// 部件所需栏目材料
    /// CComponentCost.cs
    /// 对应 CComponentCost
    /// </summary>
    public sealed class CComponentCost : ICfgProtoBase
    {
        /// <summary>
        /// 部件科技树ID
        /// </summary>
        public int Id { get; }
        /// <summary>
        /// 部件品质
        /// </summary>
        public int Quality { get; }
        /// <summary>
        /// 所需材料数量
        /// </summary>
        public int Num { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CComponentCost(CodedInputStream reader)
        {
            Id = 0;
            Quality = 0;
            Num = 0;
            uint tag = 0;
            // Tags 8, 16 and 24 are fields 1 to 3 with varint wire type; if a field repeats, the
            // later value overwrites the earlier one.
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                {
                    Id = reader.ReadInt32();
                }
                else if (tag == 16)
                {
                    Quality = reader.ReadInt32();
                }
                else if (tag == 24)
                {
                    Num = reader.ReadInt32();
                }
                else
                {
                    // Skipping keeps decoding going when the data carries fields this type does
                    // not read.
                    reader.SkipLastField();
                }
            }
        }
    }
}
