/*
 * Decodes one customer-class row from a protobuf message: ID is a varint (field 1), Model is text
 * (field 2) interned so equal texts share one string object, and ItemType is a packed int32 list
 * (field 3). Other fields are skipped.
 */
using System.Collections.Generic;
using GameCommon;
using GameCommon.Pool;
using MongoDB.Bson;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// <summary>
    /// CustomerClassCfg.cs
    /// 对应 CCustomerClassCfg
    /// </summary>
    public sealed class CCustomerClassCfg : ICfgProtoBase
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; }
        /// <summary>
        /// 品牌/型号
        /// </summary>
        public string Model { get; }
        /// <summary>
        /// 物品类型
        /// </summary>
        public IReadOnlyList<int> ItemType { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CCustomerClassCfg(CodedInputStream reader)
        {
            Model = "";
            // An absent ID stays 0 and an absent Model stays "" rather than null.
            ID = 0;
            Model = "";
            using var v2 = ListPool<int>.Get(out var tempV2);
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 8)
                {
                    ID = reader.ReadInt32();
                }
                else if (tag == 18)
                {
                    // string.Intern returns the shared instance for this text, so rows with the
                    // same Model reuse one string.
                    Model = string.Intern(reader.ReadString());
                }
                else if (tag == 26)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Appends every varint up to the block's limit; repeated field 3 blocks
                        // extend ItemType.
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
            // Copied from the pooled list; an absent field 3 gives an empty array.
            ItemType = tempV2.ToArray();
        }
    }
}
