/*
 * Reads one like-item record from a protobuf stream and skips any other fields. It takes an int ID
 * from field 1, an interned model string from field 2 and a packed list of dialogue ints from
 * field 3.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO.Google.Protobuf;
namespace GameCommon.Cfg
{
    /// 喜爱道具
    public sealed partial class CLikeCfg : ICfgProtoBase
    {
        public int ID { get; }
        /// DK模型奖励UI显示的模型
        [ClientOnly]
        public string DKModel { get; }
        /// 对话cfg id 列表
        [ClientOnly]
        public IReadOnlyList<int> NPCDialogue { get; }
    }
    public sealed partial class CLikeCfg : ICfgProtoBase
    {
        public CLikeCfg(CodedInputStream reader)
        {
            DKModel = string.Empty;
            ID = 0;
            DKModel = string.Empty;
            // The pooled list collects the packed ints. NPCDialogue gets its own array copy, taken
            // inside the using scope.
            using (var pooledList = ListPool<int>.Get(out var firstShow))
            {
                uint tag;
                while ((tag = reader.ReadTag()) != 0)
                {
                    switch (tag)
                    {
                        case 8:
                        {
                            ID = reader.ReadInt32();
                            continue;
                        }
                        case 18:
                        {
DKModel = string.Intern(reader.ReadString());
                            continue;
                        }
                        case 26:
                        {
                            if (reader.ReadMessageStart())
                            {
                                // Every int in one field-3 payload is read until the nested limit,
                                // and repeated occurrences append. An unpacked form (tag 24) is
                                // skipped by the default branch.
                                while (!reader.ReachedLimit)
                                {
                                    var i = reader.ReadInt32();
                                    firstShow.Add(i);
                                }

                                reader.ReadMessageEnd();
                            }

                            continue;
                        }
                        default:
                        {
                            reader.SkipLastField();
                            continue;
                        }
                    }
                }

                // When the data has no field 3, this yields an empty array, not null.
                NPCDialogue = firstShow.ToArray();
            }
        }
    }
}
