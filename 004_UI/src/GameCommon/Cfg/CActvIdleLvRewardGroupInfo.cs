/*
 * Decodes an idle-level reward record: field 1 is a packed int32 list copied into IDs, and field 2
 * repeats once per Level2Reward entry. Each entry is a nested message holding a varint key and a
 * varint value. The map is built as a plain dictionary and exposed as is; unknown fields are
 * skipped.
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
    /// CActvIdleLvRewardGroupInfo.cs
    /// 对应 CActvIdleLvRewardGroupInfo
    /// </summary>
    public sealed class CActvIdleLvRewardGroupInfo : ICfgProtoBase
    {
        /// <summary>
        /// ID列表
        /// </summary>
        public IReadOnlyList<int> IDs { get; }
        /// <summary>
        /// 达到等级领取奖励
        /// </summary>
        public IReadOnlyDictionary<int, int> Level2Reward { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CActvIdleLvRewardGroupInfo(CodedInputStream reader)
        {
            using var v2 = ListPool<int>.Get(out var tempV2);
            var tempV3 = new Dictionary<int, int>();
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                // Tag 10 is field 1, length-delimited; several blocks for it concatenate into one
                // IDs list.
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
                        // Key and value both default to 0. An entry carrying key 10 and value 500
                        // gives Level2Reward[10] = 500, and an entry with only key 10 maps 10 to
                        // 0.
                        var key = 0;
                        var value = 0;

                        while ((tag = reader.ReadTag()) != 0)
                        {
                            switch (tag)
                            {
                                // Inside an entry, tag 8 is field 1 and tag 16 is field 2, both
                                // varint wire type.
                                case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }

                                case 16:
                                    {
                                        value = reader.ReadInt32();
                                        break;
                                    }

                                default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                            }
                        }
                        // A repeated key makes Add throw ArgumentException, so the table cannot
                        // hold two rewards for the same key.
                        tempV3.Add(key, value);

                        reader.ReadMessageEnd();

                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            IDs = tempV2.ToArray();
            // The dictionary is published without copying; IDs is a copy taken from the pooled
            // list before it is released.
            Level2Reward = tempV3;
        }
    }
}
