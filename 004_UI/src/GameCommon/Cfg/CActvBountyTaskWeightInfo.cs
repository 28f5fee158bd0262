/*
 * Decodes a task-weight record from one protobuf message. Fields 1 and 2 are packed int32 lists
 * that become IDs and Weights. Field 3 repeats once per map entry; each entry is a nested message
 * pairing an int key with a CListInt32InnerMessage built by that type's own constructor. Lists are
 * collected in pooled temporaries and copied to arrays at the end, while the dictionary is built
 * in place and exposed directly as TaskTypes. IDs and Weights are kept as read, and their lengths
 * are not compared.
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
    /// CActvBountyTaskWeightInfo.cs
    /// 对应 CActvBountyTaskWeightInfo
    /// </summary>
    public sealed class CActvBountyTaskWeightInfo : ICfgProtoBase
    {
        /// <summary>
        /// 当前难度的IDs
        /// </summary>
        public IReadOnlyList<int> IDs { get; }
        /// <summary>
        /// 当前难度的权重数据
        /// </summary>
        public IReadOnlyList<int> Weights { get; }
        /// <summary>
        /// 当前难度的任务类型IDs
        /// </summary>
        public IReadOnlyDictionary<int, CListInt32InnerMessage> TaskTypes { get; }
        /// <summary>
        /// 构造
        /// </summary>
        public CActvBountyTaskWeightInfo(CodedInputStream reader)
        {
            using var v2 = ListPool<int>.Get(out var tempV2);
            using var v3 = ListPool<int>.Get(out var tempV3);
            // Not pooled: this dictionary object becomes TaskTypes itself, so it has to outlive
            // the constructor.
            var tempV4 = new Dictionary<int, CListInt32InnerMessage>();
            uint tag = 0;
            while ((tag = reader.ReadTag()) != 0)
            {
                if (tag == 10)
                {
                    if (reader.ReadMessageStart())
                    {
                        // Values are appended up to the block's limit; a second field 1 block
                        // extends IDs instead of replacing it.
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
                    // Tag 26 is field 3, length-delimited, and each occurrence is one map entry.
                    // Its key (tag 8, varint) and value (tag 18, nested message) may come in
                    // either order; a missing key stays 0 and a missing value stays default.
                    if (reader.ReadMessageStart())
                    {
                        var key = 0;
                        var value = default(CListInt32InnerMessage);

                        // The entry loop ends when ReadTag returns 0 at the entry's end. Reusing
                        // tag here does not change the outer loop's next branch, because that loop
                        // reads a fresh tag before testing it.
                        while ((tag = reader.ReadTag()) != 0)
                        {
                            switch (tag)
                            {
                                case 8:
                                    {
                                        key = reader.ReadInt32();
                                        break;
                                    }

                                case 18:
                                    {
                                        if (reader.ReadMessageStart())
                                        {
                                            // The value's constructor reads its own fields from
                                            // the nested section opened just before it.
                                            value = new CListInt32InnerMessage(reader);
                                            reader.ReadMessageEnd();
                                        }
                                        break;
                                    }

                                default:
                                    {
                                        reader.SkipLastField();
                                        break;
                                    }
                            }
                        }
                        // Dictionary.Add throws ArgumentException on a repeated key, so two
                        // entries keyed 3 stop the whole record from being built; the later entry
                        // does not win.
                        tempV4.Add(key, value);

                        reader.ReadMessageEnd();

                    }
                }
                else
                {
                    reader.SkipLastField();
                }
            }
            IDs = tempV2.ToArray();
            Weights = tempV3.ToArray();
            TaskTypes = tempV4;
        }
    }
}
